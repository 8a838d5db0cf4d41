// Part of the plain stand-in for the running Visual Studio (see README): projects, their items,
// properties and references (EnvDTE and VSLangProj).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using EnvDTE;
using VSLangProj;

namespace VisualStudio.StandIn
{
	/// <summary>
	/// A list the environment hands out, indexed from 1 or by name.
	/// </summary>
	public class NamedList<T> : IEnumerable where T : class
	{
		private readonly Func<T, string> nameOf;

		public NamedList(Func<T, string> nameOf)
		{
			this.nameOf = nameOf;
			List = new List<T>();
		}

		public List<T> List { get; private set; }

		public int Count
		{
			get { return List.Count; }
		}

		public T Item(object index)
		{
			if (index is int && (int)index >= 1 && (int)index <= List.Count)
				return List[(int)index - 1];
			foreach (T entry in List)
				if (entry == index || (index is string && nameOf(entry) == (string)index))
					return entry;
			throw new ArgumentException("No item " + index);
		}

		public IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}
	}

	[StandsFor(typeof(Projects))]
	public class ProjectsStandIn : NamedList<ProjectStandIn>
	{
		public ProjectsStandIn() : base(p => p.Name) { }
	}

	[StandsFor(typeof(Project))]
	public class ProjectStandIn
	{
		public ProjectStandIn(string name, string kind, string fullName)
		{
			Name = name;
			Kind = kind;
			FullName = fullName;
			Properties = new PropertiesStandIn();
			Properties.Set("RootNamespace", name);
			// Projects get only RootNamespace and FullPath here, while a real project offers many
			// more properties; asking for any other name makes Item throw ArgumentException.
			Properties.Set("FullPath", Path.GetDirectoryName(fullName) + Path.DirectorySeparatorChar);
			ProjectItems = new ProjectItemsStandIn(this);
			Object = new VSProjectStandIn(this);
		}

		public string Name { get; private set; }

		public string Kind { get; private set; }

		public string FullName { get; private set; }

		public PropertiesStandIn Properties { get; private set; }

		public ProjectItemsStandIn ProjectItems { get; private set; }

		/// <summary>
		/// The language project (VSProject) behind this project.
		/// </summary>
		public VSProjectStandIn Object { get; private set; }

		/// <summary>
		/// The references added to the project.
		/// </summary>
		public List<string> References
		{
			get { return Object.References.Added; }
		}

		public ProjectItemStandIn AddItem(string name, string text = "")
		{
			return ProjectItems.Add(name, text);
		}
	}

	[StandsFor(typeof(Properties))]
	public class PropertiesStandIn : NamedList<PropertyStandIn>
	{
		public PropertiesStandIn() : base(p => p.Name) { }

		public void Set(string name, object value)
		{
			foreach (PropertyStandIn property in List)
				if (property.Name == name)
				{
					property.Value = value;
					return;
				}
			List.Add(new PropertyStandIn(name, value));
		}
	}

	[StandsFor(typeof(Property))]
	public class PropertyStandIn
	{
		public PropertyStandIn(string name, object value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; private set; }

		public object Value { get; set; }
	}

	[StandsFor(typeof(ProjectItems))]
	public class ProjectItemsStandIn : NamedList<ProjectItemStandIn>
	{
		public ProjectItemsStandIn(ProjectStandIn project) : base(i => i.Name)
		{
			ContainingProject = project;
		}

		public ProjectStandIn ContainingProject { get; private set; }

		public ProjectItemStandIn Add(string name, string text)
		{
			ProjectItemStandIn item = new ProjectItemStandIn(ContainingProject, name, text);
			List.Add(item);
			return item;
		}

		/// <summary>
		/// Copies the file into the project's folder and adds it as an item.
		/// </summary>
		public ProjectItemStandIn AddFromFileCopy(string filePath)
		{
			string folder = Path.GetDirectoryName(ContainingProject.FullName);
			Directory.CreateDirectory(folder);
			string target = Path.Combine(folder, Path.GetFileName(filePath));
			File.Copy(filePath, target, true);
			return Add(Path.GetFileName(filePath), File.ReadAllText(target));
		}
	}

	[StandsFor(typeof(ProjectItem))]
	public class ProjectItemStandIn
	{
		public ProjectItemStandIn(ProjectStandIn project, string name, string text)
		{
			ContainingProject = project;
			Name = name;
			Buffer = new TextBuffer(text);
			ProjectItems = new ProjectItemsStandIn(project);
			Object = new VSProjectItemStandIn(this);
			string extension = Path.GetExtension(name).ToLower();
			bool code = extension == ".cs" || extension == ".vb";
			Properties = new PropertiesStandIn();
			// Items get only BuildAction, CustomTool and FullPath here, unlike a real project
			// item, which has many more properties.
			Properties.Set("BuildAction", code ? prjBuildAction.prjBuildActionCompile : prjBuildAction.prjBuildActionContent);
			Properties.Set("CustomTool", "");
			Properties.Set("FullPath", Path.Combine(Path.GetDirectoryName(project.FullName), name));
			if (code)
				FileCodeModel = new FileCodeModelStandIn(Buffer);
		}

		public string Name { get; private set; }

		public ProjectStandIn ContainingProject { get; private set; }

		public TextBuffer Buffer { get; private set; }

		public PropertiesStandIn Properties { get; private set; }

		public ProjectItemsStandIn ProjectItems { get; private set; }

		/// <summary>
		/// The item's code model (null for a file without one); it gets this item as its parent.
		/// </summary>
		public FileCodeModelStandIn FileCodeModel
		{
			get { return fileCodeModel; }
			set
			{
				fileCodeModel = value;
				if (value != null)
					value.Parent = this;
			}
		}

		private FileCodeModelStandIn fileCodeModel;

		public VSProjectItemStandIn Object { get; private set; }

		/// <summary>
		/// The windows opened through Open.
		/// </summary>
		public List<WindowStandIn> OpenedWindows
		{
			get { return openedWindows; }
		}

		private readonly List<WindowStandIn> openedWindows = new List<WindowStandIn>();

		public WindowStandIn Open(string viewKind)
		{
			// viewKind is ignored in this stub, unlike the environment, which opens the item in
			// the view it names.
			WindowStandIn window = new WindowStandIn(null, ContainingProject, Name);
			openedWindows.Add(window);
			return window;
		}

		public ProjectItemStandIn AddItem(string name, string text = "")
		{
			return ProjectItems.Add(name, text);
		}
	}

	[StandsFor(typeof(VSProject))]
	public class VSProjectStandIn
	{
		public VSProjectStandIn(ProjectStandIn project)
		{
			Project = project;
			References = new ReferencesStandIn();
		}

		public ProjectStandIn Project { get; private set; }

		public ReferencesStandIn References { get; private set; }
	}

	[StandsFor(typeof(VSProjectItem))]
	public class VSProjectItemStandIn
	{
		public VSProjectItemStandIn(ProjectItemStandIn item)
		{
			ProjectItem = item;
		}

		public ProjectItemStandIn ProjectItem { get; private set; }

		public ProjectStandIn ContainingProject
		{
			get { return ProjectItem.ContainingProject; }
		}
	}

	[StandsFor(typeof(References))]
	public class ReferencesStandIn
	{
		public ReferencesStandIn()
		{
			Added = new List<string>();
		}

		public List<string> Added { get; private set; }

		public int Count
		{
			get { return Added.Count; }
		}

		public Reference Add(string path)
		{
			if (!Added.Contains(path))
				Added.Add(path);
			// Only the path is recorded and null is returned, whereas VSLangProj's References.Add
			// returns the new Reference.
			return null;
		}
	}
}
