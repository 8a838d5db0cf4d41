using System;

using IBM.Data.DB2;

namespace IBM.Data.Tools.CommandCache.nongui
{
  /// <summary>
  /// Text column type that inherits the length-and-unit SQL form, and the display of byte-array
  /// values, from BlobType.
  /// </summary>
  public class ClobType : BlobType
  {
    public ClobType() : base()
    {
      TypeName = Db2DataType.ClobName;
      DataLength = Db2DataType.BlobDefaultLength;
      UnitName = Db2DataType.ClobDefaultUnit;
      DefaultValueText = Db2DataType.BlankCharLiteral;
      MaxLengthLimit = Db2DataType.MaxLongLength;

      // Overrides replace the inherited lists with text-only entries, so the base type's entries
      // do not survive.
      CompatibleTypes = BuildCompatibleDataTypes();
      PromotionalTypes = BuildPromotionalDataTypes();
    }
        
    public override object ParseValue(string val)
    {
      try
      {
        // Text is kept as it is; this path never fails, so null comes back only when null was
        // passed in.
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
      PromotionalTypes.Add(Db2DataType.ClobName, Db2DataType.ClobName);
      
      return PromotionalTypes;
    }

    public override System.Collections.SortedList BuildCompatibleDataTypes()
    {
      CompatibleTypes.Clear();
      CompatibleTypes.Add(Db2DataType.CharName, Db2DataType.CharName);
      CompatibleTypes.Add(Db2DataType.ClobName, Db2DataType.ClobName);
      CompatibleTypes.Add(Db2DataType.VarCharName, Db2DataType.VarCharName);
      CompatibleTypes.Add(Db2DataType.LongVarCharName, Db2DataType.LongVarCharName);
      return CompatibleTypes;
    }
  }
}
