using System;
using System.IO;
using System.Linq;
using System.Xml;
using EnvDTE;
using IBM.Data.Tools.CommandCache.nongui;
using VisualStudio.StandIn;
using Xunit;
using Env = VisualStudio.StandIn.Environment;
using TextBuffer = VisualStudio.StandIn.TextBuffer;
using Assign = IBM.Data.Tools.CommandCache.nongui.DataSetCodeGenerator.IBMVSAssignType;

namespace IBM.Data.Tools.Tests
{
	/// <summary>
	/// Code generation into a designer document (a form of a C# or VB project) of a stand-in
	/// environment.
	/// </summary>
	[Collection("Environment")]
	public class CodeGenTests
	{
		/// <summary>
		/// The asserts cut this text at exact marks such as "Form\r\n\t{", so its CRLF breaks and
		/// tabs must stay as they are. The fields db2DataSet2 and db2DataSet5 are what the
		/// unique-name test counts from.
		/// </summary>
		private const string CSharpForm = "namespace WinApp\r\n{\r\n\tpublic class Form1 : System.Windows.Forms.Form\r\n\t{\r\n"
			+ "\t\tprivate System.Data.DataSet db2DataSet2;\r\n\t\tprivate System.Data.DataSet db2DataSet5;\r\n\r\n"
			+ "\t\tpublic Form1()\r\n\t\t{\r\n\t\t\tInitializeComponent();\r\n\t\t}\r\n\r\n"
			+ "\t\tprivate void InitializeComponent()\r\n\t\t{\r\n\t\t\tthis.Text = \"Form1\";\r\n\t\t}\r\n\t}\r\n}\r\n";

		/// <summary>
		/// Sub New calls MyBase.New() before InitializeComponent(), which lets the VB test see
		/// where the new routine's call lands. The attribute line starting "&lt;System" ends the
		/// slice that test takes after "IContainer".
		/// </summary>
		private const string VisualBasicForm = "Public Class Form2\r\n    Inherits System.Windows.Forms.Form\r\n\r\n"
			+ "    Public Sub New()\r\n        MyBase.New()\r\n        InitializeComponent()\r\n    End Sub\r\n\r\n"
			+ "    Private components As System.ComponentModel.IContainer\r\n\r\n"
			+ "    <System.Diagnostics.DebuggerStepThrough()> Private Sub InitializeComponent()\r\n        Me.Text = \"Form2\"\r\n    End Sub\r\nEnd Class\r\n";

		/// <summary>
		/// Opens the form's designer and returns the generator for it; text is the form's text.
		/// </summary>
		private static DataSetCodeGenerator Open(string kind, string language, out TextBuffer text)
		{
			// A new environment on every call, so a second Open in one test starts from a fresh
			// copy of the form text.
			Env env = new Env();
			// Any kind other than Env.VisualBasicProject gets the C# form, including the kind
			// string passed by PropertyStyleGeneratorCallsSetters.
			bool vb = kind == Env.VisualBasicProject;
			ProjectStandIn project = env.AddProject("WinApp", kind, Path.Combine(Path.GetTempPath(), "codegen"));
			ProjectItemStandIn item = project.AddItem(vb ? "Form2.vb" : "Form1.cs", vb ? VisualBasicForm : CSharpForm);
			// The VB class is declared at top level, and the C# class inside namespace WinApp, as
			// in each form's text.
			ClassStandIn form = vb ? item.FileCodeModel.DeclareClass("Form2") : item.FileCodeModel.DeclareNamespace("WinApp").DeclareClass("Form1");
			form.DeclareVariable(vb ? "components" : "db2DataSet2", "System.Data.DataSet");
			if (!vb)
				form.DeclareVariable("db2DataSet5", "System.Data.DataSet");
			form.DeclareFunction(vb ? "New" : "Form1", "void");
			form.DeclareFunction("InitializeComponent", "void", vsCMAccess.vsCMAccessPrivate);
			text = item.Buffer;
			// Makes the designer the active document, with its root named after the class;
			// CreateGeneratorForActiveDocument below is handed env.Dte.
			DocumentStandIn designer = env.OpenDesigner(item, vb ? "Form2" : "Form1");
			// A null language keeps the designer's own.
			designer.Language = language ?? designer.Language;
			return DataSetCodeGenerator.CreateGeneratorForActiveDocument(env.Dte);
		}

