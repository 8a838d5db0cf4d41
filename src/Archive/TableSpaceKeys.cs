/*
 * TableSpace and SchemaName hold the same strings as the TableWizardKeys members of the same
 * names.
 */
namespace IBM.Data.Tools.Archive {
	public class TableSpaceKeys {
		
		public const string TableSpaceDef   = "TABLE_SPACE_DEF";
		public const string TableSpace       = "TABLE_SPACE";
		public const string SchemaName       = "SCHEMA_NAME";
	}
}
