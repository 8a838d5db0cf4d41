/*
 * Tests Db2Parameter and DataTypeWrapper from the outside. They check reading a parameter from
 * catalog-row or column-shaped XML, mapping direction spellings, the text of SQL declarations, an
 * XML write and read-back, the list of SQL reference names, generated names, typed values and the
 * type-change handler. Node turns XML text into the element that the Db2Parameter XML constructor
 * reads, so several tests feed ToXmlString output straight back through it to test a round trip.
 */
using System;
using System.Xml;
using IBM.Data.Tools.CommandCache.nongui;
using Xunit;

namespace IBM.Data.Tools.Tests
{
	// Generated names count on one static counter: every test that makes a Db2Parameter is here.
	public class ParameterTests
	{
		/// <summary>
		/// Loads the text into a new XmlDocument and hands back its root element. LoadXml throws on
		/// malformed text, so a bad literal fails the test before any Db2Parameter code runs.
		/// </summary>
		static XmlNode Node(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return doc.DocumentElement;
		}

		[Fact]
		public void ParameterFromCatalogXml()
		{
			// The row has a name with a space, a LENGTH padded with spaces, a REMARK padded with
			// spaces and no FOR_BIT_DATA element. The assertions expect the name back in quotes,
			// LENGTH " 10 " read as 10, ForBitData true, NULLS N read as no nulls, OUT shown as
			// the XML mode Output and the remark trimmed.
			Db2Parameter p = new Db2Parameter(Node("<PARM><PARMNAME>acct no</PARMNAME><TYPENAME>CHARACTER</TYPENAME><LENGTH> 10 </LENGTH>"
				+ "<CODEPAGE>0</CODEPAGE><TYPESCHEMA>SYSIBM</TYPESCHEMA><NULLS>N</NULLS><PARM_MODE>OUT</PARM_MODE><PARM_ORDER>2</PARM_ORDER>"
				+ "<REMARK> the account </REMARK><ENCODING_SCHEMA>EBCDIC</ENCODING_SCHEMA></PARM>"));
			Assert.Equal("\"acct no\"", p.paramName);
			Assert.Equal("CHARACTER", p.Type);
			Assert.Equal(10, p.paramLength);
			Assert.True(p.ForBitData);
			Assert.False(p.AllowsNull);
			Assert.Equal("OUT", p.paramMode);
			Assert.Equal("Output", p.ParamXMLMode);
			Assert.Equal(2, p.paramOrderPosition);
			Assert.Equal("the account", p.paramComment);
			Assert.Equal("EBCDIC", p.EncodingSchema);
			// With (true, false) the mode leads the text, unlike FormatDeclaration(false, false)
			// in ModesAndDeclarations, which gives only the name and type. The length sits in
			// spaced parentheses, and FOR BIT DATA and a CCSID taken from the encoding schema
			// follow it.
			Assert.Equal("OUT \"acct no\" CHARACTER ( 10 ) FOR BIT DATA CCSID EBCDIC", p.FormatDeclaration(true, false));

			// Ordinary catalog names show in upper case; DECIMAL takes its precision from the length.
			Db2Parameter d = new Db2Parameter(Node("<PARM><PARMNAME>AMOUNT</PARMNAME><TYPENAME>DECIMAL</TYPENAME><LENGTH>9</LENGTH><SCALE>2</SCALE><PARM_MODE>INOUT</PARM_MODE></PARM>"));
			Assert.Equal("AMOUNT", d.paramName);
			// LENGTH 9 and SCALE 2 give "( 9,2 )", with no space after the comma. The row has no
			// NULLS element, and AllowsNull is expected true.
			Assert.Equal("DECIMAL ( 9,2 )", d.Core.ToSqlDefinition(false, false));
			Assert.Equal("INOUT", Db2Parameter.NormalizeDirection(d.paramMode));
			// NormalizeDirection leaves INOUT as it is, while the XML form of the same mode is
			// InputOutput.
			Assert.Equal("InputOutput", d.ParamXMLMode);
			Assert.True(d.AllowsNull);
			// A scale above the default precision is kept once the precision is read.
			d.paramPrecision = 12;
			d.paramScale = 7;
			Assert.Equal("DECIMAL ( 12,7 )", new Db2Parameter(Node(d.ToXmlString())).Core.ToSqlDefinition(false, false));
			// Read straight from a row, the precision is the LENGTH, so 9 with scale 7 gives "(
			// 9,7 )".
			Assert.Equal("DECIMAL ( 9,7 )", new Db2Parameter(Node("<P><TYPENAME>DECIMAL</TYPENAME><LENGTH>9</LENGTH><SCALE>7</SCALE></P>")).Core.ToSqlDefinition(false, false));
		}

		[Fact]
		public void ColumnShapedXmlGivesNameAndPosition()
		{
			// COLNAME and COLNO fill the same fields as PARMNAME and PARM_ORDER do. The mixed-case
			// Price comes back quoted, as "acct no" does.
			Db2Parameter c = new Db2Parameter(Node("<COL><COLNAME>Price</COLNAME><TYPENAME>INTEGER</TYPENAME><COLNO>4</COLNO></COL>"));
			Assert.Equal("\"Price\"", c.paramName);
			Assert.Equal(4, c.paramOrderPosition);
		}

