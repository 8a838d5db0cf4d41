/*
 * Tests DbUtilities and DataSetCodeGenerator against a scripted development environment holding
 * the Shop solution: solution and project lookup, project languages, code-behind models, class
 * searches through bases, data set classes and names, generators for the active designer, document
 * text insertion and help topics. Shop builds the solution in a temp folder and opens it in Env,
 * and some calls under test find Env's Dte without being handed it, so every test that builds one
 * runs in the Environment collection, one at a time.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using EnvDTE;
using IBM.Data.Tools.Archive;
using IBM.Data.Tools.CommandCache.nongui;
using IBM.Data.Tools.CommandCache.nongui.utilities;
using VisualStudio.StandIn;
using Xunit;
using Env = VisualStudio.StandIn.Environment;
using TextBuffer = VisualStudio.StandIn.TextBuffer;
using Lang = IBM.Data.Tools.CommandCache.nongui.DataSetCodeGenerator.ProjectLanguage;

namespace IBM.Data.Tools.Tests
{
	/// <summary>
	/// A solution in a temp folder: WinApp (C#) with a form, data set classes (one nested under a
	/// folder item), a web page and a web service with code-behinds and a script; VbApp (VB) with a
	/// form and a data set class at file level; Setup, a project of another kind.
	/// </summary>
	public class Shop : IDisposable
	{
		/// <summary>
		/// The code model declarations made for Form1 in the constructor mirror this text.
		/// </summary>
		public const string FormText = "namespace WinApp\n{\n\tpublic class Form1 : System.Windows.Forms.Form\n\t{\n\t\tpublic Form1()\n\t\t{\n\t\t\tInitializeComponent();\n\t\t}\n\n\t\tprivate void InitializeComponent()\n\t\t{\n\t\t}\n\t}\n}\n";
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "shop-" + Guid.NewGuid().ToString("N"));
		public readonly Env Env = new Env();
		public readonly ProjectStandIn App, VbApp, Setup;
		public readonly ProjectItemStandIn Form, DataSet1, DataFolder, DataSet3, Page, PageCode, Service, ServiceCode, Script, VbForm;

		public Shop()
		{
			Directory.CreateDirectory(Folder);
			// Opening the solution first gives the projects added below a solution to join.
			Env.OpenSolution(Path.Combine(Folder, "Shop.sln"));
			App = Env.AddProject("WinApp", Env.CSharpProject, Path.Combine(Folder, "WinApp"));
			Form = App.AddItem("Form1.cs", FormText);
			// Declares the namespace and class in the item's code model by hand, matching its
			// text.
			Form.FileCodeModel.DeclareNamespace("WinApp").DeclareClass("Form1", "System.Windows.Forms.Form");
			DataSet1 = App.AddItem("DB2DataSet1.cs");
			DataSet1.FileCodeModel.DeclareNamespace("WinApp").DeclareClass("DB2DataSet1", "System.Data.DataSet");
			// A folder item; DB2DataSet3 sits beneath it so that searches must descend into nested
			// items.
			DataFolder = App.AddItem("Data");
			DataSet3 = DataFolder.AddItem("DB2DataSet3.cs");
			DataSet3.FileCodeModel.DeclareNamespace("WinApp").DeclareClass("DB2DataSet3", "System.Data.DataSet");
			Page = App.AddItem("Default.aspx");
			// Nested under the page as its code-behind.
			PageCode = Page.AddItem("Default.aspx.cs");
			Service = App.AddItem("Service1.asmx");
			// The resx is added before the code-behind, so a search for the code file has to skip
			// it.
			Service.AddItem("Service1.asmx.resx");
			ServiceCode = Service.AddItem("Service1.asmx.cs");
			Script = App.AddItem("Script1.db2", "-- script\n");
			VbApp = Env.AddProject("VbApp", Env.VisualBasicProject, Path.Combine(Folder, "VbApp"));
			VbForm = VbApp.AddItem("Form2.vb");
			// VB classes are declared at file level, with no namespace.
			VbForm.FileCodeModel.DeclareClass("Form2", "System.Windows.Forms.Form");
			VbApp.AddItem("DB2DataSet2.vb").FileCodeModel.DeclareClass("DB2DataSet2", "System.Data.DataSet");
			// A project kind that is neither the C# nor the Visual Basic constant, so its language
			// is unknown.
			Setup = Env.AddProject("Setup", "{54435603-DBB4-11D2-8724-00A0C9A8B90C}", Path.Combine(Folder, "Setup"));
			Setup.AddItem("Form3.cs");
		}

		/// <summary>
		/// Views a Shop object as the EnvDTE interface type T that the methods under test take.
		/// </summary>
		public static T As<T>(object o) where T : class
		{
			return StandIn.As<T>(o);
		}

		public void Dispose()
		{
			// Deleted only if present.
			if (Directory.Exists(Folder))
				Directory.Delete(Folder, true);
		}
	}

	[Collection("Environment")]
	public class EnvironmentTests
	{
		private class HelpControl : Control
		{
			public void PressF1()
			{
				// Builds a window message with the given number and delivers it straight to
				// WndProc with no real key press; reading Handle creates the window handle if
				// needed.
				Message m = Message.Create(Handle, 0x0053, IntPtr.Zero, IntPtr.Zero);
				WndProc(ref m);
			}
		}

		private static object[] Names(IEnumerable projects)
		{
			ArrayList names = new ArrayList();
			// Each element is cast to Project, and names come back in enumeration order.
			foreach (Project project in projects)
				names.Add(project.Name);
			return names.ToArray();
		}

		[Fact]
		public void SolutionProjectsAndLanguages()
		{
			using (Shop shop = new Shop())
			{
				// GetDteInstance finds this Shop's environment without being passed it.
				_DTE dte = DbUtilities.GetDteInstance();
				Assert.Same(shop.Env.Dte, dte);
				Assert.Equal(Path.Combine(shop.Folder, "Shop.sln"), DbUtilities.GetSolutionPath());
				// All three projects are listed, whatever their language.
				Assert.Equal(new object[] { "WinApp", "VbApp", "Setup" }, Names(DataSetCodeGenerator.GetSolutionProjects(dte)));

				string name;
				// Setup's project kind maps to Unknown, and the name lookup for it reports false.
				Assert.Equal(Lang.CSharp, DataSetCodeGenerator.GetProjectLanguage(Shop.As<Project>(shop.App)));
				Assert.True(DataSetCodeGenerator.GetProjectLanguageName(Shop.As<Project>(shop.VbApp), out name));
				Assert.Equal("Visual Basic", name);
				Assert.Equal(Lang.Unknown, DataSetCodeGenerator.GetProjectLanguage(Shop.As<Project>(shop.Setup)));
				Assert.False(DataSetCodeGenerator.GetProjectLanguageName(Shop.As<Project>(shop.Setup), out name));

				// Only projects of a known language holding an item with a code model count.
				shop.VbApp.ProjectItems.List.ForEach(i => i.FileCodeModel = null);
				// VbApp lost its code models and Setup has no known language, so only WinApp
				// stays; the out value is the solution path.
				Assert.Equal(new object[] { "WinApp" }, Names(DbUtilities.GetProjectsInSolution(out name)));
				Assert.Equal(Path.Combine(shop.Folder, "Shop.sln"), name);
				ArrayList services;
				// Only WinApp is reported as holding web services.
				Assert.True(DbUtilities.TryFindWebServices(out services, out name));
				Assert.Equal(new object[] { "WinApp" }, Names(services));

				// After closing without saving, the path lookup gives null and both project
				// searches fail.
				shop.Env.Solution.Close(false);
				Assert.Null(DbUtilities.GetSolutionPath());
				Assert.Null(DbUtilities.GetProjectsInSolution(out name));
				Assert.False(DbUtilities.TryFindWebServices(out services, out name));
			}
		}

		[Fact]
		public void CodeBehindModels()
		{
			using (Shop shop = new Shop())
			{
				Enum language;
				// A page's model is that of its code-behind child, and the language comes out as
				// C#.
				Assert.Same(Shop.As<FileCodeModel>(shop.PageCode.FileCodeModel), DataSetCodeGenerator.GetFileCodeModel(Shop.As<ProjectItem>(shop.Page), out language));
				Assert.Equal(Lang.CSharp, language);
				// An item with a code model of its own returns it directly.
				Assert.Same(Shop.As<FileCodeModel>(shop.Form.FileCodeModel), DataSetCodeGenerator.GetFileCodeModel(Shop.As<ProjectItem>(shop.Form), out language));
				// The first child built with Compile is the code-behind; the .resx before it is skipped.
				Assert.Same(Shop.As<FileCodeModel>(shop.ServiceCode.FileCodeModel), DataSetCodeGenerator.GetWebServiceFileCodeModel(Shop.As<ProjectItem>(shop.Service), out language));
				// A page is not a web service, so the web-service lookup gives null; a null item
				// gives null too.
				Assert.Null(DataSetCodeGenerator.GetWebServiceFileCodeModel(Shop.As<ProjectItem>(shop.Page), out language));
				Assert.Null(DataSetCodeGenerator.GetFileCodeModel(null, out language));
			}
		}

		[Fact]
		public void ClassSearchFollowsBases()
		{
			using (Shop shop = new Shop())
			{
				FileCodeModelStandIn model = shop.DataSet1.FileCodeModel;
				// The DB2DataSet1 class element, used below as the base of Orders, so Orders
				// reaches DataSet only through it.
				object dataSet1 = ((NamespaceStandIn)model.CodeElements.Item(1)).Members.Item("DB2DataSet1");
				FileCodeModelStandIn inNamespace = new FileCodeModelStandIn(new TextBuffer(""));
				inNamespace.DeclareNamespace("WinApp").DeclareClass("Orders", dataSet1);
				FileCodeModelStandIn atFileLevel = new FileCodeModelStandIn(new TextBuffer(""));
				atFileLevel.DeclareClass("Orders", dataSet1);
				string answer;

				Assert.True(DataSetCodeGenerator.FindNamespaceClassInElements(Shop.As<FileCodeModel>(model).CodeElements, "System.Data.DataSet", out answer));
				// A class in a namespace is reported with its namespace qualifier.
				Assert.Equal("WinApp.DB2DataSet1", answer);
				// Classes in namespaces are compared with their direct bases only; file-level classes
				// through the bases of their bases.
				Assert.False(DataSetCodeGenerator.FindNamespaceClassInElements(Shop.As<FileCodeModel>(inNamespace).CodeElements, "System.Data.DataSet", out answer));
				// FindClassInElements finds nothing in a file whose only class sits in a
				// namespace.
				Assert.False(DataSetCodeGenerator.FindClassInElements(Shop.As<FileCodeModel>(model).CodeElements, "System.Data.DataSet", out answer));
				Assert.True(DataSetCodeGenerator.FindClassInElements(Shop.As<FileCodeModel>(atFileLevel).CodeElements, "System.Data.DataSet", out answer));
				// File-level names carry no namespace.
				Assert.Equal("Orders", answer);
				Assert.False(DataSetCodeGenerator.FindClassInElements(Shop.As<FileCodeModel>(atFileLevel).CodeElements, "System.Xml.XmlDocument", out answer));
			}
		}

		[Fact]
		public void DataSetClassesAndNames()
		{
			using (Shop shop = new Shop())
			{
				ArrayList items = new ArrayList();
				// Walks all items, nested ones included, filling items with the project item of
				// each class found.
				ArrayList names = DataSetCodeGenerator.FindDataSetClasses(Shop.As<Project>(shop.App), items);
				Assert.Equal(new object[] { "WinApp.DB2DataSet1", "WinApp.DB2DataSet3" }, names.ToArray());
				Assert.Equal(new object[] { Shop.As<ProjectItem>(shop.DataSet1), Shop.As<ProjectItem>(shop.DataSet3) }, items.ToArray());
				// GetProjectItemsList gives the same names.
				Assert.Equal(names, DataSetCodeGenerator.GetProjectItemsList(Shop.As<Project>(shop.App)));
				// VB classes at file level come back without a namespace.
				Assert.Equal(new object[] { "DB2DataSet2" }, DataSetCodeGenerator.FindDataSetClasses(Shop.As<Project>(shop.VbApp), new ArrayList()).ToArray());
				// A project with no items gives null rather than an empty list.
				Assert.Null(DataSetCodeGenerator.FindDataSetClasses(Shop.As<Project>(shop.Env.AddProject("Empty", Env.CSharpProject, shop.Folder)), items));

				// The lowest free number after the prefix: 1 and 3 are taken, so 2.
				Assert.Equal("DB2DataSet2", DataSetCodeGenerator.GenerateDataSetName(names));
				// 1, 2 and 3 are taken whatever the namespace, and db2dataset with no number
				// blocks nothing, so 4.
				Assert.Equal("DB2DataSet4", DataSetCodeGenerator.GenerateDataSetName(new ArrayList { "A.DB2DataSet1", "DB2DataSet2", "B.DB2DataSet3", "db2dataset" }));
				// With no matching name, numbering starts at 1.
				Assert.Equal("DB2DataSet1", DataSetCodeGenerator.GenerateDataSetName(new ArrayList { "Other" }));
			}
		}

		[Fact]
		public void GeneratorForActiveDocument()
		{
			using (Shop shop = new Shop())
			{
				_DTE dte = shop.Env.Dte;
				Window window;
				// A code view of the form, not its designer, does not count as an active document
				// for the generator.
				shop.Env.OpenDocument(shop.Form);
				Assert.False(DataSetCodeGenerator.HasActiveDocument(dte, out window));
				Assert.Null(DataSetCodeGenerator.CreateGeneratorForActiveDocument(dte));

				DocumentStandIn form = shop.Env.OpenDesigner(shop.Form, "Form1");
				Assert.True(DataSetCodeGenerator.HasActiveDocument(dte, out window));
				Assert.Same(form.Host, window.Object);
				// The designer's project is C#, so the C# generator is made.
				DataSetCodeGenerator generator = DataSetCodeGenerator.CreateGeneratorForActiveDocument(dte);
				Assert.IsType<CSharpCodeGenerator>(generator);
				Assert.Equal("Form1", generator.ClassContextName);
				Assert.Same(Shop.As<Project>(shop.App), generator.GetActiveProject());
				Assert.Equal(Path.Combine(shop.Folder, "WinApp"), generator.GetProjectDirectory());
				// The optional name narrows the result to one class; without it both DataSet
				// classes of WinApp are found.
				Assert.Equal(new object[] { "WinApp.DB2DataSet3" }, generator.FindDerivedClasses("System.Data.DataSet", "DB2DataSet3").ToArray());
				Assert.Equal(2, generator.FindDerivedClasses("System.Data.DataSet").Count);

				// Adds the reference to the active project, WinApp; the static overload takes any
				// project.
				generator.AddReference("System.Xml");
				DataSetCodeGenerator.AddProjectReference(Shop.As<Project>(shop.VbApp), "System.Data");
				Assert.Equal(new[] { "System.Xml" }, shop.App.References);
				Assert.Equal(new[] { "System.Data" }, shop.VbApp.References);

				string file = Path.Combine(shop.Folder, "Orders.xsd");
				File.WriteAllText(file, "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'/>");
				// Copies the schema into the project folder, adds it as an item and sets its
				// custom tool.
				generator.AddDataSetToActiveProject(file);
				ProjectItemStandIn added = shop.App.ProjectItems.Item("Orders.xsd");
				Assert.True(File.Exists(Path.Combine(shop.Folder, "WinApp", "Orders.xsd")));
				Assert.Equal("MSDataSetGenerator", added.Properties.Item("CustomTool").Value);
				added.Properties.Item("CustomTool").Value = "";
				// Setting the custom tool again restores it after it was cleared.
				generator.SetCustomToolForActiveProject(file, "Orders");
				Assert.Equal("MSDataSetGenerator", added.Properties.Item("CustomTool").Value);

				shop.Env.OpenDesigner(shop.VbForm, "Form2");
				// A VB designer gives the VB generator.
				Assert.IsType<VisualBasicCodeGenerator>(DataSetCodeGenerator.CreateGeneratorForActiveDocument(dte));
				ProjectItemStandIn jsl = shop.Setup.AddItem("Form3.jsl", "namespace Setup { public class Form3 { } }");
				// The jsl item gets a code model of its own holding the Setup.Form3 class, so the
				// designer's class resolves.
				jsl.FileCodeModel = new FileCodeModelStandIn(jsl.Buffer);
				jsl.FileCodeModel.DeclareNamespace("Setup").DeclareClass("Form3");
				shop.Env.OpenDesigner(jsl, "Form3").Language = "Visual JSharp";
				// A designer whose language is set to that string gets the property-based C#
				// generator.
				Assert.IsType<CSharpPropertyCodeGenerator>(DataSetCodeGenerator.CreateGeneratorForActiveDocument(dte));
				// A designer whose class is not in the code model gives no generator.
				shop.Env.OpenDesigner(shop.Form, "Missing");
				Assert.Null(DataSetCodeGenerator.CreateGeneratorForActiveDocument(dte));
			}
		}

		[Fact]
		public void DataSetsOfTheDesigner()
		{
			using (Shop shop = new Shop())
			{
				DocumentStandIn form = shop.Env.OpenDesigner(shop.Form, "Form1");
				DataSet first = new DataSet("DB2DataSet1"), third = new DataSet("DB2DataSet3");
				form.Host.Container.Add(third, "ds3");
				form.Host.Container.Add(first, "ds1");

				// Keys are the project's qualified class names, sorted; each value is the designer
				// component whose DataSetName equals the unqualified class name, whatever order
				// they were added in.
				SortedList dataSets = DataSetCodeGenerator.GetDataSetsByName(Shop.As<Project>(shop.App));
				Assert.Equal(new object[] { "WinApp.DB2DataSet1", "WinApp.DB2DataSet3" }, new ArrayList(dataSets.Keys).ToArray());
				Assert.Same(first, dataSets["WinApp.DB2DataSet1"]);
				Assert.Same(third, dataSets["WinApp.DB2DataSet3"]);
				string newName;
				DataSetCodeGenerator.LoadDataSets(Shop.As<Project>(shop.App), out newName);
				// The suggested name takes the lowest free number: 1 and 3 are in use, so 2.
				Assert.Equal("DB2DataSet2", newName);
				// Another project's classes are built by name; a class that does not resolve is left out.
				Assert.Empty(DataSetCodeGenerator.LoadDataSets(Shop.As<Project>(shop.VbApp), out newName));
				// No data sets were found, so the suggestion starts at 1.
				Assert.Equal("DB2DataSet1", newName);
				// A project with no items has no data sets.
				Assert.Empty(DataSetCodeGenerator.LoadDataSets(Shop.As<Project>(shop.Env.AddProject("Empty", Env.CSharpProject, shop.Folder)), out newName));
				Assert.Equal("DB2DataSet1", newName);
			}
		}

		[Fact]
		public void TextOfActiveDocuments()
		{
			using (Shop shop = new Shop())
			{
				_DTE dte = shop.Env.Dte;
				DocumentStandIn script = shop.Env.OpenDocument(shop.Script);
				// The open .db2 script counts as the DB2 document and as the code document, but
				// not as a source document.
				Assert.True(DataSetCodeGenerator.IsDb2ActiveDocument(dte));
				Assert.Same(Shop.As<Document>(script), DataSetCodeGenerator.GetActiveCodeDocument(dte));
				Assert.False(DataSetCodeGenerator.HasSourceDocument(dte));
				// Insertion adds the statement and keeps the script's existing line.
				Assert.True(DataSetCodeGenerator.InsertTextInCodeDocument(dte, "SELECT 1 FROM SYSIBM.SYSDUMMY1;\n"));
				Assert.Contains("SELECT 1 FROM SYSIBM.SYSDUMMY1;\n", shop.Script.Buffer.Text);
				Assert.Contains("-- script\n", shop.Script.Buffer.Text);

				DocumentStandIn code = shop.Env.OpenDocument(shop.ServiceCode);
				Assert.False(DataSetCodeGenerator.IsDb2ActiveDocument(dte));
				// With a C# file active, the DB2 and code-document checks fail and inserting there
				// returns false.
				Assert.False(DataSetCodeGenerator.HasActiveCodeDocument(dte));
				Assert.False(DataSetCodeGenerator.InsertTextInCodeDocument(dte, "x"));
				Assert.Same(Shop.As<Document>(code), DataSetCodeGenerator.GetActiveSourceDocument(dte));
				// The source-document insert writes into the empty code file, which then holds
				// exactly that text.
				Assert.True(DataSetCodeGenerator.InsertTextInSourceDocument(dte, "// generated\n"));
				Assert.Equal("// generated\n", shop.ServiceCode.Buffer.Text);
			}
		}

		[Fact]
		public void HelpTopics()
		{
			using (Shop shop = new Shop())
			using (HelpControl control = new HelpControl())
			{
				// Shows a topic directly.
				DbUtilities.ShowHelpTopic("db2.sql.select");
				// Binds a topic to the control so that its help request shows it; the help service
				// records both topics in order.
				HelpRequestBinder.Attach(control, "db2.wizard.table");
				control.PressF1();
				Assert.Equal(new[] { "db2.sql.select", "db2.wizard.table" }, shop.Env.Help.Topics);
			}
		}
	}
}
