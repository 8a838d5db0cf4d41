/*
 * Several keys here are shared: Procedure equals ProjectWizardKeys.ProcedureObjectType, Columns
 * equals ProcedureKeys.Columns, and Os390Options equals Os390Keys.Os390Options.
 */
namespace IBM.Data.Tools.Archive {

	public class ProcedureCodeKeys {
		public const string SpCodeOptions							= "SP_CODE_OPTIONS";
		public const string Procedure								= "PROCEDURE";
		public const string SpIdentification						= "SP_IDENTIFICATION";
		public const string SqlStatements							= "SQL_STATEMENTS";
		/// <summary>
		/// SqlStatement is "SQL_STATEMENT", not the "SQL_STMNT" used by DataAdapterKeys and
		/// StoredProcedureKeys, so the two spellings never compare equal.
		/// </summary>
		public const string SqlStatement							= "SQL_STATEMENT";
		public const string SqlName									= "SQLNAME";
		public const string Order									= "ORDER";
		public const string ReturnType								= "RETURNTYPE";
		public const string Sql										= "SQL";
		public const string Columns									= "COLUMNS";
		public const string Column									= "COLUMN";
		public const string FragmentedCodeOptions					= "FRAGMENTED_CODE_OPTIONS";
		public const string Os390Options							= "OS390OPTIONS";
	}
}