		/// <summary>
		/// A data set field, its creation, a name, a call, a reference, a method call's result
		/// and a property set: in this order, or by kind in blocking style.
		/// </summary>
		private const string Expression = "EXPRESSION", Reference = "VAR_REFERENCE";

		/// <summary>
		/// The asserts expect these statements in queued order (Name, Create, Table, Others) in the
		/// usual style. Blocking style groups them instead: Create, then Name and Others, then
		/// Table.
		/// </summary>
		private static void AddStatements(DataSetCodeGenerator generator)
		{
			// The comment text "The orders" comes out as "// The orders" above the C# field.
			generator.AddVariableNode("ordersSet", "System.Data.DataSet", "The orders", "vsCMAccessPrivate");
			generator.AddAssignmentNode("ordersSet.DataSetName", Expression, "Name", new[] { "Orders", Expression }, null);
			generator.AddInitializerNode("ordersSet", "System.Data.DataSet", "Create", new[] { generator.AddMethodCallParam("Orders", Expression, null) });
			generator.AddVariablestmt("ordersSet.Tables", "Add", "Table", new[] {
				generator.CreateInitializerParam("System.Data.DataTable", null, new[] { generator.AddMethodCallParam("7", Assign.EXPRESSION_INT.ToString(), "System.Object") }, "System.Data.DataTable") });
			// A reference is written bare. VB writes it as [nameSpace], because Namespace is a VB
			// keyword.
			generator.AddAssignmentNode("ordersSet.Namespace", Reference, null, new[] { "nameSpace", Reference }, null);
			generator.AddAssignmentNode("ordersSet.Prefix", Assign.METHOD_CALL.ToString(), null, null,
				generator.CreateMethodCallNode("Defaults", "Prefix", null, new[] { generator.AddMethodCallParam("p", Reference, null) }));
			generator.AddAssignmentNode("ordersSet", Assign.SETTER.ToString(), null, null,
				generator.CreateMethodCallNode("ordersSet", "set_Locale", null, new[] { generator.AddMethodCallParam("culture", Reference, null) }));
		}

		/// <summary>
		/// The text between the two marks, lines trimmed, blank lines left out, joined with '|'.
		/// </summary>
		private static string Lines(string text, string from, string to)
		{
			// Starts just after the first "from" and stops at the first "to" after that. If "to"
			// is missing, IndexOf gives -1, the length goes negative and Substring throws.
			int start = text.IndexOf(from) + from.Length;
			return Lines(text.Substring(start, text.IndexOf(to, start) - start));
		}

		private static string Lines(string part)
		{
			// Splitting on both '\r' and '\n' leaves an empty entry inside each CRLF; the Where
			// drops those together with blank lines. Example: "a\r\n\r\n\tb" gives "a|b".
			return string.Join("|", part.Split('\r', '\n').Select(line => line.Trim()).Where(line => line.Length != 0));
		}

		private static string Written(DataSetCodeGenerator generator, string element)
		{
			// Whitespace is kept so the element text still has the line breaks that Lines splits
			// on.
			XmlDocument written = new XmlDocument { PreserveWhitespace = true };
			written.LoadXml(generator.GeneratedCode);
			// A missing element makes SelectSingleNode return null, and this line then throws
			// NullReferenceException.
			return written.SelectSingleNode("/IBMVS_CODE_GEN/" + element).InnerText;
		}

