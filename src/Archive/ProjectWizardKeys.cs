/*
 * Gathers string constants in blank-line-separated groups: selection and script options, project
 * choices, true/false words, project and file command keys, actions, object types, DDL output,
 * configuration, connection keys and two lower-case names. Many values duplicate DdlScriptKeys,
 * UserSelectionKeys, GenerateDdlKeys and others, so equal strings are reachable through several
 * classes, and changing one copy leaves the others unequal.
 */
namespace IBM.Data.Tools.Archive {
	
	public class ProjectWizardKeys	{

		public const string GenerateDdl = "GENERATE_DDL";
		public const string ProjectSelectionOptions = "PROJECT_SELECTION_OPTIONS";
		/// <summary>
		/// UserSelection through ExecuteScriptCheckbox, and the two script contents keys below,
		/// equal the UserSelectionKeys members of the same names.
		/// </summary>
		public const string UserSelection = "USERSELECTION";
		public const string  UserSelectionFile = "USERSELECTION_FILE";
		public const string  ExecuteScriptCheckbox = "EXECUTE_SCRIPT_CHECKBOX";

		public const string DdlUserOptions    = "SCRIPT_DDL_USER_OPTIONS";
		public const string DdlHeaderFile     = "SCRIPT_DDL_HEADER_FILE";
		public const string DdlTrailerFile  = "SCRIPT_DDL_TRAILER_FILE";
		public const string DdlGenDropStatement  = "SCRIPT_DDL_GEN_DROP_STMNT";
		public const string DdlGenGrantStatement = "SCRIPT_DDL_GEN_GRANT_STMNT";

		public const string ScriptHeaderContents = "SCRIPT_HEADER_CONTENTS";
		public const string ScriptTrailerContents = "SCRIPT_TRAILER_CONTENTS";

		public const string ExistingProject = "EXISTING_PROJECT";
		public const string NewProject   = "NEW_PROJECT";
		public const string NoProject    = "NO_PROJECT";

		/// <summary>
		/// TrueValue/FalseValue and Yes/No are separate spellings. Under ordinal comparison "TRUE"
		/// never equals "YES" or "true".
		/// </summary>
		public const string TrueValue    = "TRUE";
		public const string FalseValue    = "FALSE";

		public const string Db2ProjectXmlToProcess = "DB2PROJECT_XML_TO_PROCESS";
		public const string Db2ProjectCommand = "DB2PROJECT_COMMAND";
		public const string Db2CommandId = "DB2COMMAND_ID";
		/// <summary>
		/// Db2ProjectName is "DB2PROJECT_NAME", while ClrKeys.Db2ProjectNameValue is
		/// "DB2_PROJECT_NAME", a different string.
		/// </summary>
		public const string Db2ProjectName = "DB2PROJECT_NAME";
		public const string Db2ProjectAction = "DB2PROJECT_ACTION";
		public const string Db2FileCommand = "DB2FILE_COMMAND";
		public const string Db2FileAction = "DB2FILE_ACTION";
		public const string Db2FileType = "DB2FILE_TYPE";
		public const string Db2FileName = "DB2FILE_NAME"; 
		public const string Db2FileIsDirty ="DB2FILE_ISDIRTY";
		public const string Db2FileTargetFolderName = "DB2FILE_TARGETFOLDERNAME";
		public const string Db2FilePostAction = "DB2FILE_POSTACTION";
		public const string Db2FileContents = "DB2FILE_CONTENTS";

		public const string CreateNew = "CREATE_NEW";
		public const string LoadExisting = "LOAD_EXISTING";
		public const string Create = "CREATE";
		public const string CreateAndAddToProject = "CREATE_AND_ADD_TO_PROJECT";

		public const string Yes = "YES";
		public const string No = "NO";
		/// <summary>
		/// These object type values overlap other classes: "TABLE" matches
		/// ObjectTableKeys.TableType, "PROCEDURE" matches ProcedureCodeKeys.Procedure, and
		/// "FUNCTION" and "WEBSERVICE" match the SqlTreeKeys members of the same names.
		/// </summary>
		public const string TableObjectType = "TABLE";
		public const string ViewObjectType = "VIEW";
		public const string IndexObjectType = "INDEX";
		public const string ProcedureObjectType = "PROCEDURE";
		public const string FunctionObjectType = "FUNCTION";
		public const string ScriptObjectType = "SCRIPT";
		public const string TriggerObjectType = "TRIGGER";
		public const string Edit = "EDIT";
		public const string WebService = "WEBSERVICE";

		public const string DdlFileName = "DDLFILENAME";
		public const string DdlContents = "DDLCONTENTS";
		public const string DdlFileStub = "DDLFILESTUB";
		public const string DdlObjectType = "DDL_OBJECTTYPE";
		public const string DdlOutput = "DDLOUTPUT";

		public const string Config = "CONFIG";
		public const string CreateInfo = "CREATEINFO";

		public const string InvObjType = "INV_OBJTYPE";
		public const string InvObjSchema = "INV_OBJSCHEMA";
		public const string InvObjName = "INV_OBJNAME";

		public const string DbConnName = "DBCONNNAME";
		public const string DbPlatformName = "DBPLATFORMNAME";

		/// <summary>
		/// Unlike the rest, these two values are lower-case. NameAttribute equals
		/// TriggerWizardKeys.NameAttribute but not the upper-case "NAME" keys.
		/// </summary>
		public const string NameAttribute = "name";
		public const string SchemaAttribute = "schema";
	}
}
