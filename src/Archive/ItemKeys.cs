/*
 * Item equals SqlTreeKeys.Item. Name and TableName share their values with IndexWizardKeys and
 * TableWizardKeys.
 */
namespace IBM.Data.Tools.Archive {
  public class ItemKeys {
    public const string SelectResultSet    = "SELECT_RESULT_SET";
    public const string Item                 = "ITEM";
	  public const string ItemType            = "ITEM_TYPE";
	  public const string ItemDetailSpecifics= "ITEM_DETAIL_SPECIFICS";

    public const string Name                 = "NAME";
    public const string TableName           = "TABLE_NAME";
    public const string AliasName           = "ALIAS_NAME";
  }
}