		/// <summary>
		/// Every piece after Name starts with '|', so the pieces join straight into a Lines result.
		/// Where one piece is compared alone (1085, 1087, 1115), the test adds the '|' to the other
		/// side instead.
		/// </summary>
		private const string Name = "// Name|ordersSet.DataSetName = \"Orders\";", Create = "|// Create|ordersSet = new System.Data.DataSet(\"Orders\");",
			Table = "|// Table|ordersSet.Tables.Add(((System.Data.DataTable)(new System.Data.DataTable(((object)(7))))));",
			Others = "|ordersSet.Namespace = nameSpace;|ordersSet.Prefix = Defaults.Prefix(p);|ordersSet.set_Locale(culture);";

		[Fact]
		public void CSharpStatementsGoIntoInitializeComponentInOrder()
		{
			TextBuffer text;
			DataSetCodeGenerator generator = Open(Env.CSharpProject, null, out text);
			Assert.IsType<CSharpCodeGenerator>(generator);
			// CodeWriteOut is set here because the asserts from 1083 on read GeneratedCode.
			generator.DoInsertCode = true;
			generator.CodeWriteOut = true;
			AddStatements(generator);
			generator.GenerateCode();

			// The new field and its comment are expected before db2DataSet2, ahead of the form's
			// existing fields.
			Assert.Equal("// The orders|private System.Data.DataSet ordersSet;|private System.Data.DataSet db2DataSet2;", Lines(text.Text, "Form\r\n\t{", "\r\n\t\tprivate System.Data.DataSet db2DataSet5"));
			// With no InsertionRoutineName set, the statements are expected to follow this.Text in
			// InitializeComponent.
			Assert.Equal("this.Text = \"Form1\";|" + Name + Create + Table + Others, Lines(text.Text, "InitializeComponent()\r\n\t\t{", "\t\t}"));
			Assert.Equal("ordersSet", generator.LastKnownAddedVariable);

			Assert.Equal("Form1|InitializeComponent", Written(generator, "CLASS_NAME") + "|" + Written(generator, "INSERTION_ROUTINE_NAME"));
			// In the XML the field has no access word, although the buffer got "private".
			Assert.Equal("// The orders|System.Data.DataSet ordersSet;", Lines(Written(generator, "VARIABLE_DECLS")));
			Assert.Equal(Create, "|" + Lines(Written(generator, "INITIALIZERS")));
			Assert.Equal(Name + Others, Lines(Written(generator, "ASSIGNMENTS")));
			Assert.Equal(Table, "|" + Lines(Written(generator, "FUNCTION_CALLS")));

			// An int and a bool assignment, a call on a this.-prefixed target, a nested initializer's comment.
			generator = Open(Env.CSharpProject, null, out text);
			generator.DoInsertCode = true;
			generator.AddAssignmentNode("cmd.CommandTimeout", Assign.EXPRESSION_INT.ToString(), null, new[] { "45", Assign.EXPRESSION_INT.ToString() }, null);
			generator.AddAssignmentNode("cmd.Enabled", Assign.EXPRESSION_BOOL.ToString(), null, new[] { "true", Assign.EXPRESSION_BOOL.ToString() }, null);
			// The expected this.caption shows that LocalVarPrefix is "this." for C#.
			generator.AddVariablestmt(generator.LocalVarPrefix + "caption", "BringToFront", null, null);
			// The parameter's comment "own link" is expected directly after "Command on the link",
			// with no space between them.
			generator.AddInitializerNode("link", "Link", "Command on the link", new[] { generator.CreateInitializerParam("Link", "own link", null, null) });
			generator.GenerateCode();
			Assert.Equal("this.Text = \"Form1\";|cmd.CommandTimeout = 45;|cmd.Enabled = true;|this.caption.BringToFront();|// Command on the linkown link|link = new Link(new Link());",
				Lines(text.Text, "InitializeComponent()\r\n\t\t{", "\t\t}"));
		}