		[Fact]
		public void NormalizeDirectionMapsEveryModeName()
		{
			// XML names, the slashed display form and SQL keywords all map to their SQL keyword.
			foreach (string s in new string[] { "Output", "OUT" })
				Assert.Equal("OUT", Db2Parameter.NormalizeDirection(s));
			foreach (string s in new string[] { "Input/Output", "INOUT", "InputOutput" })
				Assert.Equal("INOUT", Db2Parameter.NormalizeDirection(s));
			foreach (string s in new string[] { "Input", "IN" })
				Assert.Equal("IN", Db2Parameter.NormalizeDirection(s));
			// Text outside the known spellings is returned unchanged. A null argument throws
			// NullReferenceException and is not read as input.
			Assert.Equal("ReturnValue", Db2Parameter.NormalizeDirection("ReturnValue"));
			Assert.Throws<NullReferenceException>(() => Db2Parameter.NormalizeDirection(null));
		}

		[Fact]
		public void ModesAndDeclarations()
		{
			// The one-string constructor upper-cases the name, and the parameter starts with mode
			// IN and type VARCHAR ( 256 ).
			Db2Parameter p = new Db2Parameter("total");
			Assert.Equal("TOTAL", p.paramName);
			Assert.Equal("IN", p.paramMode);
			Assert.Equal("Input", p.ParamXMLMode);
			// Tabs separate mode, name and type, with two tabs before the type, and GetDeclaration
			// is expected to give exactly this text.
			Assert.Equal("IN\tTOTAL\t\tVARCHAR ( 256 )", p.ToSqlDeclaration());
			Assert.Equal(p.ToSqlDeclaration(), p.GetDeclaration());
			Assert.Equal("TOTAL VARCHAR ( 256 )", p.FormatDeclaration(false, false));
			p.paramMode = "Output";
			// The third flag chooses between the mode as stored ("Output") and its normalized
			// keyword ("OUT").
			Assert.Equal("Output TOTAL VARCHAR ( 256 )", p.BuildDeclaration(true, false, false));
			Assert.Equal("OUT TOTAL VARCHAR ( 256 )", p.BuildDeclaration(true, false, true));
			// FormatOptions(false, true) adds a tab-separated DEFAULT of a quoted blank after the
			// type.
			Assert.Equal("VARCHAR ( 256 )\tDEFAULT\t' '", p.FormatOptions(false, true));
			p.paramMode = "Return value";
			// "Return value", with its space, still maps to ReturnValue.
			Assert.Equal("ReturnValue", p.ParamXMLMode);
			// Blank and null modes fall back to input; unknown text keeps the last XML mode.
			p.paramMode = "  ";
			Assert.Equal("Input", p.paramMode);
			// The XML mode stays Input from the blank assignment just before, not ReturnValue from
			// the one before that.
			p.paramMode = "sideways";
			Assert.Equal("sideways", p.paramMode);
			Assert.Equal("Input", p.ParamXMLMode);
			p.paramMode = null;
			Assert.Equal("Input", p.paramMode);
			// A length over the type's limit is cut to it.
			p.Type = "GRAPHIC";
			p.paramLength = 500;
			Assert.Equal(127, p.paramLength);
		}

		[Fact]
		public void XmlWriteAndReadBack()
		{
			// The second string becomes the first SQL reference name. This name keeps its case and
			// space until it is read back from XML.
			Db2Parameter p = new Db2Parameter("my col", "COL_B");
			p.Type = "VARCHAR";
			p.paramLength = 40;
			p.ForBitData = true;
			p.paramMode = "INOUT";
			p.paramOrderPosition = 3;
			p.paramComment = "note";
			p.paramValue = "v";
			p.AllowsNull = false;
			// Origin.Add maps one more SQL name to this parameter, and the references are written
			// sorted, so COL_A comes before COL_B.
			p.Origin.Add("COL_A", p);
			string xml = p.ToXmlString();
			// The root element is COLUMN, the name is written without quotes, and the mode is
			// written in its XML form.
			Assert.StartsWith("<COLUMN><PARMNAME>my col</PARMNAME><TYPENAME>VARCHAR</TYPENAME>", xml);
			Assert.Contains("<SQL_REFERENCES><SQL_NAME>COL_A</SQL_NAME><SQL_NAME>COL_B</SQL_NAME></SQL_REFERENCES>", xml);
			Assert.Contains("<PARM_MODE>InputOutput</PARM_MODE>", xml);

			// Reading back quotes the name and turns InputOutput back into INOUT, while the
			// declaration and the data type compare equal to the original's.
			Db2Parameter back = new Db2Parameter(Node(xml));
			Assert.Equal("\"my col\"", back.paramName);
			Assert.Equal(p.ToSqlDeclaration(), back.ToSqlDeclaration());
			Assert.True(Db2DataType.IsCompatible(p.Core, back.Core));
			Assert.Equal(3, back.paramOrderPosition);
			Assert.Equal("note", back.paramComment);
			Assert.Equal("v", back.paramValue);
			Assert.Equal("INOUT", back.paramMode);
			Assert.False(back.AllowsNull);

			// A PARM_ORDER that isn't a number and a fractional LENGTH throw FormatException while
			// the XML is read. An unrecognised FOR_BIT_DATA value simply reads as false.
			Assert.Throws<FormatException>(() => new Db2Parameter(Node("<P><TYPENAME>INTEGER</TYPENAME><PARM_ORDER>first</PARM_ORDER></P>")));
			Assert.Throws<FormatException>(() => new Db2Parameter(Node("<P><TYPENAME>INTEGER</TYPENAME><LENGTH>4.5</LENGTH></P>")));
			Assert.False(new Db2Parameter(Node("<P><TYPENAME>CHAR</TYPENAME><FOR_BIT_DATA>maybe</FOR_BIT_DATA></P>")).ForBitData);
		}

