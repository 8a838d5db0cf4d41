/*
 * Maps upper-case DB2 SQL type text to a numeric type code and a canonical type name, and maps
 * such a code to three boolean flags. ParseSqlType tests the text against the name constants by
 * prefix in a fixed order. It notes a trailing FOR BIT DATA on the character types, and returns
 * code, name and flag together in an ArrayList. GetTypeFlags takes a code in the numbering that
 * ParseSqlType produces and sets array slots through a switch. The class keeps no state, so the
 * two methods can be called in any order.
 */
using System;
using System.Xml.Schema;
using System.Collections;
using Microsoft.Win32;

namespace IBM.Data.Tools.Util
{
    /// <summary>
    ///  A Util Class containing a lot of statically available public values.
    /// </summary>
    public class Db2TypeNames
    {
        #region Types
        /// <summary>
        /// Codes 0 to 19, one per type. ParseSqlType and GetTypeFlags switch on their own numeric
        /// literals rather than on these constants, so changing a value here does not change what
        /// those methods return or accept.
        /// </summary>
        public const int SmallIntCode = 0;
        public const int IntegerCode = 1;
        public const int DecimalCode = 2;
        public const int RealCode = 3;
        public const int DoubleCode = 4;
        public const int CharCode = 5;
        public const int VarCharCode = 6;
        public const int ClobCode = 7;
        public const int DateCode = 8;
        public const int TimeCode = 9;
        public const int GraphicCode = 10;
        public const int VarGraphicCode = 11;
        public const int LongVarGraphicCode = 12;
        public const int DbClobCode = 13;
        public const int BlobCode = 14;
        public const int TimestampCode = 15;
        public const int DatalinkCode = 16;
        public const int BigIntCode = 17;
        public const int CharVaryingCode = 18;
        public const int LongVarCharCode = 19;

        /// <summary>
        /// Type name spellings, including synonyms such as DEC, NUM and DOUBLE PRECISION, plus
        /// suffix and keyword text; ParseSqlType upper-cases each one before comparing.
        /// </summary>
        public const string SmallIntTypeName = "SMALLINT";
        public const string IntTypeName = "INT";
        public const string BigIntTypeName = "BIGINT";
        public const string IntegerTypeName = "INTEGER";
        public const string DecTypeName = "DEC";
        public const string DecimalTypeName = "DECIMAL";
        public const string NumTypeName = "NUM";
        public const string NumericTypeName = "NUMERIC";
        public const string RealTypeName = "REAL";
        public const string DoubleTypeName = "DOUBLE";
        public const string DoublePrecisionTypeName = "DOUBLE PRECISION";
        public const string FloatTypeName = "FLOAT";
        public const string CharTypeName = "CHAR";
        public const string CharacterTypeName = "CHARACTER";
        public const string VarCharTypeName = "VARCHAR";
        public const string CharVaryingTypeName = "CHAR VARYING";
        public const string CharacterVaryingTypeName = "CHARACTER VARYING";
        public const string LongVarCharTypeName = "LONG VARCHAR";
        public const string ClobTypeName = "CLOB";
        public const string GraphicTypeName = "GRAPHIC";
        public const string VarGraphicTypeName = "VARGRAPHIC";
        public const string LongVarGraphicTypeName = "LONG VARGRAPHIC";
        public const string DbClobTypeName = "DBCLOB";
        public const string DateTypeName = "DATE";
        public const string TimeTypeName = "TIME";
        public const string TimestampTypeName = "TIMESTAMP";
        public const string BlobTypeName = "BLOB";
        public const string DatalinkTypeName = "DATALINK";
        public const string ForBitDataSuffix = "FOR BIT DATA";
        public const string ForSbcsDataSuffix = "FOR SBCS DATA";
        public const string ForMixedDataSuffix = "FOR MIXED DATA";
        public const string CcsidEbcdicSuffix = "CCSID EBCDIC";
        public const string CcsidAsciiSuffix = "CCSID ASCII";
        public const string CcsidKeyword = "CCSID";
        public const string AsLocatorSuffix = "as locator";
        public const string ZeroText = "0";
        public const string EmptyParensText = "()";
        public const string SpaceText = " ";
        public const string KilobyteSuffix = "K";
        public const string MegabyteSuffix = "M";
        public const string GigabyteSuffix = "G";
        #endregion