		[Fact]
		public void CSharpNewRoutineInBlockingStyle()
		{
			TextBuffer text;
			DataSetCodeGenerator generator = Open(Env.CSharpProject, null, out text);
			// This routine does not exist in the form; after EnsureCodeClass the expected text
			// shows it created.
			generator.InsertionRoutineName = "InitializeDb2";
			generator.DoInsertCode = true;
			generator.CodeGenBlockingStyle = true;
			Assert.True(generator.EnsureCodeClass());
			AddStatements(generator);
			generator.GenerateCode();

			// The call to the new routine is expected after InitializeComponent() in C#. In VB
			// (1132) it comes between MyBase.New() and InitializeComponent().
			Assert.Equal("InitializeComponent();|//Calls the routine that holds the DB2 generated code.|InitializeDb2();", Lines(text.Text, "Form1()\r\n\t\t{", "\t\t}"));
			Assert.Equal("this.Text = \"Form1\";", Lines(text.Text, "InitializeComponent()\r\n\t\t{", "\t\t}"));
			// The slice runs from the end of InitializeComponent to the class's closing brace, so
			// the whole new region is checked.
			Assert.Equal("#region DB2 generated code|// Required by the DB2 designer.|// Do not modify the contents of this method with the code editor;|// it is regenerated by the DB2 designer.|private void InitializeDb2()|{"
				+ Create + "|" + Name + Others + Table + "|}|#endregion", Lines(text.Text, "Form1\";\r\n\t\t}", "\t}\r\n}"));
		}

		[Fact]
		public void VisualBasicNewRoutineCalledAfterMyBaseNew()
		{
			TextBuffer text;
			DataSetCodeGenerator generator = Open(Env.VisualBasicProject, null, out text);
			Assert.IsType<VisualBasicCodeGenerator>(generator);
			generator.InsertionRoutineName = "InitializeDb2";
			generator.DoInsertCode = true;
			Assert.True(generator.EnsureCodeClass());
			AddStatements(generator);
			generator.GenerateCode();

			// The VB field is expected with no comment line above it, unlike the C# field.
			Assert.Equal("Inherits System.Windows.Forms.Form|Private ordersSet As System.Data.DataSet", Lines(text.Text, "Form2", "Public Sub New"));
			Assert.Equal("MyBase.New()|'Calls the routine that holds the DB2 generated code.|InitializeDb2()|InitializeComponent()", Lines(text.Text, "Sub New()", "End Sub"));
			// VB output has no semicolons, and the casts become CType.
			Assert.Equal("'Required by the DB2 designer.|'Do not modify the contents of this method with the code editor;|'it is regenerated by the DB2 designer.|Private Sub InitializeDb2()"
				+ "|'Name|ordersSet.DataSetName = \"Orders\"|'Create|ordersSet = New System.Data.DataSet(\"Orders\")|'Table|ordersSet.Tables.Add(CType(New System.Data.DataTable(CType(7,Object)),System.Data.DataTable))"
				+ "|ordersSet.Namespace = [nameSpace]|ordersSet.Prefix = Defaults.Prefix(p)|ordersSet.set_Locale(culture)|End Sub", Lines(text.Text, "IContainer", "<System"));
			Assert.Equal("New System.Data.Common.DataTableMapping() {5, \"Hello\"}", generator.GenerateSampleCode());
		}

