/*
 * Static helper routines for a database tools package hosted in Visual Studio. They cover text
 * file reading and writing with dialogs, XML attribute and text access, and SQL identifier quoting
 * and canonicalizing. They also parse connection strings and FROM lists, copy DB2 commands, query
 * the open solution through the DTE, and create objects from assemblies by reflection. The
 * identifier helpers build on each other: TryUnquote uses NeedsDelimiting and QuoteWithEscapes,
 * and CanonicalizeIdentifier wraps TryUnquote for ReplaceEncodedKeys, JoinQualifiedName and
 * FitToLength. The only shared state is the trace file path and a one-time preload flag read by
 * CreateInstanceFromAssembly.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using EnvDTE;
using IBM.Data.DB2;
using IBM.Data.Tools.db2vstrt;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;
using Microsoft.VisualStudio.VSHelp80;

namespace IBM.Data.Tools.CommandCache.nongui.utilities
{
	/// <summary>
	/// Shared helper routines.
	/// </summary>
	public class DbUtilities
	{
		/// <summary>
		/// Each keyword is padded with spaces so it matches only as a separate word.
		/// TruncateAtKeyword upper-cases the statement but not the keyword, so these entries must
		/// stay upper-case.
		/// </summary>
		public static string[] ClauseKeywords = new string[]{" WHERE ", " GROUP ", " HAVING ", " ORDER " };

		/// <summary>
		/// Characters that end a name in ParseSettingsList. ':' is not among them, so in "x:a:b"
		/// the name read after the first ':' is "a:b".
		/// </summary>
		private static char[] CharRejectSet = new char[]{'\r','\n',' ',',','>','<','!','=','@','#','$','%','^','&','(',')','-','+','*','?','|','\\','/','[',']',';'};

		/// <summary>
		/// Target file of AppendTrace. The field is public and mutable; if it is set blank,
		/// AppendToFile writes nothing and only returns the text.
		/// </summary>
		public static string TraceFilePath = "c:\\DesignerTestTrace.txt";

		/// <summary>
		/// Assemblies loaded once, as name + ".dll" from the tools install path, before the first
		/// type is created in CreateInstanceFromAssembly.
		/// </summary>
		private static string[] PreloadAssemblyNames = new string[]
			{
				"ActiproSoftware.Shared",
				"ActiproSoftware.SyntaxEditor",
				"ActiproSoftware.WinUICore",
				"ActiproSoftware.Wizard",
				"C1.Common",
				"C1.Win.C1FlexGrid",
				"c1.win.c1sizer",
				"db2vc2cs91",
				"db2vcmui91",
				"db2vcnui91",
				"db2vcutl91",
				"db2vdbax91",
				"db2vmdlx91",
				"db2vutlx91",
				"db2vwiz91",
				"IBM.Data.Tools.Debugger",
				"IBM.Data.Tools.Extension.Common",
				"IBM.Data.Tools.ModelExtension.DbExtension",
				"IBM.Data.Tools.Provider.DB2",
				"IBMDesigners",
				"IBMObjects",
				"IBMVSDesgnr",
				"db2vstri91",
				"db2vstrt91",
				"db2vdbg91",
				"db2vdbgi91",
				"db2vls91",
				"db2voptk91",
				"db2vpr91",
				"db2vutil91",
				"db2vwizh91",
				"IBM.Data.Tools.LanguageService.Interop",
				"FlowChart.Net",
				"Overview"
			};
		/// <summary>
		/// Set to true before the preload loop runs, so a preload that fails partway is never
		/// retried on later calls.
		/// </summary>
		private static bool assembliesPreloaded = false;

		/// <summary>
		/// Resolves the addresses of the given host, or of the local host when none is given.
		/// </summary>
		public static IPAddress[] ResolveHostAddresses(string[] args, out string hostName)
		{
			// With no arguments the local machine's own name is resolved. Only the first argument
			// is used.
			hostName = (args != null && args.Length > 0 ? args[0] : System.Net.Dns.GetHostName());
			IPHostEntry ipHostInfo = System.Net.Dns.GetHostEntry(hostName);
			return ipHostInfo.AddressList;
		}

		/// <summary>
		/// To read the specified Text file
		/// </summary>
		/// <param name="fileName">Name of the file</param>
		/// <returns>File Content</returns>
		public static string ReadFileText(string fileName)
		{
			// Null or blank names return null. A failed read also returns null, so callers can't
			// tell the two cases apart.
			if (fileName == null || fileName.Trim() == "")
				return null;

			StringBuilder sb = new StringBuilder();
			StringWriter stringWriter = new StringWriter(sb);

			FileStream fileStream = null;
			string s;
			string content;
			try
			{
				fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				StreamReader streamReader = new StreamReader(fileStream);
				// Lines are rejoined through the StringWriter, so each line ends with
				// Environment.NewLine. The result always ends with a newline, even when the file
				// did not.
				while ((s = streamReader.ReadLine()) != null)
				{
					stringWriter.WriteLine(s);
				}
				content = sb.ToString();
			}
			catch (Exception e)
			{
				// The error text is shown as both message and caption, and null is returned
				// instead of throwing.
				MessageBox.Show(e.Message, e.Message);
				if (stringWriter != null)
					stringWriter.Close();

				if (fileStream != null)
					fileStream.Close();

				return null;
			}
			stringWriter.Close();
			fileStream.Close();
			return content;
		}

		/// <summary>
		/// To write content into the text file
		/// </summary>
		public static string WriteFileText(string filePath, string fileContent)
		{
			// With no path nothing is written, and the content is handed back unchanged.
			if (filePath == null || filePath.Trim() == "")
				return fileContent;

			FileStream fileStream = null;
			StreamWriter wr = null;
			try
			{
				// FileMode.Create truncates an existing file. The text is written as UTF-16
				// (Encoding.Unicode), unlike AppendToFile, which uses the StreamWriter default.
				fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
				wr = new StreamWriter(fileStream, Encoding.Unicode);
				wr.Write(fileContent);
				wr.Close();
				fileStream.Close();
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
				if (wr != null)
					wr.Close();

				if (fileStream != null)
					fileStream.Close();

				// After the message box the exception is rethrown, so the save-dialog helpers that
				// call this also see the failure.
				throw e;
			}
			return fileContent;
		}

		public static string AppendTrace(string debugText)
		{
			// Returns the text passed in, not the file content.
			return AppendToFile(TraceFilePath, debugText);
		}

		/// <summary>
		/// To append content to the text file
		/// </summary>
		public static string AppendToFile(string filePath, string fileContent)
		{
			if (filePath == null || filePath.Trim() == "")
				return fileContent;

			FileStream fileStream = null;

			try
			{
				// Append mode creates the file if it does not exist. Every entry is preceded by
				// CRLF, so a new file starts with an empty line.
				fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write);
				StreamWriter wr = new StreamWriter(fileStream);
				wr.Write("\r\n" + fileContent);
				wr.Close();
			}
			catch (Exception e)
			{
				throw e;
			}
			return fileContent;
		}

		public static string GetDocumentAttribute(XmlDocument xmldoc, string strXpath, string strAttribute)
		{
			// Returns null at whichever step fails: no node for the XPath, a node without an
			// attribute collection (such as a text node), or no attribute of that name.
			XmlNode selectNode = xmldoc.SelectSingleNode(strXpath);

			if (selectNode == null) return null;

			XmlAttributeCollection atts = selectNode.Attributes;

			if (atts == null) return null;

			XmlAttribute att = (XmlAttribute)atts.GetNamedItem(strAttribute);

			if (att == null) return null;

			return att.Value;
		}

		/// <summary>
		/// Invokes F1 Help
		/// </summary>
		public static void ShowHelpTopic(string strKeyword)
		{
			// Without a DTE the help request is silently dropped.
			_DTE dte = GetDteInstance();
			if (dte == null)
			{
				return;
			}
			// The help service is looked up by name on the DTE and shows the topic bound to the F1
			// keyword.
			Help2 helpSvc = (Help2)dte.GetObject("Help2");
			helpSvc.DisplayTopicFromF1Keyword(strKeyword);
		}

		public static string GetNodeAttribute(XmlNode xmldoc, string strXpath, string strAttribute)
		{
			// Same lookup as GetDocumentAttribute, but the XPath is evaluated relative to any node
			// rather than a whole document.
			XmlNode selectNode = xmldoc.SelectSingleNode(strXpath);

			if (selectNode == null) return null;

			XmlAttributeCollection atts = selectNode.Attributes;

			if (atts == null) return null;

			XmlAttribute att = (XmlAttribute)atts.GetNamedItem(strAttribute);

			if (att == null) return null;

			return att.Value;
		}

		public static void SetNodeAttribute(XmlNode xmldoc, string strXpath, string strAttribute, string strValue)
		{
			// A missing node, or a node that can't hold attributes, means nothing is set. An
			// existing attribute is overwritten; otherwise a new one is created.
			XmlNode selectNode = xmldoc.SelectSingleNode(strXpath);

			if (selectNode == null) return;

			XmlAttributeCollection atts = selectNode.Attributes;

			if (atts == null) return;

			XmlAttribute att = (XmlAttribute)atts.GetNamedItem(strAttribute);

			if (att == null)
			{
				// The attribute is created by the node's owner document, because an XmlAttribute
				// can only be appended to nodes of the document that created it.
				att = selectNode.OwnerDocument.CreateAttribute(strAttribute);
				att.Value = strValue;
				selectNode.Attributes.Append(att);
				return;
			}

			att.Value = strValue;
		}

		public static string RemoveCharacter(string message, char ch)
		{
			return message;
		}

		public static string GetNodeTextOrZero(XmlNode node, string path)
		{
			// Missing nodes and empty text both give "0", because GetNodeText turns empty text
			// into null.
			string fieldValue = GetNodeText(node, path);
			if (fieldValue == null) return "0";
			return fieldValue;
		}

		public static string GetNodeBooleanText(XmlNode node, string path)
		{
			string fieldValue = GetNodeText(node, path);
			if (fieldValue == null) return "False";
			// Anything other than true or false in any case gives "False". Valid values keep their
			// case but lose surrounding blanks, so " true " becomes "true".
			switch (fieldValue.Trim().ToUpper())
			{
				case "TRUE":
				case "FALSE":
					return fieldValue.Trim();
				default:
					return "False";
			}
		}

		/// <summary>
		/// Gets the node text associated with the specified Xpath.
		/// </summary>
		public static string GetNodeText(XmlNode xmldoc, string strXpath)
		{
			string strVal = null;
			XmlNode selectNode = xmldoc.SelectSingleNode(strXpath);
			if (selectNode != null)
				strVal = selectNode.InnerText;

			// Empty text becomes null, so callers check only for null. Whitespace-only text is not
			// empty and is returned as is.
			if (strVal != null && strVal.Length == 0) strVal = null;
			return strVal;
		}

		/// <summary>
		/// Collects the names that follow each ':' in the string, each mapped to the default value.
		/// </summary>
		public static SortedList ParseSettingsList(string strValue, string strDefault)
		{
			// Example: "a = :p1 and b = :p2, :p1". The first ':' gives "p1", ending at the space.
			// The next gives "p2", ending at the comma. The last ":p1" runs to the end of the
			// string, so ptrEnd is -1; the key is already present, and the loop breaks. Keys are
			// kept sorted by the default comparer. A ':' directly followed by a reject character
			// adds an empty key. Only null or "" input gives null; input without ':' gives an
			// empty list.
			if (strValue == null || strValue == "") return null;

			string strKey = null;
			SortedList list = new SortedList();
			int ptrEnd = 0;
			int ptrStart = strValue.IndexOf(":");
			while (ptrStart != -1)
			{
				ptrEnd = strValue.IndexOfAny(CharRejectSet, ptrStart + 1);
				if (ptrEnd != -1)
					strKey = strValue.Substring(ptrStart + 1, ptrEnd - ptrStart - 1).Trim();
				else
					strKey = strValue.Substring(ptrStart + 1);

				// The trim here also covers the end-of-string branch, which does not trim.
				// Duplicate names are added only once.
				if (!list.Contains(strKey.Trim()))
					list.Add(strKey.Trim(), strDefault);

				if (ptrEnd == -1)
					break;

				// The search resumes after the terminator, so the terminator is never read as part
				// of the next name.
				ptrStart = strValue.IndexOf(":", ptrEnd + 1);
			}
			return list;
		}

		public static string ReplaceEncodedKeys(string strValue)
		{
			// The default value is only a placeholder; only the keys are used. Example: ":a.b"
			// yields key "a.b". Because '.' forces quoting in NeedsDelimiting, the text becomes
			// ":\"a.b\"", while a plain ":abc" becomes ":ABC".
			SortedList ids = ParseSettingsList(strValue, "SomeID");
			if (ids == null)
			{
				return strValue;
			}
			int i = ids.Count - 1;
			while (i >= 0)
			{
				string id = (string)ids.GetKey(i);
				string strID = CanonicalizeIdentifier(id);
				// Every ":id" is replaced by its canonical form. Keys are taken from the last in sorted
				// order, so a key is replaced before any shorter key that is its prefix.
				strValue = strValue.Replace(":" + id, ":" + strID);
				i--;
			}
			return strValue;
		}

		/// <summary>
		/// Surrounds the string with double quotes, doubling embedded quotes.
		/// Strings that already start with a quote are returned unchanged.
		/// </summary>
		public static string DoubleQuoteEscape(string strValue)
		{
			// Example: ab"c splits into "ab" and "c". Each part gets "" appended, giving ab""c"",
			// and the last pair is cut off, so the result is "ab""c" in quotes. Input that already
			// starts with a quote is returned as is, even if it is never closed.
			if (strValue == null)
				return null;
			if (strValue.StartsWith("\""))
				return strValue;

			string[] arStr = strValue.Split('"');
			string strOutPut = null;
			if (arStr.Length <= 1)
			{
				strOutPut = strValue;
			}
			else
			{
				bool first = true;
				foreach (string val in arStr)
				{
					if (first)
					{
						strOutPut = val;
						first = false;
					}
					else
					{
						strOutPut += val;
					}
					strOutPut += "\"\"";
				}
				// Every part had a quote pair appended, so removing the last one leaves exactly
				// one pair per original quote.
				strOutPut = strOutPut.Substring(0, strOutPut.Length - 2);
			}
			return "\"" + strOutPut + "\"";
		}

		public static string StripQuotes(string strValue)
		{
			// Only values that start with a quote change: every quote becomes a space and the ends
			// are trimmed, so "a""b" becomes a, two spaces, b. Other values are only trimmed.
			if (strValue == null)
				return null;
			strValue = strValue.Trim();
			if (strValue.Length > 0 && strValue.StartsWith("\""))
				return strValue.Replace("\"", " ").Trim();
			return strValue;
		}

		public static string QuoteIdentifierLower(string strName)
		{
			if (strName == null)
				return null;
			// Example: MyTab becomes "mytab". Values that are blank or already quoted come back
			// trimmed and unchanged in case.
			strName = strName.Trim();
			if (strName.Length == 0 || strName.StartsWith("\""))
			{
				return strName;
			}
			strName = strName.Insert(0, "\"");
			strName = strName.Insert(strName.Length, "\"");
			return strName.ToLower();
		}

		public static string ShowOpenFileDialog(string strFileNameFilter, string showDialogWindowTitle, IWin32Window owner)
		{
			OpenFileDialog fileDialog = new OpenFileDialog();
			fileDialog.Title = showDialogWindowTitle;
			fileDialog.Filter = strFileNameFilter;

			// The dialog result is ignored; on cancel FileName keeps its initial empty value, so
			// an empty string means no file was chosen.
			fileDialog.ShowDialog(owner);
			return fileDialog.FileName;
		}

		public static string NormalizeUpperIdentifier(string strValue)
		{
			// A value that starts and ends with a quote keeps its case. Any other value is trimmed
			// and upper-cased, as TryUnquote does for plain names.
			if (strValue == null) return null;
			strValue = strValue.Trim();
			if (strValue.StartsWith("\"") && strValue.EndsWith("\""))
				return strValue;
			return strValue.ToUpper();
		}

		/// <summary>
		/// Returns the entries of the source that do not appear in the exclusions.
		/// Null and blank entries count as equal.
		/// </summary>
		public static string[] FilterStringArray(string[] source, string[] exclusions)
		{
			// Either array being null gives null, which ArraysEqualIgnoring treats as not equal.
			// Kept items stay in order, and duplicates are kept. Apart from the blank case,
			// matching uses ordinal, case-sensitive string equality.
			if (exclusions == null || source == null)
				return null;

			ArrayList result = new ArrayList();
			foreach (string item in source)
			{
				bool excluded = false;
				foreach (string exclusion in exclusions)
				{
					if (((exclusion == null || exclusion.Trim().Length == 0) && (item == null || item.Trim().Length == 0)) ||
						exclusion == item)
					{
						excluded = true;
						break;
					}
				}
				if (!excluded)
					result.Add(item);
			}
			return (string[])result.ToArray(typeof(string));
		}

		public static bool ArraysEqualIgnoring(string[] first, string[] second, string[] ignored)
		{
			// Example: ["A","","B"] and ["A","B"] with ignored [""] both filter to ["A","B"] and
			// compare equal. With ignored null, no filtering happens, and the arrays must match
			// element by element in order.
			if (ignored != null)
			{
				first = FilterStringArray(first, ignored);
				second = FilterStringArray(second, ignored);
			}
			if (first == null || second == null)
				return false;
			if (first.Length != second.Length)
				return false;
			for (int i = 0; i < first.Length; i++)
			{
				if (!first[i].Equals(second[i]))
					return false;
			}
			return true;
		}

		public static object GetPlaceholderObject()
		{
			return null;
		}

		public static object GetEmptyObject()
		{
			return null;
		}

		[Obsolete("Use QueryService or GetService against your package to get the DTE instance")]
		public static _DTE GetDteInstance()
		{
			// The DTE is fetched through the global helper obtained from a new accessor object,
			// and null is returned when the helper has none. The Obsolete attribute makes every
			// caller compile with a warning.
			object dte = null;
			VSIPHelperAccessor accessor = new VSIPHelperAccessorClass();
			VSIPHelper helper = ((IVSIPHelperAccessor)accessor).GetGlobalVSIPHelper();
			dte = ((IVSIPHelper)helper).GetDTEInstance();
			if (dte == null)
				return null;
			return (_DTE)dte;
		}

		/// <summary>
		/// Removes every occurrence of the character from the string.
		/// </summary>
		public static string StripCharacter(string strValue, char ch)
		{
			// Null or blank input is returned unchanged, even when the character is a blank. If
			// every character is removed, the result is null, not "", because strOutput starts as
			// null.
			if (strValue == null || strValue.Trim().Length == 0)
				return strValue;

			string strOutput = null;
			foreach (char c in strValue)
			{
				if (c != ch)
					strOutput += c.ToString();
			}
			return strOutput;
		}

		/// <summary>
		/// Gets the value of a keyword in a connection string.
		/// </summary>
		private static string GetConnectionValue(string connectionString, string keyword)
		{
			// The keyword is found case-insensitively anywhere in the string. The value runs from
			// the next '=' to the next ';'. Example: for "Database=SAMPLE;User Id=u" and "user
			// Id", no ';' follows, so the last-value branch counts leading blanks and then
			// non-blank characters, giving "u".
			if (connectionString == null || connectionString.Trim().Length == 0 || keyword == null)
				return null;

			connectionString = connectionString.Trim();
			int end = connectionString.ToUpper().IndexOf(keyword.ToUpper());
			if (end == -1)
				return null;

			int start = connectionString.ToUpper().IndexOf("=", end);
			end = connectionString.IndexOf(";", start);
			if (end == -1)
			{
				// For the last entry, the value ends at its first inner blank after any leading
				// blanks, so "Server=my host" yields "my".
				string rest = connectionString.Substring(start + 1);
				end = start + 1;
				int pos = 0;
				while (pos < rest.Length && rest[pos] == ' ')
				{
					pos++;
					end++;
				}
				while (pos < rest.Length && rest[pos] != ' ')
				{
					pos++;
					end++;
				}
			}
			return connectionString.Substring(start + 1, end - start - 1).Trim();
		}

		public static void ParseConnectionParts(string connectionString, out string database, out string userId, out string password, out string server)
		{
			// Keywords are matched in any case, and an absent keyword gives null. Only the server
			// gets a default, "localhost".
			database = GetConnectionValue(connectionString, "database");
			userId = GetConnectionValue(connectionString, "user Id");
			password = GetConnectionValue(connectionString, "password");
			server = GetConnectionValue(connectionString, "server");
			if (server == null || server.Trim().Length == 0)
				server = "localhost";
		}

		public static string TruncateAtKeyword(string strValue, string keyword)
		{
			// Only the copy used for searching is upper-cased, so the keyword must already be
			// upper-case. The returned prefix keeps its original case.
			int index = strValue.ToUpper().IndexOf(keyword);
			if (index != -1)
				strValue = strValue.Substring(0, index);
			return strValue;
		}

		public static string StripClauseKeywords(string strValue)
		{
			// The order of the keywords does not change the result: each cut only shortens the
			// text, so the statement ends just before the earliest keyword present.
			for (int i = 0; i < ClauseKeywords.Length; i++)
			{
				strValue = TruncateAtKeyword(strValue, ClauseKeywords[i]);
			}
			return strValue;
		}

		/// <summary>
		/// Gets the distinct table names listed after FROM.
		/// </summary>
		public static ArrayList GetFromTableNames(string statement)
		{
			// Example: "SELECT a FROM T1 x, T2 WHERE a=1" is cut to "SELECT a FROM T1 x, T2".
			// After FROM, "T1" is read, the alias x is skipped up to the comma, and "T2" is read
			// at the end, giving [T1, T2]. FROM is found as the first match in any case. Without
			// FROM the result is null.
			string text = statement.Trim();
			text = StripClauseKeywords(text);
			int fromIndex = text.ToUpper().IndexOf("FROM");
			if (fromIndex == -1)
				return null;

			ArrayList tables = new ArrayList();
			int position = fromIndex + 4;
			string table = null;
			while (position < text.Length)
			{
				position = ReadTableName(text, position, out table);
				// A null name means the reader reached the end of the text, so the list is
				// complete.
				if (table == null)
					return tables;
				// A repeated name is not added again, and its alias is passed over like any other.
				if (!tables.Contains(table))
					tables.Add(table);
				// At the end of the text the loop condition fails, so continue ends the loop.
				if (position >= text.Length)
					continue;
				// Whatever lies between a name and the next comma, such as an alias or a join, is
				// skipped. If there is no further comma, the list has ended.
				int comma = text.IndexOf(",", position);
				if (comma == -1)
					return tables;
				position = comma + 1;
			}
			return tables;
		}

		/// <summary>
		/// Reads the next name, skipping leading blanks and commas.
		/// </summary>
		/// <returns>Index after the name</returns>
		private static int ReadTableName(string statement, int start, out string name)
		{
			// Leading spaces and commas are skipped, then the name runs up to the next space or
			// comma. Only the space character counts as a blank, so tabs and line breaks stay
			// inside a name.
			name = null;
			if (start >= statement.Length)
				return statement.Length;

			string rest = statement.Substring(start);
			foreach (char c in rest)
			{
				if (c != ' ' && c != ',')
					break;
				start++;
			}

			rest = statement.Substring(start);
			int length = 0;
			foreach (char c in rest)
			{
				if (c == ' ' || c == ',')
					break;
				length++;
			}
			name = statement.Substring(start, length);
			return start + length;
		}

		public static string GetDataConnectionXml(XmlNode node)
		{
			string xml = null;
			// Serializes the first DATACONNECTION child, including its own element, through an
			// XmlTextWriter. Null is returned when there is no such child.
			XmlNode connectionNode = node.SelectSingleNode("DATACONNECTION");
			if (connectionNode != null)
			{
				StringBuilder sb = new StringBuilder();
				StringWriter stringWriter = new StringWriter(sb);
				XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
				connectionNode.WriteTo(xmlWriter);
				xml = sb.ToString();
				xmlWriter.Close();
			}
			return xml;
		}

		public static bool IsAssignableFromType(Type type, Type candidate)
		{
			// Walks the candidate's base-class chain up to object, comparing each type for
			// equality. Unlike Type.IsAssignableFrom, interfaces are not considered. Because
			// equality is checked first, object matches only itself.
			if (type.Equals(candidate))
				return true;
			if (candidate.Equals(typeof(object)))
				return false;
			return IsAssignableFromType(type, candidate.BaseType);
		}

		public static bool IsInstanceOfType(object value, Type type)
		{
			// A null value is never an instance of any type.
			if (value == null) return false;
			return IsAssignableFromType(type, value.GetType());
		}

		/// <summary>
		/// Compares two ArrayList or SortedList objects item by item.
		/// </summary>
		public static bool AreEquivalent(object first, object second)
		{
			SortedList firstSorted = null;
			SortedList secondSorted = null;
			ArrayList firstArray = null;
			ArrayList secondArray = null;

			// Each argument must be an ArrayList or a SortedList, or derived from one; otherwise
			// the result is false. The two may be of different kinds.
			if (IsInstanceOfType(first, typeof(ArrayList)))
				firstArray = (ArrayList)first;
			else if (IsInstanceOfType(first, typeof(SortedList)))
				firstSorted = (SortedList)first;
			else
				return false;

			if (IsInstanceOfType(second, typeof(ArrayList)))
				secondArray = (ArrayList)second;
			else if (IsInstanceOfType(second, typeof(SortedList)))
				secondSorted = (SortedList)second;
			else
				return false;

			// A SortedList is enumerated as DictionaryEntry pairs in key order, so two sorted
			// lists match only when both keys and values match position by position.
			ICollection firstItems = firstSorted == null ? (ICollection)firstArray : firstSorted;
			ICollection secondItems = secondSorted == null ? (ICollection)secondArray : secondSorted;

			if (firstItems.Count != secondItems.Count)
				return false;

			IEnumerator firstEnum = firstItems.GetEnumerator();
			IEnumerator secondEnum = secondItems.GetEnumerator();
			while (firstEnum.MoveNext())
			{
				// The counts are equal, so the second enumerator still has an item whenever the
				// first does.
				secondEnum.MoveNext();
				if (!firstEnum.Current.Equals(secondEnum.Current))
					return false;
			}
			return true;
		}

		public static XmlNode AppendChildElement(XmlNode parent, string name, string text)
		{
			// The element is created with an empty namespace URI by the parent's owner document,
			// filled with the text and appended last. A null parent gives null.
			if (parent == null) return null;
			XmlNode node = parent.OwnerDocument.CreateNode(XmlNodeType.Element, name, "");
			node.InnerText = text;
			parent.AppendChild(node);
			return node;
		}

		public static void CopyParameters(DB2Command target, DB2Command source)
		{
			// A null source collection leaves the target's parameters untouched. Otherwise they
			// are cleared and replaced.
			if (source.Parameters == null)
				return;

			target.Parameters.Clear();
			foreach (DB2Parameter parameter in source.Parameters)
			{
				// Each parameter is rebuilt as a new DB2Parameter from all its settings, rather
				// than adding the source's parameter object to the target.
				DB2Parameter copy = new DB2Parameter(parameter.ParameterName, parameter.DB2Type, parameter.Size, parameter.Direction,
					parameter.IsNullable, parameter.Precision, parameter.Scale, parameter.SourceColumn, parameter.SourceVersion, parameter.Value);
				target.Parameters.Add(copy);
			}
		}

		public static DB2Connection CloneConnection(DB2Connection connection)
		{
			if (connection == null)
				return null;
			try
			{
				// On failure the error is shown under a localized caption and null is returned, so
				// callers receive a null connection instead of an exception.
				return (DB2Connection)((ICloneable)connection).Clone();
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, CNLS.loadString("DB2_GENERAL_ERROR"));
				return null;
			}
		}

		public static DB2Command CopyCommand(DB2Command target, DB2Command source, bool cloneConnection)
		{
			try
			{
				// Copies the text, timeout, type, connection (shared or cloned), parameters and
				// UpdatedRowSource onto the target and returns it. Any failure is shown in a
				// message box and gives null.
				target.CommandText = source.CommandText;
				target.CommandTimeout = source.CommandTimeout;
				target.CommandType = source.CommandType;
				if (cloneConnection)
					target.Connection = CloneConnection(source.Connection);
				else
					target.Connection = source.Connection;
				CopyParameters(target, source);
				target.UpdatedRowSource = source.UpdatedRowSource;
				return target;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, CNLS.loadString("DB2_GENERAL_ERROR"));
				return null;
			}
		}

		public static DB2Command CloneCommand(DB2Command command)
		{
			if (command == null) return null;
			// The copy always gets a cloned connection. If cloning fails, CloneConnection returns
			// null, so the copy has no connection.
			DB2Command copy = new DB2Command();
			return CopyCommand(copy, command, true);
		}

		public static void ShowSaveFileDialog(string strFileNameFilter, string strFileDialogTitle, string strFileContents, IWin32Window owner)
		{
			SaveFileDialog fileDialog = new SaveFileDialog();

			fileDialog.Filter = strFileNameFilter;
			fileDialog.Title = strFileDialogTitle;
			// RestoreDirectory returns the process's current directory to its previous value after
			// the dialog closes.
			fileDialog.RestoreDirectory = true;

			if (fileDialog.ShowDialog(owner) == DialogResult.OK)
			{
				// Written only when the user confirms with OK. Write errors are shown by
				// WriteFileText and then rethrown to the caller.
				WriteFileText(fileDialog.FileName, strFileContents);
			}
		}

		public static bool TrySaveFile(string strFileNameFilter, string strFileDialogTitle,
											string strFileContents, IWin32Window owner)
		{
			bool saved = false;
			SaveFileDialog fileDialog = new SaveFileDialog();

			fileDialog.Filter = strFileNameFilter;
			fileDialog.Title = strFileDialogTitle;
			fileDialog.RestoreDirectory = true;

			// Returns true only after the write has succeeded, because a failed write throws out
			// of this method before saved is set.
			if (fileDialog.ShowDialog(owner) == DialogResult.OK)
			{
				WriteFileText(fileDialog.FileName, strFileContents);
				saved = true;
			}
			return saved;
		}

		public static string ShowSaveFileDialogPath(string strFileNameFilter, string strFileDialogTitle, string fileName, IWin32Window owner)
		{
			SaveFileDialog fileDialog = new SaveFileDialog();
			fileDialog.Filter = strFileNameFilter;
			fileDialog.Title = strFileDialogTitle;
			fileDialog.FileName = fileName;
			// The preset file name is offered, and FileName is returned whatever the dialog
			// result, so the result does not say whether the user confirmed.
			fileDialog.ShowDialog(owner);
			return fileDialog.FileName;
		}

		public static string PromptSaveFileName(string strFileNameFilter, string strFileDialogTitle, IWin32Window owner)
		{
			SaveFileDialog fileDialog = new SaveFileDialog();
			fileDialog.Filter = strFileNameFilter;
			fileDialog.Title = strFileDialogTitle;
			// Like ShowOpenFileDialog, the dialog result is ignored and FileName is returned as it
			// stands.
			fileDialog.ShowDialog(owner);
			return fileDialog.FileName;
		}

		public static SortedList MergeSortedLists(SortedList source, SortedList target)
		{
			// If either list is null or empty, the other is returned as it is. Otherwise the
			// target is changed in place: source keys missing from it are added, and existing
			// target values win.
			if (source == null || source.Count == 0)
				return target;
			if (target == null || target.Count == 0)
				return source;

			foreach (object key in source.Keys)
			{
				if (!target.Contains(key))
					target.Add(key, source[key]);
			}
			return target;
		}

		/// <summary>
		/// Joins schema, table and column names with dots, skipping blank parts.
		/// </summary>
		public static string JoinQualifiedName(string schema, string table, string column)
		{
			// Example: ("s", "", "c"). The parts canonicalize to "S", "", "C"; the empty table
			// gets no dot, and the schema gets one because a column follows, giving "S.C".
			schema = CanonicalizeIdentifier(schema);
			table = CanonicalizeIdentifier(table);
			column = CanonicalizeIdentifier(column);

			// Blank parts are skipped: a dot follows each present part that has a present part after it.
			if (schema != null && schema.Trim().Length != 0 && ((table != null && table.Trim().Length != 0) || (column != null && column.Trim().Length != 0)))
				schema += ".";
			if (table != null && table.Trim().Length != 0 && column != null && column.Trim().Length != 0)
				table += ".";

			return schema + table + column;
		}

		/// <summary>
		/// Doubles every single quote in the string.
		/// </summary>
		public static void EscapeSingleQuotes(ref string strValue)
		{
			// Example: O'Neil splits into "O" and "Neil", each gets '' appended, and the last pair
			// is removed, giving O''Neil. The result is written back through the ref argument.
			string[] arStr = strValue.Split('\'');
			string strOutPut = null;
			if (arStr.Length <= 1)
			{
				strOutPut = strValue;
			}
			else
			{
				bool first = true;
				foreach (string val in arStr)
				{
					if (first)
					{
						strOutPut = val;
						first = false;
					}
					else
					{
						strOutPut += val;
					}
					strOutPut += "''";
				}
				strOutPut = strOutPut.Substring(0, strOutPut.Length - 2);
			}
			strValue = strOutPut;
		}

		// Determines if a character requires the identifier to be delimited
		private static bool NeedsDelimiting(char sch)
		{
			// Only the listed punctuation, '^' and '|' force quoting. Letters, digits, underscore
			// and any character not named here count as plain.
			switch (sch)
			{
				case ' ':
				case '!':
				case '"':
				case '#':
				case '$':
				case '%':
				case '&':
				case '\'':
				case '(':
				case ')':
				case '*':
				case '+':
				case ',':
				case '-':
				case '.':
				case '/':
				case ':':
				case ';':
				case '<':
				case '=':
				case '>':
				case '?':
				case '@':
					return true;
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					return false;
			}
			if (sch == '^')
			{
				return true;
			}
			if (sch == '|')
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Surrounds the value with double quotes and doubles the embedded quotes.
		/// Unless every quote is escaped, an existing pair of quotes is kept as one pair.
		/// </summary>
		/// <returns>true if a lone quote was found</returns>
		private static bool QuoteWithEscapes(bool escapeAll, string strVal, out string strOutputString)
		{
			bool loneQuoteFound = false;
			int len, ctr;
			char sch;

			// With escapeAll false, a doubled quote in the input counts as an already-escaped pair
			// and is written once as "", while a lone quote is also written as "" but sets the
			// flag. Example: a""b and a"b both become "a""b" in quotes, but only the second
			// returns true. With escapeAll true every quote is doubled and the flag stays false.
			StringBuilder sb = new StringBuilder();
			len = strVal.Length;
			sb.Append('\"');
			ctr = 0;
			while (ctr < len)
			{
				sch = strVal[ctr];
				if (sch == '\"')
				{
					if (!escapeAll)
					{
						if ((ctr < len - 1) && (strVal[ctr + 1] == '\"'))
							ctr++;
						else
							loneQuoteFound = true;
					}
					sb.Append('\"', 2);
				}
				else
				{
					sb.Append(sch);
				}
				ctr++;
			}
			sb.Append('\"');

			strOutputString = sb.ToString();
			return loneQuoteFound;
		}

		/// <summary>
		/// Converts a value into its identifier form: quoted values are requoted,
		/// plain names are upper-cased and names with special characters are quoted.
		/// </summary>
		public static bool TryUnquote(string strValue, out string strOutput)
		{
			// Null and "" are returned unchanged with true. Examples: abc becomes ABC, my col
			// becomes "my col", and "Mixed" in quotes keeps its case. False is returned only when
			// a quoted value holds a lone quote, and the output is set even then.
			if (strValue == null || strValue.Length == 0)
			{
				strOutput = strValue;
				return true;
			}

			strValue = strValue.Trim();
			int len = strValue.Length;
			if (len == 0)
			{
				strOutput = "\"\" \"\"";
				return true;
			}

			if (len >= 2 && strValue[0] == '\"' && strValue[len - 1] == '\"')
			{
				// The outer quotes are stripped and the inner text requoted, so a lone inner quote
				// makes the result false.
				return !QuoteWithEscapes(false, strValue.Substring(1, len - 2), out strOutput);
			}

			bool plain = true;
			int ctr = 0;
			while (plain && ctr < len)
			{
				plain = !NeedsDelimiting(strValue[ctr]);
				ctr++;
			}

			if (plain)
			{
				strOutput = strValue.ToUpper();
			}
			else
			{
				QuoteWithEscapes(false, strValue, out strOutput);
			}
			return true;
		}

		public static string CanonicalizeIdentifier(string strValue)
		{
			string outputString;
			// When TryUnquote reports a lone quote, the input is returned unchanged instead of the
			// requoted form.
			if (TryUnquote(strValue, out outputString))
				return outputString;
			return strValue;
		}

		public static string QuoteIfSpaced(string strValue)
		{
			// Every non-empty value is quoted, whatever it contains, with each inner quote
			// doubled. Only trailing blanks are trimmed, so " a " becomes " a" in quotes, and an
			// all-blank value becomes a quoted single space.
			if (strValue == null || strValue.Length == 0)
				return strValue;

			strValue = strValue.TrimEnd();
			if (strValue.Length == 0)
				return "\" \"";

			string outputString;
			QuoteWithEscapes(true, strValue, out outputString);
			return outputString;
		}

		/// <summary>
		/// Removes the surrounding quotes and unescapes doubled quotes;
		/// unquoted values are upper-cased.
		/// </summary>
		public static string UnquoteString(string strValue)
		{
			if (strValue == null || strValue.Length == 0)
				return strValue;

			strValue = strValue.Trim();
			int len = strValue.Length;
			if (len == 0)
				return " ";

			// Values not wrapped in quotes are upper-cased, so abc becomes ABC. Whitespace-only
			// input gives a single space.
			if (len < 2 || strValue[0] != '"' || strValue[len - 1] != '"')
				return strValue.ToUpper();

			StringBuilder sb = new StringBuilder();
			int i = 1;
			while (i < len - 1)
			{
				char c = strValue[i];
				// The check i < len - 2 keeps the closing quote from being taken as the second
				// half of a pair. Example: "a""" in outer quotes becomes a".
				if (c == '"' && i < len - 2 && strValue[i + 1] == '"')
				{
					i++;
				}
				sb.Append(c);
				i++;
			}
			return sb.ToString();
		}

		/// <summary>
		/// Splits a dotted identifier into its parts. Unquoted parts are upper-cased.
		/// </summary>
		/// <returns>The parts, or null if the value is not a valid identifier list</returns>
		public static ArrayList SplitIdentifierList(string strValue)
		{
			// A small state machine: expectPart waits for the next part, inPart collects one, and
			// afterPart allows only blanks until a dot. Example: schema."My Tab".col gives SCHEMA,
			// My Tab, COL. Text after a part that is not a dot, such as "a b", makes the value
			// invalid, and null is returned.
			bool valid = true;
			if (strValue == null || strValue.Length == 0)
				return null;

			strValue = strValue.Trim();
			int len = strValue.Length;
			bool expectPart = true;
			bool inPart = false;
			bool afterPart = false;
			bool inQuotes = false;
			ArrayList parts = new ArrayList();
			StringBuilder part = new StringBuilder();

			for (int i = 0; i < len; i++)
			{
				char c = strValue[i];
				if (expectPart)
				{
					if (c == '"')
					{
						inQuotes = true;
						expectPart = false;
						inPart = true;
					}
					else if (c == '.')
					{
						// A dot where a part is expected records a single blank as a placeholder,
						// so "a..b" gives A, a blank, B. A trailing dot adds nothing.
						parts.Add(" ");
					}
					else if (!char.IsWhiteSpace(strValue, i))
					{
						part.Append(c);
						expectPart = false;
						inPart = true;
					}
				}
				else if (inPart)
				{
					if (c == '"')
					{
						if (!inQuotes)
						{
							valid = false;
							part.Append('"');
						}
						else if (i < len - 1 && strValue[i + 1] == '"')
						{
							part.Append('"');
							i++;
						}
						else
						{
							parts.Add(part.ToString());
							part.Length = 0;
							inQuotes = false;
							inPart = false;
							afterPart = true;
						}
					}
					else if (char.IsWhiteSpace(strValue, i))
					{
						if (inQuotes)
						{
							part.Append(c);
						}
						else
						{
							parts.Add(part.ToString().ToUpper());
							part.Length = 0;
							inPart = false;
							afterPart = true;
						}
					}
					else if (c == '.')
					{
						if (inQuotes)
						{
							part.Append('.');
						}
						else
						{
							parts.Add(part.ToString().ToUpper());
							part.Length = 0;
							inPart = false;
							expectPart = true;
						}
					}
					else
					{
						part.Append(c);
					}
				}
				else if (afterPart)
				{
					if (c == '.')
					{
						afterPart = false;
						expectPart = true;
					}
					else if (c != ' ')
					{
						// Only a dot or a space may follow a finished part; a tab or any other
						// character invalidates the list.
						valid = false;
					}
				}
			}

			// A part still open at the end is added upper-cased, even an unterminated quoted part.
			if (inPart)
				parts.Add(part.ToString().ToUpper());

			if (!valid || parts.Count <= 0)
				return null;
			return parts;
		}

		public static string GetSolutionPath()
		{
			// Needs both a full name and a file name, so a solution that was never saved gives
			// null.
			_DTE dte = GetDteInstance();
			if (dte == null || dte.Solution == null)
				return null;
			if (dte.Solution.FullName == null || dte.Solution.FullName.Trim().Length == 0)
				return null;
			if (dte.Solution.FileName == null || dte.Solution.FileName.Trim().Length == 0)
				return null;
			return dte.Solution.FullName;
		}

		/// <summary>
		/// Gets the projects of the open solution that have a code model.
		/// </summary>
		public static ArrayList GetProjectsInSolution(out string solutionName)
		{
			// solutionName stays null unless a saved solution is open. A project is kept when it
			// has items, DataSetCodeGenerator reports a language for it, and at least one of its
			// items yields a FileCodeModel; the search stops at the first such item.
			solutionName = null;
			_DTE dte = GetDteInstance();
			if (dte == null || dte.Solution == null)
				return null;
			if (dte.Solution.FileName == null || dte.Solution.FileName.Trim().Length == 0)
				return null;

			ArrayList projects = DataSetCodeGenerator.GetSolutionProjects(dte);
			solutionName = dte.Solution.FullName;
			ArrayList result = new ArrayList();
			for (int i = 0; i < projects.Count; i++)
			{
				Project project = (Project)projects[i];
				if (project.ProjectItems.Count == 0)
					continue;

				string language;
				if (!DataSetCodeGenerator.GetProjectLanguageName(project, out language))
					continue;

				FileCodeModel codeModel = null;
				foreach (ProjectItem item in project.ProjectItems)
				{
					Enum itemLanguage;
					codeModel = DataSetCodeGenerator.GetFileCodeModel(item, out itemLanguage);
					if (codeModel != null)
						break;
				}
				if (codeModel != null)
					result.Add(project);
			}
			return result;
		}

		/// <summary>
		/// Finds the projects of the open solution that hold web services.
		/// </summary>
		public static bool TryFindWebServices(out ArrayList projects, out string solutionName)
		{
			// Returns true when at least one project has an item whose name contains ".asmx"
			// (case-sensitive). Only the project's own ProjectItems are checked. Any exception
			// makes the result false, but projects already added stay in the list.
			solutionName = null;
			projects = new ArrayList();
			bool found = false;
			try
			{
				_DTE dte = GetDteInstance();
				if (dte == null || dte.Solution == null)
					return found;
				if (dte.Solution.FileName == null || dte.Solution.FileName.Trim().Length == 0)
					return found;

				ArrayList solutionProjects = DataSetCodeGenerator.GetSolutionProjects(dte);
				solutionName = dte.Solution.FullName;
				for (int i = 0; i < solutionProjects.Count; i++)
				{
					Project project = (Project)solutionProjects[i];
					if (project.ProjectItems.Count == 0)
						continue;

					bool hasWebService = false;
					foreach (ProjectItem item in project.ProjectItems)
					{
						if (item.Name.IndexOf(".asmx") != -1)
						{
							hasWebService = true;
							break;
						}
					}
					if (hasWebService)
						projects.Add(project);
				}

				if (projects.Count != 0)
					found = true;
			}
			catch
			{
				found = false;
			}
			return found;
		}

		public static string FindFirstExistingFile(string[] fileNames)
		{
			// Null and empty names are skipped. The first name that exists on disk is returned, or
			// null if none does.
			for (int i = 0; i < fileNames.Length; i++)
			{
				string fileName = fileNames[i];
				if (fileName == null || fileName.Length == 0)
					continue;
				if (File.Exists(fileName))
					return fileName;
			}
			return null;
		}

		public static bool IsEmptyOrExistingFile(string fileName)
		{
			// A blank name counts as acceptable. A non-blank name must exist on disk.
			if (fileName == null || fileName.Trim().Length == 0)
				return true;
			return File.Exists(fileName);
		}

		/// <summary>
		/// Lets the user browse for a script file.
		/// </summary>
		/// <returns>empty string if the user cancels the dialog box</returns>
		public static string ShowOpenDbFileDialog(IWin32Window owner)
		{
			// Builds three description|pattern filters, joined with '|': script files (*.db2,
			// *.sql), text files and all files.
			string fileFilter = CNLS.loadString("DB2FILES") +
										" (*.db2;*.sql)|*.db2;*.sql|" +
										CNLS.loadString("TEXTFILES") +
										" (*.txt)|*.txt|" +
										CNLS.loadString("ALLFILES") + " (*.*)|*.*";

			return ShowOpenFileDialog(fileFilter, CNLS.loadString("WIZ_SELECT_FILE"), owner);
		}

		public static object CreateInstanceFromAssembly(string typeName, string assemblyName)
		{
			// On the first call the listed assemblies are preloaded. If any of them fails, the
			// catch loads only the requested one, and the flag prevents a retry. If the requested
			// assembly cannot be loaded, an exception with a localized message naming it is
			// thrown. Null is returned when the type is not found.
			object objreturn = null;
			Assembly assembly = null;

			try
			{
				try
				{
					if (!assembliesPreloaded)
					{
						assembliesPreloaded = true;
						foreach (string name in PreloadAssemblyNames)
						{
							// Each preloaded assembly is assigned and then overwritten. Only the
							// loading matters, because assembly is set again by LoadFrom right
							// after.
							assembly = Assembly.LoadFile(VSHelperFncs.GetToolsInstallPath() + "\\" + name + ".dll");
						}
					}
					assembly = Assembly.LoadFrom(assemblyName);
				}
				catch
				{
					assembly = Assembly.LoadFrom(assemblyName);
				}
			}
			catch (Exception)
			{
				assembly = null;
			}

			if (assembly == null)
			{
				string[] s = new string[1];
				s[0] = assemblyName;
				throw new Exception(CNLS.loadString("ASSEMBLY_NOT_FOUND", s));
			}

			try
			{
				objreturn = assembly.CreateInstance(typeName);
			}
			catch
			{
				// If CreateInstance throws, the type is looked up and constructed again through
				// Activator.
				Type t = assembly.GetType(typeName);
				if (t != null) objreturn = Activator.CreateInstance(t);
			}

			if (objreturn == null)
			{
				// CreateInstance returns null for a type it cannot find, so the lookup is
				// repeated. A type that cannot be found still gives null.
				Type type = assembly.GetType(typeName);
				if (type != null)
					objreturn = Activator.CreateInstance(type);
			}
			return objreturn;
		}

		/// <summary>
		/// Shortens a name to the maximum length, appending the suffix when shortened.
		/// </summary>
		public static string FitToLength(string name, string suffix, int maxLength)
		{
			// Example: name ABCDEFGHIJ, suffix _1, maxLength 8. reserved = 2 * 2 - 1 = 3, so the
			// first 5 characters plus the suffix give ABCDE_1. The final chain turns this into the
			// quoted identifier "ABCDE_1", because QuoteIfSpaced quotes every non-empty value.
			string result = name;
			if (name == null || name.Trim().Length == 0)
			{
				name = suffix;
				if (name == null || name.Trim().Length == 0)
					return null;
			}

			if (name.Length > maxLength)
			{
				int reserved = 0;
				if (suffix != null)
					reserved = suffix.Length * 2 - 1;
				result = result.Substring(0, maxLength - reserved) + suffix;
				// If the cut kept an opening quote, it is dropped, because its closing quote may
				// have been cut away. UnquoteString then upper-cases the unquoted text.
				if (result.StartsWith("\""))
					result = result.Substring(1);
			}
			return CanonicalizeIdentifier(QuoteIfSpaced(UnquoteString(result)));
		}

		public static void CopyFilesRecursive(string sourceDirectory, string targetDirectory)
		{
			// A trailing separator is added to the target path so that file names can be appended
			// to it directly.
			if (targetDirectory[targetDirectory.Length - 1] != Path.DirectorySeparatorChar)
				targetDirectory = targetDirectory + Path.DirectorySeparatorChar;

			if (!Directory.Exists(targetDirectory))
				Directory.CreateDirectory(targetDirectory);

			// Subdirectories are copied by recursion into same-named folders, which are created
			// when missing. Files overwrite existing files of the same name.
			string[] entries = Directory.GetFileSystemEntries(sourceDirectory);
			foreach (string entry in entries)
			{
				if (Directory.Exists(entry))
					CopyFilesRecursive(entry, targetDirectory + Path.GetFileName(entry));
				else
					File.Copy(entry, targetDirectory + Path.GetFileName(entry), true);
			}
		}
	}
}
