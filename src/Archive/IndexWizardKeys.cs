/*
 * Holds string keys for index fields. SchemaName and TableName match TriggerWizardKeys and
 * TableWizardKeys, and Column, Name and Order match TableWizardKeys.
 */
namespace IBM.Data.Tools.Archive {
	public class IndexWizardKeys {
		public const string IndexWizardDescription = "INDX_WIZ_DESC";
		public const string IndexName = "INDX_NAME";
		/// <summary>
		/// IndexSchema ("INDX_SCHEMA") and SchemaName ("SCHEMA_NAME") are separate keys with no
		/// shared value.
		/// </summary>
		public const string IndexSchema = "INDX_SCHEMA";
		public const string SchemaName = "SCHEMA_NAME";
		public const string TableName = "TABLE_NAME";
		public const string Comment = "COMMENT";
		public const string Unique = "UNIQUE";
		public const string Cluster = "CLUSTER";
		public const string ReverseScans = "REVERSE_SCANS";
		public const string FreeSpace = "FREE_SPACE";
		public const string UsedSpace = "USED_SPACE";
		public const string Columns = "COLUMNS";
		public const string Column = "COLUMN";
		public const string Name = "NAME";
		public const string Order = "ORDER";
		public const string Seq = "SEQ";
		public const string SpecificationOnly = "SPECIFICATION_ONLY";
	}
}
