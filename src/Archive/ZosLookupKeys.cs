/*
 * Holds two lookup keys sharing the prefix used by DesignerRootKeys and ManagerKeys.
 */
namespace IBM.Data.Tools.Archive { 
	public class ZosLookupKeys { 

		public const string LookupSchemaName =  "IBM_VS_ZOS_LOOKUP_SCHEMA_NAME"; 
		public const string LookupTableName =  "IBM_VS_ZOS_LOOKUP_TABLE_NAME"; 
	} 
}
