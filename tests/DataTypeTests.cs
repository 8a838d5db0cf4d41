/*
 * Checks the DB2 column-type model: Db2DataType built from type names, its SQL text and length
 * limits, its compatible and promotional type lists, its subtype and schema flags, its mapping to
 * CLR types, DB2Type codes and OLE DB names, value parsing, parameter text and XML round trips.
 * Node parses an XML snippet and hands its root element to ReadXml.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using EnvDTE;
using IBM.Data.DB2;
using IBM.Data.Tools.CommandCache.nongui;
using IBM.Data.Tools.Util;
using Xunit;

namespace IBM.Data.Tools.Tests
{
	public class DataTypeTests
	{
		/// <summary>
		/// Returns the root element itself, so ReadXml sees the element whose children carry the
		/// values.
		/// </summary>
		static XmlNode Node(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return doc.DocumentElement;
		}

		// Every name FromTypeName knows, with the name it reports and its bit-data flag.
		[Fact]
		public void FromTypeNameKnowsEveryName()
		{
			// name[=reported type][* when bit data]
			foreach (string entry in "BIGINT| integer |INT=INTEGER|IDENTITY|CLOB|BLOB|DBCLOB|SMALLINT|CHARACTER|CHAR=CHARACTER|VARCHAR|CHARACTER VARYING=VARCHAR|CHAR VARYING=VARCHAR|LONG VARCHAR|LONGVARCHAR=LONG VARCHAR|LONG VARGRAPHIC|LONGVARGRAPHIC=LONG VARGRAPHIC|BINARY=CHARACTER*|VARBINARY=VARCHAR*|LONGVARBINARY=LONG VARCHAR*|GRAPHIC|VARGRAPHIC|DECIMAL|DEC=DECIMAL|FLOAT|DATE|TIME|TIMESTAMP|TIMESTMP=TIMESTAMP|REAL|DOUBLE|DOUBLE PRECISION=DOUBLE|ROWID|SPECIAL_USER_DEFINED_DTYPE".Split('|'))
			{
				// For "BINARY=CHARACTER*", the star is dropped and the split gives BINARY to
				// parse, CHARACTER as the expected name and true as the bit-data flag; for "
				// integer ", the padded lower-case name must still report INTEGER.
				string[] parts = entry.TrimEnd('*').Split('=');
				Db2DataType t = Db2DataType.FromTypeName(parts[0]);
				Assert.Equal(parts[parts.Length - 1].Trim().ToUpper(), t.Type);
				Assert.Equal(entry.EndsWith("*"), t.ForBitData);
			}
		}

		[Fact]
		public void SqlDefinitionsAndFullDescriptions()
		{
			Db2DataType c = Db2DataType.FromTypeName("CHAR");
			c.Length = 10;
			c.ForBitData = true;
			c.EBCDICSchema = true;
			// Passing true leaves out the FOR BIT DATA part and keeps only the CCSID clause.
			Assert.Equal(" FOR BIT DATA CCSID EBCDIC", c.GetFullTypeDescription(false));
			Assert.Equal(" CCSID EBCDIC", c.GetFullTypeDescription(true));
			// With true as the second argument, a tab, DEFAULT, a tab and the type's default value
			// are appended; for CHARACTER that default is NULL.
			Assert.Equal("CHARACTER ( 10 ) FOR BIT DATA CCSID EBCDIC\tDEFAULT\tNULL", c.ToSqlDefinition(false, true));
			Assert.True(Db2DataType.IsCompatible(c, c.Clone()));
			c.CCSID = true;
			c.CCSIDLength = 1208;
			c.ASCIISchema = false;
			c.EBCDICSchema = false;
			// A CCSID number with neither schema set gives " CCSID 1208".
			Assert.Equal(" CCSID 1208", c.GetFullTypeDescription(false));
			// A plain VARCHAR with no extras returns null rather than an empty string.
			Assert.Null(Db2DataType.FromTypeName("VARCHAR").GetFullTypeDescription(false));

			Db2DataType blob = Db2DataType.FromTypeName("BLOB");
			// BLOB starts at length 4000, and its text ends with a space.
			Assert.Equal("BLOB ( 4000 ) ", blob.ToSqlDefinition(false, false));
			blob.Length = 2;
			blob.Unit = Db2DataType.KilobytesUnit;
			// The kilobytes unit appends K to the number, so length 2 gives "2K".
			Assert.Equal("BLOB ( 2K ) ", blob.ToSqlDefinition(false, false));
			Db2DataType dec = Db2DataType.FromTypeName("DECIMAL");
			dec.Precision = 10;
			dec.Scale = 2;
			// Precision and scale are joined with no space, and the default is 0.0.
			Assert.Equal("DECIMAL ( 10,2 )\tDEFAULT\t0.0", dec.ToSqlDefinition(false, true));
			// An unset FLOAT shows precision 5.
			Assert.Equal("FLOAT ( 5 )", Db2DataType.FromTypeName("FLOAT").ToSqlDefinition(false, false));
			Assert.Equal("LONG VARCHAR ", Db2DataType.FromTypeName("LONG VARCHAR").ToSqlDefinition(false, false));
			// INT reports INTEGER and defaults to 0.
			Assert.Equal("INTEGER\tDEFAULT\t0", Db2DataType.FromTypeName("INT").ToSqlDefinition(false, true));
			// The TIMESTAMP default is the load time, on the 24-hour clock.
			DateTime stamp = DateTime.ParseExact(Db2DataType.FromTypeName("TIMESTAMP").DefaultValue.Trim('\''), "yyyy-MM-dd-HH.mm.ss.ffffff", null);
			// A one-hour window accepts a value that was fixed before the test started rather than
			// at the call.
			Assert.InRange(DateTime.Now - stamp, TimeSpan.Zero, TimeSpan.FromHours(1));
		}

		[Fact]
		public void LengthOverTheLimitRaisesEventAndIsCut()
		{
			Db2DataType c = Db2DataType.FromTypeName("CHARACTER");
			object limit = null;
			// The handler records the limit passed in the event data and returns false.
			c.OnMaxErrorLength += (s, e) => { limit = e.EventDataObject; return false; };
			c.Length = 254;
			// A length equal to the limit raises no event.
			Assert.Null(limit);
			Assert.True(c.IsWithinMaxLength(254));
			Assert.False(c.IsWithinMaxLength(255));
			c.Length = 300;
			// Setting 300 reports the limit of 254 and cuts Length to it.
			Assert.Equal(254, limit);
			Assert.Equal(254, c.Length);
			// A type without a limit takes any length.
			Db2DataType u = Db2DataType.FromTypeName("MYUDT");
			u.Length = 100000;
			Assert.Equal(100000, u.Length);
			// Even int.MaxValue counts as within the limit.
			Assert.True(u.IsWithinMaxLength(int.MaxValue));
		}

		[Fact]
		public void CompatibleAndPromotionalLists()
		{
			Db2DataType i = Db2DataType.FromTypeName("INTEGER");
			// The keys come back sorted, and INTEGER appears in its own promotional list.
			Assert.Equal(new object[] { "BIGINT", "DECIMAL", "DOUBLE", "INTEGER", "REAL" }, new ArrayList(i.PromotionalDataTypes.Keys).ToArray());
			Assert.True(i.CompatibleDataTypes.Contains("CHARACTER"));
			Assert.False(i.CompatibleDataTypes.Contains("DATE"));
			Assert.Equal(1, Db2DataType.FromTypeName("DBCLOB").PromotionalDataTypes.Count);
			// DBCLOB is not listed as compatible with CHARACTER.
			Assert.False(Db2DataType.FromTypeName("DBCLOB").CompatibleDataTypes.Contains("CHARACTER"));
			// A second build clears and refills the list rather than throwing on duplicate keys.
			DataTypeWrapper w = new DataTypeWrapper("VARGRAPHIC");
			w.GetPromotionalDataTypes();
			// VARGRAPHIC holds three entries after the second call, not six.
			Assert.Equal(3, w.GetPromotionalDataTypes().Count);
			// The getter returns the same list object the property exposes.
			Assert.Same(w.CompatibleDataTypes, w.GetCompatibleDataTypes());
			Db2DataType u = new Db2DataType("MYUDT");
			// The constructor leaves the list empty until it is built.
			Assert.Equal(0, u.CompatibleDataTypes.Count);
			u.BuildCompatibleDataTypes();
			// Eighteen entries, the same count GetTypesForClrType gives for System.Object.
			Assert.Equal(18, u.BuildCompatibleDataTypes().Count);
			// ROWID's special user type shares one list for both.
			Db2DataType r = Db2DataType.FromTypeName(Db2DataType.SpecialUserDefinedName);
			Assert.Same(r.CompatibleDataTypes, r.PromotionalDataTypes);
			// Its DisplayID is INTEGER.
			Assert.Equal("INTEGER", r.DisplayID);
		}

		[Fact]
		public void SubtypeAndSchemaNames()
		{
			Db2DataType c = Db2DataType.FromTypeName("VARCHAR");
			// A new VARCHAR reports no subtype and the Default schema.
			Assert.Equal("No Character Subtype", c.GetSubTypeDescription());
			Assert.Equal("Default", c.GetSchemaName());
			c.SetSubTypeFromName("For Mixed Data");
			Assert.True(c.ForMixedData);
			Assert.Equal("For Mixed Data", c.GetSubTypeDescription());
			c.SetSubTypeFromName("CCSID");
			Assert.False(c.ForMixedData);
			Assert.Equal("CCSID", c.GetSubTypeDescription());
			// Choosing CCSID clears ForMixedData and loads the default code page number.
			Assert.Equal(Db2DataType.DefaultCcsid, c.CCSIDLength);
			c.SetSchemaFromName("ASCII");
			Assert.Equal("ASCII", c.GetSchemaName());
			c.SetSchemaFromName("EBCDIC");
			Assert.False(c.ASCIISchema);
			Assert.Equal("EBCDIC", c.GetSchemaName());
			// An unknown schema name falls back to Default.
			c.SetSchemaFromName("anything");
			Assert.Equal("Default", c.GetSchemaName());
			// Bit data clears the other subtypes and forces the default schema.
			c.EBCDICSchema = true;
			c.ForBitData = true;
			Assert.False(c.CCSID);
			Assert.Equal("Default", c.GetSchemaName());
			c.SetSubTypeFromName("unknown");
			// An unknown subtype name selects NoCharSubType.
			Assert.True(c.NoCharSubType);
			// The base class stores none of the flags.
			Db2DataType i = Db2DataType.FromTypeName("INTEGER");
			i.SetSubTypeFromName("For Bit Data");
			i.SetSchemaFromName("ASCII");
			Assert.Equal("No Character Subtype", i.GetSubTypeDescription());
			Assert.Equal("Default", i.GetSchemaName());
			Assert.Throws<NullReferenceException>(() => c.SetSubTypeFromName(null));
		}

		// Type mapping.
		[Fact]
		public void ClrNamesAndTypes()
		{
			// Lookup ignores case; null and unknown names map to string.
			Assert.Equal(typeof(long), Db2DataType.GetClrTypeForName("bigint"));
			Assert.Equal(typeof(byte[]), Db2DataType.GetClrTypeForName("ROWID"));
			Assert.Equal(typeof(TimeSpan), Db2DataType.GetClrTypeForName("TIME"));
			Assert.Equal(typeof(string), Db2DataType.GetClrTypeForName(null));
			Assert.Equal(typeof(string), Db2DataType.GetClrTypeForName("MYUDT"));
			// The results are short CLR names, and an unknown type gives lower-case "string".
			Assert.Equal("Decimal", Db2DataType.Db2NameToClrName("dec"));
			Assert.Equal("Single", Db2DataType.Db2NameToClrName("REAL"));
			Assert.Equal("Byte[]", Db2DataType.Db2NameToClrName("BLOB"));
			Assert.Equal("string", Db2DataType.Db2NameToClrName("MYUDT"));
			Assert.Equal("BIGINT", Db2DataType.ClrTypeToDb2Name("System.Int64"));
			Assert.Equal("CHARACTER", Db2DataType.ClrTypeToDb2Name("System.String"));
			Assert.Equal("BLOB", Db2DataType.ClrTypeToDb2Name("System.Byte[]"));
			// Only fully qualified names are recognised; the C# alias long falls back to VARCHAR,
			// as null does.
			Assert.Equal("VARCHAR", Db2DataType.ClrTypeToDb2Name("long"));
			Assert.Equal("VARCHAR", Db2DataType.ClrTypeToDb2Name(null));
			// "int32" is accepted without its namespace, but the alias "int", System.Object, empty
			// and null are not.
			Assert.True(Db2DataType.IsClrTypeName("int32"));
			Assert.True(Db2DataType.IsClrTypeName("System.TimeSpan"));
			Assert.False(Db2DataType.IsClrTypeName("int"));
			Assert.False(Db2DataType.IsClrTypeName("System.Object"));
			Assert.False(Db2DataType.IsClrTypeName(""));
			Assert.False(Db2DataType.IsClrTypeName(null));
		}

		[Fact]
		public void ProviderCodesAndOleDbNames()
		{
			// Surrounding spaces are trimmed and the synonym CHAR VARYING is read as VARCHAR.
			Assert.Equal(DB2Type.VarChar, Db2DataType.ToDb2Type(" char varying "));
			Assert.Equal(DB2Type.Numeric, Db2DataType.ToDb2Type("DEC"));
			// A FOR BIT DATA suffix moves character types to the binary codes, and text after a
			// known name is ignored.
			Assert.Equal(DB2Type.LongVarBinary, Db2DataType.ToDb2Type("LONG VARCHAR FOR BIT DATA"));
			Assert.Equal(DB2Type.LongVarGraphic, Db2DataType.ToDb2Type("LONG VARGRAPHIC X"));
			Assert.Equal(DB2Type.Binary, Db2DataType.ToDb2Type("CHAR(10) FOR BIT DATA"));
			Assert.Equal(DB2Type.VarBinary, Db2DataType.ToDb2Type("VARCHAR(10) FOR BIT DATA"));
			Assert.Equal(DB2Type.VarBinary, Db2DataType.ToDb2Type("character varying(12) for bit data"));
			// An unknown name falls back to Char.
			Assert.Equal(DB2Type.Char, Db2DataType.ToDb2Type("MYUDT"));
			Assert.Throws<NullReferenceException>(() => Db2DataType.ToDb2Type(null));
			foreach (string name in new string[] { "BIGINT", "INTEGER", "CLOB", "BLOB", "DBCLOB", "SMALLINT", "CHARACTER", "VARCHAR", "LONG VARCHAR", "GRAPHIC", "VARGRAPHIC", "LONG VARGRAPHIC", "DECIMAL", "DEC", "FLOAT", "DATE", "TIME", "TIMESTAMP", "REAL", "DOUBLE" })
			{
				// Every name, DECIMAL and DEC included, comes back unchanged, so those two map to
				// different codes.
				Assert.Equal(name, Db2DataType.Db2TypeToName(Db2DataType.ToDb2Type(name)));
				Assert.Equal("IBM.Data.DB2.DB2Type." + Db2DataType.ToDb2Type(name), Db2DataType.GetDb2TypeEnumText(name));
			}
			// The binary codes map back to the plain character names, and the bit-data part is
			// lost.
			Assert.Equal("VARCHAR", Db2DataType.Db2TypeToName(DB2Type.Binary));
			Assert.Equal("VARCHAR", Db2DataType.Db2TypeToName(DB2Type.VarBinary));
			Assert.Equal("LONG VARCHAR", Db2DataType.Db2TypeToName(DB2Type.LongVarBinary));
			Assert.Equal("IBM.Data.DB2.DB2Type.RowId", Db2DataType.GetDb2TypeEnumText("ROWID"));
			Assert.Equal("IBM.Data.DB2.DB2Type.VarBinary", Db2DataType.GetDb2TypeEnumText("VARBINARY"));
			// FOR BIT DATA forms give the bare enum name without the namespace prefix.
			Assert.Equal("LongVarBinary", Db2DataType.GetDb2TypeEnumText("LONG VARCHAR FOR BIT DATA"));
			Assert.Equal("Binary", Db2DataType.GetDb2TypeEnumText("CHAR(4) FOR BIT DATA"));
			Assert.Equal("VarBinary", Db2DataType.GetDb2TypeEnumText("CHARACTER VARYING(8) FOR BIT DATA"));
			// Lower-case "varchar" gives null here, although ToDb2Type ignores case.
			Assert.Null(Db2DataType.GetDb2TypeEnumText("varchar"));
			Assert.Null(Db2DataType.GetDb2TypeEnumText("MYUDT"));
			// OLE DB names ignore case; DBTYPE_GUID falls back to VARCHAR.
			Assert.Equal("INTEGER", Db2DataType.FromOleDbTypeName("dbtype_i4"));
			Assert.Equal("TIMESTAMP", Db2DataType.FromOleDbTypeName("DBTYPE_DBTIMESTAMP"));
			Assert.Equal("GRAPHIC", Db2DataType.FromOleDbTypeName("DBTYPE_WSTR"));
			Assert.Equal("VARCHAR", Db2DataType.FromOleDbTypeName("DBTYPE_GUID"));
		}

		[Fact]
		public void TypesForClrAndCodeModelTypes()
		{
			SortedList s = Db2DataType.GetTypesForClrType("System.String");
			Assert.Equal(8, s.Count);
			// The VARCHAR in the string list carries length 254.
			Assert.Equal(254, ((Db2DataType)s["VARCHAR"]).Length);
			SortedList b = Db2DataType.GetTypesForClrType("System.Byte[]");
			// Four sorted keys, each for a byte array; VARCHAR is marked as bit data.
			Assert.Equal(new object[] { "BLOB", "CHARACTER", "LONG VARCHAR", "VARCHAR" }, new ArrayList(b.Keys).ToArray());
			Assert.True(((Db2DataType)b["VARCHAR"]).ForBitData);
			// The alias decimal is accepted, and its DECIMAL has precision 31.
			Assert.Equal(31, ((Db2DataType)Db2DataType.GetTypesForClrType("decimal")["DECIMAL"]).Precision);
			Assert.True(Db2DataType.GetTypesForClrType("System.Single").Contains("REAL"));
			// The alias float maps only to REAL.
			Assert.Equal(new object[] { "REAL" }, new ArrayList(Db2DataType.GetTypesForClrType("float").Keys).ToArray());
			// System.Object and the empty name both return all 18 types.
			Assert.Equal(18, Db2DataType.GetTypesForClrType("System.Object").Count);
			Assert.Equal(18, Db2DataType.GetTypesForClrType("").Count);
			string n;
			Assert.Equal(new object[] { "INTEGER" }, new ArrayList(Db2DataType.ForCodeModelType(vsCMTypeRef.vsCMTypeRefInt, out n).Keys).ToArray());
			// The out parameter gives the CLR name that matches the code model type.
			Assert.Equal("System.Int32", n);
			Assert.Equal(new object[] { "REAL" }, new ArrayList(Db2DataType.ForCodeModelType(vsCMTypeRef.vsCMTypeRefFloat, out n).Keys).ToArray());
			Assert.True(Db2DataType.ForCodeModelType(vsCMTypeRef.vsCMTypeRefDouble, out n).Contains("FLOAT"));
			// For an object reference both the list and the name come back null, unlike
			// System.Object above.
			Assert.Null(Db2DataType.ForCodeModelType(vsCMTypeRef.vsCMTypeRefObject, out n));
			Assert.Null(n);
		}

		[Fact]
		public void ParseSqlTypeAndTypeFlags()
		{
			// The result holds a code, a type name and a bit-data flag; the flag follows FOR BIT
			// DATA in the text, not the third argument.
			Assert.Equal(new object[] { 7, "VARCHAR", true }, Db2TypeNames.ParseSqlType("VARCHAR(20) FOR BIT DATA", "X", false).ToArray());
			Assert.Equal(new object[] { 7, "VARCHAR", false }, Db2TypeNames.ParseSqlType("CHARACTER VARYING(10)", null, true).ToArray());
			Assert.Equal(new object[] { 7, "VARCHAR", true }, Db2TypeNames.ParseSqlType("CHAR VARYING(40) FOR BIT DATA", null, false).ToArray());
			Assert.Equal(new object[] { 1, "INTEGER", false }, Db2TypeNames.ParseSqlType("INT", null, false).ToArray());
			Assert.Equal(new object[] { 16, "TIMESTAMP", false }, Db2TypeNames.ParseSqlType("TIMESTAMP", null, false).ToArray());
			Assert.Equal(new object[] { 11, "VARGRAPHIC", false }, Db2TypeNames.ParseSqlType("VARGRAPHIC(5)", null, false).ToArray());
			// NUMERIC is reported as DECIMAL and FLOAT as DOUBLE.
			Assert.Equal(new object[] { 2, "DECIMAL", false }, Db2TypeNames.ParseSqlType("NUMERIC(10,2)", null, false).ToArray());
			Assert.Equal(new object[] { 4, "DOUBLE", false }, Db2TypeNames.ParseSqlType("FLOAT", null, false).ToArray());
			// An unrecognised type gives code -1 and the name passed as the second argument.
			Assert.Equal(new object[] { -1, "mine", false }, Db2TypeNames.ParseSqlType("XML", "mine", true).ToArray());
			Assert.Equal(new bool[] { true, false, false }, Db2TypeNames.GetTypeFlags(2));
			Assert.Equal(new bool[] { false, true, true }, Db2TypeNames.GetTypeFlags(7));
			Assert.Equal(new bool[] { false, false, true }, Db2TypeNames.GetTypeFlags(8));
			Assert.Equal(new bool[] { false, true, false }, Db2TypeNames.GetTypeFlags(17));
			// The code -1 that ParseSqlType gives for an unknown type yields three false flags.
			Assert.Equal(new bool[] { false, false, false }, Db2TypeNames.GetTypeFlags(-1));
		}

		// Values.
		[Fact]
		public void ParseValuePerType()
		{
			// Each type returns a value of its own CLR type, boxed.
			Assert.Equal(123L, Db2DataType.FromTypeName("BIGINT").ParseValue("123"));
			Assert.Equal(7, Db2DataType.FromTypeName("INTEGER").ParseValue("7"));
			// Out-of-range or non-numeric input gives null instead of throwing.
			Assert.Null(Db2DataType.FromTypeName("INTEGER").ParseValue("3000000000"));
			Assert.Equal((short)-5, Db2DataType.FromTypeName("SMALLINT").ParseValue("-5"));
			Assert.Null(Db2DataType.FromTypeName("SMALLINT").ParseValue("x"));
			Assert.Equal(15m, Db2DataType.FromTypeName("DECIMAL").ParseValue("15"));
			// REAL parses to a double, as DOUBLE and FLOAT do.
			Assert.Equal(2.0, Db2DataType.FromTypeName("REAL").ParseValue("2"));
			Assert.Equal(3.0, Db2DataType.FromTypeName("DOUBLE").ParseValue("3"));
			Assert.Equal(4.0, Db2DataType.FromTypeName("FLOAT").ParseValue("4"));
			Assert.Equal(new TimeSpan(13, 45, 0), Db2DataType.FromTypeName("TIME").ParseValue("13:45:00"));
			Assert.Null(Db2DataType.FromTypeName("TIME").ParseValue("late"));
			// DATE keeps the text as a string, unlike TIME.
			Assert.Equal("2024-01-02", Db2DataType.FromTypeName("DATE").ParseValue("2024-01-02"));
			Assert.Equal("abc", Db2DataType.FromTypeName("CHAR").ParseValue("abc"));
			// BINARY, BLOB and ROWID turn each character into one byte, 'a' into 97; null input
			// gives null.
			Assert.Equal(new byte[] { 97, 98 }, Db2DataType.FromTypeName("BINARY").ParseValue("ab"));
			Assert.Null(Db2DataType.FromTypeName("BINARY").ParseValue(null));
			Assert.Equal(new byte[] { 97 }, Db2DataType.FromTypeName("BLOB").ParseValue("a"));
			Assert.Equal(new byte[] { 97 }, Db2DataType.FromTypeName("ROWID").ParseValue("a"));
			Assert.Equal("a", Db2DataType.FromTypeName("CLOB").ParseValue("a"));
			Assert.Equal("x", Db2DataType.FromTypeName("MYUDT").ParseValue("x"));
		}

		[Fact]
		public void ParameterValueText()
		{
			DB2Parameter p = new DB2Parameter();
			// An unset value and DBNull both give null.
			Assert.Null(Db2DataType.FromTypeName("INTEGER").GetParameterValueText(p));
			p.Value = DBNull.Value;
			Assert.Null(Db2DataType.FromTypeName("BLOB").GetParameterValueText(p));
			p.Value = 42;
			Assert.Equal("42", Db2DataType.FromTypeName("INTEGER").GetParameterValueText(p));
			// CHAR prints a non-string value with its ToString.
			Assert.Equal("42", Db2DataType.FromTypeName("CHAR").GetParameterValueText(p));
			p.Value = new byte[] { 104, 105 };
			// Byte arrays are decoded to text, so 104 and 105 give "hi", for CLOB as well as the
			// binary types.
			Assert.Equal("hi", Db2DataType.FromTypeName("BLOB").GetParameterValueText(p));
			Assert.Equal("hi", Db2DataType.FromTypeName("ROWID").GetParameterValueText(p));
			Assert.Equal("hi", Db2DataType.FromTypeName("VARBINARY").GetParameterValueText(p));
			Assert.Equal("hi", Db2DataType.FromTypeName("CLOB").GetParameterValueText(p));
			p.Value = "text";
			Assert.Equal("text", Db2DataType.FromTypeName("CLOB").GetParameterValueText(p));
			Assert.Equal("text", Db2DataType.FromTypeName("DBCLOB").GetParameterValueText(p));
			// BLOB needs a byte array, so a string value throws.
			Assert.Throws<InvalidCastException>(() => Db2DataType.FromTypeName("BLOB").GetParameterValueText(p));
		}

		// Type settings XML.
		[Fact]
		public void XmlRoundTripCloneAndCompatibility()
		{
			Db2DataType c = Db2DataType.FromTypeName("CHAR");
			c.Length = 12;
			c.CCSID = true;
			c.CCSIDLength = 1208;
			c.ASCIISchema = true;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<COLUMN/>");
			// AppendXml adds a child element under COLUMN, so FirstChild is read back.
			c.AppendXml(doc.DocumentElement);
			Db2DataType fromNode = new Db2DataType().ReadXml(doc.DocumentElement.FirstChild);
			// Reading a TYPENAME on a base instance returns the matching subclass.
			Assert.IsType<CharType>(fromNode);
			Assert.True(Db2DataType.IsCompatible(c, fromNode));
			Assert.Equal(" CCSID ASCII", fromNode.GetFullTypeDescription(false));

			Db2DataType d = Db2DataType.FromTypeName("DECIMAL");
			d.Precision = 9;
			d.Scale = 3;
			StringWriter sw = new StringWriter();
			XmlTextWriter w = new XmlTextWriter(sw);
			d.WriteXml(w);
			w.Close();
			// WriteXml writes one standalone element; because it has a TYPENAME, ReadXml returns a
			// new instance.
			Db2DataType back = d.ReadXml(Node(sw.ToString()));
			Assert.NotSame(d, back);
			Assert.True(Db2DataType.IsCompatible(d, back));
			Assert.Equal("DECIMAL ( 9,3 )", back.ToSqlDefinition(false, false));

			Db2DataType clone = c.Clone();
			Assert.NotSame(c, clone);
			Assert.True(Db2DataType.IsCompatible(c, clone));
			clone.Length = 5;
			// Compatibility compares settings, so a changed length breaks it.
			Assert.False(Db2DataType.IsCompatible(c, clone));
			Assert.True(Db2DataType.IsCompatible(Db2DataType.FromTypeName("LONGVARBINARY").Clone(), Db2DataType.FromTypeName("LONGVARBINARY")));
			// A type made by the constructor is not compatible with the one FromTypeName builds
			// from the same name.
			Assert.False(Db2DataType.IsCompatible(new Db2DataType("INT"), Db2DataType.FromTypeName("INT")));
			// Two nulls count as compatible; null against a type does not.
			Assert.True(Db2DataType.IsCompatible(null, null));
			Assert.False(Db2DataType.IsCompatible(c, null));
		}

		[Fact]
		public void ReadXmlRules()
		{
			// Without TYPENAME the values go to this instance; a null node changes nothing.
			Db2DataType f = Db2DataType.FromTypeName("FLOAT");
			// For FLOAT the LENGTH element sets Precision.
			Assert.Same(f, f.ReadXml(Node("<T><LENGTH>7</LENGTH></T>")));
			Assert.Equal(7, f.Precision);
			Assert.Same(f, f.ReadXml(null));
			// Catalog rows: bit data from a SYSIBM type with code page 0.
			Assert.True(Db2DataType.FromTypeName("CHAR").ReadXml(Node("<T><CODEPAGE>0</CODEPAGE><TYPESCHEMA> sysibm </TYPESCHEMA></T>")).ForBitData);
			// A non-numeric code page, or any schema other than SYSIBM, does not count.
			Assert.False(Db2DataType.HasSysIbmCodePage(Node("<T><CODEPAGE>x</CODEPAGE><TYPESCHEMA>SYSIBM</TYPESCHEMA></T>")));
			Assert.False(Db2DataType.HasSysIbmCodePage(Node("<T><CODEPAGE>0</CODEPAGE><TYPESCHEMA>USER</TYPESCHEMA></T>")));
			// Length over the limit is cut; a bad boolean reads as false; a bad number throws.
			Db2DataType r = new Db2DataType().ReadXml(Node("<T><TYPENAME>CHARACTER</TYPENAME><LENGTH>300</LENGTH><FOR_BIT_DATA>yes</FOR_BIT_DATA><FOR_MIXED_DATA> TRUE </FOR_MIXED_DATA></T>"));
			Assert.Equal(254, r.Length);
			// "yes" is not a boolean, while " TRUE " is trimmed and read without regard to case.
			Assert.False(r.ForBitData);
			Assert.True(r.ForMixedData);
			Assert.Throws<FormatException>(() => new Db2DataType().ReadXml(Node("<T><TYPENAME>CHAR</TYPENAME><LENGTH>ten</LENGTH></T>")));
			// An unknown TYPENAME is stored in upper case.
			Assert.Equal("MYUDT", new Db2DataType().ReadXml(Node("<T><TYPENAME>myudt</TYPENAME></T>")).Type);
		}
	}
}
