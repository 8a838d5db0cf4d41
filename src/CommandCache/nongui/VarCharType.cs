/*
 * Describes a varying-length single-byte text column type as a CharType with its own name, length,
 * default literal, length cap and type lists. Value parsing and text conversion come from
 * CharType.
 */
using IBM.Data.DB2;

namespace IBM.Data.Tools.CommandCache.nongui
{
  /// <summary>
  /// Text type built on CharType; it sets the bit-data flag from the legacy-mode setting at
  /// construction.
  /// </summary>
  public class VarCharType : CharType
  {
    public VarCharType() : base()
    {
      TypeName = Db2DataType.VarCharName;
      DataLength = Db2DataType.MaxCharLength;
      BitDataFlag = Db2DataType.IsLegacyMode;
      DefaultValueText = Db2DataType.QuoteBlankLiteral;
      MaxLengthLimit = Db2DataType.MaxLongLiteralLength;

      // CharType's constructor has already called these overrides, since virtual calls dispatch to
      // the derived type. Each Build method clears its list first, so this second call replaces
      // the entries instead of failing on duplicate keys in SortedList.Add.
      CompatibleTypes = BuildCompatibleDataTypes();
      PromotionalTypes = BuildPromotionalDataTypes();
    }
    
    public override System.Collections.SortedList BuildPromotionalDataTypes()
    {
      PromotionalTypes.Clear();
      PromotionalTypes.Add(Db2DataType.ClobName, Db2DataType.ClobName);
      PromotionalTypes.Add(Db2DataType.VarCharName, Db2DataType.VarCharName);
      PromotionalTypes.Add(Db2DataType.LongVarCharName, Db2DataType.LongVarCharName);
      return PromotionalTypes;
    }

    public override System.Collections.SortedList BuildCompatibleDataTypes()
    {
      CompatibleTypes.Clear();
      CompatibleTypes.Add(Db2DataType.CharName, Db2DataType.CharName);
      CompatibleTypes.Add(Db2DataType.VarCharName, Db2DataType.VarCharName);
      CompatibleTypes.Add(Db2DataType.ClobName, Db2DataType.ClobName);
      CompatibleTypes.Add(Db2DataType.DateName, Db2DataType.DateName);
      CompatibleTypes.Add(Db2DataType.TimeName, Db2DataType.TimeName);
      CompatibleTypes.Add(Db2DataType.TimestampName, Db2DataType.TimestampName);
      return CompatibleTypes;
    }
  }
}
