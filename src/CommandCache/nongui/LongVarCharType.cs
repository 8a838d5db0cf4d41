/*
 * Defines the LONG VARCHAR type for the type model. The constructor sets the name, unit, blank
 * default and length limit, then fills the compatible and promotional lists through the two Build
 * methods. Each Build method clears the list it finds and refills it in place, so both lists must
 * already exist when they run. ToSqlDefinition writes no length, and ParseValue keeps the text as
 * given.
 */
using System;

using IBM.Data.DB2;

namespace IBM.Data.Tools.CommandCache.nongui
{
  public class LongVarCharType : DefaultCharType
  {
    public LongVarCharType() : base()
    {
      TypeName = Db2DataType.LongVarCharName;
      UnitName = Db2DataType.ClobDefaultUnit;
      DefaultValueText = Db2DataType.BlankVarcharLiteral;
      MaxLengthLimit = Db2DataType.MaxLongVarLength;
      
      CompatibleTypes = BuildCompatibleDataTypes();
      PromotionalTypes = BuildPromotionalDataTypes();
    }
            
    /// <summary>
    /// Writes only the type name and full description, with no length and unit, unlike
    /// BlobType.
    /// </summary>
    public override string ToSqlDefinition(
      bool forDisplay
      , bool withDefault
    )
    {

      string sDefn = Type + " ";
      sDefn += GetFullTypeDescription(forDisplay);
      if (withDefault)
      {
        // A tab-separated DEFAULT clause follows only when withDefault is set.
        sDefn += "\tDEFAULT\t" + DefaultValue;
      }
      return sDefn;

    }

    public override object ParseValue(string val)
    {
      try
      {
        return val;
      }
      catch (Exception) { }
      return null;            
    }

    public override System.Collections.SortedList BuildPromotionalDataTypes()
    {
      PromotionalTypes.Clear();
      // It can be promoted to the Clob type or kept as LONG VARCHAR.
      PromotionalTypes.Add(Db2DataType.ClobName, Db2DataType.ClobName);
		PromotionalTypes.Add(Db2DataType.LongVarCharName, Db2DataType.LongVarCharName);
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
