/*
 * Mirrors UniqueKeyCatalogKeys member for member. Only the first two values differ, so the other
 * eight keys are the same strings in both classes.
 */
namespace IBM.Data.Tools.Archive
{
	public class PrimaryKeyCatalogKeys
	{
		public const string PrimaryKeys		= "PRIMARYKEYS";
		public const string PrimaryKey		= "PRIMARYKEY";
		public const string ConstName		= "CONSTNAME";
		public const string TabSchema		= "TABSCHEMA";
		public const string TabName		    = "TABNAME";
		public const string Definer		    = "DEFINER";
		public const string Type			= "TYPE";
		public const string ColName		    = "COLNAME";
		public const string ColSeq		    = "COLSEQ";
		public const string TypeName		= "TYPENAME";
	}
} 
