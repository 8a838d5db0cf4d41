/*
 * Holds string keys distinct from ForeignKeyCatalogKeys. ForeignKey here is "FOREIGN_KEY" with an
 * underscore, while the catalog class uses "FOREIGNKEY", so the two never compare equal.
 */
namespace IBM.Data.Tools.Archive {
	public class ForeignKeyKeys {

		public const string ForeignKeyList          = "LIST_OF_FOREIGN_KEYS";         
		public const string ForeignKey           = "FOREIGN_KEY";
		public const string Name                  = "NAME";
		public const string ForeignKeySchemaName   = "FOREIGN_KEY_SCHEMA_NAME";
		public const string ForeignKeyTableName    = "FOREIGN_KEY_TABLE_NAME";
		public const string FkeyMapping          = "FKEY_MAPPING";
		public const string ExternalTablePrimaryKey = "EXTERNAL_TABLE_PRIMARY_KEY";
		public const string Column                 = "COLUMN";
	}
}
