// Part of the plain stand-in for the running Visual Studio (see README): the environment itself
// (DTE, solution, main window, help) and a small builder that tests use to set one up.
//
// How to build an environment (all plain stand-in objects; hand them to the library as interfaces
// through StandIn.As<T> or take env.Dte, which is the registered _DTE):
//
//   var env = new VisualStudio.StandIn.Environment();  // starts: registers its DTE with VSIPHelper
//   env.OpenSolution(path);                             // an open solution (file need not exist)
//   ProjectStandIn p = env.AddProject("App", Environment.CSharpProject, folder); // or VisualBasicProject, JSharpProject
//   ProjectItemStandIn i = p.AddItem("Form1.cs", text); // .cs/.vb items get a FileCodeModelStandIn
//   ProjectItemStandIn c = i.AddItem("Form1.aspx.cs", text); // nested item (code-behind)
//   DocumentStandIn d = env.OpenDocument(i);            // a text document, made the active one
//   DocumentStandIn f = env.OpenDesigner(i, "Form1");   // a designer document: its window's Object is
//                                                       // the IDesignerHost (f.Host), root named Form1
//   env.Dte / env.Help.Topics / p.References / i.Properties.Item("CustomTool").Value ...
//
// The class is VisualStudio.StandIn.Environment (in a file with "using System;" write it in full or
// alias it). Tests that start one share the registered DTE: put them in [Collection("Environment")].
// An item's text is i.Buffer; its document and its FileCodeModel share that buffer. The item's
// FileCodeModel may be replaced by the test (null for items with no code model); either way its
// Parent is set to the item.
using System;
using System.Collections.Generic;
using System.IO;
using EnvDTE;
using IBM.Data.Tools.db2vstrt;
using Microsoft.VisualStudio.VSHelp80;

namespace VisualStudio.StandIn
{
	public class Environment
	{
		public const string CSharpProject = VSLangProj.PrjKind.prjKindCSharpProject;
		public const string VisualBasicProject = VSLangProj.PrjKind.prjKindVBProject;
		public const string JSharpProject = VSLangProj2.PrjKind2.prjKindVJSharpProject;

		public Environment()
		{
			Plain = new DteStandIn();
			VSIPHelper.RegisterDTEInstance(Dte);
		}

		public DteStandIn Plain { get; private set; }

		public _DTE Dte
		{
			get { return StandIn.As<_DTE>(Plain); }
		}

		public SolutionStandIn Solution
		{
			get { return Plain.Solution; }
		}

		public HelpStandIn Help
		{
			get { return Plain.Help; }
		}

		public void OpenSolution(string fileName)
		{
			Plain.Solution.Open(fileName);
		}

		public ProjectStandIn AddProject(string name, string kind, string folder)
		{
			ProjectStandIn project = new ProjectStandIn(name, kind, Path.Combine(folder, name + ProjectExtension(kind)));
			Plain.Solution.Projects.List.Add(project);
			return project;
		}

		public DocumentStandIn OpenDocument(ProjectItemStandIn item)
		{
			DocumentStandIn document = new DocumentStandIn(item);
			document.AddWindow(null, item.Name);
			Plain.ActiveDocument = document;
			return document;
		}

		public DocumentStandIn OpenDesigner(ProjectItemStandIn item, string className)
		{
			DocumentStandIn document = new DocumentStandIn(item);
			document.AddWindow(DesignerHosts.Create(className), item.Name + " [Design]");
			Plain.ActiveDocument = document;
			return document;
		}

		private static string ProjectExtension(string kind)
		{
			if (kind == CSharpProject)
				return ".csproj";
			return kind == VisualBasicProject ? ".vbproj" : ".proj";
		}
	}

	[StandsFor(typeof(_DTE))]
	public class DteStandIn
	{
		private DocumentStandIn activeDocument;

		public DteStandIn()
		{
			Solution = new SolutionStandIn();
			Help = new HelpStandIn();
			MainWindow = new WindowStandIn(null, null, "Visual Studio");
		}

		public SolutionStandIn Solution { get; private set; }

		public HelpStandIn Help { get; private set; }

		public WindowStandIn MainWindow { get; private set; }

		/// <summary>
		/// The document shown; the main window's caption names it, as the environment's does.
		/// </summary>
		public DocumentStandIn ActiveDocument
		{
			get { return activeDocument; }
			set
			{
				activeDocument = value;
				MainWindow.Caption = "Visual Studio" + (value == null ? "" : " - " + value.Name);
			}
		}

		/// <summary>
		/// The projects selected: the project of the active document.
		/// </summary>
		public object ActiveSolutionProjects
		{
			get
			{
				if (activeDocument == null || activeDocument.ProjectItem.ContainingProject == null)
					return new object[0];
				return new object[] { StandIn.Wrap(activeDocument.ProjectItem.ContainingProject) };
			}
		}

		public object GetObject(string name)
		{
			if (name == "Help2")
				return Help;
			throw new ArgumentException("No object named " + name);
		}
	}

	[StandsFor(typeof(Solution))]
	public class SolutionStandIn : System.Collections.IEnumerable
	{
		public SolutionStandIn()
		{
			Projects = new ProjectsStandIn();
			FullName = "";
		}

		public ProjectsStandIn Projects { get; private set; }

		public string FullName { get; private set; }

		public string FileName
		{
			get { return FullName; }
		}

		public bool IsOpen { get; private set; }

		/// <summary>
		/// Whether the last Close was asked to save first; null while none was closed.
		/// </summary>
		public bool? SavedOnClose { get; private set; }

		public int Count
		{
			get { return Projects.Count; }
		}

		public ProjectStandIn Item(object index)
		{
			return Projects.Item(index);
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return Projects.GetEnumerator();
		}

		public void Open(string fileName)
		{
			FullName = Path.GetFullPath(fileName);
			IsOpen = true;
		}

		public void Close(bool saveFirst)
		{
			SavedOnClose = saveFirst;
			Projects.List.Clear();
			FullName = "";
			IsOpen = false;
		}
	}

	[StandsFor(typeof(Help2))]
	public class HelpStandIn
	{
		public HelpStandIn()
		{
			Topics = new List<string>();
		}

		/// <summary>
		/// The F1 keywords asked for, in order.
		/// </summary>
		public List<string> Topics { get; private set; }

		public void DisplayTopicFromF1Keyword(string keyword)
		{
			Topics.Add(keyword);
		}
	}
}
