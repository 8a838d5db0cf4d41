/*
 * Describes a fixed-length double-byte text column type. The constructor sets the name, length,
 * default literal and length cap and builds its type lists, and values stay as strings rather than
 * byte arrays.
 */
using System;

using IBM.Data.DB2;

namespace IBM.Data.Tools.CommandCache.nongui
{
  public class GraphicType : DefaultCharType
  {
    public GraphicType() : base()
    {
      TypeName = Db2DataType.GraphicName;
      DataLength = Db2DataType.MaxSmallCharLength;
      DefaultValueText = Db2DataType.BlankGraphicLiteral;
      MaxLengthLimit = Db2DataType.MaxShortLiteralLength;

      CompatibleTypes = BuildCompatibleDataTypes();
      PromotionalTypes = BuildPromotionalDataTypes();
    }

    public override object ParseValue(string val)
    {
      try
      {
        // Text is returned unchanged, so the catch is never reached and a null input comes back as
        // null.
        return val;
      }
      catch (Exception) { }
      return null;            
    }

    public override System.Collections.SortedList BuildPromotionalDataTypes()
    {
      PromotionalTypes.Clear();
      PromotionalTypes.Add(Db2DataType.GraphicName, Db2DataType.GraphicName);
      PromotionalTypes.Add(Db2DataType.VarGraphicName, Db2DataType.VarGraphicName);
      PromotionalTypes.Add(Db2DataType.LongVarGraphicName, Db2DataType.LongVarGraphicName);
      PromotionalTypes.Add(Db2DataType.DbClobName, Db2DataType.DbClobName);
      return PromotionalTypes;
    }

    public override System.Collections.SortedList BuildCompatibleDataTypes()
    {

      // Only double-byte types are listed. Both lists are cleared first because SortedList.Add
      // throws on a duplicate key.
      CompatibleTypes.Clear();
      CompatibleTypes.Add(Db2DataType.GraphicName, Db2DataType.GraphicName);
      CompatibleTypes.Add(Db2DataType.VarGraphicName, Db2DataType.VarGraphicName);
      CompatibleTypes.Add(Db2DataType.LongVarGraphicName, Db2DataType.LongVarGraphicName);
      CompatibleTypes.Add(Db2DataType.DbClobName, Db2DataType.DbClobName);
      return CompatibleTypes;
    }
  }
}
