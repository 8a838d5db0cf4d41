/*
 * Holds two prefixed manager keys, plus Type, the same "TYPE" string used by many other key
 * classes.
 */
namespace IBM.Data.Tools.Archive {
	public class ManagerKeys {
		public const string WidgetManager =
      "IBM_VS_WIDGET_MANAGER";
		public const string WizardUiManager = 
      "IBM_VS_WIZARD_UI_MANAGER";
    public const string Type = "TYPE";
    public const string DataConnection = "DATACONNECTION";

  }
}
