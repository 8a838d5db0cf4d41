/*
 * Tests how CodeModelWrapper scans a source file's code model into class wrappers, method keys and
 * routine parameters with DB2 names, modes and types, for C#, Visual Basic and J# projects. Item
 * adds source text to a project and returns the item's code model. Each test then declares the
 * same namespaces, classes and functions on that model, and Scan expects exactly one class in the
 * element map. SettingsAreSavedAndLoadedBack writes one changed parameter as XML and loads it onto
 * a fresh scan of the same source.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml;
using EnvDTE;
using IBM.Data.Tools.CommandCache.nongui;
using VisualStudio.StandIn;
using Xunit;

namespace IBM.Data.Tools.Tests
{
	public class SignatureScanTests
	{
		/// <summary>
		/// One static method covers ref, out and ten CLR types, and a second method takes no
		/// parameters. The functions declared on the model carry no ref or out, so the expected
		/// INOUT and OUT modes can only be read from this text.
		/// </summary>
		private const string CSharpSource = "using System;\r\nnamespace Shop.Data\r\n{\r\n\tpublic class Routines\r\n\t{\r\n"
			+ "\t\tpublic static int Total(string name, ref int count, out long sum, short small,\r\n\t\t\tdecimal price, double rate, float ratio, DateTime when, TimeSpan span, byte[] data)\r\n\t\t{\r\n\t\t\tsum = 0;\r\n\t\t\treturn 0;\r\n\t\t}\r\n"
			+ "\t\tpublic void Note()\r\n\t\t{\r\n\t\t}\r\n\t}\r\n}\r\n";

		/// <summary>
		/// Two nested namespaces, ByVal and ByRef parameters, and a Byte() array.
		/// </summary>
		private const string VisualBasicSource = "Namespace Billing\r\n    Namespace Inner\r\n        Public Class Rates\r\n"
			+ "            Public Shared Function Compute(ByVal amount As Decimal, ByRef count As Integer, ByVal data As Byte()) As Double\r\n                Return 0\r\n            End Function\r\n"
			+ "        End Class\r\n    End Namespace\r\nEnd Namespace\r\n";

		private static FileCodeModelStandIn Item(string kind, string name, string text)
		{
			// Every project file sits under the temp folder, and that path begins the class ID.
			ProjectStandIn project = new ProjectStandIn("App", kind, Path.Combine(Path.GetTempPath(), "App", "App.proj"));
			return project.AddItem(name, text).FileCodeModel;
		}

		private static CodeClassWrapper Scan(FileCodeModelStandIn model)
		{
			// The element map must hold exactly one entry, so the value at index 0 is the scanned
			// class.
			SortedList map = CodeModelWrapper.Create(StandIn.As<FileCodeModel>(model)).GetElementMap();
			Assert.Equal(1, map.Count);
			return (CodeClassWrapper)map.GetByIndex(0);
		}

		private static FileCodeModelStandIn CSharpRoutines()
		{
			FileCodeModelStandIn model = Item(VisualStudio.StandIn.Environment.CSharpProject, "Routines.cs", CSharpSource);
			ClassStandIn routines = model.DeclareNamespace("Shop.Data").DeclareClass("Routines");
			routines.DeclareFunction("Total", "int", vsCMAccess.vsCMAccessPublic, true).DeclareParameter("name", "string").DeclareParameter("count", "int")
				.DeclareParameter("sum", "long").DeclareParameter("small", "short").DeclareParameter("price", "decimal").DeclareParameter("rate", "double")
				.DeclareParameter("ratio", "float").DeclareParameter("when", "DateTime").DeclareParameter("span", "TimeSpan").DeclareParameter("data", "byte[]");
			routines.DeclareFunction("Note", "void");
			return model;
		}

		[Fact]
		public void CSharpClassesMethodsAndParameters()
		{
			CodeClassWrapper routines = Scan(CSharpRoutines());
			// The ID joins the project path, the item name and the full class name with dots, and
			// a C# class has no root namespace.
			Assert.Equal(Path.Combine(Path.GetTempPath(), "App", "App.proj") + ".Routines.cs.Shop.Data.Routines", routines.ID);
			Assert.Equal(new[] { "Shop.Data.Routines", "Routines", "Shop.Data", null }, new[] { routines.Name, routines.ClassNameAlone, routines.ClassNameSpace, routines.RootNameSpace });

			// A key is the return type, the name and the parameter list in spaced parentheses,
			// each entry being a ref or out slot, the CLR full type name and the parameter name.
			// Note gives "(  )". FullID adds access and static in front.
			Assert.Equal(new[] { "int Total ( " + TotalParameters + " ) ", "void Note (  ) " }, routines.ListOfAllMethods.Keys.Cast<string>().ToArray());
			MethodWrapper total = (MethodWrapper)routines.ListOfAllMethods.GetByIndex(0);
			Assert.Equal("public static int Total ( " + TotalParameters + " ) ", total.FullID);
			Assert.Equal("public void Note (  ) ", ((MethodWrapper)routines.ListOfAllMethods.GetByIndex(1)).FullID);

			RoutineParameter[] parameters = total.Parameters.ParameterList.Values.Cast<RoutineParameter>().ToArray();
			Assert.Equal(TotalParameters, total.Parameters.ID);
			Assert.Equal(TotalParameters, total.Parameters.JoinParameterIds());
			Assert.Equal("int Total ( " + TotalParameters + " ) ", total.Key);
			Assert.Equal("", ((MethodWrapper)routines.ListOfAllMethods.GetByIndex(1)).Parameters.JoinParameterIds());
			// Names are upper-cased. ref gives INOUT and out gives OUT. string maps to VARCHAR,
			// float to REAL, DateTime to DATE, TimeSpan to TIME and byte[] to BLOB, and decimal
			// gets precision 31. A fresh scan differs from default nowhere.
			Assert.Equal(new[] { "NAME", "COUNT", "SUM", "SMALL", "PRICE", "RATE", "RATIO", "WHEN", "SPAN", "DATA" }, parameters.Select(p => p.DB2ParamName));
			Assert.Equal(new[] { "IN", "INOUT", "OUT", "IN", "IN", "IN", "IN", "IN", "IN", "IN" }, parameters.Select(p => p.DB2ParamMode));
			Assert.Equal(new[] { "VARCHAR", "INTEGER", "BIGINT", "SMALLINT", "DECIMAL", "DOUBLE", "REAL", "DATE", "TIME", "BLOB" }, parameters.Select(p => p.GetDataType().Type));
			Assert.Equal(31, parameters[4].GetDataType().Precision);
			Assert.DoesNotContain(parameters, p => p.DiffersFromDefault());

			// Two overloads: each is read from its own declaration.
			FileCodeModelStandIn bank = Item(VisualStudio.StandIn.Environment.CSharpProject, "Bank.cs", "namespace Bank\r\n{\r\n\tpublic class Accounts\r\n\t{\r\n"
				+ "\t\tpublic void Transfer(string fromAcct, string toAcct, decimal amount, out int status)\r\n\t\t{\r\n\t\t\tstatus = 0;\r\n\t\t}\r\n"
				+ "\t\tpublic void Transfer(long batchId, ref double rate)\r\n\t\t{\r\n\t\t}\r\n\t}\r\n}\r\n");
			ClassStandIn accounts = bank.DeclareNamespace("Bank").DeclareClass("Accounts");
			accounts.DeclareFunction("Transfer", "void").DeclareParameter("fromAcct", "string").DeclareParameter("toAcct", "string").DeclareParameter("amount", "decimal").DeclareParameter("status", "int");
			accounts.DeclareFunction("Transfer", "void").DeclareParameter("batchId", "long").DeclareParameter("rate", "double");
			SortedList transfers = Scan(bank).ListOfAllMethods;
			// The keys are sorted, so "System.Int64" puts the two-parameter overload before
			// "System.String". Its ref double then gives INOUT.
			Assert.Equal(new[] { "void Transfer (  System.Int64 batchId, ref System.Double rate ) ", "void Transfer (  System.String fromAcct,  System.String toAcct,  System.Decimal amount, out System.Int32 status ) " },
				transfers.Keys.Cast<string>().ToArray());
			Assert.Equal(new[] { "IN", "INOUT" }, ((MethodWrapper)transfers.GetByIndex(0)).Parameters.ParameterList.Values.Cast<RoutineParameter>().Select(p => p.DB2ParamMode));
		}

		/// <summary>
		/// Entries are joined by ", ", and a blank mode slot leaves two spaces before "System", as
		/// in ",  System.Int16 small".
		/// </summary>
		private const string TotalParameters = " System.String name, ref System.Int32 count, out System.Int64 sum,  System.Int16 small,  System.Decimal price, "
			+ " System.Double rate,  System.Single ratio,  System.DateTime when,  System.TimeSpan span,  System.Byte[] data";

		[Fact]
		public void SettingsAreSavedAndLoadedBack()
		{
			MethodWrapper total = (MethodWrapper)Scan(CSharpRoutines()).ListOfAllMethods.GetByIndex(0);
			RoutineParameter count = (RoutineParameter)total.Parameters.ParameterList[1];
			count.DB2ParamName = "how_many";
			count.DB2ParamMode = "OUT";
			count.SetDataTypeByName("BIGINT");
			Assert.True(count.DiffersFromDefault());
			// A changed mode alone is a difference too.
			RoutineParameter sum = (RoutineParameter)total.Parameters.ParameterList[2];
			sum.DB2ParamMode = "INOUT";
			Assert.True(sum.DiffersFromDefault());

			// WriteXml writes the parameter inside the METHOD element opened around it. CLR_MODE
			// keeps "ref" from the source even though the DB2 mode is now OUT.
			StringWriter text = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(text);
			writer.WriteStartElement("METHOD");
			count.WriteXml(writer);
			writer.WriteEndElement();
			XmlDocument saved = new XmlDocument();
			saved.LoadXml(text.ToString());
			Assert.Equal("ref", saved.SelectSingleNode("//CLR_MODE").InnerText);

			MethodWrapper again = (MethodWrapper)Scan(CSharpRoutines()).ListOfAllMethods.GetByIndex(0);
			// Only count was written, so it alone is expected to load: its name comes back
			// upper-cased as HOW_MANY, while the first parameter keeps its defaults.
			again.Parameters.LoadParameters(saved.DocumentElement);
			RoutineParameter loaded = (RoutineParameter)again.Parameters.ParameterList[1];
			Assert.Equal(new[] { "HOW_MANY", "OUT", "BIGINT" }, new[] { loaded.DB2ParamName, loaded.DB2ParamMode, loaded.GetDataType().Type });
			Assert.True(loaded.DiffersFromDefault());
			Assert.False(((RoutineParameter)again.Parameters.ParameterList[0]).DiffersFromDefault());
		}

		[Fact]
		public void VisualBasicClassesInNestedNamespaces()
		{
			FileCodeModelStandIn model = Item(VisualStudio.StandIn.Environment.VisualBasicProject, "Rates.vb", VisualBasicSource);
			((ProjectItemStandIn)model.Parent).ContainingProject.Properties.Set("RootNamespace", "ShopRoot");
			model.DeclareNamespace("Billing").DeclareNamespace("Inner").DeclareClass("Rates")
				.DeclareFunction("Compute", "Double", vsCMAccess.vsCMAccessPublic, true)
				.DeclareParameter("amount", "Decimal").DeclareParameter("count", "Integer").DeclareParameter("data", "Byte()");

			CodeClassWrapper rates = Scan(model);
			Assert.IsType<RootNamespaceClassWrapper>(rates);
			Assert.Equal(new[] { "Billing.Inner.Rates", "Rates", "Billing.Inner", "ShopRoot" }, new[] { rates.Name, rates.ClassNameAlone, rates.ClassNameSpace, rates.RootNameSpace });
			MethodWrapper compute = (MethodWrapper)rates.ListOfAllMethods.GetByIndex(0);
			// The FullID keeps Visual Basic form: "shared", ByVal and ByRef, an upper-case AS and
			// the type names as declared. ByRef gives INOUT and Byte() gives BLOB.
			Assert.Equal("public shared Double Compute ( ByVal amount AS Decimal, ByRef count AS Integer, ByVal data AS Byte() ) ", compute.FullID);
			RoutineParameter[] parameters = compute.Parameters.ParameterList.Values.Cast<RoutineParameter>().ToArray();
			Assert.All(parameters, p => Assert.IsType<VisualBasicParameter>(p));
			Assert.Equal(new[] { "IN", "INOUT", "IN" }, parameters.Select(p => p.DB2ParamMode));
			Assert.Equal(new[] { "DECIMAL", "INTEGER", "BLOB" }, parameters.Select(p => p.GetDataType().Type));

			// A J# project: the classes of its packages, each a LeafClassWrapper.
			ProjectItemStandIn ledger = new ProjectStandIn("App", VisualStudio.StandIn.Environment.JSharpProject, Path.Combine(Path.GetTempPath(), "App", "App.proj"))
				.AddItem("Ledger.jsl", "package Shop.Orders;\r\n\r\npublic class Ledger\r\n{\r\n\tpublic static int Post(String account)\r\n\t{\r\n\t\treturn 0;\r\n\t}\r\n}\r\n");
			// The J# item gets a code model built from its own buffer, and its package becomes the
			// namespace.
			ledger.FileCodeModel = new FileCodeModelStandIn(ledger.Buffer);
			ledger.FileCodeModel.DeclareNamespace("Shop.Orders").DeclareClass("Ledger").DeclareFunction("Post", "int", vsCMAccess.vsCMAccessPublic, true).DeclareParameter("account", "String");
			CodeClassWrapper ledgerClass = Scan(ledger.FileCodeModel);
			Assert.IsType<LeafClassWrapper>(ledgerClass);
			Assert.Equal("Shop.Orders.Ledger", ledgerClass.Name);
			// This FullID is in C# form with System.String, and it has no static even though the
			// function was declared static.
			Assert.Equal("public int Post (  System.String account ) ", ((MethodWrapper)ledgerClass.ListOfAllMethods.GetByIndex(0)).FullID);
		}
	}
}