		[Fact]
		public void SqlReferences()
		{
			Db2Parameter p = new Db2Parameter("p", "B");
			// With no reference name given, GetSqlNames returns null rather than an empty array.
			Assert.Null(new Db2Parameter("q").GetSqlNames());
			p.Origin.Add("A", p);
			Assert.Equal(new string[] { "A", "B" }, p.GetSqlNames());
			// The list stays sorted, so renaming A to C moves it after B. Renaming an absent name
			// does nothing, and RemoveSqlName returns the removed name, or null when the name is
			// absent.
			p.RenameSqlName("A", "C");
			Assert.Equal(new string[] { "B", "C" }, p.GetSqlNames());
			p.RenameSqlName("missing", "D");
			Assert.Null(p.RemoveSqlName("missing"));
			Assert.Equal("B", p.RemoveSqlName("B"));
			Assert.Equal(new string[] { "C" }, p.GetSqlNames());
			// Renaming onto a name already held leaves that name once.
			p.Origin.Add("D", p);
			p.RenameSqlName("C", "D");
			Assert.Equal(new string[] { "D" }, p.GetSqlNames());
		}

		[Fact]
		public void GeneratedNames()
		{
			// n is read back from the first generated name, so the checks hold whatever numbers
			// earlier tests have already used.
			Db2Parameter p = new Db2Parameter();
			Assert.StartsWith("VAR", p.paramName);
			int n = int.Parse(p.paramName.Substring(3));
			// Each draw takes the next number: GenerateParamName gives n+1, assigning a blank name
			// gives n+2, and a null name in the constructor gives n+3.
			Assert.Equal("VAR" + (n + 1), p.GenerateParamName());
			p.paramName = " ";
			Assert.Equal("VAR" + (n + 2), p.paramName);
			// A name already in double quotes is kept as given, while the XML holds it unquoted
			// with the doubled quote made single.
			p.paramName = "\"Quoted\"\"Name\"";
			Assert.Equal("\"Quoted\"\"Name\"", p.paramName);
			Assert.Contains("<PARMNAME>Quoted\"Name</PARMNAME>", p.ToXmlString());
			Assert.Equal("VAR" + (n + 3), new Db2Parameter((string)null).paramName);
		}

		[Fact]
		public void ValueObjectFollowsTheType()
		{
			Db2Parameter p = new Db2Parameter("n");
			// Under the default VARCHAR the value object is the text itself. Under INTEGER "42"
			// becomes the int 42 and text that won't parse gives null, and under BLOB the text
			// becomes a byte array.
			p.paramValue = "42";
			Assert.Equal("42", p.Db2ValueObject);
			p.Type = "INTEGER";
			Assert.Equal(42, p.Db2ValueObject);
			p.paramValue = "many";
			Assert.Null(p.Db2ValueObject);
			p.Type = "BLOB";
			Assert.Equal(new byte[] { 109, 97, 110, 121 }, p.Db2ValueObject);
		}

		[Fact]
		public void DataTypeChangeHandlerDecidesTheNewType()
		{
			DataTypeWrapper w = new DataTypeWrapper("INTEGER");
			object sender = null;
			// The handler receives the wrapper as sender along with the requested name, and the
			// type it returns, with length 20, is the one the wrapper takes on.
			DataTypeWrapper.DataTypeChangeHandler h = (s, name) =>
			{
				sender = s;
				Db2DataType t = Db2DataType.FromTypeName(name);
				t.Length = 20;
				return t;
			};
			w.OnDataTypeChange += h;
			w.Type = "varchar";
			Assert.Same(w, sender);
			Assert.Equal("VARCHAR", w.Type);
			Assert.Equal(20, w.paramLength);
			w.OnDataTypeChange -= h;
			// With the handler removed, setting the same name VARCHAR again still resets the
			// length to the default 256.
			w.Type = "VARCHAR";
			Assert.Equal(256, w.paramLength);
			Assert.Equal("VARCHAR ( 256 )", w.ToSqlDeclaration());
			// Without a type name a wrapper starts as VARCHAR.
			Assert.Equal("VARCHAR", new DataTypeWrapper().Type);
		}
	}
}
