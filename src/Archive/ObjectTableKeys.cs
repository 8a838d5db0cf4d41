/*
 * Lists string constants in blank-line-separated groups: table and key specification keys, column
 * widget keys, text editor keys and view root keys. Several values repeat within this class or
 * elsewhere, so distinct member names do not guarantee distinct strings.
 */
namespace IBM.Data.Tools.Archive
{

	public class ObjectTableKeys
	{
		/// <summary>
		/// TableType and TableLabel both hold "TABLE", as do ProjectWizardKeys.TableObjectType and
		/// SqlTreeKeys.Table, so comparing values cannot tell these members apart.
		/// </summary>
		public const string TableType							= "TABLE";
		public const string TableLabel							= "TABLE";
		public const string TableColumnsViewRoot				= "TABLE_COLUMNS_VIEW_ROOT";
		public const string ObjectNameWidget					= "OBJECT_NAME_WIDGET";
		public const string ObjectData							= "OBJECT_DATA";
		public const string ObjectName							= "OBJECT_NAME";
		public const string ObjectSchema							= "OBJECT_SCHEMA";
		public const string ObjectComment						= "OBJECT_COMMENT";
		public const string ObjectTablespace					= "OBJECT_TABLESPACE";
		public const string GridAsListWidget					= "GRID_AS_LIST_WIDGET";
		public const string KeysData							= "KEYS_DATA";
		public const string Key								= "KEY";
		public const string Name								= "NAME";
		public const string Type									= "TYPE";
		public const string Size									= "SIZE";
		public const string KeyProperties						= "KEY_PROPERTIES";
		public const string PkeyAndUkeySpecs					= "PKEY_AND_UKEY_SPECS";
		public const string SelectedColumns						= "SELECTED_COLUMNS";
		public const string Column							= "COLUMN";
		public const string IsUnique							= "IS_UNIQUE";
		public const string FkeySpecs							= "FKEY_SPECS";
		public const string FkeyBaseTable						= "FKEY_BASE_TABLE";
		/// <summary>
		/// FkeyColumnName ("FKEY_COLUMN_NAME") differs from ForeignKeyCatalogKeys.FkColumnName
		/// ("FKCOLUMN_NAME") in its underscores and extra letters, so they are distinct strings.
		/// </summary>
		public const string FkeyColumnName      				= "FKEY_COLUMN_NAME";
		public const string FkeyBaseTableSchema				= "FKEY_BASE_TABLE_SCHEMA";
		public const string ActionOnUpdate						= "ACTION_ON_UPDATE";
		public const string ActionOnDelete						= "ACTION_ON_DELETE";

		public const string TableColumnsWidget					= "TABLE_COLUMNS_WIDGET";
		public const string ColumnsData							= "COLUMNS_DATA";
		public const string AllowNulls							= "ALLOW_NULLS";
		public const string ColumnsSelector						= "COLUMNS_SELECTOR";
		public const string AvailableColumns					= "AVAILABLE_COLUMNS";
		public const string DataType								= "DATATYPE";
		/// <summary>
		/// Order equals the ORDER key in IndexWizardKeys, TableWizardKeys and ProcedureCodeKeys.
		/// </summary>
		public const string Order								= "ORDER";
		public const string Asc									= "ASC";
		public const string Desc									= "DESC";

		/// <summary>
		/// Together with TableColumnsViewRoot, KeysViewRoot and CheckConstraintsViewRoot,
		/// TextEditorRoot ends in _ROOT. TextContents is the only key in this group without that
		/// suffix.
		/// </summary>
		public const string TextEditorRoot						    = "TEXT_EDITOR_ROOT";
		public const string TextContents						    = "TEXT_CONTENTS";

		public const string KeysViewRoot						    = "KEYS_VIEW_ROOT";
		public const string CheckConstraintsViewRoot			= "CHECK_CONSTRAINTS_VIEW_ROOT";
	}
}
