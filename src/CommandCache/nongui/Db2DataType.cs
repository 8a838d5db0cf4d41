using System;
using System.Collections;
using System.Globalization;
using System.Xml;

using EnvDTE;
using IBM.Data.DB2;

using IBM.Data.Tools.db2vcmui.eventargs;

namespace IBM.Data.Tools.CommandCache.nongui
{	
	/// <summary>
	/// This is the base class for the DB2 data type objects. All data type classes extend this object.
	/// </summary>
	public class Db2DataType
	{
		public static string BigIntName = "BIGINT";
		public static string IntegerName = "INTEGER";
		public static string IntName = "INT";
		public static string RealName = "REAL";
		public static string DateName = "DATE";
		public static string SmallIntName = "SMALLINT";
		public static string DoubleName = "DOUBLE";
		public static string DoublePrecisionName = "DOUBLE PRECISION";
		public static string TimeName = "TIME";
		public static string TimestampName = "TIMESTAMP";
		public static string TimestampShortName = "TIMESTMP";
		public static string BlobName = "BLOB";
		public static string ClobName = "CLOB";
		public static string DbClobName = "DBCLOB";
		public static string CharName = "CHARACTER";
		public static string CharShortName = "CHAR";
		public static string VarCharName = "VARCHAR";
		public static string CharVaryingName = "CHARACTER VARYING";
		public static string CharVaryingShortName = "CHAR VARYING";
		public static string GraphicName = "GRAPHIC";
		public static string VarGraphicName = "VARGRAPHIC";
		public static string FloatName = "FLOAT";
		public static string DecimalName = "DECIMAL";
		public static string DecName = "DEC";
		public static string RowIdName = "ROWID";
		public static string IdentityName = "IDENTITY";
		public static string BinaryName = "BINARY";
		public static string VarBinaryName = "VARBINARY";
		public static string LongVarGraphicName = "LONG VARGRAPHIC";
		public static string LongVarCharName = "LONG VARCHAR";
		public static string LongVarBinaryName = "LONGVARBINARY";
		public static string LongBinaryName = "LONGBINARY";
		public static string SpecialUserDefinedName = "SPECIAL_USER_DEFINED_DTYPE";
		/// <summary>
		/// Covers only the base names. Aliases such as INT, DEC and CHAR are not included.
		/// </summary>
		public static string[] KnownTypeNames = new string[] { BigIntName, IntegerName, RealName, DateName, SmallIntName, DoubleName, TimeName, TimestampName, BlobName, ClobName, DbClobName, CharName, VarCharName, GraphicName, VarGraphicName, FloatName, DecimalName, RowIdName, IdentityName, LongVarCharName, LongVarGraphicName };
		public static string BytesUnit = "bytes";
		public static string KilobytesUnit = "kilobytes";
		public static string GigabytesUnit = "gigabytes";
		public static string MegabytesUnit = "megabytes";
		public static string DefaultTypeName = VarCharName;
		public static int NoLimit = -1;
		public static int MaxBigLength = 2147483467;
		public static int MaxLobLength = 1073741823;
		public static int MaxLongLength = 2147483467;
		public static int MaxLongVarLength = 32700;
		public static int MaxVarcharLength = 32672;
		public static int MaxCharLength = 256;
		public static int MaxSbcsCharLength = 254;
		public static int MaxSmallCharLength = 127;
		public static int MaxGraphicLength = 2000;
		public static int DefaultPrecision = 5;
		public static int MinLength = 0;
		public static int DefaultScale = 5;
		public static int MaxVarGraphicLength = 4000;
		public static string BlobDefaultUnit = BytesUnit;
		public static int BlobDefaultLength = 4000;
		public static string ClobDefaultUnit = BytesUnit;
		public static int ClobDefaultLength = 10000;
		public static string DbClobDefaultUnit = BytesUnit;
		public static int DbClobDefaultLength = 4000;
		public static int DbClobDefaultMaxLength = 2000;
		public static string QuoteBlankLiteral = "' '";
		public static string NullLiteral = "NULL";
		public static string NullLiteralAlt = "NULL";
		public static string NullKeyword = "NULL";
		public static string BlankCharLiteral = "' '";
		public static string BlankVarcharLiteral = "' '";
		public static string BlankGraphicLiteral = "' '";
		public static string BlankBinaryLiteral = "' '";
		public static string BlankVarBinaryLiteral = "' '";
		public static string BlankLongLiteral = "' '";
		public static string ZeroDecimalLiteral = "0.0";
		public static string ZeroIntLiteral = "0";
		public static string ZeroSmallLiteral = "0";
		public static string ZeroBigLiteral = "0";
		public static string ZeroRealLiteral = "0";
		public static string ZeroDoubleLiteral = "0";
		public static string ZeroFloatLiteral = "0";
		public static string ZeroNumericLiteral = "0";
		/// <summary>
		/// These values are fixed once, when the class is first used; they do not follow the clock
		/// afterwards. The "HH" is a 24-hour hour, and "yyy" prints at least three digits of the
		/// year.
		/// </summary>
		public static string CurrentDateLiteral = "'" + DateTime.Today.ToString("yyyy-MM-dd", DateTimeFormatInfo.CurrentInfo) + "'";
		public static string CurrentTimeLiteral = "'" + DateTime.Now.ToString("HH:mm:ss", DateTimeFormatInfo.CurrentInfo) + "'";
		public static string CurrentTimestampLiteral = "'" + DateTime.Now.ToString("yyy-MM-dd-HH.mm.ss.ffffff", DateTimeFormatInfo.CurrentInfo) + "'";
		public static string CurrentTimestampAltLiteral = "'" + DateTime.Now.ToString("yyy-MM-dd-HH.mm.ss.ffffff", DateTimeFormatInfo.CurrentInfo) + "'";
		public static bool IsLegacyMode = false;
		public static bool IsStrictMode = false;
		public static int MaxLiteralLength = 254;
		public static int MaxLongLiteralLength = 32762;
		public static int MaxShortLiteralLength = 127;
		public static int MaxGraphicLiteralLength = 16336;
		public static int MaxPrecision = 31;
		public static int MaxScale = 31;
		public static int MaxFloatPrecision = 53;
		public static string EbcdicSchemaName = "EBCDIC";
		public static string AsciiSchemaName = "ASCII";
		public static string DefaultSchemaName = "Default";
		public static string ForBitDataName = "For Bit Data";
		public static string ForMixedDataName = "For Mixed Data";
		public static string ForSbcsDataName = "For SBCS Data";
		public static string NoCharSubTypeName = "No Character Subtype";
		public static string CcsidName = "CCSID";
		public static int MaxRecordSize = 62244;
		public static int DefaultCcsid = 37;

		protected int DataLength;
		protected int DataScale;
		protected int DataPrecision;
		protected String UnitName;
		protected string TypeName;
		protected String DefaultValueText;
		protected int MaxLengthLimit;
		protected bool BitDataFlag;
		protected bool SbcsDataFlag;
		protected bool MixedDataFlag;
		protected bool EbcdicSchemaFlag;
		protected bool AsciiSchemaFlag;
		protected bool CcsidFlag;
		protected int CcsidLengthValue;
		protected System.Collections.SortedList CompatibleTypes;
		protected System.Collections.SortedList PromotionalTypes;

		/// <summary>
		/// Event raised when a length larger than the maximum length of the data type is set.
		/// </summary>
		public event MaxErrorLengthHandler OnMaxErrorLength;
		public delegate bool MaxErrorLengthHandler(object sender, DataEventArgs e);

		/// <summary>
		/// Public default constructor
		/// </summary>
		public Db2DataType()
		{
			Init(null);
		}

		/// <summary>
		/// Public constructor with one argument
		/// </summary>
		/// <param name="type">The data type for which the object will be created</param>
		public Db2DataType(string type)
		{
			Init(type);
		}

		/// <summary>
		/// Compares two data types member by member.
		/// </summary>
		/// <returns>true if all the members pass equality test or both are null</returns>
		public static bool IsCompatible(Db2DataType first, Db2DataType second)
		{
			if (first == null && second == null) return true;
			if (first == null) return false;
			if (second == null) return false;
			// Type is the stored upper-case name, so "INT" and "INTEGER" instances compare as
			// different even though both map to the integer code.
			if (first.Type.Equals(second.Type) == false) return false;
			if (first.ASCIISchema.Equals(second.ASCIISchema) == false) return false;
			if (first.CCSID.Equals(second.CCSID) == false) return false;
			if (first.CCSIDLength.Equals(second.CCSIDLength) == false) return false;
			if (first.EBCDICSchema.Equals(second.EBCDICSchema) == false) return false;
			if (first.ForBitData.Equals(second.ForBitData) == false) return false;
			if (first.ForMixedData.Equals(second.ForMixedData) == false) return false;
			if (first.ForSBCSData.Equals(second.ForSBCSData) == false) return false;
			if (first.Length != second.Length) return false;
			if (first.Precision != second.Precision) return false;
			if (first.Scale != second.Scale) return false;
			// Uses string ==, which compares the text; two null units are equal.
			if ((first.Unit == second.Unit) == false) return false;
			return true;
		}

