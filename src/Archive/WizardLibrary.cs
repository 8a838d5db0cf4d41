/*
 * Holds a single file name constant ending in .dll, fixed at compile time.
 */
namespace IBM.Data.Tools.Archive {
	public class WizardLibrary {
		public const string FileName = "db2vwiz91.dll";
	}
}
