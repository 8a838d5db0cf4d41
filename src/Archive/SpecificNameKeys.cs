/*
 * Its value is ProcedureKeys.SpecificName ("SPECIFICNAME") with an OBJECT_ prefix, so the two are
 * distinct strings.
 */
namespace IBM.Data.Tools.Archive
{
	public class SpecificNameKeys
	{
		public const string ObjectSpecificName  = "OBJECT_SPECIFICNAME";
	}
}
