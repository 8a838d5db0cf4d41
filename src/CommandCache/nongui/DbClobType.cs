using System;

using IBM.Data.DB2;

namespace IBM.Data.Tools.CommandCache.nongui
{
  /// <summary>
  /// Double-byte text type that reuses the BlobType SQL form, so its length carries a unit
  /// letter unless the unit starts with B.
  /// </summary>
  public class DbClobType : BlobType
  {
    public DbClobType() : base()
    {
      TypeName = Db2DataType.DbClobName;
      DataLength = Db2DataType.ClobDefaultLength;
      UnitName = Db2DataType.DbClobDefaultUnit;
      DefaultValueText = Db2DataType.BlankVarBinaryLiteral;
      MaxLengthLimit = Db2DataType.MaxLobLength;

      // Both lists are rebuilt here and replace the entries the base constructor put in.
      CompatibleTypes = BuildCompatibleDataTypes();
      PromotionalTypes = BuildPromotionalDataTypes();
    }
                                   
    public override object ParseValue(string val)
    {
      try
      {
        // Returns the typed text unchanged, not encoded bytes as in the base class.
        return val;
      }
      catch (Exception) { }
      return null;            
    }

    public override string GetParameterValueText(DB2Parameter prm)
    {
      // Text, as ParseValue keeps it, comes back unchanged; a byte array is read as UTF-8.
      return prm.Value is string ? (string)prm.Value : base.GetParameterValueText(prm);
    }

    public override System.Collections.SortedList BuildPromotionalDataTypes()
    {
      PromotionalTypes.Clear();
      PromotionalTypes.Add(Db2DataType.DbClobName, Db2DataType.DbClobName);

      return PromotionalTypes;
    }

    public override System.Collections.SortedList BuildCompatibleDataTypes()
    {
      // Only graphic-family types are listed; single-byte text types are not compatible.
      CompatibleTypes.Clear();
      CompatibleTypes.Add(Db2DataType.GraphicName, Db2DataType.GraphicName);
      CompatibleTypes.Add(Db2DataType.DbClobName, Db2DataType.DbClobName);
      CompatibleTypes.Add(Db2DataType.VarGraphicName, Db2DataType.VarGraphicName);
      CompatibleTypes.Add(Db2DataType.LongVarGraphicName, Db2DataType.LongVarGraphicName);
      return CompatibleTypes;
    }
  }
}
