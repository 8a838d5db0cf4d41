/*
 * TableMappingList equals DataAdapterKeys.TableMappingList, so both members name one string.
 */
namespace IBM.Data.Tools.Archive {
  public class DataTableMappingKeys {
    public const string TableMappingList = "DA_TABLE_MAPPING_LIST";
    public const string DataTblImportMappingSpec = "DATA_TBL_IMPORT_MAPPING_SPEC";
  }
}
