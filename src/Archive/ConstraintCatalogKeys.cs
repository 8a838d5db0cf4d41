/*
 * The ConstName, TabSchema, TabName, Text and Remarks values here also appear unchanged in
 * ForeignKeyCatalogKeys or TriggerCatalogKeys, so equal strings come from several classes.
 */
namespace IBM.Data.Tools.Archive
{
	public class ConstraintCatalogKeys
	{
		public const string Constraints					= "CONSTRAINTS";
		public const string Constraint					= "CONSTRAINT";
		public const string ConstName					= "CONSTNAME";
		public const string TabSchema					= "TABSCHEMA";
		public const string TabName						= "TABNAME";
		public const string Text						= "TEXT";
		public const string Remarks						= "REMARKS";
	}
}
