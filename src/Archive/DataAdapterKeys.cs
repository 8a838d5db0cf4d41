/*
 * Gathers two kinds of string constant: keys in upper case with underscores, and labels such as
 * "Select Statement" in mixed case with spaces. Several keys repeat values from ParameterKeys,
 * StoredProcedureKeys, TableMapKeys and ColumnMapKeys, so the same string can be reached through
 * more than one class.
 */
namespace IBM.Data.Tools.Archive {
	public class DataAdapterKeys {
		public const string DataAdapter = "DATA_ADAPTER";
		public const string SkipConnPage = "DA_SKIP_CONN_PAGE";
		public const string GenInsertStatement = "DA_GEN_INSERT_STMNT";
		public const string GenUpdateStatement = "DA_GEN_UPDATE_STMNT";
		public const string GenDeleteStatement = "DA_GEN_DELETE_STMNT";
		public const string SelectStatement = "DA_SELECT_STMNT";
		public const string InsertStatement = "DA_INSERT_STMNT";
		public const string UpdateStatement = "DA_UPDATE_STMNT";
		public const string DeleteStatement = "DA_DELETE_STMNT";
		/// <summary>
		/// SqlStatement and CmdParams equal StoredProcedureKeys.SqlStatement and
		/// StoredProcedureKeys.CmdParams.
		/// </summary>
		public const string SqlStatement = "SQL_STMNT";
		public const string NumResultSets = "DA_NUM_RESULT_SETS";
		/// <summary>
		/// These three PARAM_ constants match ParameterKeys member for member.
		/// </summary>
		public const string ParamSourceColumn = "PARAM_SOURCE_COLUMN";
		public const string ParamSourceVersion = "PARAM_SOURCE_VERSION";
		public const string ParamIsNullable = "PARAM_IS_NULLABLE";
		public const string CmdParams = 	"CMD_PARAMS";
		/// <summary>
		/// TableMappingList, TableMap and ColumnMappingList equal
		/// DataTableMappingKeys.TableMappingList, TableMapKeys.TableMapName and
		/// TableMapKeys.ColumnMappingList.
		/// </summary>
		public const string TableMappingList = "DA_TABLE_MAPPING_LIST";
		public const string TableMap = "DA_TABLE_MAP";
		public const string SourceTableName = "SOURCE_TBL_NAME";
		public const string DatasetTableName = "DATASET_TBL_NAME";
		public const string ColumnMappingList = "DA_COLUMN_MAPPING_LIST";
		public const string ColumnMap = "DA_COLUMN_MAP";
		public const string SourceColumnName = "SOURCE_COL_NAME";
		public const string DatasetColumnName = "DATASET_COL_NAME";		
		public const string DataAdapterName = "DA_NAME";
		/// <summary>
		/// These label values use spaces and mixed case, so an ordinal comparison with an
		/// upper-case key such as "SQL_STMNT" never matches. SqlLabel is the only one in all
		/// capitals.
		/// </summary>
		public const string SelectStatementLabel = "Select Statement";
		public const string InsertStatementLabel = "Insert Statement";
		public const string UpdateStatementLabel = "Update Statement";
		public const string DeleteStatementLabel = "Delete Statement";
		public const string StoredProcedureLabel	= "Stored Procedure";
		public const string SqlLabel				= "SQL";	
	}
}
