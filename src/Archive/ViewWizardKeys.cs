/*
 * Every key starts with VIEW_ except ProjectSelectionPage, whose value is
 * TriggerWizardKeys.TriggerProjectSelectionPage without its TRIGGER_ prefix.
 */
namespace IBM.Data.Tools.Archive {
  public class ViewWizardKeys {
    public const string ViewWizardDescription = "VIEW_WIZ_DESC"; 
	  public const string ProjectSelectionPage = "PROJECTSELECTION_PAGE";
	  public const string ViewSchema = "VIEW_SCHEMA"; 
	  public const string ViewName = "VIEW_NAME"; 
	  public const string ViewSqlStatement = "VIEW_SQLST"; 
	  public const string ViewComment = "VIEW_COMMENT"; 
    public const string ViewCheckOptions = "VIEW_CHECKOPTIONS"; 
  }
}