        /// <summary>
        /// Static method that parses a SQL type definition into a type code.
        /// </summary>
        /// <param name="sqlType">
        /// The SQL type definition, in upper case.
        /// </param>
        /// <param name="typeName">
        /// Initial type name, replaced by the name of the parsed sql type.
        /// </param>
        /// <param name="hasForBitData">
        /// Ignored on input; the result tells if the sql type is for bit data.
        /// </param>
        /// <returns>
        /// ArrayList containing the type code, the type name and the for bit data flag.
        /// </returns>
        public static System.Collections.ArrayList ParseSqlType(string sqlType, string typeName, bool hasForBitData)
        {
            // Holds exactly three items in this order: the boxed int code, the string name and the
            // boxed bool flag.
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            // -1 is the code returned when no prefix matches.
            int typeCode = -1;
            // typeName and hasForBitData are value parameters, so this and every later assignment
            // stay local to the method; callers must read both from the returned list. Whatever
            // flag value was passed in is discarded here.
            hasForBitData = false;

            // Order matters because StartsWith matches prefixes. CHAR also catches CHARACTER, so
            // CHAR VARYING and CHARACTER VARYING are left to the VARCHAR test. Input must already
            // be upper case, since only the constants are upper-cased.
            if (sqlType.StartsWith(CharTypeName.ToUpper()) && !sqlType.StartsWith(CharVaryingTypeName.ToUpper()) && !sqlType.StartsWith(CharacterVaryingTypeName.ToUpper()))
            {
                typeName = CharTypeName.ToUpper();
                if (sqlType.EndsWith(ForBitDataSuffix.ToUpper()))
                {
                    hasForBitData = true;
                }
                // Example: "CHAR(10) FOR BIT DATA" gives [6, "CHAR", true], and "CHARACTER(5)"
                // gives [6, "CHAR", false], since the length is not kept.
                typeCode = 6;
            }
            else if (sqlType.StartsWith(VarCharTypeName.ToUpper()) || sqlType.StartsWith(CharVaryingTypeName.ToUpper()) || sqlType.StartsWith(CharacterVaryingTypeName.ToUpper()))
            {
                // Example: "CHAR VARYING(10)" fails the first test because of its exclusions and
                // lands here as [7, "VARCHAR", false].
                typeName = VarCharTypeName.ToUpper();
                if (sqlType.EndsWith(ForBitDataSuffix.ToUpper()))
                {
                    hasForBitData = true;
                }
                typeCode = 7;
            }
            else if (sqlType.StartsWith(LongVarCharTypeName.ToUpper()))
            {
                typeName = LongVarCharTypeName.ToUpper();
                if (sqlType.EndsWith(ForBitDataSuffix.ToUpper()))
                {
                    hasForBitData = true;
                }
                // Example: "LONG VARCHAR FOR BIT DATA" gives [8, "LONG VARCHAR", true]. Only the
                // CHAR, VARCHAR and LONG VARCHAR branches look for the suffix.
                typeCode = 8;
            }
            else if (sqlType.StartsWith(ClobTypeName.ToUpper()))
            {
                typeName = ClobTypeName.ToUpper();
                typeCode = 9;
            }
            else if (sqlType.StartsWith(BlobTypeName.ToUpper()))
            {
                typeName = BlobTypeName.ToUpper();
                // FOR BIT DATA is not checked for CLOB or BLOB, so their flag stays false.
                typeCode = 17;
            }
            else if (sqlType.StartsWith(SmallIntTypeName.ToUpper()))
            {
                typeName = SmallIntTypeName.ToUpper();
                typeCode = 0;
            }
            else if (sqlType.StartsWith(IntTypeName.ToUpper()) || sqlType.StartsWith(IntegerTypeName.ToUpper()))
            {
                // INT is a prefix of INTEGER, so both spellings give [1, "INTEGER", false].
                // SMALLINT and BIGINT do not start with INT and are handled by their own tests.
                typeName = IntegerTypeName.ToUpper();
                typeCode = 1;
            }
            else if (sqlType.StartsWith(BigIntTypeName.ToUpper()))
            {
                typeName = BigIntTypeName.ToUpper();
                typeCode = 18;
            }
            else if (sqlType.StartsWith(DecimalTypeName.ToUpper()) || sqlType.StartsWith(DecTypeName.ToUpper()) || sqlType.StartsWith(NumTypeName.ToUpper()))
            {
                // DEC also catches DECIMAL and NUM also catches NUMERIC, so all four spellings
                // become [2, "DECIMAL", false]; a precision such as "(9,2)" is dropped.
                typeName = DecimalTypeName.ToUpper();
                typeCode = 2;
            }
            else if (sqlType.StartsWith(RealTypeName.ToUpper()))
            {
                typeName = RealTypeName.ToUpper();
                typeCode = 3;
            }
            // FLOAT, by default DB2's double-precision float, is given as DOUBLE.
            else if (sqlType.StartsWith(DoubleTypeName.ToUpper()) || sqlType.StartsWith(FloatTypeName.ToUpper()))
            {
                // DOUBLE PRECISION matches the DOUBLE prefix, giving [4, "DOUBLE", false].
                typeName = DoubleTypeName.ToUpper();
                typeCode = 4;
            }
            else if (sqlType.StartsWith(DateTypeName.ToUpper()))
            {
                typeName = DateTypeName.ToUpper();
                typeCode = 14;
            }
            else if (sqlType.StartsWith(TimestampTypeName.ToUpper()))
            {
                // TIMESTAMP is tested before TIME because TIME is its prefix; in the reverse order
                // "TIMESTAMP" would yield code 15 and the name TIME.
                typeName = TimestampTypeName.ToUpper();
                typeCode = 16;
            }
            else if (sqlType.StartsWith(TimeTypeName.ToUpper()))
            {
                typeName = TimeTypeName.ToUpper();
                typeCode = 15;
            }
            else if (sqlType.StartsWith(GraphicTypeName.ToUpper()))
            {
                typeName = GraphicTypeName.ToUpper();
                typeCode = 10;
            }
            else if (sqlType.StartsWith(VarGraphicTypeName.ToUpper()))
            {
                typeName = VarGraphicTypeName.ToUpper();
                typeCode = 11;
            }
            else if (sqlType.StartsWith(LongVarGraphicTypeName.ToUpper()))
            {
                typeName = LongVarGraphicTypeName.ToUpper();
                typeCode = 12;
            }
            else if (sqlType.StartsWith(DbClobTypeName.ToUpper()))
            {
                typeName = DbClobTypeName.ToUpper();
                typeCode = 13;
            }

            // If no prefix matched, the code stays -1, the name is the typeName passed in, and the
            // flag is false.
            result.Add(typeCode);
            result.Add(typeName);
            result.Add(hasForBitData);
            return result;
        }

