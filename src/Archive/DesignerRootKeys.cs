/*
 * Its single value shares its prefix with the ManagerKeys and ZosLookupKeys constants.
 */
namespace IBM.Data.Tools.Archive {
	public class DesignerRootKeys {
		public const string DesignerRoot = "IBM_VS_DESIGNER_ROOT";
	}
}
