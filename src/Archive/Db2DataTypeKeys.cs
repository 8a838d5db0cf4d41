/*
 * Holds string constants for describing a data type, mostly short upper-case words.
 */
namespace IBM.Data.Tools.Archive {
	public class Db2DataTypeKeys {
		public const string DataTypeSpecifics = "DB2_DATA_TYPE_SPECIFICS";
		public const string TypeName = "TYPENAME";
		/// <summary>
		/// Length and Scale hold the same strings as SqlTreeKeys.Length and SqlTreeKeys.Scale.
		/// </summary>
		public const string Length = "LENGTH";
		public const string Scale = "SCALE";
		public const string Precision = "PRECISION";
		public const string ForBitData = "FOR_BIT_DATA";
		public const string ForSbcsData = "FOR_SBCS_DATA";
		public const string ForMixedData = "FOR_MIXED_DATA";
		public const string EbcdicSchema = "EBCDIC_SCHEMA";
		public const string AsciiSchema = "ASCII_SCHEMA";
		public const string CcsidLength = "CCSID_LENGTH";
		/// <summary>
		/// Ccsid and CcsidLength differ only by the _LENGTH suffix.
		/// </summary>
		public const string Ccsid = "CCSID";
		public const string Unit = "UNIT";
		public const string DataTypeSchema = "DATA_TYPE_SCHEMA";
	}
}
