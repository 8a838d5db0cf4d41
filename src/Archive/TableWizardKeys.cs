/*
 * Lists string keys in groups: the root, table-level fields, key and column fields, ordering
 * fields, and advanced value and identity options. TableName, SchemaName and TableSpace share
 * values with IndexWizardKeys and TableSpaceKeys, so equal strings come from more than one class.
 */
namespace IBM.Data.Tools.Archive {
	public class TableWizardKeys {

		public const string XmlRoot      = "TABLE_WIZARD_XML_ROOT";
		
		public const string TableName                  = "TABLE_NAME";
		public const string SchemaName                 = "SCHEMA_NAME";
		public const string TableSpace                 = "TABLE_SPACE";
		public const string Comment                     = "COMMENT";
		public const string Columns                     = "COLUMNS";

		/// <summary>
		/// PrimaryKey is "PRIMARY_KEY", unlike PrimaryKeyCatalogKeys.PrimaryKey ("PRIMARYKEY"), so
		/// the two never compare equal.
		/// </summary>
		public const string PrimaryKey                 = "PRIMARY_KEY";
		public const string Column                      = "COLUMN";
		public const string UniqueKeys                 = "UNIQUE_KEYS";
		public const string UniqueKey                  = "UNIQUE_KEY";
		public const string Name                        = "NAME";
		public const string Nullable                    = "NULLABLE";

		public const string ColNo                       = "COLNO";
		public const string Order                       = "ORDER";
		/// <summary>
		/// KeySeq ("KEYSEQ") differs from PrimaryKeyCatalogKeys.ColSeq ("COLSEQ"), so sequence keys
		/// are not shared between these classes.
		/// </summary>
		public const string KeySeq                      = "KEYSEQ";

		public const string TableDataConnectionXml   = "TABLE_DATA_CONNECTION_XML";
		public const string AdvancedValueOptions      = "ADVANCED_VALUE_OPTIONS";
		public const string Type                        = "TYPE";
		public const string Value                       = "VALUE";
		/// <summary>
		/// The four IDENTITY_ keys share a prefix and differ only in their final words.
		/// </summary>
		public const string IdentityInitialValue      = "IDENTITY_INITIAL_VALUE";
		public const string IdentityIncrementValue    = "IDENTITY_INCREMENT_VALUE";
		public const string IdentityMaintainCache     = "IDENTITY_MAINTAIN_CACHE";
		public const string IdentityGenValImportedRow = 
			"IDENTITY_GEN_VAL_IMPORTED_ROW";

		public const string CheckConstraintsOptions      = "CHECK_CONSTRAINTS_OPTIONS";

	}
}
