/*
 * Collects the string keys for one column mapping entry. ColumnMap, SourceColumnName and
 * DatasetColumnName hold the same strings as the DataAdapterKeys members of the same names, so
 * either class yields equal values.
 */
namespace IBM.Data.Tools.Archive {
  public class ColumnMapKeys {
    public const string ColumnMap = "DA_COLUMN_MAP";

    public const string Name = "NAME";
    public const string SourceColumnName = "SOURCE_COL_NAME";
    public const string DatasetColumnName = "DATASET_COL_NAME";
    public const string Nullable = "NULLABLE";
    public const string IsReadOnly = "ISREADONLY";
    public const string IsPrimaryKey = "ISPRIMARYKEY";
    public const string IsUniqueKey = "ISUNIQUEKEY";
    public const string IsAutoIncrement = "ISAUTOINCREMENT";
    public const string AutoIncrementSeed = "AUTOINCREMENTSEED";
    public const string AutoIncrementStep = "AUTOINCREMENTSTEP";
    public const string MaxLength = "MAX_LENGTH";
  }
}
