/*
 * All six values reappear under the same member names in ProjectWizardKeys, so changing one copy
 * without the other leaves the two classes unequal.
 */
namespace IBM.Data.Tools.Archive {
	public class UserSelectionKeys {

    public const string UserSelection = "USERSELECTION";
    public const string UserSelectionFile = "USERSELECTION_FILE";
    public const string ProjectSelectionOptions = "PROJECT_SELECTION_OPTIONS";
    public const string ExecuteScriptCheckbox = "EXECUTE_SCRIPT_CHECKBOX";
    public const string ScriptHeaderContents = "SCRIPT_HEADER_CONTENTS";
    public const string ScriptTrailerContents = "SCRIPT_TRAILER_CONTENTS";
	}
}
