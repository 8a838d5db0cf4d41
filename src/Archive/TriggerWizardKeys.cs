/*
 * Holds keys for trigger fields. The three *_TO_TRIGGER_ACTION keys share a suffix, and
 * SchemaName, TableName and Column equal keys in IndexWizardKeys and TableWizardKeys.
 */
namespace IBM.Data.Tools.Archive {
  public class TriggerWizardKeys {
    public const string TriggerWizardDescription = "TRIGGER_WIZ_DESC"; 
    public const string TriggerSchema = "TRIGGER_SCHEMA"; 
	  public const string TriggerName = "TRIGGER_NAME"; 
	  public const string TriggerComment = "TRIGGER_COMMENT"; 
	  public const string SchemaName = "SCHEMA_NAME"; 
	  public const string TableName = "TABLE_NAME"; 
	  public const string TimeToTriggerAction = "TIME_TO_TRIGGER_ACTION"; 
	  public const string EventToTriggerAction = "EVENT_TO_TRIGGER_ACTION"; 
	  public const string FrequencyToTriggerAction = "FREQUENCY_TO_TRIGGER_ACTION"; 
	  public const string UpdateColumns = "UPDATE_COLUMNS"; 
	  public const string Column = "COLUMN"; 
	  /// <summary>
	  /// NameAttribute is lower-case "name", so it equals ProjectWizardKeys.NameAttribute but not
	  /// the upper-case Name keys elsewhere.
	  /// </summary>
	  public const string NameAttribute = "name"; 
	  public const string OldReference = "OLD_REFERENCE";
	  public const string NewReference = "NEW_REFERENCE";
    public const string TableOrViewConditionStmt = "TABLEORVIEW_CONDITION_STMT"; 
    public const string TriggerActionStmt = "TRIGGER_ACTION_STMT"; 
    /// <summary>
    /// Differs from ViewWizardKeys.ProjectSelectionPage only by its TRIGGER_ prefix.
    /// </summary>
    public const string TriggerProjectSelectionPage = "TRIGGER_PROJECTSELECTION_PAGE"; 
    public const string TriggerMode = "TRIGGER_MODE"; 
  }
}
