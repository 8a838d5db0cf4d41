/*
 * Derives from ProcedureKeys, so each inherited constant is reachable through UdfKeys alongside
 * its five own keys.
 */
using System;


namespace IBM.Data.Tools.Archive
{
	public class UdfKeys : ProcedureKeys
	{
    public const string Udf								= "UDF";
    public const string UdfSpecificDescription = "UDF_SPECIFIC_DESCRIPTION";
    public const string FuncName					= "FUNCNAME";
    public const string FuncSchema				= "FUNCSCHEMA";
		public const string Type							= "TYPE";
	}
}
