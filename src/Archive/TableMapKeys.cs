/*
 * TableMapName, DatasetTableName, SourceTableName and ColumnMappingList equal DataAdapterKeys
 * members, and SchemaName matches the SCHEMA_NAME key in several wizard key classes.
 */
namespace IBM.Data.Tools.Archive {
  public class TableMapKeys {
    public const string TableMapName = "DA_TABLE_MAP";
    public const string DatasetTableName = "DATASET_TBL_NAME";
    public const string SourceTableName = "SOURCE_TBL_NAME";
    public const string SchemaName = "SCHEMA_NAME";
    public const string ColumnMappingList = "DA_COLUMN_MAPPING_LIST";
  }
}