		/// <summary>
		/// Factory method, which given a string returns the corresponding object. </summary>
		/// <param name="typeName"> The data type represented as string </param>
		/// <returns> corresponding data type </returns>
		public static Db2DataType FromTypeName(string typeName)
		{
			Db2DataType temp;
			if (typeName == null)
			{
				typeName = DefaultTypeName;
			}
			// Matching is case-insensitive and ignores surrounding blanks, so " varchar " finds
			// VARCHAR. A null name falls back to VARCHAR.
			typeName = typeName.Trim().ToUpper();
			if (typeName.Equals(BigIntName)){
				return new BigIntType();
			}
			if (typeName.Equals(IntegerName)){
				return new IntegerType();
			}
			if (typeName.Equals(IdentityName)){
				return new IdentityType();
			}
			if (typeName.Equals(IntName)){
				return new IntegerType();
			}
			if (typeName.Equals(ClobName)){
				return new ClobType();
			}
			if (typeName.Equals(BlobName)){
				return new BlobType();
			}
			if (typeName.Equals(DbClobName)){
				return new DbClobType();
			}
			if (typeName.Equals(SmallIntName)){
				return new SmallIntType();
			}
			if (typeName.Equals(CharName)){
				return new CharType();
			}
			if (typeName.Equals(CharShortName)){
				return new CharType();
			}
			if (typeName.Equals(VarCharName)){
				return new VarCharType();
			}
			if (typeName.Equals(CharVaryingName)){
				return new VarCharType();
			}
			if (typeName.Equals(CharVaryingShortName)){
				return new VarCharType();
			}
			if (typeName.Equals(LongVarCharName)){
				return new LongVarCharType();
			}
			if (typeName.Equals("LONGVARCHAR")){
				return new LongVarCharType();
			}
			if (typeName.Equals(LongVarGraphicName)){
				return new LongVarGraphicType();
			}
			if (typeName.Equals("LONGVARGRAPHIC")){
				return new LongVarGraphicType();
			}
			// Each binary name reuses a character-type class with bit data turned on afterwards.
			// This only sticks if that class's ForBitData setter stores the value.
			if (typeName.Equals(BinaryName)){
				temp = new CharType();
				temp.ForBitData = true;
				return temp;
			}
			if (typeName.Equals(VarBinaryName)){
				temp = new VarCharType();
				temp.ForBitData = true;
				return temp;
			}
			if (typeName.Equals(LongVarBinaryName)){
				temp = new LongVarCharType();
				temp.ForBitData = true;
				return temp;
			}
			if (typeName.Equals(GraphicName)){
				return new GraphicType();
			}
			if (typeName.Equals(VarGraphicName)){
				return new VarGraphicType();
			}
			if (typeName.Equals(DecimalName)){
				return new DecimalType();
			}
			if (typeName.Equals(DecName)){
				return new DecimalType();
			}
			if (typeName.Equals(FloatName)){
				return new FloatType();
			}
			if (typeName.Equals(DateName)){
				return new DateType();
			}
			if (typeName.Equals(TimeName)){
				return new TimeType();
			}
			if (typeName.Equals(TimestampName)){
				return new TimestampType();
			}
			if (typeName.Equals(TimestampShortName)){
				return new TimestampType();
			}
			if (typeName.Equals(RealName)){
				return new RealType();
			}
			if (typeName.Equals(DoubleName)){
				return new DoubleType();
			}
			if (typeName.Equals(DoublePrecisionName)){
				return new DoubleType();
			}
			if (typeName.Equals(RowIdName)){
				return new RowIdType();
			}
			// Any name not listed here gets a plain base instance that keeps the given name, so
			// unknown user types still round-trip their name.
			if (typeName.Equals(SpecialUserDefinedName))
			{
				return new SpecialUserDefinedType();
			}
			else{
				return new Db2DataType(typeName);
			}
		}

		/// <summary>
		/// Returns the .NET type used for the given data type name.
		/// </summary>
		public static System.Type GetClrTypeForName(string t)
		{
			if (t == null)
			{
				t = DefaultTypeName;
			}
			// Unknown names, including user-defined ones, map to string; a null name is treated as
			// VARCHAR.
			t = t.Trim().ToUpper();
			if (t.Equals(BigIntName))
			{
				return typeof(long);
			}
			if (t.Equals(IntegerName))
			{
				return typeof(int);
			}
			if (t.Equals(IntName))
			{
				return typeof(int);
			}
			if (t.Equals(ClobName))
			{
				return typeof(string);
			}
			if (t.Equals(BlobName))
			{
				return typeof(Byte[]);
			}
			if (t.Equals(DbClobName))
			{
				return typeof(string);
			}
			if (t.Equals(SmallIntName))
			{
				return typeof(short);
			}
			if (t.Equals(CharName))
			{
				return typeof(string);
			}
			if (t.Equals(CharShortName))
			{
				return typeof(string);
			}
			if (t.Equals(VarCharName))
			{
				return typeof(string);
			}
			if (t.Equals(CharVaryingName))
			{
				return typeof(string);
			}
			if (t.Equals(CharVaryingShortName))
			{
				return typeof(string);
			}
			if (t.Equals(GraphicName))
			{
				return typeof(string);
			}
			if (t.Equals(LongVarGraphicName))
			{
				return typeof(string);
			}
			if (t.Equals(LongVarCharName))
			{
				return typeof(string);
			}
			if (t.Equals(VarGraphicName))
			{
				return typeof(string);
			}
			if (t.Equals(DecimalName))
			{
				return typeof(decimal);
			}
			if (t.Equals(DecName))
			{
				return typeof(decimal);
			}
			if (t.Equals(FloatName))
			{
				return typeof(float);
			}
			if (t.Equals(DateName))
			{
				return typeof(DateTime);
			}
			if (t.Equals(TimeName))
			{
				return typeof(TimeSpan);
			}
			if (t.Equals(TimestampName))
			{
				return typeof(DateTime);
			}
			if (t.Equals(TimestampShortName))
			{
				return typeof(DateTime);
			}
			if (t.Equals(RealName))
			{
				return typeof(float);
			}
			if (t.Equals(DoubleName))
			{
				return typeof(double);
			}
			if (t.Equals(DoublePrecisionName))
			{
				return typeof(double);
			}
			if (t.Equals(RowIdName))
			{
				return typeof(Byte[]);
			}
			if (t.Equals(SpecialUserDefinedName))
			{
				return typeof(String);
			}
			else
			{
				return typeof(string);
			}
		}

