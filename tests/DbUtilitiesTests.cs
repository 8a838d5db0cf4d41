/*
 * Exercises the static helpers of DbUtilities, one group per test: SQL text parsing, identifier
 * quoting and case, XML node access, list and collection comparison, reading, writing and copying
 * files, and loading a type from an assembly file. Each assertion pairs a sample input with its
 * exact result, so the tests also record edge behaviour such as which inputs give null. The file
 * tests work inside a fresh temp folder that the constructor creates and Dispose deletes, and one
 * of them points the shared trace path into it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Xml;
using IBM.Data.DB2;
using IBM.Data.Tools.CommandCache.nongui.utilities;
using Xunit;

namespace IBM.Data.Tools.Tests
{
	// Also sets the static TraceFilePath: every test that does is in this class.
	public class DbUtilitiesTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own uniquely named
		/// folder; the N format keeps dashes and braces out of the name.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "dbutil-" + Guid.NewGuid().ToString("N"));

		public DbUtilitiesTests()
		{
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			// Deletes recursively, taking along whatever a test wrote there, the trace file
			// included.
			Directory.Delete(dir, true);
		}

		// SQL utilities.
		[Fact]
		public void SqlTextUtilities()
		{
			// Only the FROM list up to WHERE counts: the aliases x and y are dropped and the
			// repeated S.T1 is kept once, at its first place.
			Assert.Equal(new object[] { "S.T1", "S.T2", "S.T3" }, DbUtilities.GetFromTableNames("SELECT a, b FROM S.T1 x, S.T2, S.T1 , S.T3 y WHERE a = 1 ORDER BY b").ToArray());
			// A statement without FROM yields null, not an empty list.
			Assert.Null(DbUtilities.GetFromTableNames("VALUES 1"));
			// Two aliases of one table still give a single name.
			Assert.Equal(new object[] { "T1" }, DbUtilities.GetFromTableNames("SELECT * FROM T1 A, T1 B").ToArray());
			// The GROUP BY, HAVING and ORDER BY tails are all cut, leaving the statement before
			// them.
			Assert.Equal("SELECT * FROM T", DbUtilities.StripClauseKeywords("SELECT * FROM T GROUP BY A HAVING B ORDER BY C"));
			string q = "it's";
			// The string is changed in place through ref, with each single quote doubled as SQL
			// literals need.
			DbUtilities.EscapeSingleQuotes(ref q);
			Assert.Equal("it''s", q);
			string db, user, pw, server;
			// The Server value is trimmed and cut at the first space, so ' host:50000 x' becomes
			// host:50000.
			DbUtilities.ParseConnectionParts("Database=SAMPLE;User Id=me;Password=pw;Server= host:50000 x", out db, out user, out pw, out server);
			Assert.Equal(new string[] { "SAMPLE", "me", "pw", "host:50000" }, new string[] { db, user, pw, server });
			// Keys absent from the string leave their out values null, except the server, which
			// falls back to localhost.
			DbUtilities.ParseConnectionParts("Database=SAMPLE", out db, out user, out pw, out server);
			Assert.Null(user);
			Assert.Equal("localhost", server);
			// The names after each colon become the keys; id appears twice but is stored once, and
			// SortedList hands the keys back in sorted order.
			SortedList keys = DbUtilities.ParseSettingsList("a = :id and b = :name or c = :id", "v");
			Assert.Equal(new object[] { "id", "name" }, new ArrayList(keys.Keys).ToArray());
			// An empty string gives null rather than an empty list.
			Assert.Null(DbUtilities.ParseSettingsList("", "v"));
			// Plain keys are upper-cased, while a key holding a dot is wrapped in double quotes
			// and keeps its case.
			Assert.Equal("a = :ID and b = :\"my.key\"", DbUtilities.ReplaceEncodedKeys("a = :id and b = :my.key"));
			Assert.Equal("no keys", DbUtilities.ReplaceEncodedKeys("no keys"));
			// Keys are matched whole, so replacing id leaves the id inside idx alone; each key is
			// upper-cased on its own.
			Assert.Equal("a=:ID or b=:IDX", DbUtilities.ReplaceEncodedKeys("a=:id or b=:idx"));
		}

		// Identifier utilities.
		[Fact]
		public void IdentifierUtilities()
		{
			// Unquoted names are trimmed and upper-cased.
			Assert.Equal("NAME", DbUtilities.CanonicalizeIdentifier(" name "));
			// A name with a space is quoted and keeps its case.
			Assert.Equal("\"my col\"", DbUtilities.CanonicalizeIdentifier("my col"));
			// Text already in quotes is returned as it is, whether or not its inner quotes are
			// doubled.
			Assert.Equal("\"a\"\"b\"", DbUtilities.CanonicalizeIdentifier("\"a\"\"b\""));
			Assert.Equal("\"a\"b\"", DbUtilities.CanonicalizeIdentifier("\"a\"b\""));
			Assert.Equal("\"\" \"\"", DbUtilities.CanonicalizeIdentifier("   "));
			// Null passes through as null.
			Assert.Null(DbUtilities.CanonicalizeIdentifier(null));
			// Each part is canonicalized on its own and joined with dots; only the part holding a
			// space is quoted.
			Assert.Equal("S.\"my table\".C", DbUtilities.JoinQualifiedName("s", "my table", "c"));
			// A null or empty middle part is left out together with its dot.
			Assert.Equal("S.C", DbUtilities.JoinQualifiedName("s", null, "c"));
			Assert.Equal("APP.QTY", DbUtilities.JoinQualifiedName("app", "", "qty"));
			Assert.Equal("APP.ORDERS.QTY", DbUtilities.JoinQualifiedName("app", "orders", "qty"));
			// Trailing blanks are trimmed before the check, the inner quote is doubled and the
			// result is wrapped in quotes.
			Assert.Equal("\"a\"\"b\"", DbUtilities.QuoteIfSpaced("a\"b  "));
			Assert.Equal("\" \"", DbUtilities.QuoteIfSpaced("  "));
			// Trims, drops the outer quotes and undoubles the inner ones; text that was never
			// quoted is upper-cased instead.
			Assert.Equal("a\"b", DbUtilities.UnquoteString(" \"a\"\"b\" "));
			Assert.Equal("ABC", DbUtilities.UnquoteString("abc"));
			Assert.Equal("\"a\"\"b\"", DbUtilities.DoubleQuoteEscape("a\"b"));
			// Text that already begins with a quote is returned unchanged, with no doubling.
			Assert.Equal("\"x", DbUtilities.DoubleQuoteEscape("\"x"));
			// The outer quotes go and each inner quote character turns into a space, so the
			// doubled quote becomes two spaces.
			Assert.Equal("a  b", DbUtilities.StripQuotes(" \"a\"\"b\" "));
			// Lower-cases and then quotes, so the quoted form keeps the lower case.
			Assert.Equal("\"abc\"", DbUtilities.QuoteIdentifierLower("AbC"));
			Assert.Equal("ABC", DbUtilities.NormalizeUpperIdentifier(" abc "));
			// A quoted name is left untouched rather than upper-cased.
			Assert.Equal("\"abc\"", DbUtilities.NormalizeUpperIdentifier("\"abc\""));
			// Splits on dots outside quotes and trims each part; unquoted parts are upper-cased,
			// while the quoted part keeps its case and its inner dot.
			Assert.Equal(new object[] { "S", "My T.x", "C" }, DbUtilities.SplitIdentifierList(" s.\"My T.x\" . c").ToArray());
			// An empty part before the first dot comes back as a single space.
			Assert.Equal(new object[] { " ", "T" }, DbUtilities.SplitIdentifierList(".t").ToArray());
			// A stray quote, text after a closing quote, or an empty string each give null instead
			// of a partial list.
			Assert.Null(DbUtilities.SplitIdentifierList("a\"b"));
			Assert.Null(DbUtilities.SplitIdentifierList("\"a\" b"));
			Assert.Null(DbUtilities.SplitIdentifierList(""));
			// The name is shortened so the suffix still fits and is then quoted: of the ten
			// characters only ABC stays before _X.
			Assert.Equal("\"ABC_X\"", DbUtilities.FitToLength("ABCDEFGHIJ", "_X", 6));
			// A name already within the limit is upper-cased and quoted with no suffix.
			Assert.Equal("\"SHORT\"", DbUtilities.FitToLength("short", "_X", 10));
			// A blank name gives null.
			Assert.Null(DbUtilities.FitToLength(" ", null, 5));
		}

		// XML utilities.
		[Fact]
		public void XmlUtilities()
		{
			XmlDocument doc = new XmlDocument();
			// One element per case: plain text, empty, a padded true, other text, and a
			// DATACONNECTION element with an attribute and a child.
			doc.LoadXml("<R><A k='1'>x</A><E/><B> true </B><C>no</C><DATACONNECTION s='db'><X/></DATACONNECTION></R>");
			XmlNode r = doc.DocumentElement;
			Assert.Equal("x", DbUtilities.GetNodeText(r, "A"));
			// An empty element and a missing one both give null.
			Assert.Null(DbUtilities.GetNodeText(r, "E"));
			Assert.Null(DbUtilities.GetNodeText(r, "Z"));
			// The OrZero form turns the empty text into the string 0.
			Assert.Equal("0", DbUtilities.GetNodeTextOrZero(r, "E"));
			// A padded true comes back trimmed; any other text, or a missing element, gives False.
			Assert.Equal("true", DbUtilities.GetNodeBooleanText(r, "B"));
			Assert.Equal("False", DbUtilities.GetNodeBooleanText(r, "C"));
			Assert.Equal("False", DbUtilities.GetNodeBooleanText(r, "Z"));
			// Takes an XPath from the document root; a path with no match gives null.
			Assert.Equal("1", DbUtilities.GetDocumentAttribute(doc, "/R/A", "k"));
			Assert.Null(DbUtilities.GetDocumentAttribute(doc, "/R/Z", "k"));
			Assert.Null(DbUtilities.GetNodeAttribute(r, "A", "none"));
			// Overwrites an existing attribute, adds a new one, and does nothing at all when the
			// named child is missing.
			DbUtilities.SetNodeAttribute(r, "A", "k", "2");
			DbUtilities.SetNodeAttribute(r, "A", "n", "new");
			DbUtilities.SetNodeAttribute(r, "Z", "n", "lost");
			Assert.Equal("2", DbUtilities.GetNodeAttribute(r, "A", "k"));
			Assert.Equal("new", DbUtilities.GetNodeAttribute(r, "A", "n"));
			// Creates an element holding the given text, appends it as the last child and returns
			// it.
			XmlNode added = DbUtilities.AppendChildElement(r, "NEW", "t");
			Assert.Same(r.LastChild, added);
			Assert.Equal("t", DbUtilities.GetNodeText(r, "NEW"));
			// A null parent gives null.
			Assert.Null(DbUtilities.AppendChildElement(null, "NEW", "t"));
			// Returns the outer XML of the DATACONNECTION child, serialized with double quotes and
			// a self-closing child tag; a node without such a child gives null.
			Assert.Equal("<DATACONNECTION s=\"db\"><X /></DATACONNECTION>", DbUtilities.GetDataConnectionXml(r));
			Assert.Null(DbUtilities.GetDataConnectionXml(added));
		}

		// List utilities.
		[Fact]
		public void ListUtilities()
		{
			// Blank entries and entries in the exclusion list are removed; the empty exclusion
			// string does not keep the blank one.
			Assert.Equal(new string[] { "a", "c" }, DbUtilities.FilterStringArray(new string[] { "a", "b", " ", "c" }, new string[] { "b", "" }));
			// A null source array gives null.
			Assert.Null(DbUtilities.FilterStringArray(null, new string[0]));
			// Null and empty entries are dropped whatever the exclusion list holds.
			Assert.Equal(new string[] { "x" }, DbUtilities.FilterStringArray(new string[] { "x", null, "" }, new string[] { null }));
			Assert.Equal(new string[] { "x" }, DbUtilities.FilterStringArray(new string[] { "x", null }, new string[] { " " }));
			// Items in the ignore list are taken out before comparing, so a, x, b matches a, b.
			Assert.True(DbUtilities.ArraysEqualIgnoring(new string[] { "a", "x", "b" }, new string[] { "a", "b" }, new string[] { "x" }));
			Assert.False(DbUtilities.ArraysEqualIgnoring(new string[] { "a" }, new string[] { "b" }, null));
			// A null array is not equal even to an empty one.
			Assert.False(DbUtilities.ArraysEqualIgnoring(null, new string[0], null));
			// Compares element by element, and SortedLists key by key; collections of different
			// kinds, or a non-collection, are not equivalent.
			Assert.True(DbUtilities.AreEquivalent(new ArrayList { 1, "b" }, new ArrayList { 1, "b" }));
			Assert.False(DbUtilities.AreEquivalent(new ArrayList { 1 }, new ArrayList { 2 }));
			SortedList s1 = new SortedList { { "k", 1 } }, s2 = new SortedList { { "k", 1 } };
			Assert.True(DbUtilities.AreEquivalent(s1, s2));
			Assert.False(DbUtilities.AreEquivalent(s1, new ArrayList { 1 }));
			Assert.False(DbUtilities.AreEquivalent("x", s1));
			// Keys of the first list missing from the second are added to the second, which is
			// itself returned; k keeps 1 from s2 rather than 9, so the values read 1, 1.
			SortedList merged = DbUtilities.MergeSortedLists(new SortedList { { "a", 1 }, { "k", 9 } }, s2);
			Assert.Same(s2, merged);
			Assert.Equal(new object[] { 1, 1 }, new ArrayList(merged.Values).ToArray());
			// A null first list hands back the second unchanged.
			Assert.Same(s1, DbUtilities.MergeSortedLists(null, s1));
			// Removes every occurrence of the character; when nothing is left the result is null,
			// not an empty string.
			Assert.Equal("abc", DbUtilities.StripCharacter("a-b-c", '-'));
			Assert.Null(DbUtilities.StripCharacter("--", '-'));
			// Follows the class chain only: DB2Command derives from Component, but the IDisposable
			// it implements does not count, and null is not an instance of anything.
			Assert.True(DbUtilities.IsInstanceOfType(new DB2Command(), typeof(Component)));
			Assert.False(DbUtilities.IsInstanceOfType(new DB2Command(), typeof(IDisposable)));
			Assert.False(DbUtilities.IsInstanceOfType(null, typeof(object)));
		}

		// Files.
		[Fact]
		public void WriteReadAndAppendFiles()
		{
			string f = Path.Combine(dir, "a.txt");
			// Returns the content it was given.
			Assert.Equal("one\ntwo", DbUtilities.WriteFileText(f, "one\ntwo"));
			Assert.Equal(0xFF, File.ReadAllBytes(f)[0]);
			// Reading goes line by line: each \n comes back as Environment.NewLine, and the last
			// line also gets one.
			Assert.Equal("one" + Environment.NewLine + "two" + Environment.NewLine, DbUtilities.ReadFileText(f));
			string trace = Path.Combine(dir, "trace.txt");
			// AppendTrace writes to this static path, so it must be set before the first append.
			DbUtilities.TraceFilePath = trace;
			DbUtilities.AppendTrace("first");
			DbUtilities.AppendTrace("second");
			// Each entry is preceded by CRLF rather than followed by it, so the file starts with a
			// line break and ends without one.
			Assert.Equal("\r\nfirst\r\nsecond", File.ReadAllText(trace));
			// Blank names write nothing and hand the content back.
			Assert.Null(DbUtilities.ReadFileText(" "));
			Assert.Equal("c", DbUtilities.WriteFileText(null, "c"));
			Assert.Equal("c", DbUtilities.AppendToFile("", "c"));
			// A missing directory is not created; the exception reaches the caller.
			Assert.Throws<DirectoryNotFoundException>(() => DbUtilities.AppendToFile(Path.Combine(dir, "no", "f.txt"), "c"));
		}

		[Fact]
		public void CopyFilesRecursively()
		{
			string src = Path.Combine(dir, "src"), dst = Path.Combine(dir, "dst");
			Directory.CreateDirectory(Path.Combine(src, "sub", "deep"));
			File.WriteAllText(Path.Combine(src, "a.txt"), "a");
			File.WriteAllText(Path.Combine(src, "sub", "deep", "b.txt"), "b");
			Directory.CreateDirectory(dst);
			// A stale file already in the target shows that copying overwrites.
			File.WriteAllText(Path.Combine(dst, "a.txt"), "old");
			// Creates the nested folders in the target as it descends.
			DbUtilities.CopyFilesRecursive(src, dst);
			Assert.Equal("a", File.ReadAllText(Path.Combine(dst, "a.txt")));
			Assert.Equal("b", File.ReadAllText(Path.Combine(dst, "sub", "deep", "b.txt")));
		}

		[Fact]
		public void FindExistingFiles()
		{
			string f = Path.Combine(dir, "here.txt");
			File.WriteAllText(f, "");
			string missing = Path.Combine(dir, "missing.txt");
			// Null, empty and missing paths are skipped, and the first path that exists is
			// returned.
			Assert.Equal(f, DbUtilities.FindFirstExistingFile(new string[] { null, "", missing, f }));
			// When no path exists the result is null.
			Assert.Null(DbUtilities.FindFirstExistingFile(new string[] { missing }));
			// A blank name counts as acceptable, as does a path that exists.
			Assert.True(DbUtilities.IsEmptyOrExistingFile(" "));
			Assert.True(DbUtilities.IsEmptyOrExistingFile(f));
			Assert.False(DbUtilities.IsEmptyOrExistingFile(missing));
		}

		[Fact]
		public void CreateInstanceFromAssemblyFile()
		{
			string assembly = typeof(DB2Connection).Assembly.Location;
			// Loads the assembly from its file and creates an instance of the named type.
			Assert.IsType<DB2Connection>(DbUtilities.CreateInstanceFromAssembly("IBM.Data.DB2.DB2Connection", assembly));
			// An unknown type name gives null, but a missing assembly file throws a plain
			// Exception whose message names the path.
			Assert.Null(DbUtilities.CreateInstanceFromAssembly("IBM.Data.DB2.NoSuchType", assembly));
			string missing = Path.Combine(dir, "none.dll");
			Exception e = Assert.Throws<Exception>(() => DbUtilities.CreateInstanceFromAssembly("X", missing));
			Assert.Equal("The assembly " + missing + " could not be found.", e.Message);
		}
	}
}