		[Fact]
		public void UniqueNamesAndTheLastAddedVariable()
		{
			TextBuffer text;
			DataSetCodeGenerator generator = Open(Env.CSharpProject, null, out text);
			int index;
			// With db2DataSet2 and db2DataSet5 taken, the index is one past the highest (6), not
			// the first free number (3). The name db2Adapter has no fields yet, so it starts at 1
			// (1148).
			Assert.Equal("db2DataSet6", generator.GenerateUniqueName("db2", "db2DataSet", out index));
			Assert.Equal(6, index);
			// Before anything is added, the last declared field is expected here.
			Assert.Equal("db2DataSet5", generator.LastKnownAddedVariable);
			Assert.Equal("db2Adapter1", generator.GenerateUniqueName("db2", "db2Adapter", out index));
			Assert.True(generator.HasVariable("db2DataSet2"));
			// A name only generated, never added, is not a variable.
			Assert.False(generator.HasVariable("db2DataSet6"));

			// The new field follows the last one of its family; a name already taken is not reused.
			generator.AddVariableNode("db2DataSet6", "System.Data.DataSet", null, "vsCMAccessPublic");
			generator.GenerateCode();
			// The new public field is expected after db2DataSet5, the last of its family.
			Assert.Equal("private System.Data.DataSet db2DataSet2;|private System.Data.DataSet db2DataSet5;|public System.Data.DataSet db2DataSet6;", Lines(text.Text, "Form\r\n\t{", "public Form1"));
			Assert.True(generator.HasVariable("db2DataSet6"));
			Assert.Equal("db2DataSet7", generator.GenerateUniqueName("db2", "db2DataSet", out index));

			Assert.True(generator.SetLastAddedVariable("db2DataSet2"));
			Assert.Equal("db2DataSet2", generator.LastKnownAddedVariable);
			// A name the class lacks reads back as null, and SetLastAddedVariable refuses it with
			// false.
			generator.LastKnownAddedVariable = "missing";
			Assert.Null(generator.LastKnownAddedVariable);
			Assert.False(generator.SetLastAddedVariable("missing"));
		}

		[Fact]
		public void PropertyStyleGeneratorCallsSetters()
		{
			TextBuffer text;
			DataSetCodeGenerator generator = Open("{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}", "Visual JSharp", out text);
			// The language "Visual JSharp" is expected to select CSharpPropertyCodeGenerator, even
			// though the form is C#.
			Assert.IsType<CSharpPropertyCodeGenerator>(generator);
			generator.DoInsertCode = true;
			generator.GeneratePropertyMethod("ordersSet", "DataSetName", "Name", new[] { Expression, "Orders", Reference, "culture" }, null);
			generator.GenerateCode();
			Assert.Equal("this.Text = \"Form1\";|// Name|ordersSet.set_DataSetName(\"Orders\", culture);", Lines(text.Text, "InitializeComponent()\r\n\t\t{", "\t\t}"));
			// In the property style, GetUnchangedName turns a name into its getter call: Total
			// gives get_Total().
			Assert.Equal("get_Total()", generator.GetUnchangedName("Total"));
			Assert.Equal("new System.Data.Common.DataTableMapping[] {|5,|\"Hello\"}", Lines(generator.GenerateSampleCode()));
		}

		[Fact]
		public void RulesOfRoutinesAndAccess()
		{
			TextBuffer text;
			DataSetCodeGenerator generator = Open(Env.CSharpProject, null, out text);
			string before = text.Text;
			// The new routine goes after a member that must exist.
			generator.InsertionRoutineName = "InitializeDb2";
			// "Nowhere" names no member, so EnsureCodeClass throws ArgumentException; 1191 checks
			// that the buffer is untouched.
			generator.InsertionRoutineFuncPostPos = "Nowhere";
			generator.DoInsertCode = true;
			Assert.Throws<ArgumentException>(() => generator.EnsureCodeClass());
			Assert.Equal(before, text.Text);

			// Without inserting code, an unknown routine is let be: fields only, no statements.
			generator.DoInsertCode = false;
			Assert.True(generator.EnsureCodeClass());
			generator.CodeWriteOut = true;
			AddStatements(generator);
			generator.GenerateCode();
			Assert.Contains("private System.Data.DataSet ordersSet;", text.Text);
			Assert.DoesNotContain("Orders\"", text.Text);
			// With no routine, the routine-name element is expected to hold a single space.
			Assert.Equal(" ", Written(generator, "INSERTION_ROUTINE_NAME"));

			// The access text must name a vsCMAccess value.
			Assert.True(generator.EnsureCodeClass());
			// "Private" is not a vsCMAccess name such as vsCMAccessPrivate, so GenerateCode throws
			// and the field is not added.
			generator.AddVariableNode("other", "System.Int32", null, "Private");
			Assert.Throws<ArgumentException>(() => generator.GenerateCode());
			Assert.False(generator.HasVariable("other"));
		}
	}
}
