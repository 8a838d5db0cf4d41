/*
 * Holds the string key constants in one non-static class, so callers use a member name instead of
 * repeating the literal. Because they are const, each value is compiled into every assembly that
 * refers to it, so changing one also requires rebuilding those callers.
 */
namespace IBM.Data.Tools.Archive
{
	public class ClrKeys
	{
		public const string Clr								= "CLR";
		public const string Db2ClrDesc					= "DB2_CLR_DESC";
		public const string Db2ClrSpecifics				= "DB2_CLR_SPECIFICS";
		public const string VsSolutionName					= "VS_SOLUTION_NAME";
		public const string VsProjectName					= "VS_PROJECT_NAME";
		/// <summary>
		/// ClrProcs and ClrProc differ only by the trailing S, so using the wrong member gives a
		/// different valid key rather than a compile error.
		/// </summary>
		public const string ClrProcs						= "CLR_PROCS";
		public const string ClrProc						= "CLR_PROC";
		public const string ClrName						= "CLR_NAME";
		public const string ClrClassName					= "CLR_CLASS_NAME";
		public const string ClrModule						= "CLR_MODULE";
		public const string ClrLanguage					= "CLR_LANGUAGE";
		public const string Db2ProcName						= "DB2_PROCNAME";
		public const string Db2SpecificName				= "DB2_SPECIFICIC_NAME";
		public const string Db2SchemaName					= "DB2_SCHEMA_NAME";
		public const string Db2ProcComments				= "DB2_PROC_COMMENTS";
		public const string VsProjectLanguage				= "VS_PROJECT_LANGUAGE";
		public const string Db2Project						= "DB2_PROJECT";
		public const string Db2ExistingProc				= "DB2_EXISTING_PROC";
		/// <summary>
		/// Db2ProjectNameValue is "DB2_PROJECT_NAME", with an underscore after DB2, while
		/// ProjectWizardKeys.Db2ProjectName is "DB2PROJECT_NAME", so the two never compare equal.
		/// </summary>
		public const string Db2ProjectNameValue					= "DB2_PROJECT_NAME";
		public const string Db2ProjectFolder				= "DB2_PROJECT_FOLDER";
		public const string ClrDotnetProcSignature		= "CLR_DOTNET_PROC_SIGNATURE";
		public const string ClrParameters					= "CLR_PARAMETERS";
		public const string Db2OsPlatform					= "DB2_OS_PLATFORM";
		public const string Db2DbVersion					= "DB2_DBVERSION";
		public const string ClrDb2ProcSignature			= "CLR_DB2_PROC_SIGNATURE";
		public const string ClrProcGuid					= "CLR_PROC_GUID";
		public const string AssemblyFileName				= "ASSEMBLY_FILE_NAME";
		public const string SqlUsage						= "SQL_USAGE";
		/// <summary>
		/// Unlike DataAdapterKeys.NumResultSets, this value has no DA_ prefix, so the two members
		/// cannot stand in for each other.
		/// </summary>
		public const string NumResultSets					= "NUM_RESULT_SETS";
		public const string ScriptFileExtension			= "SCRIPT_FILE_EXTENSION";			
		public const string StandaloneScriptFile			= "STANDALONE_SCRIPT_FILE";			
		public const string NewDb2Project					= "NEW_DB2_PROJECT";		
	}
}
