/*
 * Describes a varying-length double-byte text column type as a GraphicType with its own name,
 * length, default literal, length cap and type lists.
 */
using IBM.Data.DB2;

namespace IBM.Data.Tools.CommandCache.nongui
{
  /// <summary>
  /// Varying double-byte type that inherits text pass-through parsing from GraphicType.
  /// </summary>
  public class VarGraphicType : GraphicType
  {
    public VarGraphicType() : base()
    {
      TypeName = Db2DataType.VarGraphicName;
      DataLength = Db2DataType.MaxGraphicLength;
      DefaultValueText = Db2DataType.BlankBinaryLiteral;
      MaxLengthLimit = Db2DataType.MaxGraphicLiteralLength;
      
      // GraphicType's constructor has already filled both lists through these same overrides,
      // because virtual calls reach the derived type. The Clear at the top of each Build method
      // makes this second run rebuild the lists rather than throw on duplicate SortedList keys.
      CompatibleTypes = BuildCompatibleDataTypes();
      PromotionalTypes = BuildPromotionalDataTypes();
    }
    public override System.Collections.SortedList BuildPromotionalDataTypes()
    {
      PromotionalTypes.Clear();
      // Unlike GraphicType, this list does not include the fixed-length graphic name as a
      // promotion target.
      PromotionalTypes.Add(Db2DataType.VarGraphicName, Db2DataType.VarGraphicName);
      PromotionalTypes.Add(Db2DataType.LongVarGraphicName, Db2DataType.LongVarGraphicName);
      PromotionalTypes.Add(Db2DataType.DbClobName, Db2DataType.DbClobName);
      return PromotionalTypes;
    }

    public override System.Collections.SortedList BuildCompatibleDataTypes()
    {
      CompatibleTypes.Clear();
      // Single-byte text types are listed as compatible here but not in GraphicType.
      CompatibleTypes.Add(Db2DataType.CharName, Db2DataType.CharName);
      CompatibleTypes.Add(Db2DataType.VarCharName, Db2DataType.VarCharName);
      CompatibleTypes.Add(Db2DataType.GraphicName, Db2DataType.GraphicName);
      CompatibleTypes.Add(Db2DataType.VarGraphicName, Db2DataType.VarGraphicName);
      CompatibleTypes.Add(Db2DataType.LongVarGraphicName, Db2DataType.LongVarGraphicName);
      CompatibleTypes.Add(Db2DataType.DbClobName, Db2DataType.DbClobName);
      return CompatibleTypes;
    }
  }
}
