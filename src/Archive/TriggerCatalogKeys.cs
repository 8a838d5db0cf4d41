/*
 * Holds string keys for trigger catalog entries. TabSchema, TabName, Text and Remarks repeat the
 * ConstraintCatalogKeys values, and Definer matches PrimaryKeyCatalogKeys.Definer.
 */
namespace IBM.Data.Tools.Archive
{
	public class TriggerCatalogKeys
	{
		public const string Triggers					= "TRIGGERS";
		public const string Trigger						= "TRIGGER";
		public const string TrigName					= "TRIGNAME";
		public const string TrigSchema					= "TRIGSCHEMA";
		public const string Definer						= "DEFINER";
		public const string Qualifier					= "QUALIFIER";
		public const string TabSchema					= "TABSCHEMA";
		public const string TabName						= "TABNAME";
		public const string TrigTime					= "TRIGTIME";
		public const string TrigEvent					= "TRIGEVENT";
		public const string Granularity					= "GRANULARITY";
		public const string Condition					= "CONDITION";
		public const string Text						= "TEXT";
		public const string Remarks						= "REMARKS";
		public const string TrigMode					= "TRIGMODE";
		public const string CreateTime					= "CREATE_TIME";
		/// <summary>
		/// OldRow, NewRow, OldTable and NewTable are single words with no underscore, unlike
		/// TriggerWizardKeys.OldReference and NewReference ("OLD_REFERENCE", "NEW_REFERENCE").
		/// </summary>
		public const string OldRow						= "OLDROW";
		public const string NewRow						= "NEWROW";
		public const string OldTable					= "OLDTABLE";
		public const string NewTable					= "NEWTABLE";
	}
}
