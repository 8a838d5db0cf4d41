/*
 * Holds string keys for procedure fields. The class is neither static nor sealed, which lets
 * UdfKeys derive from it, so each constant here can also be reached through UdfKeys, as in
 * UdfKeys.ProcName.
 */
namespace IBM.Data.Tools.Archive 
{
	public class ProcedureKeys
	{
		public const string Sp							= "SP";
		public const string SpSpecificDescription		= "SP_SPECIFIC_DESCRIPTION";
		public const string ProcName					= "PROCNAME";
		public const string ProcSchema					= "PROCSCHEMA";
		public const string Comment						= "COMMENT";
		public const string ResultSets				    = "RESULT_SETS";
		public const string SpecificName				= "SPECIFICNAME";
		public const string ParmCount					= "PARM_COUNT";
		public const string Language					= "LANGUAGE";
		public const string ParmStyle					= "PARM_STYLE";
		/// <summary>
		/// The four *_FRAG_FILE keys share a suffix and differ only in their leading words.
		/// </summary>
		public const string HeaderFragFile			= "HEADER_FRAG_FILE";
		public const string VarDelFragFile			=  "VAR_DEL_FRAG_FILE";
		public const string ExceptionFragFile			= "EXCEPTION_FRAG_FILE";
		public const string PreReturnFragFile		= "PRE_RETURN_FRAG_FILE";
		public const string ErrorType					= "ERROR_TYPE";
		public const string Source						= "SOURCE";
		public const string Columns						= "COLUMNS";
		public const string XmlScriptDdlCodeFragOptions = "XML_SCRIPT_DDL_CODE_FRAG_OPTIONS";
	}
}
