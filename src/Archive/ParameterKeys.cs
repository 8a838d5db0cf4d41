/*
 * Its three values equal the PARAM_ constants of the same names in DataAdapterKeys.
 */
namespace IBM.Data.Tools.Archive {
	public class ParameterKeys {
		public const string ParamSourceColumn = "PARAM_SOURCE_COLUMN";
		public const string ParamIsNullable = "PARAM_IS_NULLABLE";
		public const string ParamSourceVersion = "PARAM_SOURCE_VERSION";
	}
}
