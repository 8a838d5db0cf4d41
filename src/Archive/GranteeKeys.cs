/*
 * Holds two upper-case keys followed by privilege names written with a leading capital.
 */
namespace IBM.Data.Tools.Archive
{
	public class GranteeKeys
	{
		public const string Grantee						= "GRANTEE";
		public const string GranteeType					= "GRANTEETYPE";
		/// <summary>
		/// The privilege values are mixed case, so under ordinal comparison "Select" does not equal
		/// "SELECT". Any lookup by ordinal comparison must use this exact casing.
		/// </summary>
		public const string SelectPrivilege						= "Select";
		public const string InsertPrivilege						= "Insert";
		public const string UpdatePrivilege						= "Update";
		public const string DeletePrivilege						= "Delete";
		public const string ControlPrivilege						= "Control";
		public const string AlterPrivilege						= "Alter";
		public const string IndexPrivilege							= "Index";
		public const string ReferencesPrivilege					= "References";
		public const string ExecutePrivilege						= "Execute";
		public const string TriggerPrivilege						= "Trigger";
	}
}