		/// <summary>
		/// Checks if the input names one of the supported .NET types.
		/// A name without the "System." prefix gets the prefix and an upper case first letter.
		/// </summary>
		public static bool IsClrTypeName(string type)
		{
			try
			{
				System.Type temp = null;
				// Names without the prefix get "System." and a capitalised first letter, so
				// "int32" becomes "System.Int32". C# aliases such as "int" or "long" become
				// "System.Int" and "System.Long", which do not resolve and return false. An empty
				// or null input throws inside the try and returns false.
				if (type.StartsWith("System."))
					temp = System.Type.GetType(type);
				else
				{
					type =  "System." + Char.ToUpper(type[0]) + type.Substring(1);
					temp = System.Type.GetType(type);
				}
				if (temp == null)
				{
					return false;
				}
				if (temp.Equals(typeof(long)))
				{
					return true;
				}
				if (temp.Equals(typeof(short)))
				{
					return true;
				}
				if (temp.Equals(typeof(int)))
				{
					return true;
				}
				if (temp.Equals(typeof(string)))
				{
					return true;
				}
				if (temp.Equals(typeof(Byte[])))
				{
					return true;
				}
				if (temp.Equals(typeof(double)))
				{
					return true;
				}
				if (temp.Equals(typeof(decimal)))
				{
					return true;
				}
				if (temp.Equals(typeof(DateTime)))
				{
					return true;
				}
				if (temp.Equals(typeof(TimeSpan)))
				{
					return true;
				}
				if (temp.Equals(typeof(float)))
				{
					return true;
				}
				return false;
			}
			catch (System.Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Returns the data types matching a code model type.
		/// </summary>
		public static SortedList ForCodeModelType(vsCMTypeRef t, out string n)
		{
			n = null;
			// Each code model type becomes a .NET type name, and the result is passed to
			// GetTypesForClrType. A name such as "byte[]" does not resolve through
			// Type.GetType there, so it falls back to the full type list. Unmatched codes return
			// null and also set n to null.
			if (t.Equals(vsCMTypeRef.vsCMTypeRefArray))
				n = "byte[]";
			else if (t.Equals(vsCMTypeRef.vsCMTypeRefDecimal))
				n = "Decimal";
			else if (t.Equals(vsCMTypeRef.vsCMTypeRefDouble))
				n = "Double";
			else if (t.Equals(vsCMTypeRef.vsCMTypeRefFloat))
				n = "System.Single";
			else if (t.Equals(vsCMTypeRef.vsCMTypeRefInt))
				n = "System.Int32";
			else if (t.Equals(vsCMTypeRef.vsCMTypeRefLong))
				n = "System.Int64";
			else if (t.Equals(vsCMTypeRef.vsCMTypeRefShort))
				n = "System.Int16";
			else if (t.Equals(vsCMTypeRef.vsCMTypeRefString))
                n = "System.String";
			else if (t.Equals(vsCMTypeRef.vsCMTypeRefByte))
				n = "byte[]";
			else
				return null;
			return GetTypesForClrType(n);
		}

		/// <summary>
		/// Returns the data types a value of the given .NET type can be stored in.
		/// </summary>
		public static SortedList GetTypesForClrType(string inCtrlType)
		{
			System.Type tempType = null;
			SortedList result = new SortedList();
			try
			{
				// "float" is the C# name of System.Single, which reaches the REAL branch.
				if (!inCtrlType.StartsWith("System."))
				{
					inCtrlType = inCtrlType.Equals("float") ? "System.Single" : "System." + Char.ToUpper(inCtrlType[0]) + inCtrlType.Substring(1);
				}
				tempType = System.Type.GetType(inCtrlType);
				// An unresolved name, an empty string (the indexing throws) and any unlisted type
				// all return the full list rather than an empty one.
				if (tempType == null)
				{
					return AllDataTypes();
				}
				if (tempType.Equals(typeof(System.DateTime)))
				{
					result.Add(DateName, FromTypeName(DateName));
					result.Add(TimestampName, FromTypeName(TimestampName));
				}
				else if (tempType.Equals(typeof(decimal)))
				{
					Db2DataType tempDT = FromTypeName(DecimalName);
					// DECIMAL is offered with the maximum precision, so that a .NET decimal has
					// room.
					tempDT.Precision = MaxPrecision;
					result.Add(DecimalName, tempDT);
				}
				else if (tempType.Equals(typeof(float)))
				{
					result.Add(RealName, FromTypeName(RealName));
				}
				else if (tempType.Equals(typeof(System.Int64)))
				{
					result.Add(BigIntName, FromTypeName(BigIntName));
				}
				else if (tempType.Equals(typeof(System.Int32)))
				{
					result.Add(IntegerName, FromTypeName(IntegerName));
				}
				else if (tempType.Equals(typeof(System.Int16)))
				{
					result.Add(SmallIntName, FromTypeName(SmallIntName));
				}
				else if (tempType.Equals(typeof(string)))
				{
					result.Add(CharName, FromTypeName(CharName));
					Db2DataType tempDT = FromTypeName(VarCharName);
					// VARCHAR is offered with length 254. If the class's limit is below that, the
					// Length setter cuts it and raises OnMaxErrorLength.
					tempDT.Length = 254;
					result.Add(VarCharName, tempDT);
					result.Add(LongVarCharName, FromTypeName(LongVarCharName));
					result.Add(VarGraphicName, FromTypeName(VarGraphicName));
					result.Add(LongVarGraphicName, FromTypeName(LongVarGraphicName));
					result.Add(GraphicName, FromTypeName(GraphicName));
					result.Add(DbClobName, FromTypeName(DbClobName));
					result.Add(ClobName, FromTypeName(ClobName));
				}
				else if (tempType.Equals(typeof(Byte[])))
				{
					// SortedList.Add throws on a duplicate key, so each key may appear only once
					// per branch. The exception would be caught below, and the full list returned
					// instead.
					result.Add(BlobName, FromTypeName(BlobName));
					Db2DataType tempDT = FromTypeName(VarCharName);
					tempDT.ForBitData = true;
					result.Add(VarCharName, tempDT);
					tempDT = FromTypeName(CharName);
					tempDT.ForBitData = true;
					result.Add(CharName, tempDT);
					tempDT = FromTypeName(LongVarCharName);      
					tempDT.ForBitData = true;
					result.Add(LongVarCharName, tempDT);
				}
				else if (tempType.Equals(typeof(double)))
				{
					result.Add(DoubleName, FromTypeName(DoubleName));
					result.Add(FloatName, FromTypeName(FloatName));
				}
				else if (tempType.Equals(typeof(TimeSpan)))
				{
					result.Add(TimeName, FromTypeName(TimeName));
				}
				else
				{
					return AllDataTypes();
				}
			}
			catch (System.Exception)
			{
				return AllDataTypes();
			}
			return result;
		}

		/// <summary>
		/// Returns the generic list of data types.
		/// </summary>
		/// <returns> SortedList containing the data types </returns>
		public static SortedList AllDataTypes()
		{
			// Keys are the type names, so the list is ordered by SortedList's comparison of those
			// names, not by insertion order.
			SortedList temp = new SortedList();
			temp.Add(RealName, FromTypeName(RealName));
			temp.Add(TimeName, FromTypeName(TimeName));
			temp.Add(CharName, FromTypeName(CharName));
			temp.Add(VarCharName, FromTypeName(VarCharName));
			temp.Add(LongVarCharName, FromTypeName(LongVarCharName));
			temp.Add(VarGraphicName, FromTypeName(VarGraphicName));
			temp.Add(LongVarGraphicName, FromTypeName(LongVarGraphicName));
			temp.Add(GraphicName, FromTypeName(GraphicName));
			temp.Add(DbClobName, FromTypeName(DbClobName));
			temp.Add(ClobName, FromTypeName(ClobName));
			temp.Add(BigIntName, FromTypeName(BigIntName));
			temp.Add(IntegerName, FromTypeName(IntegerName));
			temp.Add(SmallIntName, FromTypeName(SmallIntName));
			temp.Add(DoubleName, FromTypeName(DoubleName));
			temp.Add(FloatName, FromTypeName(FloatName));
			temp.Add(DecimalName, FromTypeName(DecimalName));
			temp.Add(DateName, FromTypeName(DateName));
			temp.Add(TimestampName, FromTypeName(TimestampName));
			return temp;
		}

		/// <summary>
		/// Converts the name of a .NET type to the matching data type name.
		/// </summary>
		/// <param name="clrTypeName"> The .NET type name </param>
		public static string ClrTypeToDb2Name(string clrTypeName)
		{
			string result;
			if (clrTypeName == null)
			{
				return DefaultTypeName;
			}
			try
			{
				// Needs a full name such as "System.Int64". GetType returns null for anything
				// else, Equals on null throws, and the catch maps it to VARCHAR, the same as an
				// unknown type.
				System.Type temp = System.Type.GetType(clrTypeName);
				if (temp.Equals(typeof(long)))
				{
					result = BigIntName;
				}
				else if (temp.Equals(typeof(int)))
				{
					result = IntegerName;
				}
				else if (temp.Equals(typeof(double)))
				{
					result = DoubleName;
				}
				else if (temp.Equals(typeof(float)))
				{
					result = FloatName;
				}
				else if (temp.Equals(typeof(short)))
				{
					result = SmallIntName;
				}
				else if (temp.Equals(typeof(decimal)))
				{
					result = DecimalName;
				}
				else if (temp.Equals(typeof(DateTime)))
				{
					result = DateName;
				}
				else if (temp.Equals(typeof(TimeSpan)))
				{
					result = TimeName;
				}
				else if (temp.Equals(typeof(string)))
				{
					// A .NET string maps to CHARACTER, while any unmatched type maps to VARCHAR.
					result = CharName;
				}
				else if (temp.Equals(typeof(Byte[])))
				{
					result = BlobName;
				}
				else
				{
					result = VarCharName;
				}
			}
			catch (System.Exception)
			{
				result = VarCharName;
			}
			return result;
		}

		/// <summary>
		/// Converts a data type name to the name of the matching .NET type.
		/// </summary>
		/// <param name="typeName"> the data type name </param>
		public static string Db2NameToClrName(string typeName)
		{
			if (typeName == null)
			{
				typeName = DefaultTypeName;
			}
			// Several spellings share one result. Example: "DEC" and "DECIMAL" both give
			// "Decimal". Unknown names give "string".
			typeName = typeName.Trim().ToUpper();
			if (typeName.Equals(BigIntName))
			{
				return "long";
			}
			if (typeName.Equals(IntegerName) || typeName.Equals(IntName))
			{
				return "int";
			}
			if (typeName.Equals(ClobName))
			{
				return "string";
			}
			if (typeName.Equals(BlobName))
			{
				return "Byte[]";
			}
			if (typeName.Equals(DbClobName))
			{
				return "string";
			}
			if (typeName.Equals(SmallIntName))
			{
				return "short";
			}
			if (typeName.Equals(CharName) || typeName.Equals(CharShortName) || typeName.Equals(VarCharName) || typeName.Equals(CharVaryingName) || typeName.Equals(CharVaryingShortName) || typeName.Equals(LongVarCharName) || typeName.Equals(GraphicName) || typeName.Equals(VarGraphicName) || typeName.Equals(LongVarGraphicName))
			{
				return "string";
			}
			if (typeName.Equals(DecimalName) || typeName.Equals(DecName))
			{
				return "Decimal";
			}
			if (typeName.Equals(FloatName))
			{
				return "float";
			}
			if (typeName.Equals(DateName))
			{
				return "DateTime";
			}
			if (typeName.Equals(TimeName))
			{
				return "TimeSpan";
			}
			if (typeName.Equals(TimestampName) || typeName.Equals(TimestampShortName))
			{
				return "DateTime";
			}
			if (typeName.Equals(RealName))
			{
				return "Single";
			}
			if (typeName.Equals(DoubleName) || typeName.Equals(DoublePrecisionName))
			{
				return "double";
			}
			if (typeName.Equals(RowIdName))
			{
				return "Byte[]";
			}
			if (typeName.Equals(SpecialUserDefinedName))
			{
				return "string";
			}
			else 
			{
				return "string";
			}
		}

		/// <summary>
		/// Converts a data type name to the provider's type code.
		/// </summary>
		/// <param name="typeName">The data type name</param>
		public static DB2Type ToDb2Type(string typeName)
		{
			// A null name is not replaced here; typeName.Equals then throws
			// NullReferenceException.
			if (typeName != null)
			{
				typeName = typeName.Trim().ToUpper();
			}
			if (typeName.Equals(BigIntName))
			{
				return DB2Type.BigInt;
			}
			if (typeName.Equals(IntegerName) || typeName.Equals(IntName))
			{
				return DB2Type.Integer;
			}
			if (typeName.Equals(ClobName))
			{
				return DB2Type.Clob;
			}
			if (typeName.Equals(BlobName))
			{
				return DB2Type.Blob;
			}
			if (typeName.Equals(DbClobName))
			{
				return DB2Type.DbClob;
			}
			if (typeName.Equals(SmallIntName))
			{
				return DB2Type.SmallInt;
			}
			if (typeName.Equals(CharName) || typeName.Equals(CharShortName))
			{
				return DB2Type.Char;
			}
			if (typeName.Equals(VarCharName) || typeName.Equals(CharVaryingName) || typeName.Equals(CharVaryingShortName))
			{
				return DB2Type.VarChar;
			}
			if (typeName.Equals(LongVarCharName))
			{
				return DB2Type.LongVarChar;
			}
			if (typeName.Equals(GraphicName))
			{
				return DB2Type.Graphic;
			}
			if (typeName.Equals(VarGraphicName))
			{
				return DB2Type.VarGraphic;
			}
			if (typeName.Equals(LongVarGraphicName))
			{
				return DB2Type.LongVarGraphic;
			}
			if (typeName.Equals(DecimalName))
			{
				return DB2Type.Decimal;
			}
			if (typeName.Equals(DecName))
			{
				return DB2Type.Numeric;
			}
			if (typeName.Equals(FloatName))
			{
				return DB2Type.Float;
			}
			if (typeName.Equals(DateName))
			{
				return DB2Type.Date;
			}
			if (typeName.Equals(TimeName))
			{
				return DB2Type.Time;
			}
			if (typeName.Equals(TimestampName) || typeName.Equals(TimestampShortName))
			{
				return DB2Type.Timestamp;
			}
			if (typeName.Equals(RealName))
			{
				return DB2Type.Real;
			}
			if (typeName.Equals(DoubleName) || typeName.Equals(DoublePrecisionName))
			{
				return DB2Type.Double;
			}
			// Fallback for spelled-out names, for example "LONG VARCHAR FOR BIT DATA" gives
			// LongVarBinary. Names that contain "BIT" are checked for the long binary forms first.
			if (typeName.StartsWith("LONG"))
			{
				if (typeName.IndexOf("BIT") != -1)
				{
					if (typeName.IndexOf(VarCharName) != -1 || typeName.IndexOf(CharVaryingName) != -1 || typeName.IndexOf(CharVaryingShortName) != -1)
					{
						return DB2Type.LongVarBinary;
					}
				}
				else
				{
					if (typeName.IndexOf(VarCharName) != -1 || typeName.IndexOf(CharVaryingName) != -1 || typeName.IndexOf(CharVaryingShortName) != -1)
					{
						return DB2Type.LongVarChar;
					}
					if (typeName.IndexOf(VarGraphicName) != -1)
					{
						return DB2Type.LongVarGraphic;
					}
				}
			}
			// Any unmatched name without "BIT" becomes Char, so unknown types are given the Char
			// code.
			if (typeName.IndexOf("BIT") == -1)
			{
				return DB2Type.Char;
			}
			// CharShortName "CHAR" is also a prefix of "CHARACTER VARYING" and "CHAR VARYING",
			// so those names are left to the VARCHAR test.
			if (typeName.StartsWith(CharShortName) && !typeName.StartsWith(CharVaryingName) && !typeName.StartsWith(CharVaryingShortName))
			{
				return DB2Type.Binary;
			}
			if (typeName.StartsWith(VarCharName) || typeName.StartsWith(CharVaryingName) || typeName.StartsWith(CharVaryingShortName))
			{
				return DB2Type.VarBinary;
			}
			else
			{
				return DB2Type.Char;
			}
		}

		/// <summary>
		/// Converts a provider type code back to a data type name.
		/// </summary>
		/// <param name="type">The type to convert</param>
		/// <returns>The data type name</returns>
		public static string Db2TypeToName(Enum type)
		{
			// Equals on the boxed enum only matches DB2Type values. Codes without a branch,
			// including Binary, fall through to VARCHAR.
			if (type.Equals(DB2Type.BigInt))
			{
				return BigIntName;
			}
			if (type.Equals(DB2Type.Integer))
			{
				return IntegerName;
			}
			if (type.Equals(DB2Type.Clob))
			{
				return ClobName;
			}
			if (type.Equals(DB2Type.Blob))
			{
				return BlobName;
			}
			if (type.Equals(DB2Type.DbClob))
			{
				return DbClobName;
			}
			if (type.Equals(DB2Type.SmallInt))
			{
				return SmallIntName;
			}
			if (type.Equals(DB2Type.Char))
			{
				return CharName;
			}
			if (type.Equals(DB2Type.VarChar))
			{
				return VarCharName;
			}
			if (type.Equals(DB2Type.LongVarChar))
			{
				return LongVarCharName;
			}
			if (type.Equals(DB2Type.Graphic))
			{
				return GraphicName;
			}
			if (type.Equals(DB2Type.VarGraphic))
			{
				return VarGraphicName;
			}
			if (type.Equals(DB2Type.LongVarGraphic))
			{
				return LongVarGraphicName;
			}
			if (type.Equals(DB2Type.VarBinary))
			{
				return VarCharName;
			}
			if (type.Equals(DB2Type.LongVarBinary))
			{
				return LongVarCharName;
			}
			if (type.Equals(DB2Type.Decimal))
			{
				return DecimalName;
			}
			if (type.Equals(DB2Type.Numeric))
			{
				return DecName;
			}
			if (type.Equals(DB2Type.Float))
			{
				return FloatName;
			}
			if (type.Equals(DB2Type.Date))
			{
				return DateName;
			}
			if (type.Equals(DB2Type.Time))
			{
				return TimeName;
			}
			if (type.Equals(DB2Type.Timestamp))
			{
				return TimestampName;
			}
			if (type.Equals(DB2Type.Real))
			{
				return RealName;
			}
			if (type.Equals(DB2Type.Double))
			{
				return DoubleName;
			}
			else
			{
				return VarCharName;
			}
		}

		/// <summary>
		/// Returns the full name of the provider type code for a data type name, or null.
		/// </summary>
		public static string GetDb2TypeEnumText(string typeName)
		{
			// Compares without trimming or upper-casing, so callers must pass the exact upper-case
			// constant. A null name throws.
			if (typeName.Equals(BigIntName))
			{
				return "IBM.Data.DB2.DB2Type.BigInt";
			}
			if (typeName.Equals(IntegerName) || typeName.Equals(IntName))
			{
				return "IBM.Data.DB2.DB2Type.Integer";
			}
			if (typeName.Equals(ClobName))
			{
				return "IBM.Data.DB2.DB2Type.Clob";
			}
			if (typeName.Equals(BlobName))
			{
				return "IBM.Data.DB2.DB2Type.Blob";
			}
			if (typeName.Equals(DbClobName))
			{
				return "IBM.Data.DB2.DB2Type.DbClob";
			}
			if (typeName.Equals(SmallIntName))
			{
				return "IBM.Data.DB2.DB2Type.SmallInt";
			}
			if (typeName.Equals(CharName) || typeName.Equals(CharShortName))
			{
				return "IBM.Data.DB2.DB2Type.Char";
			}
			if (typeName.Equals(VarCharName) || typeName.Equals(CharVaryingName) || typeName.Equals(CharVaryingShortName))
			{
				return "IBM.Data.DB2.DB2Type.VarChar";
			}
			if (typeName.Equals(LongVarCharName))
			{
				return "IBM.Data.DB2.DB2Type.LongVarChar";
			}
			if (typeName.Equals(GraphicName))
			{
				return "IBM.Data.DB2.DB2Type.Graphic";
			}
			if (typeName.Equals(VarGraphicName))
			{
				return "IBM.Data.DB2.DB2Type.VarGraphic";
			}
			if (typeName.Equals(LongVarGraphicName))
			{
				return "IBM.Data.DB2.DB2Type.LongVarGraphic";
			}
			if (typeName.Equals(DecimalName))
			{
				return "IBM.Data.DB2.DB2Type.Decimal";
			}
			if (typeName.Equals(DecName))
			{
				return "IBM.Data.DB2.DB2Type.Numeric";
			}
			if (typeName.Equals(FloatName))
			{
				return "IBM.Data.DB2.DB2Type.Float";
			}
			if (typeName.Equals(DateName))
			{
				return "IBM.Data.DB2.DB2Type.Date";
			}
			if (typeName.Equals(TimeName))
			{
				return "IBM.Data.DB2.DB2Type.Time";
			}
			if (typeName.Equals(TimestampName) || typeName.Equals(TimestampShortName))
			{
				return "IBM.Data.DB2.DB2Type.Timestamp";
			}
			if (typeName.Equals(RealName))
			{
				return "IBM.Data.DB2.DB2Type.Real";
			}
			if (typeName.Equals(DoubleName) || typeName.Equals(DoublePrecisionName))
			{
				return "IBM.Data.DB2.DB2Type.Double";
			}
			if (typeName.Equals(RowIdName))
			{
				return "IBM.Data.DB2.DB2Type.RowId";
			}
			if (typeName.Equals(BinaryName))
			{
				return "IBM.Data.DB2.DB2Type.Binary";
			}
			if (typeName.Equals(VarBinaryName))
			{
				return "IBM.Data.DB2.DB2Type.VarBinary";
			}
			if (typeName.StartsWith("LONG"))
			{
				if (typeName.IndexOf("BIT") != -1)
				{
					if (typeName.IndexOf(VarCharName) != -1 || typeName.IndexOf(CharVaryingName) != -1 || typeName.IndexOf(CharVaryingShortName) != -1)
					{
						// The long and bit forms return a bare member name, not the full
						// "IBM.Data.DB2.DB2Type." text the exact matches return, so callers must
						// handle both forms.
						return "LongVarBinary";
					}
				}
				else
				{
					if (typeName.IndexOf(VarCharName) != -1 || typeName.IndexOf(CharVaryingName) != -1 || typeName.IndexOf(CharVaryingShortName) != -1)
					{
						return "LongVarChar";
					}
					if (typeName.IndexOf(VarGraphicName) != -1)
					{
						return "LongVarGraphic";
					}
				}
			}
			// Returns null, not a default, for names it cannot map.
			if (typeName.IndexOf("BIT") == -1)
			{
				return null;
			}
			if (typeName.StartsWith(CharShortName) && !typeName.StartsWith(CharVaryingName) && !typeName.StartsWith(CharVaryingShortName))
			{
				return "Binary";
			}
			else if (typeName.StartsWith(VarCharName) || typeName.StartsWith(CharVaryingName) || typeName.StartsWith(CharVaryingShortName))
			{
				return "VarBinary";
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Converts an OLE DB type name to a data type name.
		/// </summary>
		/// <param name="type">The type to convert</param>
		/// <returns>The data type name</returns>
		public static string FromOleDbTypeName(string type)
		{
			// Case-insensitive match on the OLE DB name. A null input throws, and an unknown name
			// maps to VARCHAR.
			type = type.ToUpper();
            if (type.Equals("DBTYPE_I2"))
			{
				return SmallIntName;
			}
            if (type.Equals("DBTYPE_I4"))
			{
				return IntegerName;
			}
            if (type.Equals("DBTYPE_I8"))
			{
				return BigIntName;
			}
            if (type.Equals("DBTYPE_R4"))
			{
				return RealName;
			}
            if (type.Equals("DBTYPE_R8"))
			{
				return DoubleName;
			}
            if (type.Equals("DBTYPE_NUMERIC"))
			{
				return DecimalName;
			}
            if (type.Equals("DBTYPE_DBDATE"))
			{
				return DateName;
			}
            if (type.Equals("DBTYPE_DBTIME"))
			{
				return TimeName;
			}
            if (type.Equals("DBTYPE_DBTIMESTAMP"))
			{
				return TimestampName;
			}
            if (type.Equals("DBTYPE_BYTES"))
			{
				return CharName;
			}
            if (type.Equals("DBTYPE_WSTR"))
			{
				return GraphicName;			
			}
			// no matching type
			return VarCharName;
		}

		/// <summary>
		/// Returns the name of the schema setting or null
		/// </summary>
		/// <returns>Default/ASCII/EBCDIC or null</returns>
		public virtual string GetSchemaName()
		{
			// DefaultSchema is derived from the other two flags, so at most one branch can match
			// and the final null is reached only when a derived type overrides that getter.
			if (DefaultSchema == true)
				return DefaultSchemaName;
			if (ASCIISchema == true)
				return AsciiSchemaName;
			if (EBCDICSchema == true)
				return EbcdicSchemaName;
			return null;
		}

		/// <summary>
		/// This method creates a new object with the same properties as the current instance.
		/// </summary>
		/// <returns>a copy of the current instance </returns>
		public virtual Db2DataType Clone()
		{
			// The copy is rebuilt from the type name, so its class is whatever FromTypeName maps
			// that name to. The properties are then copied through their setters, which means the
			// copy's setter rules apply.
			Db2DataType temp = FromTypeName(this.Type);
			// ForBitData goes first: setting it to true clears the schema flags copied below.
			temp.ForBitData = this.ForBitData;
			temp.ASCIISchema = this.ASCIISchema;
			temp.CCSID = this.CCSID;
			temp.CCSIDLength = this.CCSIDLength;
			// DefaultSchema runs before EBCDICSchema and ASCIISchema are copied. Setting it to
			// true clears both flags, but the later assignments set them again, so the copy ends
			// up with the source's values.
			temp.DefaultSchema = this.DefaultSchema;
			temp.DefaultValue = this.DefaultValue;
			temp.EBCDICSchema = this.EBCDICSchema;
			temp.ForMixedData = this.ForMixedData;
			temp.ForSBCSData = this.ForSBCSData;
			temp.Length = this.Length;
			// NoCharSubType runs after the subtype flags are copied. When the source has no
			// subtype it clears bit, mixed and CCSID flags again. ForSBCSData is not touched by
			// this setter.
			temp.NoCharSubType = this.NoCharSubType;
			temp.Precision = this.Precision;
			temp.Scale = this.Scale;
			temp.Unit = this.Unit;
			return temp;
		}

		/// <summary>
		/// Creates an instance from XML</summary>
		/// <param name="node">
		/// The XmlNode containing the information
		/// </param>
		/// <returns>
		/// A new instance of the type named in the XML, or this instance.
		/// </returns>
		public virtual Db2DataType ReadXml(XmlNode node)
		{
			Db2DataType target;
			string typeName;
			if (node == null)
			{
				// A null node returns this instance unchanged rather than throwing.
				return this;
			}
			// Without a TYPENAME element the values are applied to this instance. With one, a
			// fresh instance is built from the name, and this instance is left unchanged.
			if (node.SelectSingleNode("TYPENAME") != null)
			{
				typeName = utilities.DbUtilities.GetNodeText(node, "TYPENAME");
				target = FromTypeName(typeName);
			}
			else
			{
				target = this;
			}
			return ApplyXml(node, target);
		}

		/// <summary>
		/// Checks the XML node for a SYSIBM type with code page 0.
		/// </summary>
		public static bool HasSysIbmCodePage(XmlNode node)
		{
			string schema;
			int codePage = -1;
			// A missing CODEPAGE, one that cannot be parsed, or any value other than 0 all give
			// false. TYPESCHEMA is compared trimmed and case-insensitively.
			if (node.SelectSingleNode("CODEPAGE") == null)
			{
				return false;
			}
			try
			{
				codePage = int.Parse(utilities.DbUtilities.GetNodeTextOrZero(node, "CODEPAGE"));
			}
			catch (System.Exception)
			{
				codePage = -1;
				return false;
			}
			if (codePage != 0)
			{
				return false;
			}
			schema = utilities.DbUtilities.GetNodeText(node, "TYPESCHEMA");
			if (schema != null)
			{
				if (schema.Trim().ToUpper().Equals("SYSIBM"))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sets the information from the XML node on the given instance.
		/// </summary>
		/// <param name="node">
		/// The XmlNode that holds the information
		/// </param>
		/// <param name="target">
		/// Is the instance to which the information is to be set
		/// </param>
		/// <returns>The target instance</returns>
		private Db2DataType ApplyXml(XmlNode node, Db2DataType target)
		{
			// Length goes through the Length property, so a value above MaxLengthLimit raises
			// OnMaxErrorLength and is cut to the limit. Precision and scale are written to the
			// fields directly and skip the property setters.
			if (node.SelectSingleNode("LENGTH") != null)
			{
				// int.Parse throws on a non-numeric or out-of-range LENGTH, and the exception is
				// not caught here, so one bad element stops the whole load.
				target.Length = int.Parse(utilities.DbUtilities.GetNodeText(node, "LENGTH"));
			}
			if (node.SelectSingleNode("PRECISION") != null)
			{
				target.DataPrecision = int.Parse(utilities.DbUtilities.GetNodeText(node, "PRECISION"));
			}
			if (node.SelectSingleNode("SCALE") != null)
			{
				target.DataScale = int.Parse(utilities.DbUtilities.GetNodeText(node, "SCALE"));
			}
			if (node.SelectSingleNode("UNIT") != null)
			{
				target.UnitName = utilities.DbUtilities.GetNodeText(node, "UNIT");
			}
			// With no FOR_BIT_DATA element, the bit-data flag comes from the catalog columns
			// instead: true only for a SYSIBM type with code page 0.
			if (node.SelectSingleNode("FOR_BIT_DATA") != null)
			{
                target.ForBitData = bool.Parse(utilities.DbUtilities.GetNodeBooleanText(node, "FOR_BIT_DATA"));
			}
			else
			{
				target.ForBitData = HasSysIbmCodePage(node);
			}
			if (node.SelectSingleNode("FOR_SBCS_DATA") != null)
			{
				target.ForSBCSData = bool.Parse(utilities.DbUtilities.GetNodeBooleanText(node, "FOR_SBCS_DATA"));
			}
			if (node.SelectSingleNode("FOR_MIXED_DATA") != null)
			{
				target.ForMixedData = bool.Parse(utilities.DbUtilities.GetNodeBooleanText(node, "FOR_MIXED_DATA"));
			}
			if (node.SelectSingleNode("EBCDIC_SCHEMA") != null)
			{
                target.EBCDICSchema = bool.Parse(utilities.DbUtilities.GetNodeBooleanText(node, "EBCDIC_SCHEMA"));
			}
			if (node.SelectSingleNode("ASCII_SCHEMA") != null)
			{
                target.ASCIISchema = bool.Parse(utilities.DbUtilities.GetNodeBooleanText(node, "ASCII_SCHEMA"));
			}
			if (node.SelectSingleNode("CCSID") != null)
			{
                target.CCSID = bool.Parse(utilities.DbUtilities.GetNodeBooleanText(node, "CCSID"));
			}
			if (node.SelectSingleNode("CCSID_LENGTH") != null)
			{
				// GetNodeTextOrZero is used here, unlike LENGTH, PRECISION and SCALE, which use
				// GetNodeText.
				target.CCSIDLength = int.Parse(utilities.DbUtilities.GetNodeTextOrZero(node, "CCSID_LENGTH"));
			}
			// Runs after the generic reads, so for DECIMAL and FLOAT the precision first takes the
			// stored length and an explicit PRECISION element then wins. Example: LENGTH 7 with no
			// PRECISION gives precision 7; LENGTH 7 and PRECISION 5 gives 5.
			if (target.Type.Equals(DecimalName) || target.Type.Equals(FloatName))
			{
				target.DataPrecision = target.Length;
				if (node.SelectSingleNode("PRECISION") != null)
				{
					target.DataPrecision = int.Parse(utilities.DbUtilities.GetNodeText(node, "PRECISION"));
				}
			}
			return target;
		}

		/// <summary>
		/// Appends the settings as a child element of the given node.
		/// </summary>
		public virtual void AppendXml(XmlNode parent)
		{
			XmlNode xmlRoot;
			XmlNode newNode;
			// Creates one DB2_DATA_TYPE_SPECIFICS child per call, so calling twice adds two. UNIT
			// is written only when set. The element names and the bool text ("True"/"False") match
			// what ApplyXml reads back.
			xmlRoot = parent.OwnerDocument.CreateNode(XmlNodeType.Element, "DB2_DATA_TYPE_SPECIFICS", "");
			parent.AppendChild(xmlRoot);
			newNode = parent.OwnerDocument.CreateNode(XmlNodeType.Element, "TYPENAME", "");
			newNode.InnerText = Type;
			xmlRoot.AppendChild(newNode);
			newNode = parent.OwnerDocument.CreateNode(XmlNodeType.Element, "LENGTH", "");
			// Writes the raw fields, not the properties, so a derived type's getter overrides are
			// not used for length, precision or scale.
			newNode.InnerText = DataLength.ToString();
			xmlRoot.AppendChild(newNode);
			newNode = parent.OwnerDocument.CreateNode(XmlNodeType.Element, "PRECISION", "");
			newNode.InnerText = DataPrecision.ToString();
			xmlRoot.AppendChild(newNode);
			newNode = parent.OwnerDocument.CreateNode(XmlNodeType.Element, "SCALE", "");
			newNode.InnerText = DataScale.ToString();
			xmlRoot.AppendChild(newNode);
			if (UnitName != null)
			{
				newNode = parent.OwnerDocument.CreateNode(XmlNodeType.Element, "UNIT", "");
				newNode.InnerText = UnitName;
				xmlRoot.AppendChild(newNode);
			}
			newNode = parent.OwnerDocument.CreateNode(XmlNodeType.Element, "FOR_BIT_DATA", "");
			newNode.InnerText = ForBitData.ToString();
			xmlRoot.AppendChild(newNode);
			newNode = parent.OwnerDocument.CreateNode(XmlNodeType.Element, "FOR_SBCS_DATA", "");
			newNode.InnerText = ForSBCSData.ToString();
			xmlRoot.AppendChild(newNode);
			newNode = parent.OwnerDocument.CreateNode(XmlNodeType.Element, "FOR_MIXED_DATA", "");
			newNode.InnerText = ForMixedData.ToString();
			xmlRoot.AppendChild(newNode);
			newNode = parent.OwnerDocument.CreateNode(XmlNodeType.Element, "EBCDIC_SCHEMA", "");
			newNode.InnerText = EBCDICSchema.ToString();
			xmlRoot.AppendChild(newNode);
			newNode = parent.OwnerDocument.CreateNode(XmlNodeType.Element, "ASCII_SCHEMA", "");
			newNode.InnerText = ASCIISchema.ToString();
			xmlRoot.AppendChild(newNode);
			newNode = parent.OwnerDocument.CreateNode(XmlNodeType.Element, "CCSID", "");
			newNode.InnerText = CCSID.ToString();
			xmlRoot.AppendChild(newNode);
			newNode = parent.OwnerDocument.CreateNode(XmlNodeType.Element, "CCSID_LENGTH", "");
			newNode.InnerText = CCSIDLength.ToString();
			xmlRoot.AppendChild(newNode);
		}

		/// <summary>
		/// Serialization method.
		/// </summary>
		public virtual void WriteXml(XmlTextWriter rw)
		{
			// Writes the same element layout as AppendXml, so either form can be read by ReadXml.
			rw.WriteStartElement("DB2_DATA_TYPE_SPECIFICS");
			rw.WriteElementString("TYPENAME", Type);
			rw.WriteElementString("LENGTH", DataLength.ToString());
			rw.WriteElementString("PRECISION", DataPrecision.ToString());
			rw.WriteElementString("SCALE", DataScale.ToString());
			if (UnitName != null)
			{
				rw.WriteElementString("UNIT", UnitName);
			}
			rw.WriteElementString("FOR_BIT_DATA", ForBitData.ToString());
			rw.WriteElementString("FOR_SBCS_DATA",  ForSBCSData.ToString());
			rw.WriteElementString("FOR_MIXED_DATA", ForMixedData.ToString());
			rw.WriteElementString("EBCDIC_SCHEMA", EBCDICSchema.ToString());
			rw.WriteElementString("ASCII_SCHEMA", ASCIISchema.ToString());
			rw.WriteElementString("CCSID", CCSID.ToString());
			rw.WriteElementString("CCSID_LENGTH", CCSIDLength.ToString());
			rw.WriteEndElement();
		}

		/// <summary>
		/// Sets the schema from its name.
		/// </summary>
		public virtual void SetSchemaFromName(string type)
		{
			// Exact, case-sensitive match. Any other name, including DefaultSchemaName, selects
			// the default schema. A null argument throws.
			if (type.Equals(AsciiSchemaName))
			{
				ASCIISchema = true;
			}
			else if (type.Equals(EbcdicSchemaName))
			{
				EBCDICSchema = true;
			}
			else
			{
				DefaultSchema = true;
			}
		}

		/// <summary>
		/// Converts the entered text to a value of this data type.
		/// </summary>
		/// <param name="value">Value to change</param>
		/// <returns>Object containing the changed value</returns>
		public virtual object ParseValue(string value)
		{
			return value;
		}

		/// <summary>
		/// Returns the parameter value as text, or null.
		/// </summary>
		public virtual string GetParameterValueText(DB2Parameter parameter)
		{
			string temp;
			// Null and DBNull both give null. A value that Convert.ToString cannot handle also
			// gives null rather than throwing.
			if (parameter.Value == null)
			{
				return null;
			}
			if (parameter.Value.Equals(System.DBNull.Value))
			{
				return null;
			}
			try
			{
				temp = System.Convert.ToString(parameter.Value);
			}
			catch (System.Exception)
			{
				temp = null;
			}
			return temp;
		}

		/// <summary>
		/// Returns the name of the character subtype setting.
		/// </summary>
		public virtual string GetSubTypeDescription()
		{
			// Checked in a fixed order: bit, SBCS, mixed, CCSID. The first flag set decides the
			// name even if several are set.
			if (ForBitData == true)
			{
				return ForBitDataName;
			}
			if (ForSBCSData == true)
			{
				return ForSbcsDataName;
			}
			if (ForMixedData == true)
			{
				return ForMixedDataName;
			}
			if (CCSID == true)
			{
				return CcsidName;
			}
			return NoCharSubTypeName;
		}

		/// <summary>
		/// Sets the character subtype from its name.
		/// </summary>
		public virtual void SetSubTypeFromName(string str)
		{
			// Exact, case-sensitive comparison against the display names. Anything unmatched,
			// including null-free unknown text, selects no subtype. A null argument throws.
			if (str.Equals(ForBitDataName))
			{
				ForBitData = true;
			}
			else if (str.Equals(ForSbcsDataName))
			{
				ForSBCSData = true;
			}
			else if (str.Equals(ForMixedDataName))
			{
				ForMixedData = true;
			}
			else if (str.Equals(CcsidName))
			{
				CCSID = true;
			}
			else
			{
				NoCharSubType = true;
			}
		}

		/// <summary>
		/// Internal method to initialize values.
		/// </summary>
		/// <param name="typeName">
		/// The data type name.
		/// </param>
		private void Init(string typeName)
		{
			// A null name falls back to VARCHAR. The name is stored trimmed and in upper case so
			// that Type compares directly against the name constants.
			if (typeName == null)
			{
				typeName = DefaultTypeName;
			}
			// Clears any handlers, so events subscribed before Init are dropped.
			OnMaxErrorLength = null;
			typeName = typeName.Trim().ToUpper();
			TypeName = typeName;
			DataLength = 0;
			DataScale = 0;
			DataPrecision = 0;
			UnitName = null;
			DefaultValueText = NullLiteral;
			MaxLengthLimit = NoLimit;
			CcsidFlag = false;
			// NoLimit here matches what the CCSIDLength setter stores in the base class.
			CcsidLengthValue = NoLimit;
			// Runs after the flag fields are set. It only clears flags, which are already false at
			// this point, so its effect is to keep the subtype state consistent with the getter.
			NoCharSubType = true;
			DefaultSchema = true;
			CompatibleTypes = new System.Collections.SortedList();
			PromotionalTypes = new System.Collections.SortedList();
		}

		/// <summary>
		/// Clears and returns the list of compatible data types.
		/// </summary>
		public virtual System.Collections.SortedList ClearCompatibleDataTypes()
		{
			CompatibleTypes.Clear();
			return CompatibleTypes;
		}

		/// <summary>
		/// Clears and returns the list of promotional data types.
		/// </summary>
		public virtual System.Collections.SortedList ClearPromotionalDataTypes()
		{
			PromotionalTypes.Clear();
			return PromotionalTypes;
		}

		/// <summary>
		/// Fills the sorted list with the data type names.
		/// </summary>
		private System.Collections.SortedList FillDataTypes(System.Collections.SortedList types)
		{
			// Clears the list and refills it, so repeated Build calls do not raise duplicate-key
			// errors. The same fixed list is used for both the compatible and promotional sets.
			types.Clear();
			types.Add(BigIntName, BigIntName);
			types.Add(IntegerName, IntegerName);
			types.Add(RealName, RealName);
			types.Add(DateName, DateName);
			types.Add(SmallIntName, SmallIntName);
			types.Add(DoubleName, DoubleName);
			types.Add(TimeName, TimeName);
			types.Add(TimestampName, TimestampName);
			types.Add(BlobName, BlobName);
			types.Add(ClobName, ClobName);
			types.Add(DbClobName, DbClobName);
			types.Add(CharName, CharName);
			types.Add(VarCharName, VarCharName);
			types.Add(LongVarCharName, LongVarCharName);
			types.Add(GraphicName, GraphicName);
			types.Add(VarGraphicName, VarGraphicName);
			types.Add(LongVarGraphicName, LongVarGraphicName);
			types.Add(DecimalName, DecimalName);
			return types;
		}

		/// <summary>
		/// This returns the list of available data types which this datatype can be converted into.
		/// </summary>
		/// <returns>A Sorted List containing the selections</returns>
		public virtual System.Collections.SortedList BuildCompatibleDataTypes()
		{
			CompatibleTypes = FillDataTypes(CompatibleTypes);
			return CompatibleTypes;
		}

		/// <summary>
		/// This returns the list of available data types which this datatype can be promoted to.
		/// </summary>
		/// <returns>A Sorted List containing the selections</returns>
		public virtual System.Collections.SortedList BuildPromotionalDataTypes()
		{
			PromotionalTypes = FillDataTypes(PromotionalTypes);
			return PromotionalTypes;
		}

		/// <summary>
		/// This property holds the list of data types to which this data type can be converted to.
		/// </summary>
		public System.Collections.SortedList CompatibleDataTypes
		{
			get
			{
				return CompatibleTypes;
			}
		}
		/// <summary>
		/// This property returns what should be displayed to the user.
		/// </summary>
		public virtual string DisplayID
		{
			get
			{
				return Type;
			}
		}
		/// <summary>
		/// This property holds the list of data types to which this data type can be promoted to.
		/// </summary>
		public System.Collections.SortedList PromotionalDataTypes
		{
			get
			{
				return PromotionalTypes;
			}
		}

		/// <summary>
		/// The CCSID setting; the base class always stores false.
		/// </summary>
		public virtual bool CCSID
		{
			get
			{
				return CcsidFlag;
			}
			set
			{
				// Every value is ignored in the base class, so CCSID always reads false unless a
				// derived type overrides the setter. This holds even after ReadXml or Clone.
				CcsidFlag = false;
				return;
			}
		}
		/// <summary>
		/// The CCSID length; the base class always stores NoLimit.
		/// </summary>
		public virtual int CCSIDLength
		{
			get
			{
				return CcsidLengthValue;
			}
			set
			{
				// Every value is ignored and NoLimit (-1) is stored. A base instance therefore
				// saves CCSID_LENGTH as -1.
				CcsidLengthValue = NoLimit;
				return;
			}
		}

		/// <summary>
		/// Checks the length against the maximum length of the data type.
		/// </summary>
		/// <param name="length">
		/// The length to check
		/// </param>
		public virtual bool IsWithinMaxLength (int length)
		{
			// NoLimit accepts any length. Otherwise the limit itself is allowed: with a limit of
			// 254, a length of 254 passes and 255 fails.
			if (MaxLengthLimit == NoLimit)
				return true;
			return length <= MaxLengthLimit;
		}
		/// <summary>
		/// This is a readonly property that returns the data type name.
		/// </summary>
		public string Type
		{
			get
			{
				return TypeName;
			}
		}
		/// <summary>
		/// Returns the type definition, with the default value if requested.
		/// </summary>
		public virtual string ToSqlDefinition(bool forDisplay, bool withDefault)
		{
			String result = Type;
			if (withDefault)
			{
				// Tab-separated. When no default has been set, the text is the NULL literal from
				// Init, e.g. "VARCHAR\tDEFAULT\tNULL".
				result = result + "\tDEFAULT\t" + this.DefaultValue;
			}
			return result;
		}
		/// <summary>
		/// The length of the data type. A value above the maximum raises OnMaxErrorLength
		/// and is cut to the maximum.
		/// </summary>
		public virtual int Length
		{
			get
			{
				return DataLength;
			}
			set
			{
				// NoLimit (-1) turns the check off. With MaxLengthLimit 254, setting 300 raises
				// the event and then stores 254. Lengths below zero are never rejected.
				if (MaxLengthLimit != NoLimit)
				{
					if (value > MaxLengthLimit)
					{
						// The event fires before the value is cut, and its bool result is ignored;
						// the cut happens whatever the handler returns.
						RaiseMaxErrorLength();
						value = MaxLengthLimit;
					}
				}
				DataLength = value;
			}
		}
		/// <summary>
		/// The scale of the data type.
		/// </summary>
		public virtual int Scale
		{
			get
			{
				return DataScale;
			}
			set
			{
				DataScale = value;
				return;
			}
		}
		/// <summary>
		/// The precision of the data type.
		/// </summary>
		public virtual int Precision
		{
			get
			{
				return DataPrecision;
			}
			set
			{
				DataPrecision = value;
				return;
			}
		}
		/// <summary>
		/// The unit of the length, for example kilobytes, gigabytes or megabytes.
		/// </summary>
		public string Unit
		{
			get
			{
				return UnitName;
			}
			set
			{
				UnitName = value;
				return;
			}
		}
		/// <summary>
		/// The default value of the data type.
		/// </summary>
		public virtual string DefaultValue
		{
			get
			{
				return DefaultValueText;
			}
			set
			{
				DefaultValueText = value;
				return;
			}
		}

		/// <summary>
		/// The property DefaultSchema acts as a part of mutually exclusive group comprising of three
		/// fields -- EBCDICSchema, ASCIISchema and DefaultSchema
		/// </summary>
		public virtual bool DefaultSchema
		{
			get
			{
				// The default schema is derived, not stored. It reads true exactly when neither
				// the ASCII nor the EBCDIC flag is set.
				if (ASCIISchema == false && EBCDICSchema == false)
					return true;
				return false;
			}
			set
			{
				// Assigning false does nothing; the group is only changed by setting one of its
				// members to true.
				if  (value == true)
				{	
					ASCIISchema = false;
					EBCDICSchema = false;
				}
			}
		}
		/// <summary>
		/// The ASCII schema setting; the base class always stores false.
		/// </summary>
		public virtual bool ASCIISchema
		{
			get
			{
				return AsciiSchemaFlag;
			}
			set
			{
				AsciiSchemaFlag = false;
				return;
			}
		}
		/// <summary>
		/// The EBCDIC schema setting; the base class always stores false.
		/// </summary>
		public virtual bool EBCDICSchema
		{
			get
			{
				return EbcdicSchemaFlag;
			}
			set
			{
				EbcdicSchemaFlag = false;
				return;
			}
		}
		/// <summary>
		/// The FOR SBCS DATA setting; the base class always stores false.
		/// </summary>
		public virtual bool ForSBCSData
		{
			get
			{
				return SbcsDataFlag;
			}
			set
			{
				SbcsDataFlag = false;
				return;
			}
		}
		/// <summary>
		/// The FOR MIXED DATA setting; the base class always stores false.
		/// </summary>
		public virtual bool ForMixedData
		{
			get
			{
				return MixedDataFlag;
			}
			set
			{
				MixedDataFlag = false;
				return;
			}
		}
		/// <summary>
		/// The FOR BIT DATA setting; the base class always stores false.
		/// </summary>
		public virtual bool ForBitData
		{
			get
			{
				return BitDataFlag;
			}
			set
			{
				// Every value is ignored, so the assignments in FromTypeName and
				// GetTypesForClrType only take effect when the returned subclass overrides the
				// setter.
				BitDataFlag = false;
			}
		}

		/// <summary>
		/// True when none of the character subtypes is set. Setting it to true clears them.
		/// </summary>
		public virtual bool NoCharSubType
		{
			get
			{
				// The getter ignores CcsidFlag, so a CCSID-only setting still reads as no subtype.
				if (SbcsDataFlag == true) return false;
				if (MixedDataFlag == true) return false;
				if (BitDataFlag == true) return false;
				return true;
			}
			set
			{
				// Only true has an effect. It clears the bit, mixed and CCSID flags, but the SBCS
				// flag is not in this list. Assigning false leaves the flags as they are.
				switch ( value )
				{
					case true:
						BitDataFlag = false;
						MixedDataFlag = false;
						CcsidFlag = false;
						break;
				}
			}
		}
		/// <summary>
		/// Returns the subtype and schema clauses of this data type, or null if there are none.
		/// </summary>
		/// <returns> Valid string or null</returns>
		public string GetFullTypeDescription(bool omitBitData)
		{
			// Starts as null, and string concatenation treats null as empty, so the result either
			// begins with a space or stays null. Example: bit data with EBCDIC gives " FOR BIT
			// DATA CCSID EBCDIC".
			String result = null;
			// The subtypes are exclusive in the output: bit data wins over SBCS, and SBCS wins
			// over mixed. When omitBitData is true, bit data also hides the other two.
			if (ForBitData == true)
			{
				if (omitBitData == false)
				{
					result += " FOR BIT DATA";
				}
			}
			else if (this.ForSBCSData == true)
			{
				result += " FOR SBCS DATA";
			}
			else if (ForMixedData == true)
			{
				result += " FOR MIXED DATA";
			}
			// EBCDIC wins over ASCII, and ASCII wins over an explicit CCSID. CCSIDLength is
			// printed as a number, so NoLimit would appear as " CCSID -1".
			if (EBCDICSchema == true) result += " CCSID EBCDIC";
			else if (ASCIISchema == true) result += " CCSID ASCII";
			else if (CCSID == true) result += " CCSID " + CCSIDLength;
			return result;
		}
		/// <summary>
		/// Raises the OnMaxErrorLength event.
		/// </summary>
		private void RaiseMaxErrorLength()
		{
			if (OnMaxErrorLength != null)
			{
				DataEventArgs errorEvent = new DataEventArgs(this);
				// Handlers receive the limit in effect, not the rejected value.
				errorEvent.EventDataObject = MaxLengthLimit;
				OnMaxErrorLength(this, errorEvent);
			}
		}
	}
}
