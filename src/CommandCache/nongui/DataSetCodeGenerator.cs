/*
 * Builds a tree or an ordered queue of XML statement descriptions (variables, initializers,
 * assignments and method calls), turns them into source text with a CodeDom provider, and inserts
 * that text into a class of the active document through the environment's code model.
 * CreateGeneratorForActiveDocument and CreateGenerator choose a generator for the active designer
 * document and call EnsureCodeClass, which resets the tree and locates the target class and
 * insertion routine. Callers then add nodes through the Add and Create methods and finish with
 * GenerateCode, which declares variables, inserts the routine code and can write an XML summary.
 * Static helpers alongside find data set classes in projects, choose unique names, and add,
 * replace or remove designer components.
 */
namespace IBM.Data.Tools.CommandCache.nongui
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Collections;
	using System.IO;
	using System.CodeDom;
	using System.CodeDom.Compiler;
	using IBM.Data.Tools.CommandCache.nongui.utilities;
	using System.Xml;
	using System.Text;
	using System.Data;
	using System.Windows.Forms;
	using EnvDTE;
	using IBM.Data.Tools.Utilities.Common;
	using VSLangProj ;
	/// <summary>
	/// A utility class that helps in code generation, receiving environment information etc.
	/// </summary>
	public class DataSetCodeGenerator
	{
		/// <summary>
		/// Language names that GetProjectLanguageName reports for the matching ProjectLanguage
		/// values; LanguageCSharp is also compared with Document.Language in CreateGenerator.
		/// </summary>
		public const string LanguageCSharp = "CSharp";
		public const string LanguageVisualBasic = "Visual Basic" ;
		public const string LanguageJSharp = "JSharp" ;
		/// <summary>
		/// Prefix of the names produced by GenerateDataSetName; existing class names are matched
		/// against it case-insensitively when the next free number is worked out.
		/// </summary>
		public const string Db2DataSetPrefix = "DB2DataSet" ;
		/// <summary>
		/// Set once by the static constructor from the string that CNLS.loadString returns for the
		/// LANG_UNKNOWN key.
		/// </summary>
		public static string UnknownLanguageName;
		/// <summary>
		/// The TypeName fields hold IBMVSAssignType member names as text, set in the static
		/// constructor, so callers fill PTYPE and ETYPE elements with the same spelling that
		/// CreateParameterExpressions and CreateExpressionFromNode compare against.
		/// </summary>
		public static string ExpressionTypeName;

		public static string DatatypeReferenceTypeName;
		public static string ExpressionIntTypeName;
		public static string VarReferenceTypeName;
		
		public static string ExpressionBoolTypeName; 
		public static string UserCodeTypeName;
		/// <summary>
		/// Attribute name and values that mark an INITIALIZER node; CreateInitializerExpression
		/// emits an array creation only when the attribute equals ArrayInitializerValue, and any
		/// other value or no attribute gives an object creation.
		/// </summary>
		public static string ArrayAttributeName; 
		public static string ArrayInitializerValue;
		public static string NonArrayInitializerValue;

		// The tags of the code tree that is written out through CodeXmlWriter.
		//
		public static string CodeGenRootElement;
		public static string VariableDeclsElement;
		public static string InitializersElement;
		public static string AssignmentsElement;
		public static string FunctionCallsElement;
		public static string InsertionRoutineNameElement;
		public static string ClassNameElement;

		/// <summary>
		/// Text loaded into a fresh code tree when CodeTreeModel is set to null; it must contain
		/// the four sections under VS_CODE that the setter selects by path.
		/// </summary>
		public static string EmptyCodeTreeXml;
		/// <summary>
		/// Default for InsertionRoutineName and InsertionRoutineFuncPostPos, and the routine after
		/// whose first call CreateInsertionRoutine inserts a call to a new routine.
		/// </summary>
		public static string DefaultInsertionRoutineName;

		/// <summary>
		/// Kinds of value that a PARAM, EXPRESSION or ASSIGNMENT carries; the XML stores their
		/// ToString names. For assignments only SETTER and METHOD_CALL change how the statement is
		/// emitted, and every other kind is emitted from the EXPRESSION element.
		/// </summary>
		public enum IBMVSAssignType
		{
			UNKNWON = 0,
			METHOD_CALL,
			SETTER,
			EXPRESSION,
			EXPRESSION_INT,
			EXPRESSION_BOOL,
			VAR_REFERENCE,
			INITIALIZER,
			DATATYPE_REFERENCE,
			USER_CODE
		} ;

		/// <summary>
		/// Language derived from a project's kind identifier; Unknown is the result when no
		/// identifier matches.
		/// </summary>
		public enum ProjectLanguage
		{
			Unknown = 0,
			CSharp,
			VisualBasic,
			JSharp
		}

		/// <summary>
		/// Where InsertFunctionCode puts generated statements in the routine body; End is used
		/// whenever StatementsInsertionPoint is set to null.
		/// </summary>
		public enum InsertionPointKind
		{
			Start = 0,
			End
		}

		/// <summary>
		/// Test that FindComponent applies to each component whose type name matches the requested
		/// type.
		/// </summary>
		public delegate bool ComponentPredicate(IComponent component);

		/// <summary>
		/// Writer over codeBuilder for the XML summary; it is set only while CodeWriteOut is on and
		/// is dropped whenever the property is set while it is off.
		/// </summary>
		private XmlTextWriter codeXmlWriter;

		/// <summary>
		/// This stringbuilder contains the code being generated. This is only filled if CodeWriteOut
		/// is true. The collected text can be read through the instance property "GeneratedCode".
		/// </summary>
		private StringBuilder codeBuilder;

		/// <summary>
		/// If set, statements are appended directly to the code tree instead of being queued.
		/// </summary>
		private bool codeGenBlockingStyle;

		/// <summary>
		/// The code provider.
		/// </summary>
		protected CodeDomProvider codeDomProvider;
		
		/// <summary>
		/// The code model of the file that code is inserted into.
		/// </summary>
		protected FileCodeModel fileCodeModel;

		/// <summary>
		/// The document that code is inserted into.
		/// </summary>
		protected Document document;
		
		/// <summary>
		/// Project item of the document; AddReference reaches the containing project through its
		/// Object.
		/// </summary>
		protected ProjectItem projectItem;
		
		/// <summary>
		/// Window given to the constructor; ActiveDesignerHost casts its Object to IDesignerHost on
		/// every call, so all designer component methods depend on it.
		/// </summary>
		protected Window window;

		/// <summary>
		/// Automation root used to reach the active document, solution and projects.
		/// </summary>
		protected _DTE dte;

		//The following nodes form the structure of GENCODE.
		//
		protected XmlDocument codeTreeDocument;
		/// <summary>
		/// Section nodes selected from codeTreeDocument by the CodeTreeModel setter; blocking-style
		/// additions append to them, and GenerateCodeFromTree and WriteCodeTree move queued nodes
		/// into them.
		/// </summary>
		protected XmlNode variablesNode;
		protected XmlNode assignmentsNode;
		protected XmlNode initializersNode;
		protected XmlNode functionCallsNode;

		/// <summary>
		/// Name of the routine that CreateInsertionRoutine adds and searches for in the document
		/// text.
		/// </summary>
		private string insertionRoutineName;

		/// <summary>
		/// Set from the designer's root component name when null is assigned.
		/// </summary>
		private string classContextName;

		/// <summary>
		/// Class and routines found by FindContextClass in EnsureCodeClass; codeClass must be set
		/// before FindVariable, GenerateUniqueName or GenerateCode run, since they read its
		/// Members.
		/// </summary>
		protected CodeClass codeClass;
		protected CodeFunction insertionRoutineFunction;
		protected CodeFunction secondaryFunction;

		//a code var that we are keeping track of
		protected CodeVariable lastAddedVariable;

		/// <summary>
		/// Boxed InsertionPointKind, kept as Enum so the setter can map null to End.
		/// </summary>
		protected Enum statementsInsertionPoint;

		/// <summary>
		/// doInsertCode gates both creating a missing insertion routine in EnsureCodeClass and
		/// writing statements into the routine; doInsertVariableCode gates adding declared
		/// variables to the class.
		/// </summary>
		protected bool doInsertCode;
		protected bool doInsertVariableCode;

		/// <summary>
		/// Text produced per section; variableDeclarationsCode grows with each
		/// GenerateVariableDeclarations call while the other three are replaced each time, and
		/// ResetGeneratedCode nulls all four.
		/// </summary>
		protected string variableDeclarationsCode;
		protected string initializersCode;
		protected string assignmentsCode;		
		protected string functionCallsCode;

		private bool codeWriteOut;

		/// <summary>
		/// Queue of non-blocking nodes keyed 0, 1, 2 and so on, with nodeCounter the next key; both
		/// are renewed only when CodeTreeModel is set to null.
		/// </summary>
		protected int nodeCounter;
		protected SortedList nodeList;

		/// <summary>
		/// Name of the class member after which CreateInsertionRoutine places the new routine.
		/// </summary>
		private string insertionRoutineFuncPostPos;

		/// <summary>
		/// Every statement passed to EmitStatement, in emission order; GenerateCode returns this
		/// collection.
		/// </summary>
		private CodeStatementCollection statementCollections;

		private IDesignerHost designerHost;

		/// <summary>
		/// Language of the document's code model, detected once in the constructor.
		/// </summary>
		private Enum hostLanguage;


		#region IBMGENCODE-RELATED PROPERTIES
		
		/// <summary>
		/// This holds all the statements that we are generating.
		/// </summary>
		public System.CodeDom.CodeStatementCollection StatementCollections
		{
			get
			{
				return statementCollections;
			}
		
			set
			{
				// Null becomes an empty collection so EmitStatement can always add to it.
				if(value==null)
				{
					value=new CodeStatementCollection();
				}
				
				statementCollections = value;
			}
		}

		/// <summary>
		/// Where in the insertion routine the generated statements are placed.
		/// </summary>
		public virtual System.Enum StatementsInsertionPoint
		{
			get
			{
				return statementsInsertionPoint;
			}
			
			set
			{
				// Null restores the default position at the end of the routine body.
				if(value==null)
					value=InsertionPointKind.End;

				statementsInsertionPoint = value;
			}
		}

		public string InsertionRoutineFuncPostPos
		{
			get
			{
				return insertionRoutineFuncPostPos;
			}
			set
			{
				// Null restores DefaultInsertionRoutineName, the routine after which a new
				// insertion routine is placed.
				if (value == null)
					value = DefaultInsertionRoutineName;
				insertionRoutineFuncPostPos = value;
			}
		}
		#endregion

		#region PLUMBING

		/// <summary>
		/// Creates a code generator for the given document of the development environment.
		/// </summary>
		/// <param name="dte">
		/// EnvDTE ._DTE object</param>
		public DataSetCodeGenerator(EnvDTE._DTE dte, Document doc, IDesignerHost dh, Window Win)
		{

			this.dte = dte;
			this.document = doc;

			this.designerHost = dh;
			this.window = Win;

			// The document must belong to a project item; its code model and language are read
			// once here and not refreshed later.
			projectItem = this.document.ProjectItem;

			fileCodeModel = GetFileCodeModel(projectItem, out hostLanguage);

			// No provider is set here, yet every generation method calls
			// codeDomProvider.CreateGenerator, so a provider must be assigned before generating.
			this.codeDomProvider = null;			

			// codeWriteOut is cleared before CodeTreeModel is reset, so ResetGeneratedCode leaves
			// both the builder and the writer null instead of creating them.
			codeWriteOut = false;
			codeGenBlockingStyle = false;
			// Null starts an empty tree, clears the generated text and creates a new node queue
			// with the counter at zero.
			CodeTreeModel = null;
			DoInsertCode = false;
			DoInsertVariableCode = true;
			// Both routine names start at the default; the setters also map later null assignments
			// back to it.
			InsertionRoutineName = DefaultInsertionRoutineName;
			InsertionRoutineFuncPostPos = DefaultInsertionRoutineName;
			ClassContextName = null;
			// Null gives an empty statement collection.
			StatementCollections=null;
		}//end of constructor
		
		public IDesignerHost ActiveDesignerHost {
			get {
				// A window whose Object is not an IDesignerHost makes this cast throw, and every
				// component method that reads this property fails with it.
				return (IDesignerHost)WindowObject.Object;
			}
		}
		
		/// <summary>
		/// Looks up the given fully qualified class name among the given elements and,
		/// recursively, among the bases of the classes found there.
		/// </summary>
		/// <param name="CClasses"></param>
		/// <param name="fullyqClassname"></param>
		/// <param name="answer"></param>
		public static bool FindClassInElements(CodeElements CClasses, String fullyqClassname, out String answer)
		{
			// answer stays null unless a match is found.
			answer = null;

			foreach(CodeElement CElement in CClasses)
			{
				// Any element, class or not, matches on its own full name before its kind is
				// checked.
				if (CElement.FullName.Equals(fullyqClassname)) 
				{
					answer = CElement.FullName;
					return true;
				}

				// Elements that are not classes are not searched further, so members inside a
				// namespace element are never reached here.
				if (CElement.Kind != vsCMElement.vsCMElementClass) 
					continue;

				CodeClass CClass = (CodeClass) CElement;

				if (CClass.FullName.Equals(fullyqClassname)) 
				{
					answer = CClass.FullName;
					return true;
				}

				try
				{
					// Bases are searched recursively and a match anywhere up the chain reports
					// this class, not the base. For example, with A deriving from B and B from
					// System.Data.DataSet, searching A's file for System.Data.DataSet matches
					// inside B's Bases, sets answer to B, and then to A at the top. Exceptions
					// while reading Bases are swallowed and the next element is tried.
					if (CClass.Bases != null && FindClassInElements(CClass.Bases, fullyqClassname, out answer))
					{
						answer = CClass.FullName;
						return true;
					}
				}
				catch (Exception)
				{
				}
			}

			return false;

		}

		// Finds the class specified within the given namespaces. The inheritance is followed
		// through the Bases of the classes that the namespaces hold.
		public static bool FindNamespaceClassInElements(CodeElements localnameSpaces, String fullyqClassname, out String answer)
		{
			// answer stays null unless a match is found.
			answer = null;

			foreach(CodeElement localCE in localnameSpaces)
			{
				// An exception from the code model for one element ends that element's search and
				// the loop continues with the next one.
				try
				{
					if (localCE.FullName.Equals(fullyqClassname)) 
					{
						answer = localCE.FullName;
						return true;
					}

					// Only namespace elements are descended into; classes are looked for among
					// their direct members.
					if (localCE.Kind != vsCMElement.vsCMElementNamespace) 
						continue;

					// Nested namespaces and nested classes inside these members are not visited.
					foreach(CodeElement CE in ((EnvDTE.CodeNamespace) localCE).Members)
					{
						if (CE.Kind != vsCMElement.vsCMElementClass) 
							continue;

						CodeClass CClass = (CodeClass) CE;

						if (CClass.FullName.Equals(fullyqClassname)) 
						{
							answer = CClass.FullName;
							return true;
						}

						// Recursion passes the class's Bases as the element list: a base whose
						// full name matches is found directly, but a base that is itself a class
						// is skipped by the namespace check above, so only direct bases match. The
						// answer reported is this member class's name.
						if (CClass.Bases != null && FindNamespaceClassInElements(CClass.Bases, fullyqClassname, out answer))
						{
							answer = CClass.FullName;
							return true;
						}
					}
				}
				catch
				{
				}
			}

			return false;
		}

		public virtual Window WindowObject
		{
			get 
			{ 
				return window;
			}
		}

		public virtual bool DoInsertCode
		{
			get 
			{
				return doInsertCode;
			}

			set 
			{
				doInsertCode = value;
			}
		}

		public virtual bool DoInsertVariableCode
		{
			get 
			{ 
				return doInsertVariableCode;
			}

			set 
			{ 
				doInsertVariableCode = value;
			}
		}

		/// <summary>
		/// The code tree that collects the statements to generate. Setting it to null
		/// starts a new, empty tree.
		/// <code>
		///	<![CDATA[
		/// Sample GENCODE Structure
		///	<?xml version="1.0" encoding="ISO-8859-1" ?>
		///		<VS_CODE>
		///			<VARIABLES>
		///				<VARIABLE>
		///					<NAME>VarName</NAME>
		///					<TYPE>VarType</TYPE>
		///					<COMMENT>VarDescription</COMMENT>
		///					<ACCESS>VarAccess</ACCESS>
		///				</VARIABLE>
		///			</VARIABLES>
		///			<INITIALIZERS>
		///				<INITIALIZER>
		///					 <VAR_NAME>MyIntVar</VAR_NAME>
		///					 <INITIALIZER_TYPE>System.Int32</INITIALIZER_TYPE>
		///					 <INITIALIZER_COMMENT>Initializer for 'MyIntVar'</INITIALIZER_COMMENT>
		///					 <PARAMETERS>
		///						<PARAM>
		///							<PVALUE>5</PVALUE>
		///							<PTYPE>EXPRESSION_INT</PTYPE>
		///							<TYPE_CAST>System.Int32</TYPE_CAST>
		///						</PARAM>
		///					  </PARAMETERS>
		///				   </INITIALIZER>
		///				</INITIALIZERS>
		///				<ASSIGNMENTS>
		///					<ASSIGNMENT>
		///						<NAME>MyIntVar</NAME>
		///						<ASSIGN_TYPE>EXPRESSION_INT</ASSIGN_TYPE>
		///						<COMMENT>Assignment to MyIntVar</COMMENT>
		///						<EXPRESSION>
		///							<EVALUE>0</EVALUE>
		///							<ETYPE>EXPRESSION_INT</ETYPE>
		///						</EXPRESSION>
		///						<METHOD_CALL>...</METHOD_CALL>
		///					</ASSIGNMENT>
		///				 </ASSIGNMENTS>
		///				 <FUNC_CALLS>
		///					<METHOD_CALL>
		///						<TARGET_OBJECT>MyForm</TARGET_OBJECT>
		///						<METHOD_NAME>Show</METHOD_NAME>
		///						<COMMENT>FUNCTIONCALL!</COMMENT>
		///						<PARAMETERS/>
		///					</METHOD_CALL>
		///				 </FUNC_CALLS>
		///			</VS_CODE>
		///		]]>
		///	</code>
		/// </summary>

		public System.Xml.XmlDocument CodeTreeModel
		{
			get
			{
				return codeTreeDocument;
			}

			set
			{
				// Null builds a new empty tree and also clears the generated text and the node
				// queue; a supplied document keeps the existing queue and text.
				if ( value == null )
				{
					value = new XmlDocument ();
					value.LoadXml ( EmptyCodeTreeXml );
					ResetGeneratedCode ();

					nodeCounter = 0;

					nodeList = new SortedList();
				}

				codeTreeDocument = value;
				// The sections are looked up by fixed paths, so a supplied document lacking any of
				// them leaves the matching field null.
				variablesNode = codeTreeDocument.SelectSingleNode ( "/VS_CODE/VARIABLES" );
				initializersNode = codeTreeDocument.SelectSingleNode ( "/VS_CODE/INITIALIZERS" );
				assignmentsNode = codeTreeDocument.SelectSingleNode ( "/VS_CODE/ASSIGNMENTS" );
				functionCallsNode = codeTreeDocument.SelectSingleNode ( "/VS_CODE/FUNC_CALLS" );
			}
		 }

		 // Resets the code generated so far
		private void ResetGeneratedCode()
		{
			variableDeclarationsCode		= null;
			initializersCode				= null;
			assignmentsCode					= null;		
			functionCallsCode				= null;

			// Setting CodeWriter to null creates a new builder and writer only while CodeWriteOut
			// is on; otherwise both end up null.
			CodeWriter = null;
		}

		/// <summary>
		/// reads the GENCODE computed thus far
		/// </summary>
		public virtual string GeneratedCode
		{
			get
			{
				// Returns the XML summary written so far by WriteCodeTree, or null while
				// CodeWriteOut is off.
				if( CodeWriteOut )
					return codeBuilder.ToString();
				else
					return null;
			}
		}


		/// <summary>
		/// When set, the generated code tree is written out through CodeXmlWriter.
		/// Turning it on starts a new StringBuilder for the output.
		/// </summary>
		public bool CodeWriteOut
		{
			get { return codeWriteOut; }
			set
			{
				// Turning it off does not drop the existing builder or writer; they are cleared
				// only the next time CodeWriter or CodeXmlWriter is set.
				codeWriteOut = value;

				if( value ) //while turning it on, start a new stringbuilder
				{ CodeWriter = null; }
			}
		}

		/// <summary>
		/// This exposes the stringbuilder-instance within this CodeGenerator instance.
		/// 
		/// Unless CodeWriteOut is set, the StringBuilder is always cleared.
		/// </summary>
		public System.Text.StringBuilder CodeWriter
		{
			get { return codeBuilder; }
			set
			{
				// While CodeWriteOut is off, any value is ignored and the builder is cleared.
				if(!codeWriteOut)
				{
					codeBuilder = null;
					return;
				}

				codeBuilder = value;
				// A new XmlTextWriter is built on the given builder, or on a new one when the
				// value is null, replacing any previous writer.
				CodeXmlWriter = CreateCodeXmlWriter();
			}
		}

		/// <summary>
		/// This is a utility method that fetches a default textwriter attached to Stringbuilder
		/// </summary>
		/// <returns></returns>
		private XmlTextWriter CreateCodeXmlWriter()
		{
			// A missing builder is created here, and the new writer writes into whatever builder
			// codeBuilder then holds.
			if(codeBuilder==null)
				codeBuilder = new StringBuilder();

			StringWriter tw = new StringWriter(codeBuilder);

			XmlTextWriter xmltw = new XmlTextWriter(tw);

			// Indented output puts each summary element on its own line.
			xmltw.Formatting = Formatting.Indented;
			return xmltw;
		}

		/// <summary>
		/// This exposes the XmlTextWriter-instance within this CodeGenerator instance.
		/// 
		/// If you set this to null, then this subsequently initializes a XmlTextWriter on top of a new StringBuilder. 
		/// </summary>

		public System.Xml.XmlTextWriter CodeXmlWriter
		{
			get { return codeXmlWriter; }
			set
			{
				if(codeWriteOut==false)
				{
					// While CodeWriteOut is off the writer is always null, whatever is assigned.
					codeXmlWriter = null;
					return;
				}
				if( value == null )
				{
					// The builder is dropped first so CreateCodeXmlWriter starts a new one, and
					// GeneratedCode then reads only output written after this point.
					codeBuilder = null;
					value = CreateCodeXmlWriter();
				}

				codeXmlWriter = value;
			}
		}
		
		/// <summary>
		/// Instance property that provides/accepts the Insert Function routine of the code
		/// model it is working with
		/// </summary>

		public string InsertionRoutineName
		{
			get { return insertionRoutineName; }
			set
			{
				// Null restores DefaultInsertionRoutineName.
				if(value==null)
					value=DefaultInsertionRoutineName;
				
				insertionRoutineName = value;
			}
		}
		#endregion

		#region GENCODE XML UTILITIES

		/// <summary>
		/// Constructs an XmlNode for a new Variable and attaches it to the 
		/// VARIABLES node
		/// </summary>
		/// <param name="VarName"></param>
		/// <param name="VarType"></param>
		/// <param name="VarComment"></param>
		/// <param name="VarAccess"></param>
		public void AddVariableNode(string VarName, string VarType, string VarComment, string VarAccess)
		{
			// Variables always go straight into VARIABLES, whatever CodeGenBlockingStyle says, so
			// declarations never pass through the queue and are emitted by
			// GenerateVariableDeclarations.
			XmlNode VarNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "VARIABLE", "");
			
			XmlNode VarNameNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "NAME",  "");
			VarNameNode.InnerText =  VarName;

			XmlNode VarTypeNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "TYPE",  "");
			VarTypeNode.InnerText = VarType;			

			XmlNode VarCommentNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "COMMENT", "");
			VarCommentNode.InnerText =  VarComment;
			
			XmlNode VarAccessNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "ACCESS",  "");
			VarAccessNode.InnerText = VarAccess;

			VarNode.AppendChild(VarNameNode);
			VarNode.AppendChild(VarTypeNode);
			VarNode.AppendChild(VarCommentNode);
			VarNode.AppendChild(VarAccessNode);

			variablesNode.AppendChild(VarNode);
		}

		/// <summary>
		/// Constructs an INITIALIZER for the specified variable with given PARAMS.
		/// 
		/// The Variable init can be like this...:
		///		<INITIALIZER>
		///			<VAR_NAME>SomeVarNameThatIsBeingInitialized</VAR_NAME>
		///			<INITIALIZER_TYPE>TypeOfVariable</INITIALIZER_TYPE>
		///			<INITIALIZER_COMMENT>Comment</INITIALIZER_COMMENT>
		///			<PARAMETERS>
		///				<PARAM>
		///					<PVALUE>Value</PVALUE>
		///					<PTYPE>VAR_REFERENCE | EXPRESSION</PTYPE>
		///					<TYPE_CAST></TYPE_CAST>
		///				</PARAM>
		///			</PARAMETERS>
		/// 	</INITIALIZER>
		/// </summary>
		/// <param name="VarName"></param>
		/// <param name="VarType"></param>
		/// <param name="VarComment"></param>
		/// <param name="ParamsList"></param>
		public void AddInitializerNode(string VarName, string VarType, string VarComment, XmlNode[] ParamsList)
		{
			XmlNode VarNode = CreateInitializerNode ( VarName, VarType, VarComment, ParamsList );

			// In blocking style the node joins INITIALIZERS now; otherwise it is queued so
			// GenerateCodeFromTree emits it in call order among assignments and calls.
			if ( codeGenBlockingStyle )
				initializersNode.AppendChild ( VarNode );
			else
				EnableUpDownCodeWriteForRootElements ( VarNode );
		}

		// Performs the actual statements construction function.	
		protected XmlNode CreateInitializerNode ( string VarName, string VarType, string VarComment, XmlNode[] ParamsList)
		{
			// Builds a non-array initializer, which becomes an object creation expression.
			return CreateInitializerNode ( VarName, VarType, VarComment, ParamsList, false );
		}

		// Performs the actual statements construction function.	
		protected XmlNode CreateInitializerNode ( string VarName, string VarType, string VarComment, XmlNode[] ParamsList, bool isArray)
		{
			XmlNode VarNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "INITIALIZER",  "");

			// Only array initializers get the attribute; CreateInitializerExpression treats a
			// missing attribute as a plain object creation.
			if ( isArray )
			{
				XmlAttribute arrayattr = codeTreeDocument.CreateAttribute ( ArrayAttributeName );
				arrayattr.Value = ArrayInitializerValue;
				VarNode.Attributes.Append ( arrayattr );
			}

			XmlNode VarNameNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "VAR_NAME",  "");
			VarNameNode.InnerText =  VarName;

			XmlNode VarTypeNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "INITIALIZER_TYPE",  "");
			VarTypeNode.InnerText = VarType;			

			XmlNode VarCommentNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "INITIALIZER_COMMENT",  "");
			VarCommentNode.InnerText =  VarComment;
			
			// The PARAMETERS element is always present, even with no parameters, because
			// generation selects PARAMETERS/PARAM under it.
			XmlNode ParamsListNode = AddParamsToStatementsNode(ParamsList);
					
			VarNode.AppendChild(VarNameNode);
			VarNode.AppendChild(VarTypeNode);
			VarNode.AppendChild(VarCommentNode);
			VarNode.AppendChild(ParamsListNode);

			return VarNode;
		}

		/// <summary>
		///	Constructs an assignment statement of the specified parameter values
		/// 
		/// Variable assign can be done with:
		///  <ASSIGNMENT>
		///		<NAME>VarName</NAME>
		///		<ASSIGN_TYPE>METHOD_CALL | SETTER | EXPRESSION | VAR_REFERENCE</ASSIGN_TYPE>
		///		<COMMENT>Comment</COMMENT>
		///		<EXPRESSION>
		///			<EVALUE>LValue</EVALUE>
		///			<ETYPE>ExpressionType</ETYPE>
		///		</EXPRESSION>
		///		<METHOD_CALL>...</METHOD_CALL>
		/// </ASSIGNMENT>
		/// </summary>
		/// <param name="VarName"></param>
		/// <param name="AssignmentType"></param>
		/// <param name="Comment"></param>
		/// <param name="EvalValueAndType">expression value and expression type</param>
		/// <param name="MethodCallNode">the method call node</param>
		public void AddAssignmentNode(string VarName, string AssignmentType, string Comment, string[] EvalValueAndType, XmlNode MethodCallNode)
		{
			string EvalValue = null;
			string EvalType = null;

			// A non-empty array must hold the value at index 0 and the type at index 1; null or
			// empty leaves both null, giving empty EVALUE and ETYPE elements.
			if(EvalValueAndType!=null && EvalValueAndType.Length != 0)
			{
				EvalValue = EvalValueAndType[0];
				EvalType = EvalValueAndType[1];
			}

			XmlNode AssgnNode = codeTreeDocument.CreateNode ( XmlNodeType.Element, "ASSIGNMENT",  "");

			XmlNode VarNameNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "NAME",  "");
			VarNameNode.InnerText =  VarName;

			XmlNode VarAssgnType = codeTreeDocument.CreateNode(XmlNodeType.Element, "ASSIGN_TYPE",  "");
			VarAssgnType.InnerText = AssignmentType;			

			XmlNode VarCommentNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "COMMENT", "");
			VarCommentNode.InnerText =  Comment;

			// EXPRESSION is always written, even for SETTER and METHOD_CALL assignments that do
			// not read it.
			XmlNode Expr = codeTreeDocument.CreateNode(XmlNodeType.Element, "EXPRESSION",  "");
			XmlNode eValue = codeTreeDocument.CreateNode(XmlNodeType.Element, "EVALUE",  "");
			eValue.InnerText = EvalValue;
			
			XmlNode eType = codeTreeDocument.CreateNode(XmlNodeType.Element, "ETYPE",  "");
			eType.InnerText = EvalType;

			Expr.AppendChild(eValue);
			Expr.AppendChild(eType);

			// Every ASSIGNMENT carries a METHOD_CALL child, empty when none is given, so
			// GenerateAssignmentStatement always finds METHOD_CALL/COMMENT and prepends its text,
			// empty in that case.
			if ( MethodCallNode == null )
				MethodCallNode = CreateMethodCallNode ( null, null, null, null );

			AssgnNode.AppendChild(VarNameNode);
			AssgnNode.AppendChild(VarAssgnType);
			AssgnNode.AppendChild(VarCommentNode);
			AssgnNode.AppendChild(Expr);
			AssgnNode.AppendChild(MethodCallNode);

			// Same choice as for initializers: append now in blocking style, or queue to keep call
			// order.
			if ( CodeGenBlockingStyle )
				assignmentsNode.AppendChild(AssgnNode);
			else
				EnableUpDownCodeWriteForRootElements ( AssgnNode );
		}

		// Queues the node, in the order of arrival, for later code generation.
		protected void EnableUpDownCodeWriteForRootElements ( XmlNode node )
		{
			// The SortedList keys are the counter values, so GenerateCodeFromTree and
			// WriteCodeTree read nodeList[index] by key in insertion order; nodeCounter is
			// incremented after its value is used as the key.
			nodeList.Add ( nodeCounter ++, node );
		}

		/// <summary>
		/// Should be chosen before nodes are added: queued nodes are emitted only by the
		/// non-blocking paths, and section nodes added in blocking style are emitted only by the
		/// section generators.
		/// </summary>
		public bool CodeGenBlockingStyle
		{
			get
			{
				return codeGenBlockingStyle;
			}
			set
			{
				codeGenBlockingStyle = value;
			}
		}

		/// <summary>
		/// Constructs a function call statement and adds it to the FUNC_CALLS of the code tree.
		/// </summary>
		/// <param name="TargetObjName"></param>
		/// <param name="MethodName"></param>
		/// <param name="CommentOnTheCall"></param>
		/// <param name="ParamsList"></param>
		public void AddVariablestmt(string TargetObjName, string MethodName, string CommentOnTheCall, XmlNode[] ParamsList)
		{
			// The call is built by the same method used for assignment calls, so it has the same
			// four children.
			XmlNode MethodCallNode = CreateMethodCallNode(TargetObjName,  MethodName, CommentOnTheCall, ParamsList);
		
			// Blocking style appends to FUNC_CALLS now; otherwise the call is queued behind
			// earlier nodes.
			if ( codeGenBlockingStyle )
				functionCallsNode.AppendChild ( MethodCallNode );
			else
				EnableUpDownCodeWriteForRootElements ( MethodCallNode );
		}

		// builds the PARAMETERS node from the given params
		private XmlNode AddParamsToStatementsNode ( XmlNode [] paramsList )
		{
			XmlNode ParamsListNode = codeTreeDocument.CreateNode ( XmlNodeType.Element, "PARAMETERS",  "" );

			// A null or empty list still yields an empty PARAMETERS element, which generation
			// reads as a call with no arguments.
			if ( paramsList == null || paramsList.Length == 0 )
			{
				return ParamsListNode;
			}

			for ( int index = 0; index < paramsList.Length; index++ )
			{
				// Param nodes are moved under PARAMETERS in the given order; they must come from
				// codeTreeDocument, as they do when built by AddMethodCallParam or
				// CreateInitializerParam.
				ParamsListNode.AppendChild(paramsList [ index ]);
			}

			return ParamsListNode;
		}

		/// <summary>
		/// Constructs a PARAM of type INITIALIZER that holds an INITIALIZER node for the given type.
		/// </summary>
		public XmlNode CreateInitializerParam(string VarType, string VarComment, XmlNode[] ParamsList, string TypeCastvalue)
		{			
			// Builds the nested initializer without the array attribute, so it becomes an object
			// creation.
			return CreateInitializerParam ( VarType, VarComment, ParamsList, TypeCastvalue, false );
		}

		/// <summary>
		/// Constructs a PARAM of type INITIALIZER that holds an INITIALIZER node for the given type.
		/// </summary>
		public XmlNode CreateInitializerParam(string VarType, string VarComment, XmlNode[] ParamsList, string TypeCastvalue, bool isArray)
		{			
			// The nested INITIALIZER gets no VAR_NAME text; only its type, comment and parameters
			// are read when it becomes a creation expression.
			XmlNode InitializerNode = CreateInitializerNode(null, VarType, VarComment, ParamsList, isArray);

			// PVALUE stays empty; the INITIALIZER type makes CreateParameterExpressions read the
			// nested node instead. For example, type System.Data.DataColumn with one param gives a
			// new DataColumn(param) argument.
			XmlNode ParamNode = CreateParamNode(null, IBMVSAssignType.INITIALIZER.ToString(), TypeCastvalue);

			ParamNode.AppendChild(InitializerNode);

			return ParamNode;
		}

		/// <summary>
		/// Constructs a method param:
		///<PARAM>
		///	<PVALUE></PVALUE>
		///	<PTYPE></PTYPE>
		///	<TYPE_CAST></TYPE_CAST>
		///</PARAM>
		/// </summary>
		/// <param name="ParameterValue"></param>
		/// <param name="ParameterType"></param>
		/// <param name="TypeCastvalue"></param>
		/// <returns>the method param as xml-node</returns>
		public XmlNode AddMethodCallParam(string ParameterValue, string ParameterType, string TypeCastvalue)
		{	
			// The node is returned detached; it is attached when passed in a ParamsList to one of
			// the Add or Create methods.
			return CreateParamNode(ParameterValue, ParameterType, TypeCastvalue);
		}

		private XmlNode CreateParamNode(string ParameterValue, string ParameterType, string TypeCastvalue)
		{	
			XmlNode ParamNode = codeTreeDocument.CreateNode ( XmlNodeType.Element, "PARAM",  "" );
			
			XmlNode ValueNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "PVALUE",  "");
			ValueNode.InnerText = ParameterValue;
			
			XmlNode TypeNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "PTYPE",  "");
			TypeNode.InnerText = ParameterType;

			XmlNode TypeCastNode = codeTreeDocument.CreateNode ( XmlNodeType.Element, "TYPE_CAST", "" );
			TypeCastNode.InnerText = TypeCastvalue;

			ParamNode.AppendChild(ValueNode);
			ParamNode.AppendChild(TypeNode);
			ParamNode.AppendChild(TypeCastNode);

			return ParamNode;
		}

		/// <summary>
		/// Constructs a method call:
		///<METHOD_CALL>
		///	<TARGET_OBJECT></TARGET_OBJECT>
		///	<METHOD_NAME></METHOD_NAME>
		///	<COMMENT></COMMENT>
		///	<PARAMETERS>
		///		<PARAM>...</PARAM>
		///	</PARAMETERS>
		///</METHOD_CALL>
		/// </summary>
		/// <param name="TargetObjName"></param>
		/// <param name="MethodName"></param>
		/// <param name="CommentOnTheCall"></param>
		/// <param name="ParamsList"></param>
		/// <returns>the method call as XmlNode</returns>
		public XmlNode CreateMethodCallNode(string TargetObjName, string MethodName, string CommentOnTheCall, XmlNode[] ParamsList)
		{
			// TARGET_OBJECT, METHOD_NAME and COMMENT are always present, empty when null is given,
			// because CreateMethodInvokeExpression reads all three.
			XmlNode MethodCallNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "METHOD_CALL",  "");

			XmlNode TargetObjectNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "TARGET_OBJECT", "");
			TargetObjectNode.InnerText = TargetObjName;
			
			XmlNode MethodNameNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "METHOD_NAME", "");
			MethodNameNode.InnerText = MethodName;
			
			XmlNode CommentNode = codeTreeDocument.CreateNode(XmlNodeType.Element, "COMMENT", "");
			CommentNode.InnerText = CommentOnTheCall;

			// Parameters are appended last, after the three text children.
			XmlNode ParamsListNode = AddParamsToStatementsNode(ParamsList);

			MethodCallNode.AppendChild(TargetObjectNode);
			MethodCallNode.AppendChild(MethodNameNode);
			MethodCallNode.AppendChild(CommentNode);
			MethodCallNode.AppendChild(ParamsListNode);

			return MethodCallNode;
		}
		#endregion

		#region ENVIRONMENT

		public virtual System.Enum Language
		{
			get
			{
				// Unknown here; FindDerivedClasses passes this value on, and anything other than
				// VisualBasic there selects the namespace-based class search.
				return ProjectLanguage.Unknown;
			}
		}

		/// <summary>
		/// Creates the code generator that fits the language of the active document.
		/// </summary>
		public static DataSetCodeGenerator CreateGeneratorForActiveDocument(_DTE dte)
		{
			// Any exception from the environment lookups or from construction yields null, the
			// same result as having no suitable document.
			try
			{
				Window activeWindow;
				IDesignerHost host;
				FileCodeModel model;
				System.Enum language;

				Document activeDocument = GetActiveDocumentInfo(dte, out activeWindow, out host, out model, out language);
				if (activeDocument == null)
					return null;

				return CreateGenerator(dte, activeDocument, activeWindow, host, model, language);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static Document GetActiveDocumentInfo(_DTE dte, out Window activeWindow, out IDesignerHost host, out FileCodeModel model, out System.Enum language)
		{
			// The out values are set here and again by FindActiveDocument, so they are defined on
			// every return.
			host = null;
			model = null;
			language = ProjectLanguage.Unknown;
			// Passes true for the designer requirement; a non-null document also means a designer
			// host window and a code model were found.
			return FindActiveDocument(dte, out activeWindow, true, out host, out model, out language);
		}

		public static bool HasActiveDocument(_DTE dte, out Window activeWindow)
		{
			IDesignerHost host;
			FileCodeModel model;
			System.Enum language;

			// The result is non-null only when the active document has a designer host window and
			// a code model.
			return FindActiveDocument(dte, out activeWindow, false, out host, out model, out language) != null;
		}

		public static bool HasActiveCodeDocument(_DTE dte)
		{
			// True when the active document's extension starts with .DB2, as GetActiveCodeDocument
			// checks.
			return GetActiveCodeDocument(dte) != null;
		}

		/// <summary>
		/// Tells whether the main window of the environment shows a DB2 script.
		/// </summary>
		public static bool IsDb2ActiveDocument(_DTE dte)
		{
			// A missing environment or main window means no such document.
			if (dte == null || dte.MainWindow == null)
				return false;

			if (dte.MainWindow.Caption == null || dte.MainWindow.Caption.Length == 0)
				return false;

			// The caption is read as a file name; a caption ending in script.db2 gives .db2, which
			// upper-cased starts with .DB2 and matches, as would a longer extension beginning the
			// same way.
			string extension = Path.GetExtension(dte.MainWindow.Caption);
			if (extension == null || extension.Trim().Length == 0)
				return false;

			return extension.Trim().ToUpper().StartsWith(".DB2");
		}

		public static Document GetActiveCodeDocument(_DTE dte)
		{
			// Same extension rule as IsDb2ActiveDocument, but applied to the active document's
			// name rather than the main window caption.
			Document activeDocument = dte.ActiveDocument;
			if (activeDocument == null)
				return null;

			string name = activeDocument.Name;
			if (name == null || name.Trim().Length == 0)
				return null;

			string extension = Path.GetExtension(name);
			if (extension == null || extension.Trim().Length == 0)
				return null;

			if (!extension.Trim().ToUpper().StartsWith(".DB2"))
				return null;

			return activeDocument;
		}

		public static bool InsertTextInCodeDocument(_DTE dte, string text)
		{
			if (dte == null)
				return false;

			// Only a document that passes the .DB2 extension test receives the text.
			Document target = GetActiveCodeDocument(dte);
			if (target == null)
				return false;

			// The insert-at-end flag places the text at the end of the current selection.
			TextSelection selection = (TextSelection)target.Selection;
			VirtualPoint point = selection.ActivePoint;
			selection.MoveToPoint(point, true);
			selection.Insert(text, (int)vsInsertFlags.vsInsertFlagsInsertAtEnd);
			return true;
		}

		public static bool HasSourceDocument(_DTE dte)
		{
			return GetActiveSourceDocument(dte) != null;
		}

		public static Document GetActiveSourceDocument(_DTE dte)
		{
			Document activeDocument = dte.ActiveDocument;
			if (activeDocument == null)
				return null;

			string name = activeDocument.Name;
			if (name == null || name.Trim().Length == 0)
				return null;

			// Only names ending in .asmx.cs qualify, compared case-sensitively.
			if (!name.EndsWith(".asmx.cs"))
				return null;

			return activeDocument;
		}

		public static bool InsertTextInSourceDocument(_DTE dte, string text)
		{
			if (dte == null)
				return false;

			// Only the active .asmx.cs document receives the text; any other document gives false.
			Document target = GetActiveSourceDocument(dte);
			if (target == null)
				return false;

			// Inserted the same way as InsertTextInCodeDocument, at the end of the selection.
			TextSelection selection = (TextSelection)target.Selection;
			VirtualPoint point = selection.ActivePoint;
			selection.MoveToPoint(point, true);
			selection.Insert(text, (int)vsInsertFlags.vsInsertFlagsInsertAtEnd);
			return true;
		}

		/// <summary>
		/// Opens the given solution, or one the user picks, after closing the open one.
		/// </summary>
		public static bool OpenOrCreateSolution(_DTE dte, string solutionFile)
		{
			Solution solution = dte.Solution;

			// A given path is checked before anything is closed, so a missing file leaves the open
			// solution untouched.
			if (solutionFile != null && !File.Exists(solutionFile))
			{
				MessageBox.Show(CNLS.loadString("CLR_CLN_DOESNOT_EXIST", new string[] { solutionFile }), CNLS.loadString("CLR_INVALID_SLN_FILE"));
				return false;
			}

			if (solution.IsOpen)
			{
				// Yes closes and saves, No closes without saving, and Cancel stops with the
				// solution left open.
				DialogResult answer = MessageBox.Show(CNLS.loadString("CLR_CLOSE_SOL_PROMPT_MSG", new string[] { solution.FullName }), CNLS.loadString("CLR_CLOSE_SOLUTION"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				if (answer == DialogResult.Yes)
					solution.Close(true);
				else if (answer == DialogResult.Cancel)
					return false;
				else
					solution.Close(false);
			}

			string fileName = solutionFile;
			// Without a given file the user picks one from a dialog that lists solution files or
			// all files.
			if (fileName == null)
			{
				// The filter is pairs of label and pattern separated by bars: solution files, then
				// all files.
				string filter = CNLS.loadString("CLR_SOLUTION_FILES") + " (*.sln)|*.sln|" + CNLS.loadString("ALLFILES") + " (*.*)|*.*";
				fileName = DbUtilities.ShowOpenFileDialog(filter, CNLS.loadString("CLR_OPEN_SOLUTION"), null);
			}

			// A null or blank choice ends without opening anything, even though an open solution
			// may already have been closed.
			if (fileName == null || fileName.Trim().Length == 0)
				return false;

			// The picked file is checked again, since the dialog result is not otherwise
			// validated.
			if (!File.Exists(fileName))
			{
				MessageBox.Show(CNLS.loadString("CLR_CLN_DOESNOT_EXIST", new string[] { fileName }), CNLS.loadString("CLR_INVALID_SLN_FILE"));
				return false;
			}

			solution.Open(fileName);
			return true;
		}

		public static ArrayList GetSolutionProjects(_DTE dte)
		{
			ArrayList projects = new ArrayList();
			Solution solution = dte.Solution;

			// An empty list, never null, is returned when there is no solution or it counts no
			// items.
			if (solution == null || solution.Count == 0)
				return projects;

			Projects solutionProjects = solution.Projects;
			for (int index = 0; index < solutionProjects.Count; index++)
			{
				// Projects.Item is 1-based, hence index + 1.
				projects.Add(solutionProjects.Item(index + 1));
			}

			return projects;
		}

		public static bool GetProjectLanguageName(Project project, out string languageName)
		{
			System.Enum language = GetProjectLanguage(project);

			// Languages are boxed enums, so Equals compares type and value; the value must be a
			// ProjectLanguage for any branch to match.
			if (language.Equals(ProjectLanguage.CSharp))
				languageName = LanguageCSharp;
			else if (language.Equals(ProjectLanguage.VisualBasic))
				languageName = LanguageVisualBasic;
			else if (language.Equals(ProjectLanguage.JSharp))
				languageName = LanguageJSharp;
			else
				languageName = null;

			// False when the language is Unknown, with languageName left null.
			return languageName != null;
		}

		public static System.Enum GetProjectLanguage(Project project)
		{
			// Kind identifiers are compared as exact strings, case included; two identifiers map
			// to CSharp, one to VisualBasic, one to JSharp, and anything else to Unknown.
			if (project.Kind.Equals("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}"))
				return ProjectLanguage.CSharp;

			if (project.Kind.Equals("{E24C65DC-7377-472b-9ABA-BC803B73C61A}"))
				return ProjectLanguage.CSharp;

			if (project.Kind.Equals("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}"))
				return ProjectLanguage.VisualBasic;

			if (project.Kind.Equals("{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}"))
				return ProjectLanguage.JSharp;

			return ProjectLanguage.Unknown;
		}

		/// <summary>
		/// Returns the code model of the item; for a web page, the code model of its compiled code-behind item.
		/// </summary>
		public static FileCodeModel GetFileCodeModel(ProjectItem item, out System.Enum language)
		{
			language = ProjectLanguage.Unknown;

			// A null item or one without properties gives no code model and leaves the language
			// Unknown.
			if (item == null || item.Properties == null)
				return null;

			// Names containing .aspx, or else .ascx, are web pages whose code lives in a child
			// item.
			int index = item.Name.IndexOf(".aspx");
			if (index == -1)
				index = item.Name.IndexOf(".ascx");

			if (index != -1)
			{
				foreach (ProjectItem child in item.ProjectItems)
				{
					// Each child must expose a BuildAction property; the first child set to
					// compile supplies the code model and language. For example, Default.aspx with
					// a compiling child Default.aspx.cs returns that child's code model.
					prjBuildAction action = (prjBuildAction)child.Properties.Item("BuildAction").Value;
					if (action.Equals(prjBuildAction.prjBuildActionCompile))
					{
						language = GetProjectLanguage(child.ContainingProject);
						return child.FileCodeModel;
					}
				}
			}

			// Other items, and pages without a compiling child, use their own code model.
			language = GetProjectLanguage(item.ContainingProject);
			return item.FileCodeModel;
		}

		/// <summary>
		/// Returns the code model of the item; for a web service, the code model of its compiled code-behind item.
		/// </summary>
		public static FileCodeModel GetWebServiceFileCodeModel(ProjectItem item, out System.Enum language)
		{
			language = ProjectLanguage.Unknown;

			if (item == null || item.Properties == null)
				return null;

			// Same search as GetFileCodeModel, but triggered by .asmx in the name.
			if (item.Name.IndexOf(".asmx") != -1)
			{
				foreach (ProjectItem child in item.ProjectItems)
				{
					prjBuildAction action = (prjBuildAction)child.Properties.Item("BuildAction").Value;
					if (action.Equals(prjBuildAction.prjBuildActionCompile))
					{
						language = GetProjectLanguage(child.ContainingProject);
						return child.FileCodeModel;
					}
				}
			}

			// Falls back to the item's own code model and its project's language.
			language = GetProjectLanguage(item.ContainingProject);
			return item.FileCodeModel;
		}

		private static Document GetActiveDocument(_DTE dte, bool requireDesigner)
		{
			// No active document is reported while the environment has no active solution
			// projects, even if a file is open.
			Array activeProjects = (Array)dte.ActiveSolutionProjects;
			if (activeProjects == null || activeProjects.Length == 0)
				return null;

			return dte.ActiveDocument;
		}

		private static Document FindActiveDocument(_DTE dte, out Window activeWindow, bool requireDesigner, out IDesignerHost host, out FileCodeModel model, out System.Enum language)
		{
			activeWindow = null;
			model = null;
			language = ProjectLanguage.Unknown;
			host = null;

			Document activeDocument = GetActiveDocument(dte, requireDesigner);
			if (activeDocument == null)
				return null;

			// The first window of the document whose Object is an IDesignerHost is taken; windows
			// without a designer host are skipped.
			foreach (object entry in activeDocument.Windows)
			{
				Window candidate = activeDocument.Windows.Item(entry);
				host = candidate.Object as IDesignerHost;
				if (host != null)
				{
					activeWindow = candidate;
					break;
				}
			}

			// Without a designer host window the document is not used, whatever its code model.
			if (host == null)
				return null;

			// A missing code model also rejects the document, so callers get either all values or
			// a null document.
			model = GetFileCodeModel(activeDocument.ProjectItem, out language);
			if (model == null)
				return null;

			return activeDocument;
		}

		public static DataSetCodeGenerator CreateGenerator(_DTE dte, Document activeDocument, Window activeWindow, IDesignerHost host, FileCodeModel model, System.Enum language)
		{
			DataSetCodeGenerator generator = null;

			// The project language or the document's Language string decides: CSharp gets
			// CSharpCodeGenerator, JSharp gets CSharpPropertyCodeGenerator, and everything else,
			// Unknown included, gets VisualBasicCodeGenerator.
			if (language.Equals(ProjectLanguage.CSharp) || activeDocument.Language.Equals(LanguageCSharp))
				generator = new CSharpCodeGenerator(dte, activeDocument, host, activeWindow);
			else if (language.Equals(ProjectLanguage.JSharp) || activeDocument.Language.Equals("Visual JSharp"))
				generator = new CSharpPropertyCodeGenerator(dte, activeDocument, host, activeWindow);
			else
				generator = new VisualBasicCodeGenerator(dte, activeDocument, host, activeWindow);

			// A generator whose EnsureCodeClass finds no class, or cannot create a needed
			// insertion routine, is discarded.
			if (generator == null || !generator.EnsureCodeClass())
				return null;

			return generator;
		}

		public virtual void AddReference(string reference)
		{
			// The casts require the project item and project to expose VSLangProj objects; any
			// other project kind makes a cast throw to the caller.
			VSProjectItem vsItem = (VSProjectItem)projectItem.Object;
			VSProject vsProject = (VSProject)vsItem.ContainingProject.Object;
			vsProject.References.Add(reference);
		}

		public static void AddProjectReference(Project project, string reference)
		{
			// Failures, including projects without a VSProject object, are ignored without notice.
			try
			{
				VSProject vsProject = (VSProject)project.Object;
				vsProject.References.Add(reference);
			}
			catch
			{
			}
		}

		public Project GetActiveProject()
		{
			// Null when the environment, the active document or its window is missing.
			if (dte == null || dte.ActiveDocument == null || dte.ActiveDocument.ActiveWindow == null)
				return null;

			return dte.ActiveDocument.ActiveWindow.Project;
		}

		public virtual void AddDataSetToActiveProject(string fileName)
		{
			// Errors, including a missing active document, are shown in a message box instead of
			// being thrown.
			try
			{
				Project project = dte.ActiveDocument.ActiveWindow.Project;
				AddDataSetToProject(project, fileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		public static void AddDataSetToProject(Project project, string fileName)
		{
			try
			{
				// Both steps share one handler, so if setting CustomTool fails the file stays
				// added to the project while the error is shown.
				ProjectItem item = project.ProjectItems.AddFromFileCopy(fileName);
				item.Properties.Item("CustomTool").Value = "MSDataSetGenerator";
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		public virtual bool FindClassByName(CodeElements elements, string className, out string answer)
		{
			// Always uses the namespace-based search, whatever the language.
			return FindNamespaceClassInElements(elements, className, out answer);
		}

		public virtual ArrayList FindDerivedClasses(Project project, string baseClass, string extension)
		{
			ArrayList classNames = new ArrayList();
			ArrayList projectItems = new ArrayList();
			// Scans all project items for classes derived from baseClass, using this generator's
			// Language to choose the search.
			return CollectDerivedClasses(project.ProjectItems, baseClass, classNames, extension, this.Language, projectItems);
		}

		public virtual ArrayList FindDerivedClasses(Project project, string baseClass, string extension, ArrayList projectItems)
		{
			ArrayList classNames = new ArrayList();
			// A null list is replaced, so the caller's list is filled only when one is passed.
			if (projectItems == null)
				projectItems = new ArrayList();

			return CollectDerivedClasses(project.ProjectItems, baseClass, classNames, extension, this.Language, projectItems);
		}

		public virtual ArrayList FindDerivedClasses(string baseClass, string extension)
		{
			// Uses the project of the active document's window; a missing active document throws.
			Project project = dte.ActiveDocument.ActiveWindow.Project;
			return FindDerivedClasses(project, baseClass, extension, (ArrayList)null);
		}

		public virtual ArrayList FindDerivedClasses(string baseClass, string extension, out ArrayList projectItems)
		{
			projectItems = new ArrayList();
			Project project = dte.ActiveDocument.ActiveWindow.Project;
			return FindDerivedClasses(project, baseClass, extension, projectItems);
		}

		public virtual ArrayList FindDerivedClasses(string baseClass)
		{
			// A null extension collects every derived class instead of stopping at the first
			// match.
			return FindDerivedClasses(baseClass, (string)null);
		}

		public static ArrayList GetProjectItemsList(Project project)
		{
			ArrayList projectItems = new ArrayList();
			// Returns the class names found; the items collected alongside are not returned.
			return FindDataSetClasses(project, projectItems);
		}

		public static ArrayList FindDataSetClasses(Project project, ArrayList projectItems)
		{
			// Returns null for a project without items; LoadDataSets substitutes an empty list.
			if (project == null || project.ProjectItems == null || project.ProjectItems.Count == 0)
				return null;

			ArrayList classNames = new ArrayList();
			System.Enum language = GetProjectLanguage(project);
			// Searches for classes derived from System.Data.DataSet, with the project's language
			// choosing the search method and no extension filter.
			return CollectDerivedClasses(project.ProjectItems, "System.Data.DataSet", classNames, null, language, projectItems);
		}

		/// <summary>
		/// Returns a data set name with the DB2DataSet prefix that none of the given classes uses.
		/// </summary>
		public static string GenerateDataSetName(ArrayList classNames)
		{
			// Worked case: classes NS.DB2DataSet1 and NS.DB2DataSet3 give highest 3, raised to 4
			// below; the loop finds DB2DataSet1 taken and returns DB2DataSet2. With no matching
			// classes the result is DB2DataSet1.
			int highest = 0;
			SortedList existingNames = new SortedList();

			for (int index = 0; index < classNames.Count; index++)
			{
				string className = (string)classNames[index];
				string[] parts = className.Split('.');
				// Only the last segment of the dotted class name is compared with the prefix.
				string shortName = (parts != null && parts.Length != 0) ? parts[parts.Length - 1] : className;

				if (!shortName.Trim().ToUpper().StartsWith(Db2DataSetPrefix.ToUpper()))
					continue;

				existingNames.Add(shortName, shortName);
				// The text after the prefix is parsed as the number; a suffix that is not a number
				// counts as 0.
				string suffix = shortName.Substring(Db2DataSetPrefix.Length);

				int number;
				try
				{
					number = int.Parse(suffix);
				}
				catch (Exception)
				{
					number = 0;
				}

				if (number > highest)
					highest = number;
			}

			// Numbers from 1 up to the highest found are tried first, so gaps are reused before a
			// new highest is taken.
			highest++;
			for (int number = 1; number < highest; number++)
			{
				string candidate = Db2DataSetPrefix + number.ToString();
				if (!existingNames.Contains(candidate))
					return candidate;
			}

			// Reached when every number up to the highest is taken, giving the highest plus one.
			return Db2DataSetPrefix + highest;
		}

		public static SortedList GetDataSetsByName(Project project)
		{
			string newDataSetName = null;
			// Loads the data sets and ignores the proposed new name.
			return LoadDataSets(project, out newDataSetName);
		}

		/// <summary>
		/// Loads an instance of every data set class of the project, keyed by class name.
		/// </summary>
		public static SortedList LoadDataSets(Project project, out string newDataSetName)
		{
			SortedList dataSets = new SortedList();
			ArrayList projectItems = new ArrayList();
			// A project with no items, or a failed class scan, has no data set classes.
			ArrayList classNames = FindDataSetClasses(project, projectItems) ?? new ArrayList();
			// A generator for the active document is used only when it belongs to this project;
			// the designer's DataSet components are then matched by name.
			DataSetCodeGenerator generator = CreateGeneratorForActiveDocument(DbUtilities.GetDteInstance());
			newDataSetName = GenerateDataSetName(classNames);

			if (generator != null && generator.GetActiveProject() != project)
				generator = null;

			ArrayList components = null;
			if (generator != null)
				components = generator.GetComponentsOfType(typeof(DataSet));

			// classNames and projectItems are filled together by CollectDerivedClasses, so one
			// index pairs a name with its item.
			for (int index = 0; index < classNames.Count; index++)
			{
				string className = (string)classNames[index];
				DataSet dataSet = null;

				if (generator != null)
				{
					dataSet = FindOrCreateDataSet(className, components);
				}
				else
				{
					// Without a usable designer, each item is opened with a fixed view identifier
					// and closed without saving before its type is resolved by name.
					ProjectItem item = projectItems[index] as ProjectItem;
					Window designer = item.Open("{7651A702-06E5-11D1-8EBD-00A0C90F26EA}");
					designer.Close(vsSaveChanges.vsSaveChangesNo);
					// A class that does not resolve by its name, such as one built only into the
					// project's assembly, is left out.
					Type dataSetType = Type.GetType(className);
					if (dataSetType != null)
						dataSet = (DataSet)Activator.CreateInstance(dataSetType);
				}

				// Classes that yield no instance are left out of the result.
				if (dataSet != null)
					dataSets.Add(className, dataSet);
			}

			return dataSets;
		}

		public static string GetLastNameSegment(string name)
		{
			// For example A.B.MyDataSet gives MyDataSet, and a name without dots is returned
			// whole.
			string[] parts = name.Split('.');
			if (parts == null || parts.Length == 0)
				return name;

			return parts[parts.Length - 1];
		}

		public static DataSet FindOrCreateDataSet(string className, ArrayList dataSets)
		{
			if (dataSets != null)
			{
				// Components are matched by DataSetName against the last segment of the class
				// name, case-sensitively.
				string name = GetLastNameSegment(className);
				for (int index = 0; index < dataSets.Count; index++)
				{
					DataSet candidate = (DataSet)dataSets[index];
					if (candidate.DataSetName.Equals(name))
						return candidate;
				}
			}

			DataSet dataSet;
			try
			{
				// Type.GetType with a plain class name finds only types in the calling assembly or
				// the core library; otherwise it returns null, CreateInstance throws, the message
				// is shown, and null is returned.
				Type dataSetType = Type.GetType(className);
				dataSet = (DataSet)Activator.CreateInstance(dataSetType);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				dataSet = null;
			}

			return dataSet;
		}

		private static ArrayList CollectDerivedClasses(ProjectItems items, string baseClass, ArrayList classNames, string extension, System.Enum language, ArrayList projectItems)
		{
			// Receives the name reported by the class search for each item.
			string className = null;

			try
			{
				foreach (ProjectItem item in items)
				{
					FileCodeModel model = item.FileCodeModel;

					if (model != null)
					{
						bool found = false;

						// Visual Basic code models are searched with FindClassInElements, all
						// other languages with FindNamespaceClassInElements.
						if (language.Equals(ProjectLanguage.VisualBasic))
							found = FindClassInElements(model.CodeElements, baseClass, out className);
						else
							found = FindNamespaceClassInElements(model.CodeElements, baseClass, out className);

						if (found)
						{
							// With an extension, only a class whose name contains a dot followed
							// by the extension counts, and the first such class ends the search;
							// extension Forms accepts App.Forms.Main.
							if (extension != null)
							{
								if (className.IndexOf("." + extension) == -1)
									continue;

								classNames.Add(className);
								projectItems.Add(item);
								return classNames;
							}

							// Without an extension every match is recorded with its item and the
							// search goes on.
							classNames.Add(className);
							projectItems.Add(item);
						}
					}

					if (item.ProjectItems == null || item.ProjectItems.Count == 0)
						continue;

					// Child items are searched recursively into the same lists; the returned list
					// is ignored because it is the shared classNames.
					CollectDerivedClasses(item.ProjectItems, baseClass, classNames, extension, language, projectItems);

					// Once an extension-filtered search below has found a class, the search stops
					// here as well.
					if (extension != null && classNames.Count != 0)
						return classNames;
				}

				return classNames;
			}
			catch (Exception)
			{
				// Any exception ends this level's search with null; in a nested call the null is
				// ignored, so only that subtree's search ends.
				return null;
			}
		}

		public string GetProjectDirectory()
		{
			// A missing active document throws; a window without a project gives null.
			Project project = dte.ActiveDocument.ActiveWindow.Project;
			if (project == null)
				return null;

			return Path.GetDirectoryName(project.FullName);
		}

		public static void SetCustomToolForItem(Project project, string fileName, string itemName)
		{
			try
			{
				string extension = Path.GetExtension(fileName);
				// The item is looked up by itemName plus the extension of fileName, so Orders with
				// a.xsd looks up Orders.xsd.
				ProjectItem item = project.ProjectItems.Item(itemName + extension);
				// The property is first set to null and then to the tool name, so it changes value
				// even when it already held MSDataSetGenerator.
				item.Properties.Item("CustomTool").Value = null;
				item.Properties.Item("CustomTool").Value = "MSDataSetGenerator";
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		public virtual void SetCustomToolForActiveProject(string fileName, string itemName)
		{
			try
			{
				// Errors, including a missing active document, are shown in a message box.
				Project project = dte.ActiveDocument.ActiveWindow.Project;
				SetCustomToolForItem(project, fileName, itemName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Return their argument as is in this class; they are virtual so the text can be adapted
		/// per language.
		/// </summary>
		public virtual string GetUnchangedName(string name)
		{
			return name;
		}

		public virtual string GetUnchangedValue(string value)
		{
			return value;
		}
		#endregion

		#region CODE GENERATION

		protected CodeCommentStatement CreateCommentStatement(string text)
		{
			// Null or empty text gives no statement, and callers test for null before emitting.
			if (text == null || text.Length == 0)
				return null;

			// False makes it a normal comment rather than a documentation comment.
			return new CodeCommentStatement(text, false);
		}

		/// <summary>
		/// Builds the expressions for the PARAMETERS/PARAM entries of the given node.
		/// </summary>
		protected CodeExpression[] CreateParameterExpressions(XmlNode node, out string comment)
		{
			comment = null;

			// The array length is the number of PARAM nodes; a PTYPE matching no branch leaves its
			// slot null.
			XmlNodeList parameters = node.SelectNodes("PARAMETERS/PARAM");
			CodeExpression[] expressions = new CodeExpression[parameters.Count];
			int index = 0;

			foreach (XmlNode parameter in parameters)
			{
				string value = parameter.SelectSingleNode("PVALUE").InnerText;
				string type = parameter.SelectSingleNode("PTYPE").InnerText;
				string typeCast = parameter.SelectSingleNode("TYPE_CAST").InnerText;

				if (type.Equals(IBMVSAssignType.EXPRESSION.ToString()))
				{
					expressions[index] = new CodePrimitiveExpression(value);
				}
				else if (type.Equals(IBMVSAssignType.EXPRESSION_INT.ToString()))
				{
					// PVALUE must parse as an integer here and as a boolean in the next branch, or
					// Parse throws.
					expressions[index] = new CodePrimitiveExpression(int.Parse(value));
				}
				else if (type.Equals(IBMVSAssignType.EXPRESSION_BOOL.ToString()))
				{
					expressions[index] = new CodePrimitiveExpression(bool.Parse(value));
				}
				else if (type.Equals(IBMVSAssignType.VAR_REFERENCE.ToString()))
				{
					expressions[index] = new CodeVariableReferenceExpression(value);
				}
				else if (type.Equals(IBMVSAssignType.USER_CODE.ToString()))
				{
					// USER_CODE text is written into the output verbatim as a snippet.
					expressions[index] = new CodeSnippetExpression(value);
				}
				else if (type.Equals(IBMVSAssignType.INITIALIZER.ToString()))
				{
					// Each nested initializer's comment is put in front of those gathered so far,
					// so with two initializer parameters the second one's comment comes first.
					string initializerComment;
					XmlNode initializer = parameter.SelectSingleNode("INITIALIZER");
					expressions[index] = CreateInitializerExpression(initializer, out initializerComment);

					if (initializerComment != null)
						comment = initializerComment + comment;
				}
				else if (type.Equals(IBMVSAssignType.DATATYPE_REFERENCE.ToString()))
				{
					expressions[index] = new CodeTypeReferenceExpression(value);
				}

				// Any non-blank TYPE_CAST wraps the expression: PVALUE 5, PTYPE EXPRESSION_INT and
				// TYPE_CAST System.Int32 give a cast of the literal 5 to System.Int32.
				if (typeCast != null && typeCast.Trim().Length != 0)
					expressions[index] = new CodeCastExpression(new CodeTypeReference(typeCast), expressions[index]);

				index++;
			}

			return expressions;
		}

		protected CodeExpression CreateMethodInvokeExpression(XmlNode node, out CodeCommentStatement commentStatement)
		{
			// The node must hold TARGET_OBJECT, METHOD_NAME and COMMENT children, as
			// CreateMethodCallNode builds them.
			string target = node.SelectSingleNode("TARGET_OBJECT").InnerText;
			string method = node.SelectSingleNode("METHOD_NAME").InnerText;
			string comment = node.SelectSingleNode("COMMENT").InnerText;

			string parameterComment;
			CodeExpression[] parameters = CreateParameterExpressions(node, out parameterComment);

			// Comments of nested initializer parameters are appended after the call's own comment.
			if (parameterComment != null)
				comment += parameterComment;

			commentStatement = CreateCommentStatement(comment);
			// The target is emitted as a snippet, so the name is written out as given,
			// whether it names an object or a type.
			CodeSnippetExpression targetExpression = new CodeSnippetExpression(target);
			return new CodeMethodInvokeExpression(targetExpression, method, parameters);
		}

		protected virtual CodeExpression CreateInitializerExpression(XmlNode node, out string comment)
		{
			// The array attribute is read from the node itself, the path being the node; a missing
			// attribute gives null and an object creation.
			string arrayAttribute = DbUtilities.GetNodeAttribute(node, ".", ArrayAttributeName);
			string type = node.SelectSingleNode("INITIALIZER_TYPE").InnerText;
			string initializerComment = node.SelectSingleNode("INITIALIZER_COMMENT").InnerText;

			string parameterComment;
			CodeExpression[] parameters = CreateParameterExpressions(node, out parameterComment);

			// Parameter comments are appended to the initializer's own comment and returned
			// through comment.
			if (parameterComment != null)
				initializerComment += parameterComment;

			comment = initializerComment;
			CodeTypeReference typeReference = new CodeTypeReference(type);

			// For an array initializer the parameters become the array elements rather than
			// constructor arguments.
			if (arrayAttribute != null && arrayAttribute.Equals(ArrayInitializerValue))
				return new CodeArrayCreateExpression(typeReference, parameters);

			return new CodeObjectCreateExpression(typeReference, parameters);
		}

		protected virtual CodeAssignStatement CreateInitializerAssignment(XmlNode node, out string comment)
		{
			comment = null;
			// Only top-level initializers, which carry VAR_NAME, become assignments; nested ones
			// become bare creation expressions.
			string variableName = node.SelectSingleNode("VAR_NAME").InnerText;
			CodeExpression initializer = CreateInitializerExpression(node, out comment);
			CodeVariableReferenceExpression variable = new CodeVariableReferenceExpression(variableName);
			return new CodeAssignStatement(variable, initializer);
		}

		// Flushes the writer and returns what has been written into the stream.
		private static string ReadGeneratedText(MemoryStream stream, StreamWriter writer)
		{
			// Flush moves the writer's buffered text into the stream before rewinding, or the read
			// would miss the tail.
			writer.Flush();
			stream.Seek(0L, SeekOrigin.Begin);
			StreamReader reader = new StreamReader(stream);
			string text = reader.ReadToEnd();
			// The stream is closed here, so each stream and writer pair serves one read.
			stream.Close();
			return text;
		}

		public string GenerateSampleCode()
		{
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			// Requires codeDomProvider to be set; the output shows the provider's syntax for an
			// array of DataTableMapping with the values 5 and Hello.
			ICodeGenerator generator = codeDomProvider.CreateGenerator(writer);
			CodeGeneratorOptions options = new CodeGeneratorOptions();

			CodeExpression[] values = new CodeExpression[] { new CodePrimitiveExpression(5), new CodePrimitiveExpression("Hello") };
			CodeArrayCreateExpression arrayCreate = new CodeArrayCreateExpression("System.Data.Common.DataTableMapping", values);
			generator.GenerateCodeFromExpression(arrayCreate, writer, options);

			return ReadGeneratedText(stream, writer);
		}

		public virtual string GenerateInitializersCode()
		{
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			ICodeGenerator generator = codeDomProvider.CreateGenerator(writer);
			CodeGeneratorOptions options = new CodeGeneratorOptions();

			// Reads the INITIALIZERS section only, so queued nodes are included only after
			// WriteCodeTree has moved them there.
			foreach (XmlNode initializer in initializersNode.SelectNodes("INITIALIZER"))
			{
				GenerateInitializerStatement(initializer, writer, generator, options);
			}

			return ReadGeneratedText(stream, writer);
		}

		protected virtual void GenerateInitializerStatement(XmlNode node, StreamWriter writer, ICodeGenerator generator, CodeGeneratorOptions options)
		{
			string comment = null;
			CodeAssignStatement assignment = CreateInitializerAssignment(node, out comment);
			CodeCommentStatement commentStatement = CreateCommentStatement(comment);

			// The comment, when there is one, is emitted before the assignment it belongs to.
			if (commentStatement != null)
				EmitStatement(commentStatement, generator, writer, options);

			EmitStatement(assignment, generator, writer, options);
		}

		private void EmitStatement(CodeStatement statement, ICodeGenerator generator, StreamWriter writer, CodeGeneratorOptions options)
		{
			// Every emitted statement is also recorded in StatementCollections, which is not
			// cleared between generations, so repeated generation accumulates statements.
			statementCollections.Add(statement);
			generator.GenerateCodeFromStatement(statement, writer, options);
		}

		protected CodeExpression CreateExpressionFromNode(XmlNode node)
		{
			XmlNode expression = node.SelectSingleNode("EXPRESSION");
			// Value and type are trimmed, so surrounding whitespace in EVALUE or ETYPE is ignored.
			string value = expression.SelectSingleNode("EVALUE").InnerText.Trim();
			string type = expression.SelectSingleNode("ETYPE").InnerText.Trim();

			// VAR_REFERENCE names a variable, while the int and bool types parse EVALUE and throw
			// on text that does not parse.
			if (type.Equals(IBMVSAssignType.VAR_REFERENCE.ToString()))
				return new CodeVariableReferenceExpression(value);

			if (type.Equals(IBMVSAssignType.EXPRESSION_INT.ToString()))
				return new CodePrimitiveExpression(int.Parse(value));

			if (type.Equals(IBMVSAssignType.EXPRESSION_BOOL.ToString()))
				return new CodePrimitiveExpression(bool.Parse(value));

			// Any other ETYPE becomes a string literal.
			return new CodePrimitiveExpression(value);
		}

		public virtual string GenerateAssignmentsCode()
		{
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			ICodeGenerator generator = codeDomProvider.CreateGenerator(writer);
			CodeGeneratorOptions options = new CodeGeneratorOptions();

			// Like the initializers, only assignments already in the ASSIGNMENTS section are
			// emitted.
			foreach (XmlNode assignment in assignmentsNode.SelectNodes("ASSIGNMENT"))
			{
				GenerateAssignmentStatement(assignment, writer, generator, options);
			}

			return ReadGeneratedText(stream, writer);
		}

		public void GenerateAssignmentStatement(XmlNode node, StreamWriter writer, ICodeGenerator generator, CodeGeneratorOptions options)
		{
			CodeCommentStatement commentStatement;
			CodeCommentStatement callComment = null;

			// The combined comment puts the method call's comment before the assignment's own
			// comment.
			string comment = node.SelectSingleNode("COMMENT").InnerText;
			XmlNode callCommentNode = node.SelectSingleNode("METHOD_CALL/COMMENT");

			if (callCommentNode != null)
				comment = callCommentNode.InnerText + comment;

			string variableName = node.SelectSingleNode("NAME").InnerText;
			string assignType = node.SelectSingleNode("ASSIGN_TYPE").InnerText;

			if ((commentStatement = CreateCommentStatement(comment)) != null)
				EmitStatement(commentStatement, generator, writer, options);

			// SETTER emits only the METHOD_CALL as a statement; NAME is not used.
			if (assignType.Equals(IBMVSAssignType.SETTER.ToString()))
			{
				XmlNode setterCall = node.SelectSingleNode("METHOD_CALL");
				// The comment statement built from the call is not emitted; only the combined
				// comment above is.
				CodeExpression invoke = CreateMethodInvokeExpression(setterCall, out callComment);
				EmitStatement(new CodeExpressionStatement(invoke), generator, writer, options);
				return;
			}

			CodeVariableReferenceExpression variable = new CodeVariableReferenceExpression(variableName);
			CodeExpression value;

			// A METHOD_CALL result is assigned to NAME; otherwise the EXPRESSION is, so NAME x
			// with EXPRESSION_INT and EVALUE 0 gives x = 0.
			if (assignType.Equals(IBMVSAssignType.METHOD_CALL.ToString()))
				value = CreateMethodInvokeExpression(node.SelectSingleNode("METHOD_CALL"), out callComment);
			else
				value = CreateExpressionFromNode(node);

			EmitStatement(new CodeAssignStatement(variable, value), generator, writer, options);
		}

		public virtual string GenerateFunctionCallsCode()
		{
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			ICodeGenerator generator = codeDomProvider.CreateGenerator(writer);
			CodeGeneratorOptions options = new CodeGeneratorOptions();

			// Only calls already in the FUNC_CALLS section are emitted.
			foreach (XmlNode call in functionCallsNode.SelectNodes("METHOD_CALL"))
			{
				GenerateFunctionCallStatement(call, writer, generator, options);
			}

			return ReadGeneratedText(stream, writer);
		}

		protected virtual void GenerateFunctionCallStatement(XmlNode node, StreamWriter writer, ICodeGenerator generator, CodeGeneratorOptions options)
		{
			CodeCommentStatement commentStatement = null;
			CodeExpression invoke = CreateMethodInvokeExpression(node, out commentStatement);

			// The call's comment, including nested initializer comments, precedes the call
			// statement.
			if (commentStatement != null)
				EmitStatement(commentStatement, generator, writer, options);

			EmitStatement(new CodeExpressionStatement(invoke), generator, writer, options);
		}

		protected virtual CodeClass FindContextClass(out CodeFunction insertionRoutine, out CodeFunction secondary)
		{
			// Returns no class in this class, so EnsureCodeClass fails unless an override supplies
			// one.
			insertionRoutine = null;
			secondary = null;
			return null;
		}

		public virtual void GeneratePropertyMethod(string targetObject, string propertyName, string comment, string[] expression, string assignType)
		{
			// Adds an assignment whose target is object.property; adapter and SelectCommand give
			// adapter.SelectCommand, queued or appended by the blocking style.
			AddAssignmentNode(targetObject + "." + propertyName, assignType, comment, expression, null);
		}

		protected virtual void GenerateVariableDeclarations(CodeClass targetClass)
		{
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			ICodeGenerator generator = codeDomProvider.CreateGenerator(writer);
			CodeGeneratorOptions options = new CodeGeneratorOptions();

			// The double-slash path searches the whole document for VARIABLE elements, not only
			// under variablesNode.
			foreach (XmlNode variable in variablesNode.SelectNodes("//VARIABLE"))
			{
				string name = variable.SelectSingleNode("NAME").InnerText;
				string type = variable.SelectSingleNode("TYPE").InnerText;
				string access = variable.SelectSingleNode("ACCESS").InnerText;
				string comment = variable.SelectSingleNode("COMMENT").InnerText;

				CodeVariableDeclarationStatement declaration = new CodeVariableDeclarationStatement();
				declaration.Name = name;
				declaration.Type = new CodeTypeReference(type);

				CodeCommentStatement commentStatement = CreateCommentStatement(comment);
				// A non-empty comment is written before the declaration text.
				if (commentStatement != null)
					generator.GenerateCodeFromStatement(commentStatement, writer, options);

				generator.GenerateCodeFromStatement(declaration, writer, options);

				// Declaration text is produced for every variable; only adding the variable to the
				// class is skipped.
				if (!DoInsertVariableCode)
					continue;

				// Each new variable goes after the previously added one, starting from
				// lastAddedVariable as set by LastKnownAddedVariable or GenerateUniqueName; ACCESS
				// must name a vsCMAccess member, matched case-insensitively, such as
				// vsCMAccessPrivate.
				lastAddedVariable = targetClass.AddVariable(name, type, lastAddedVariable, (vsCMAccess)Enum.Parse(typeof(vsCMAccess), access, true), "");

				if (comment != null && comment.Trim().Length != 0)
					InitializeVariable(lastAddedVariable, comment);
			}

			// Appended, so declarations from earlier runs stay in front until ResetGeneratedCode
			// clears them.
			variableDeclarationsCode += ReadGeneratedText(stream, writer);
		}

		protected virtual void InitializeVariable(CodeVariable variable, string comment)
		{
			variable.Comment = comment;
		}

		public string LastKnownAddedVariable
		{
			get
			{
				if (lastAddedVariable != null)
					return lastAddedVariable.Name;

				return null;
			}
			set
			{
				// A name that is not a class variable, or null, clears the anchor for the next
				// added variable.
				if (value != null && SetLastAddedVariable(value))
					return;

				lastAddedVariable = null;
			}
		}

		/// <summary>
		/// Generates the code for the queued nodes in the order they were added.
		/// </summary>
		protected virtual string GenerateCodeFromTree()
		{
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			ICodeGenerator generator = codeDomProvider.CreateGenerator(writer);
			CodeGeneratorOptions options = new CodeGeneratorOptions();

			// Walks the queued keys 0 through nodeCounter minus 1, emitting each node in the order
			// it was added.
			for (int index = 0; index < nodeCounter; index++)
			{
				XmlNode node = (XmlNode)nodeList[index];
				string name = node.Name;

				if (name.Equals("ASSIGNMENT"))
				{
					GenerateAssignmentStatement(node, writer, generator, options);
					// With CodeWriteOut on, each emitted node is also moved into its section for
					// the XML summary.
					if (CodeWriteOut)
						assignmentsNode.AppendChild(node);
				}
				else if (name.Equals("INITIALIZER"))
				{
					GenerateInitializerStatement(node, writer, generator, options);
					if (CodeWriteOut)
						initializersNode.AppendChild(node);
				}
				else if (name.Equals("METHOD_CALL"))
				{
					GenerateFunctionCallStatement(node, writer, generator, options);
					if (CodeWriteOut)
						functionCallsNode.AppendChild(node);
				}
			}

			return ReadGeneratedText(stream, writer);
		}

		/// <summary>
		/// Adds the insertion routine to the class, wrapped in a region, and a call to it
		/// after the call of the default insertion routine.
		/// </summary>
		protected virtual CodeFunction CreateInsertionRoutine()
		{
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			ICodeGenerator generator = codeDomProvider.CreateGenerator(writer);
			CodeGeneratorOptions options = new CodeGeneratorOptions();

			// The header is a region opener and three comment lines, generated through the
			// provider so their syntax fits the language.
			CodeExpression regionStart = new CodeSnippetExpression("\r\n\t#region " + CNLS.loadString("CODEGEN_IBM_ADO_GENCODE") + "\r\n");
			generator.GenerateCodeFromExpression(regionStart, writer, options);

			generator.GenerateCodeFromStatement(CreateCommentStatement(CNLS.loadString("CODEGEN_IBM_GEN_COMMENT_1")), writer, options);
			generator.GenerateCodeFromStatement(CreateCommentStatement(CNLS.loadString("CODEGEN_IBM_GEN_COMMENT_2")), writer, options);
			generator.GenerateCodeFromStatement(CreateCommentStatement(CNLS.loadString("CODEGEN_IBM_GEN_COMMENT_3")), writer, options);

			// The member named by InsertionRoutineFuncPostPos anchors the new routine, which is
			// added after it as a private void function.
			CodeFunction position = (CodeFunction)codeClass.Members.Item(InsertionRoutineFuncPostPos);
			CodeFunction routine = codeClass.AddFunction(InsertionRoutineName, vsCMFunction.vsCMFunctionFunction, vsCMTypeRef.vsCMTypeRefVoid, position, vsCMAccess.vsCMAccessPrivate, null);

			// The header text is read before the document search so the same stream serves only
			// the header.
			string header = ReadGeneratedText(stream, writer);

			TextRanges tags = null;
			// Wildcard patterns: '*' matches any text.
			int findOptions = (int)vsFindOptions.vsFindOptionsWildcards;

			TextPoint classStart = codeClass.GetStartPoint(vsCMPart.vsCMPartBody);
			EditPoint editPoint = classStart.CreateEditPoint();
			// The search starts at the start of the whole document, so the first occurrence of the
			// routine's name in the file is taken.
			editPoint.StartOfDocument();

			if (!editPoint.FindPattern(InsertionRoutineName, findOptions, ref editPoint, ref tags))
				return null;

			// The header goes above the line holding the name; five lines further down the region
			// closer is inserted, which requires the new routine to fit within those lines.
			editPoint.StartOfLine();
			editPoint.Insert("\r\n\r\n" + header + "\r\n");
			editPoint.LineDown(5);
			editPoint.Insert("\r\n\t#endregion\r\n");

			EditPoint classEnd = codeClass.GetEndPoint(vsCMPart.vsCMPartBody).CreateEditPoint();
			editPoint.MoveToPoint(classStart);
			editPoint.SmartFormat(classEnd);

			TextPoint callStart = codeClass.GetStartPoint(vsCMPart.vsCMPartBody);
			EditPoint callPoint = callStart.CreateEditPoint();
			callPoint.StartOfDocument();
			// The pattern matches the default routine's name, anything, a pair of parentheses,
			// anything and a semicolon, finding the first call; the call to the new routine is
			// inserted right after it.
			callPoint.FindPattern(DefaultInsertionRoutineName + "*()*;", findOptions, ref callPoint, ref tags);
			callPoint.Insert("\r\n\r\n//" + CNLS.loadString("CODEGEN_IBM_GEN_COMMENT_0") + "\r\n" + InsertionRoutineName + "();\r\n");

			classEnd = codeClass.GetEndPoint(vsCMPart.vsCMPartBody).CreateEditPoint();
			callPoint.MoveToPoint(callStart);
			// The class body is formatted again after the inserted call.
			editPoint.SmartFormat(classEnd);

			return routine;
		}

		protected virtual void InsertFunctionCode(CodeFunction function)
		{
			string code;

			// Blocking style emits sections in a fixed order of initializers, assignments and
			// calls; queued style keeps the order in which nodes were added.
			if (this.CodeGenBlockingStyle)
			{
				initializersCode = GenerateInitializersCode();
				assignmentsCode = GenerateAssignmentsCode();
				functionCallsCode = GenerateFunctionCallsCode();
				code = "\r\n" + initializersCode + "\r\n" + assignmentsCode + "\r\n" + functionCallsCode;
			}
			else
			{
				code = GenerateCodeFromTree();
			}

			// The code is generated and StatementCollections filled even when insertion is off.
			if (!this.DoInsertCode)
				return;

			TextPoint insertionPoint;
			if (this.StatementsInsertionPoint.Equals(InsertionPointKind.End))
				insertionPoint = function.GetEndPoint(vsCMPart.vsCMPartBody);
			else
				insertionPoint = function.GetStartPoint(vsCMPart.vsCMPartBody);

			// Code goes at the start or end of the routine body as StatementsInsertionPoint says.
			EditPoint editPoint = insertionPoint.CreateEditPoint();
			editPoint.Insert(code);

			EditPoint endPoint = function.GetEndPoint(vsCMPart.vsCMPartBody).CreateEditPoint();
			// The edit points are moved to the document's ends, so the whole document is formatted
			// after insertion.
			editPoint.StartOfDocument();
			endPoint.EndOfDocument();
			editPoint.SmartFormat(endPoint);
		}

		/// <summary>
		/// Starts a new code tree and finds the class and the routine that code is inserted into.
		/// </summary>
		public bool EnsureCodeClass()
		{
			// Each call starts a new tree, resets the insertion point to End and clears the
			// variable anchor before the class is looked up.
			this.CodeTreeModel = null;
			this.StatementsInsertionPoint = null;
			lastAddedVariable = null;

			codeClass = FindContextClass(out insertionRoutineFunction, out secondaryFunction);

			if (codeClass == null)
				return false;

			// An existing routine is used as found.
			if (insertionRoutineFunction != null)
				return true;

			// Without DoInsertCode a missing routine is accepted, since nothing will be inserted
			// into it.
			if (!doInsertCode)
				return true;

			insertionRoutineFunction = CreateInsertionRoutine();
			// Fails when CreateInsertionRoutine cannot find the routine's name in the document.
			return insertionRoutineFunction != null;
		}

		public virtual string LocalVarPrefix
		{
			get
			{
				// Prefix for referring to members from generated code; a virtual value so it can
				// differ per language.
				return "this.";
			}
		}

		public bool HasVariable(string name)
		{
			return FindVariable(name) != null;
		}

		public bool SetLastAddedVariable(string name)
		{
			// Null clears the anchor and counts as success.
			if (name == null)
			{
				lastAddedVariable = null;
				return true;
			}

			lastAddedVariable = FindVariable(name);
			return lastAddedVariable != null;
		}
		#endregion

		#region DESIGNER COMPONENTS

		public void AddComponent(IComponent component)
		{
			// A null prefix adds the component without a name.
			AddComponent(component, (string)null);
		}

		public IContainer GetContainer(object host)
		{
			// Any object that is not a designer host falls back to the active designer's
			// container.
			IDesignerHost designer = host as IDesignerHost;
			if (designer != null)
				return designer.Container;

			return this.DesignerHostContainer;
		}

		public bool ContainsComponent(Type type, IComponent component)
		{
			return ContainsComponent(type, component, null);
		}

		public bool ContainsComponent(Type type, IComponent component, object host)
		{
			IContainer container = GetContainer(host);

			// Membership is decided by Equals against each component of the container.
			foreach (IComponent existing in container.Components)
			{
				if (existing.Equals(component))
					return true;
			}

			return false;
		}

		public IComponent FindComponent(Type type, ComponentPredicate predicate)
		{
			IContainer container = this.DesignerHostContainer;

			foreach (IComponent component in container.Components)
			{
				if (component.GetType().FullName == null)
					continue;

				// Types are compared by full name, so a subclass of type does not match.
				if (!component.GetType().FullName.Equals(type.FullName))
					continue;

				if (!predicate(component))
					continue;

				return component;
			}

			return null;
		}

		/// <summary>
		/// Returns the lowest free number for a component name with the given prefix.
		/// </summary>
		public int GetNextComponentIndex(IDesignerHost host, IComponent component, string prefix)
		{
			// Worked case: prefix adapter with same-type components Adapter1 and adapter3 gives
			// upper-case names ADAPTER1 and ADAPTER3, highest 3 raised to 4; 1 is used and 2 is
			// returned.
			int highest = 0;
			SortedList usedNames = new SortedList();

			foreach (IComponent existing in host.Container.Components)
			{
				// Only components of exactly the same runtime type are counted.
				if (!existing.GetType().Equals(component.GetType()))
					continue;

				// Names are compared in upper case, so case differences do not make a name free;
				// each counted component must have a Site.
				string name = existing.Site.Name.ToUpper();
				prefix = prefix.ToUpper();

				if (!name.StartsWith(prefix))
					continue;

				usedNames.Add(name, name);
				// The text after the prefix is parsed; a non-numeric suffix counts as 0.
				string suffix = name.Substring(prefix.Length);

				int number;
				try
				{
					number = int.Parse(suffix);
				}
				catch (Exception)
				{
					number = 0;
				}

				if (number > highest)
					highest = number;
			}

			highest++;
			// Gaps from 1 up are reused before a new highest number is taken.
			for (int index = 1; index < highest; index++)
			{
				string candidate = prefix + index.ToString();
				if (!usedNames.Contains(candidate))
					return index;
			}

			return highest;
		}

		public void AddService(Type serviceType, object serviceInstance)
		{
			// The designer host is cast to IServiceContainer to register the service.
			IDesignerHost host = this.ActiveDesignerHost;
			((IServiceContainer)host).AddService(serviceType, serviceInstance);
		}

		public void RemoveService(Type serviceType)
		{
			IDesignerHost host = this.ActiveDesignerHost;
			((IServiceContainer)host).RemoveService(serviceType);
		}

		public string GetUniqueComponentName(IComponent component, string prefix)
		{
			IDesignerHost host = this.ActiveDesignerHost;
			// Without a designer host the plain prefix is returned with no number.
			if (host == null)
				return prefix;

			int index = GetNextComponentIndex(host, component, prefix);
			// The original prefix case is kept; only the comparison upper-cases it.
			return prefix + index.ToString();
		}

		public bool AddNamedComponent(IComponent component, string name)
		{
			return AddNamedComponent(component, name, null);
		}

		/// <summary>
		/// Adds the component under the given name; a component of the same type that already
		/// holds the name is disposed of first.
		/// </summary>
		public bool AddNamedComponent(IComponent component, string name, object host)
		{
			IDesignerHost designer = host as IDesignerHost;
			if (designer == null)
				designer = this.ActiveDesignerHost;

			try
			{
				// If adding under the name throws, a same-type component already holding that
				// name, compared case-insensitively, is looked for.
				designer.Container.Add(component, name);
				return true;
			}
			catch (Exception addError)
			{
				try
				{
					foreach (IComponent existing in designer.Container.Components)
					{
						if (existing.Site == null)
							continue;

						if (!existing.GetType().Equals(component.GetType()))
							continue;

						if (existing.Site.Name == null)
							continue;

						if (!existing.Site.Name.ToUpper().Equals(name.ToUpper()))
							continue;

						// The old component is disposed, not only removed, before the new one is
						// added under the name.
						existing.Dispose();
						designer.Container.Add(component, name);
						return true;
					}
				}
				catch (Exception replaceError)
				{
					// An error during the replacement shows both messages and gives false.
					MessageBox.Show(addError.Message + "-" + replaceError.Message, CNLS.loadString("DB2_GENERAL_ERROR"));
					return false;
				}
			}

			// The first Add failed and no same-type component held the name: nothing was added.
			return false;
		}

		public IComponent RemoveComponent(IComponent component)
		{
			IDesignerHost host = this.ActiveDesignerHost;

			try
			{
				// A failing removal gives null; success returns the same component.
				host.Container.Remove(component);
			}
			catch (Exception)
			{
				return null;
			}

			return component;
		}

		public IComponent ReplaceComponent(IComponent component, string name)
		{
			IDesignerHost host = this.ActiveDesignerHost;

			foreach (IComponent existing in host.Container.Components)
			{
				if (existing.Site == null)
					continue;

				if (!existing.GetType().Equals(component.GetType()))
					continue;

				if (existing.Site.Name == null)
					continue;

				// The name is compared case-sensitively here, unlike AddNamedComponent.
				if (!existing.Site.Name.Equals(name))
					continue;

				// The old component is removed but not disposed before the new one takes its name.
				host.Container.Remove(existing);
				host.Container.Add(component, name);
				return component;
			}

			// Null when no same-type component holds the name; nothing is added then.
			return null;
		}

		public string AddComponentWithName(IComponent component, string name, bool preferGivenName)
		{
			IDesignerHost host = this.ActiveDesignerHost;
			if (host == null)
				return null;

			// A blank name adds the component unnamed and returns null.
			if (name == null || name.Trim().Length == 0)
			{
				host.Container.Add(component);
				return null;
			}

			// The fallback name is the name plus the next free number, so adapter with adapter1
			// taken gives adapter2.
			int index = GetNextComponentIndex(host, component, name);
			string uniqueName = name + index.ToString();

			// Without preference the numbered name is used right away.
			if (!preferGivenName)
			{
				host.Container.Add(component, uniqueName);
				return uniqueName;
			}

			// The plain name is tried first; if adding under it throws, the numbered name is used.
			try
			{
				host.Container.Add(component, name);
			}
			catch (Exception)
			{
				host.Container.Add(component, uniqueName);
				return uniqueName;
			}

			return name;
		}

		public string AddComponent(IComponent component, string prefix)
		{
			IDesignerHost host = this.ActiveDesignerHost;
			if (host == null)
				return null;

			// A blank prefix adds the component unnamed and returns null.
			if (prefix == null || prefix.Trim().Length == 0)
			{
				host.Container.Add(component);
				return null;
			}

			// The name is the prefix plus the lowest free number among same-type components.
			string uniqueName = GetUniqueComponentName(component, prefix);
			host.Container.Add(component, uniqueName);
			return uniqueName;
		}

		public IContainer DesignerHostContainer
		{
			get
			{
				// Null when no designer host is available.
				IDesignerHost host = this.ActiveDesignerHost;
				if (host != null)
					return host.Container;

				return null;
			}
		}

		public ArrayList GetComponentsOfType(Type type)
		{
			ArrayList components = new ArrayList();
			IDesignerHost host = this.ActiveDesignerHost;

			if (host == null)
				return components;

			foreach (IComponent component in host.Container.Components)
			{
				// Only the type itself or a direct subclass matches; a class two levels below
				// DataSet is not included.
				if (component.GetType().BaseType.Equals(type) || component.GetType().Equals(type))
					components.Add(component);
			}

			return components;
		}
		#endregion

		#region CODE MODEL

		private CodeVariable FindVariable(string name)
		{
			if (name == null)
				return null;

			// codeClass must be set; only variable members are compared, by exact name.
			foreach (CodeElement element in codeClass.Members)
			{
				if (element.Kind != vsCMElement.vsCMElementVariable)
					continue;

				CodeVariable variable = (CodeVariable)element;
				if (variable.Name.Equals(name))
					return variable;
			}

			return null;
		}

		/// <summary>
		/// Returns the name prefix followed by the next free number among the class variables.
		/// </summary>
		public string GenerateUniqueName(string familyPrefix, string namePrefix, out int index)
		{
			CodeElements members = codeClass.Members;
			CodeVariable variable = null;
			index = -1;
			// lastAddedVariable ends as the last class variable whose name starts with
			// familyPrefix, so new declarations follow that family.
			lastAddedVariable = null;

			foreach (CodeElement element in members)
			{
				if (element.Kind != vsCMElement.vsCMElementVariable)
					continue;

				variable = (CodeVariable)element;
				string name = variable.Name;

				// IndexOf not 0 means the name does not start with the prefix.
				if (name.IndexOf(familyPrefix) != 0)
					continue;

				lastAddedVariable = variable;

				if (name.IndexOf(namePrefix) != 0)
					continue;

				// A suffix that is not a number counts as -1 and does not raise the index.
				string suffix = name.Substring(namePrefix.Length);

				int number;
				try
				{
					number = int.Parse(suffix);
				}
				catch (Exception)
				{
					number = -1;
				}

				if (number > index)
					index = number;
			}

			// Unlike the component numbering, gaps are not reused: item1 and item4 give item5, and
			// no match gives item1.
			if (index == -1)
				index = 1;
			else
				index = index + 1;

			return namePrefix + index.ToString();
		}

		/// <summary>
		/// Generates the code of the code tree into the class and the insertion routine.
		/// </summary>
		public virtual object GenerateCode()
		{
			// Declarations are generated first, then statements go into the routine if there is
			// one, then the summary is written.
			GenerateVariableDeclarations(codeClass);

			if (insertionRoutineFunction != null)
				InsertFunctionCode(insertionRoutineFunction);

			// The summary is written only while CodeWriteOut is on, since CodeXmlWriter is null
			// otherwise.
			if (CodeWriteOut)
				WriteCodeTree();

			return this.StatementCollections;
		}

		/// <summary>
		/// Writes the generated code out through CodeXmlWriter.
		/// </summary>
		protected virtual void WriteCodeTree()
		{
			// Non-blocking nodes are moved into their sections first so the section generators see
			// them; regenerating the sections also adds their statements to StatementCollections
			// again.
			if (!this.CodeGenBlockingStyle)
			{
				for (int index = 0; index < nodeCounter; index++)
				{
					XmlNode node = (XmlNode)nodeList[index];
					string name = node.Name;

					if (name.Equals("ASSIGNMENT"))
						assignmentsNode.AppendChild(node);
					else if (name.Equals("INITIALIZER"))
						initializersNode.AppendChild(node);
					else if (name.Equals("METHOD_CALL"))
						functionCallsNode.AppendChild(node);
				}

				initializersCode = GenerateInitializersCode();
				assignmentsCode = GenerateAssignmentsCode();
				functionCallsCode = GenerateFunctionCallsCode();
			}

			// The summary element holds the class name, the routine name, and each section's code
			// as CDATA.
			this.CodeXmlWriter.WriteStartElement(CodeGenRootElement);
			this.CodeXmlWriter.WriteElementString(ClassNameElement, codeClass.Name);

			string routineName;
			if (insertionRoutineFunction != null)
				routineName = insertionRoutineFunction.Name;
			else
				routineName = " ";

			this.CodeXmlWriter.WriteElementString(InsertionRoutineNameElement, routineName);

			this.CodeXmlWriter.WriteStartElement(VariableDeclsElement);
			this.CodeXmlWriter.WriteCData(variableDeclarationsCode);
			this.CodeXmlWriter.WriteEndElement();

			this.CodeXmlWriter.WriteStartElement(InitializersElement);
			this.CodeXmlWriter.WriteCData(initializersCode);
			this.CodeXmlWriter.WriteEndElement();

			this.CodeXmlWriter.WriteStartElement(AssignmentsElement);
			this.CodeXmlWriter.WriteCData(assignmentsCode);
			this.CodeXmlWriter.WriteEndElement();

			this.CodeXmlWriter.WriteStartElement(FunctionCallsElement);
			this.CodeXmlWriter.WriteCData(functionCallsCode);
			this.CodeXmlWriter.WriteEndElement();

			this.CodeXmlWriter.WriteEndElement();
		}

		/// <summary>
		/// The name of the class that code is generated for; when set to null, the name
		/// of the designer's root component is taken.
		/// </summary>
		public virtual string ClassContextName
		{
			get
			{
				return classContextName;
			}
			set
			{
				if (value == null)
				{
					// Null takes the name of the designer's root component when one is sited;
					// otherwise null is stored.
					IDesignerHost host = this.ActiveDesignerHost;
					if (host != null && host.RootComponent != null && host.RootComponent.Site != null)
						value = host.RootComponent.Site.Name;
				}

				classContextName = value;
			}
		}

		public virtual string GetNullKeyword()
		{
			// The null keyword used in generated text; virtual so it can differ per language.
			return "null";
		}
		#endregion

		static DataSetCodeGenerator()
		{
			// Runs before the class is first used, so the defaults that the instance constructor
			// reads from these fields are already set.
			UnknownLanguageName = CNLS.loadString("LANG_UNKNOWN");
			ExpressionTypeName = IBMVSAssignType.EXPRESSION.ToString();
			DatatypeReferenceTypeName = IBMVSAssignType.DATATYPE_REFERENCE.ToString();
			ExpressionIntTypeName = IBMVSAssignType.EXPRESSION_INT.ToString();
			VarReferenceTypeName = IBMVSAssignType.VAR_REFERENCE.ToString() ;
			ExpressionBoolTypeName = IBMVSAssignType.EXPRESSION_BOOL.ToString();
			UserCodeTypeName = IBMVSAssignType.USER_CODE.ToString();

			ArrayAttributeName = "ARRAY_ATTR";
			ArrayInitializerValue = "ARRAY_INITIALIZER";
			NonArrayInitializerValue = "NON_ARRAY_INITIALIZER";
			CodeGenRootElement = "IBMVS_CODE_GEN";
			VariableDeclsElement = "VARIABLE_DECLS";
			InitializersElement = "INITIALIZERS";
			AssignmentsElement = "ASSIGNMENTS";
			FunctionCallsElement = "FUNCTION_CALLS";
			InsertionRoutineNameElement = "INSERTION_ROUTINE_NAME";
			ClassNameElement = "CLASS_NAME";
			// Its element names must match the paths that the CodeTreeModel setter selects.
			EmptyCodeTreeXml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?><VS_CODE><VARIABLES></VARIABLES><INITIALIZERS></INITIALIZERS><ASSIGNMENTS></ASSIGNMENTS><FUNC_CALLS></FUNC_CALLS></VS_CODE>";
			DefaultInsertionRoutineName = "InitializeComponent";
		}
	} // end of class DataSetCodeGenerator
} // end of namespace
