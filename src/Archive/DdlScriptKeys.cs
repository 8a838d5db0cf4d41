/*
 * All five values reappear under the same member names in ProjectWizardKeys, so changing one copy
 * leaves the two classes unequal.
 */
namespace IBM.Data.Tools.Archive {
	public class DdlScriptKeys {
		public const string DdlUserOptions = 
			"SCRIPT_DDL_USER_OPTIONS";
		public const string DdlHeaderFile  = "SCRIPT_DDL_HEADER_FILE";
		public const string DdlTrailerFile = "SCRIPT_DDL_TRAILER_FILE";
		public const string DdlGenDropStatement = 
			"SCRIPT_DDL_GEN_DROP_STMNT";
		public const string DdlGenGrantStatement = "SCRIPT_DDL_GEN_GRANT_STMNT";
	}
}
