/*
 * SqlStatement and CmdParams equal the DataAdapterKeys members of the same names.
 */
namespace IBM.Data.Tools.Archive 
{
	public class StoredProcedureKeys
	{
		public const string CommandType			= "COMMAND_TYPE";
		public const string SqlStatement				= "SQL_STMNT";
		public const string CmdParams				= "CMD_PARAMS";
		public const string SpName					= "SP_NAME";
		public const string SpSchemaName			= "SP_SCHEMA_NAME";
	
		/// <summary>
		/// These match the System.Data.CommandType member names; for example,
		/// CommandType.Text.ToString() gives "Text".
		/// </summary>
		public  const string StoredProcedureType		= "StoredProcedure";
		public  const string TextType					= "Text";
	}
}
