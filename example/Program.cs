// Plays the host's part for the library: builds a stand-in Visual Studio with one C# Windows
// project, scans its CLR procedures, generates designer code into its form and reads a catalog
// parameter.
using System;
using System.Collections;
using System.IO;
using System.Xml;
using EnvDTE;
using IBM.Data.Tools.CommandCache.nongui;
using VisualStudio.StandIn;
using Env = VisualStudio.StandIn.Environment;

namespace Example
{
	public class Program
	{
		/// <summary>
		/// The form's source as put in its editor buffer; the buffer is printed after GenerateCode,
		/// so the output shows what generation changed, starting from an InitializeComponent of one
		/// statement.
		/// </summary>
		private const string FormText = "namespace WinApp\r\n{\r\n\tpublic class Form1 : System.Windows.Forms.Form\r\n\t{\r\n"
			+ "\t\tpublic Form1()\r\n\t\t{\r\n\t\t\tInitializeComponent();\r\n\t\t}\r\n\r\n"
			+ "\t\tprivate void InitializeComponent()\r\n\t\t{\r\n\t\t\tthis.Text = \"Orders\";\r\n\t\t}\r\n\t}\r\n}\r\n";

		/// <summary>
		/// Buffer text of the procedures file; the code model that the scan reads is declared by
		/// hand below and has to match it.
		/// </summary>
		private const string ProceduresText = "namespace WinApp\r\n{\r\n\tpublic class Procedures\r\n\t{\r\n"
			+ "\t\tpublic static void OrderTotal(string customer, ref int count, out decimal total)\r\n\t\t{\r\n\t\t\ttotal = 0;\r\n\t\t}\r\n\r\n"
			+ "\t\tpublic static void LastOrder(long id, out System.DateTime placed)\r\n\t\t{\r\n\t\t\tplaced = System.DateTime.Now;\r\n\t\t}\r\n\t}\r\n}\r\n";

		[STAThread]
		public static void Main()
		{
			Env env = new Env();
			ProjectStandIn project = env.AddProject("WinApp", Env.CSharpProject, Path.Combine(Path.GetTempPath(), "WinApp"));

			// The scan below reads the FileCodeModel declared on this item.
			ProjectItemStandIn procedures = project.AddItem("Procedures.cs", ProceduresText);
			ClassStandIn routines = procedures.FileCodeModel.DeclareNamespace("WinApp").DeclareClass("Procedures");
			// Parameters are declared by name and type only, so the ref and out markers in the
			// text are not passed to the code model.
			routines.DeclareFunction("OrderTotal", "void", vsCMAccess.vsCMAccessPublic, true)
				.DeclareParameter("customer", "string").DeclareParameter("count", "int").DeclareParameter("total", "decimal");
			routines.DeclareFunction("LastOrder", "void", vsCMAccess.vsCMAccessPublic, true)
				.DeclareParameter("id", "long").DeclareParameter("placed", "System.DateTime");

			Console.WriteLine("== DB2 parameters of the CLR procedures");
			SortedList classes = CodeModelWrapper.Create(StandIn.As<FileCodeModel>(procedures.FileCodeModel)).GetElementMap();
			foreach (CodeClassWrapper routineClass in classes.Values)
			{
				foreach (MethodWrapper method in routineClass.ListOfAllMethods.Values)
				{
					Console.WriteLine(routineClass.Name + " " + method.FullID);
					// withDefault is false, which in the type overrides shown leaves the DEFAULT
					// clause out of the printed definition.
					foreach (RoutineParameter parameter in method.Parameters.ParameterList.Values)
						Console.WriteLine("\t" + parameter.DB2ParamMode + " " + parameter.DB2ParamName + " " + parameter.GetDataType().ToSqlDefinition(true, false));
				}
			}

			ProjectItemStandIn form = project.AddItem("Form1.cs", FormText);
			ClassStandIn formClass = form.FileCodeModel.DeclareNamespace("WinApp").DeclareClass("Form1");
			formClass.DeclareFunction("Form1", "void");
			formClass.DeclareFunction("InitializeComponent", "void", vsCMAccess.vsCMAccessPrivate);
			// The generator below is made for the active document, so the form's designer is
			// opened before the generator is created.
			env.OpenDesigner(form, "Form1");

			DataSetCodeGenerator generator = DataSetCodeGenerator.CreateGeneratorForActiveDocument(env.Dte);
			generator.DoInsertCode = true;
			// Two private fields are declared, created by initializer nodes and then linked by
			// assignments; GenerateCode runs once, after all of them are added.
			generator.AddVariableNode("db2SelectCommand1", "IBM.Data.DB2.DB2Command", null, "vsCMAccessPrivate");
			generator.AddVariableNode("db2DataAdapter1", "IBM.Data.DB2.DB2DataAdapter", null, "vsCMAccessPrivate");
			generator.AddInitializerNode("db2SelectCommand1", "IBM.Data.DB2.DB2Command", null, new XmlNode[0]);
			generator.AddInitializerNode("db2DataAdapter1", "IBM.Data.DB2.DB2DataAdapter", null, new XmlNode[0]);
			// The value array pairs the SELECT text with its kind, EXPRESSION.
			generator.AddAssignmentNode("db2SelectCommand1.CommandText", "EXPRESSION", null, new[] { "SELECT ID, CUSTOMER FROM ORDERS", "EXPRESSION" }, null);
			// A VAR_REFERENCE value names the field db2SelectCommand1 declared above, so the
			// adapter's SelectCommand is set to that command.
			generator.AddAssignmentNode("db2DataAdapter1.SelectCommand", "VAR_REFERENCE", null, new[] { "db2SelectCommand1", "VAR_REFERENCE" }, null);
			generator.GenerateCode();
			Console.WriteLine("== Form1.cs after code generation");
			Console.WriteLine(form.Buffer.Text);

			XmlDocument catalog = new XmlDocument();
			// One catalog row of a procedure parameter; its document element, PARM, is what the
			// Db2Parameter is built from.
			catalog.LoadXml("<PARM><PARMNAME>ORDER_DATE</PARMNAME><TYPENAME>TIMESTAMP</TYPENAME><PARM_MODE>IN</PARM_MODE><ORDINAL>1</ORDINAL></PARM>");
			Console.WriteLine("== Catalog parameter");
			Console.WriteLine(new Db2Parameter(catalog.DocumentElement).ToSqlDeclaration());
		}
	}
}
