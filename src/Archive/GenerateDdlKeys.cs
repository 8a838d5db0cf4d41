/*
 * Its one value equals ProjectWizardKeys.GenerateDdl, so either member yields GENERATE_DDL.
 */
namespace IBM.Data.Tools.Archive {
	public class GenerateDdlKeys {
		public const string GenerateDdl = "GENERATE_DDL";
    }
}