        /// <summary>
        /// Method that returns the available options for the DataType based on Column properties available.
        /// </summary>
        /// <param name="typeCode">
        /// Column Type value.
        /// </param>
        /// <returns>
        /// Matching options of the DataType
        /// </returns>
        public static bool[] GetTypeFlags(int typeCode)
        {
            // All three slots start false, so any code with no case, including -1 and 12, returns
            // three false values.
            bool[] flags = new bool[3];
            switch (typeCode)
            {
                // Only code 2, which is DECIMAL in ParseSqlType's numbering, sets flags[0].
                case 2:
                    flags[0] = true;
                    break;
                // Codes 6, 7 and 8 are CHAR, VARCHAR and LONG VARCHAR in ParseSqlType's numbering,
                // the only types whose FOR BIT DATA suffix it checks; each of them sets flags[2].
                case 6:
                    flags[2] = true;
                    flags[1] = true;
                    break;
                case 7:
                    flags[2] = true;
                    flags[1] = true;
                    break;
                case 8:
                    flags[2] = true;
                    break;
                // Codes 9, 10, 11, 13 and 17 are CLOB, GRAPHIC, VARGRAPHIC, DBCLOB and BLOB in
                // ParseSqlType's numbering. Together with 6 and 7 they set flags[1], while LONG
                // VARCHAR (8) and LONG VARGRAPHIC (12) do not.
                case 9:
                    flags[1] = true;
                    break;
                case 10:
                    flags[1] = true;
                    break;
                case 11:
                    flags[1] = true;
                    break;
                case 13:
                    flags[1] = true;
                    break;
                case 17:
                    flags[1] = true;
                    break;
                default: 
                    break;
            }
            return flags;
        }
    }
}
