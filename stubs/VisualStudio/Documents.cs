// Part of the plain stand-in for the running Visual Studio (see README): documents, their windows
// and the designer host of a designer window (the real System.ComponentModel.Design.DesignSurface,
// with a stand-in for Visual Studio's name creation service).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Windows.Forms;
using EnvDTE;

namespace VisualStudio.StandIn
{
	[StandsFor(typeof(Document))]
	public class DocumentStandIn
	{
		public DocumentStandIn(ProjectItemStandIn item)
		{
			ProjectItem = item;
			Name = item.Name;
			Windows = new WindowsStandIn();
			Selection = new TextSelectionStandIn(item.Buffer);
			switch (Path.GetExtension(item.Name).ToLower())
			{
				case ".cs": Language = "CSharp"; break;
				case ".vb": Language = "Basic"; break;
				default: Language = "Plain Text"; break;
			}
		}

		public string Name { get; private set; }

		/// <summary>
		/// The editor's language name ("CSharp", "Basic", ...); set it for other languages.
		/// </summary>
		public string Language { get; set; }

		public ProjectItemStandIn ProjectItem { get; private set; }

		public TextBuffer Buffer
		{
			get { return ProjectItem.Buffer; }
		}

		public WindowsStandIn Windows { get; private set; }

		public WindowStandIn ActiveWindow
		{
			get { return Windows.Count == 0 ? null : Windows.List[0]; }
		}

		public object Selection { get; private set; }

		/// <summary>
		/// The designer host of the document's designer window, if it has one.
		/// </summary>
		public IDesignerHost Host
		{
			get
			{
				foreach (WindowStandIn window in Windows.List)
					if (window.Object is IDesignerHost)
						return (IDesignerHost)window.Object;
				return null;
			}
		}

		public WindowStandIn AddWindow(object windowObject, string caption)
		{
			WindowStandIn window = new WindowStandIn(windowObject, ProjectItem.ContainingProject, caption);
			Windows.List.Add(window);
			return window;
		}
	}

	[StandsFor(typeof(EnvDTE.Windows))]
	public class WindowsStandIn : NamedList<WindowStandIn>
	{
		public WindowsStandIn() : base(w => w.Caption) { }
	}

	[StandsFor(typeof(Window))]
	public class WindowStandIn
	{
		public WindowStandIn(object windowObject, ProjectStandIn project, string caption)
		{
			Object = windowObject;
			Project = project;
			Caption = caption;
		}

		public object Object { get; private set; }

		public ProjectStandIn Project { get; private set; }

		public string Caption { get; set; }

		/// <summary>
		/// How the window was closed; null while it is open.
		/// </summary>
		public vsSaveChanges? ClosedWith { get; private set; }

		public void Close(vsSaveChanges saveChanges)
		{
			ClosedWith = saveChanges;
		}
	}

	/// <summary>
	/// Designer hosts: a DesignSurface with a Form root, named after the document's class, and a
	/// name creation service for unnamed components.
	/// </summary>
	public static class DesignerHosts
	{
		public static IDesignerHost Create(string className)
		{
			DesignSurface surface = new DesignSurface(typeof(Form));
			IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
			((IServiceContainer)host).AddService(typeof(INameCreationService), new NameCreation());
			host.RootComponent.Site.Name = className;
			return host;
		}

		/// <summary>
		/// Names an unnamed component as Visual Studio's host does: its type name with a lower-case
		/// first letter and the lowest free number (dataSet1). Every name is valid.
		/// </summary>
		private class NameCreation : INameCreationService
		{
			public string CreateName(IContainer container, Type dataType)
			{
				string prefix = Char.ToLower(dataType.Name[0]) + dataType.Name.Substring(1);
				int index = 1;
				while (container.Components[prefix + index] != null)
					index++;
				return prefix + index;
			}

			public bool IsValidName(string name)
			{
				return true;
			}

			public void ValidateName(string name)
			{
				throw new NotImplementedException("name creation stand-in has no ValidateName");
			}
		}
	}
}
