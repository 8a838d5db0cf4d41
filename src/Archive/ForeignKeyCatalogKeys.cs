/*
 * ConstName matches the constraint, primary key and unique key catalog classes, and TabSchema and
 * TabName also match TriggerCatalogKeys, so these strings are shared rather than unique to this
 * class.
 */
namespace IBM.Data.Tools.Archive
{
	public class ForeignKeyCatalogKeys
	{
		public const string ForeignKeys					= "FOREIGNKEYS";
		public const string ForeignKey					= "FOREIGNKEY";
		public const string ConstName					= "CONSTNAME";
		public const string TabSchema					= "TABSCHEMA";
		public const string TabName						= "TABNAME";
		/// <summary>
		/// The Ref-prefixed keys parallel TabSchema and TabName. FkColSeq and PkColSeq, like the Fk
		/// and Pk column name keys, differ only by that prefix, so a one-letter slip picks another
		/// valid key.
		/// </summary>
		public const string RefTabSchema				= "REFTABSCHEMA";
		public const string RefTabName					= "REFTABNAME";
		public const string DeleteRule					= "DELETE_RULE";
		public const string UpdateRule					= "UPDATE_RULE";
		public const string FkColumnName				= "FKCOLUMN_NAME";
		public const string PkColumnName				= "PKCOLUMN_NAME";
		public const string FkColSeq					= "FKCOLSEQ";
		public const string PkColSeq					= "PKCOLSEQ";
		public const string FkColNames					= "FK_COLNAMES";
		public const string PkColNames					= "PK_COLNAMES";
	}
}
