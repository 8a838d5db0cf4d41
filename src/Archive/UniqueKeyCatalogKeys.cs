/*
 * Has the same ten member names as PrimaryKeyCatalogKeys. Apart from UniqueKeys and UniqueKey,
 * each value equals its namesake there.
 */
namespace IBM.Data.Tools.Archive
{
	public class UniqueKeyCatalogKeys
	{
		public const string UniqueKeys		= "UNIQUEKEYS";
		public const string UniqueKey		= "UNIQUEKEY";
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
