/*
 * Describes a fixed-point decimal column type. The constructor sets the name, scale, precision and
 * default literal and builds the compatible and promotional type lists, with the real and double
 * names as promotion targets. The Precision and Scale setters clamp their inputs so that scale
 * never exceeds precision, and ToSqlDefinition prints both numbers after the type.
 */
using System;

using IBM.Data.DB2;

namespace IBM.Data.Tools.CommandCache.nongui
{
  public class DecimalType : Db2DataType
  {
    public DecimalType()
      : base()
    {
      TypeName = Db2DataType.DecimalName;
      DataScale = Db2DataType.MinLength;
      DataPrecision = Db2DataType.DefaultPrecision;
      DefaultValueText = Db2DataType.ZeroDecimalLiteral;

      CompatibleTypes = BuildCompatibleDataTypes();
      PromotionalTypes = BuildPromotionalDataTypes();
    }
            
    public override object ParseValue(string val)
    {
      try
      {
        // Convert.ToDecimal follows the current culture. A bad format or an overflow is caught and
        // yields null, while a null string converts to 0.
        return Convert.ToDecimal(val);
      }
      catch (Exception) { }
      return null;            
    }

    public override System.Collections.SortedList BuildPromotionalDataTypes()
    {
      PromotionalTypes.Clear();
      PromotionalTypes.Add(Db2DataType.DecimalName, Db2DataType.DecimalName);
      PromotionalTypes.Add(Db2DataType.RealName, Db2DataType.RealName);
      PromotionalTypes.Add(Db2DataType.DoubleName, Db2DataType.DoubleName);
      return PromotionalTypes;
    }

    public override System.Collections.SortedList BuildCompatibleDataTypes()
    {
      CompatibleTypes.Clear();
      CompatibleTypes.Add(Db2DataType.CharName, Db2DataType.CharName);
      CompatibleTypes.Add(Db2DataType.SmallIntName, Db2DataType.SmallIntName);
      CompatibleTypes.Add(Db2DataType.IntegerName, Db2DataType.IntegerName);
      CompatibleTypes.Add(Db2DataType.BigIntName, Db2DataType.BigIntName);
      CompatibleTypes.Add(Db2DataType.DecimalName, Db2DataType.DecimalName);
      CompatibleTypes.Add(Db2DataType.VarCharName, Db2DataType.VarCharName);
      CompatibleTypes.Add(Db2DataType.DoubleName, Db2DataType.DoubleName);
      CompatibleTypes.Add(Db2DataType.RealName, Db2DataType.RealName);
      return CompatibleTypes;
    }

    public override int Precision
    {
      get
      {
        return DataPrecision;
      }
      set
      {
        // Only the upper bound is clamped. Lowering precision below the current scale pulls scale
        // down with it: with precision 5 and scale 2, setting Precision to 1 leaves scale at 1.
        if (value > Db2DataType.MaxPrecision)
        {
          value = Db2DataType.MaxPrecision;
        }
        DataPrecision = value;
        if (DataPrecision < DataScale)
        {
          DataScale = DataPrecision;
        }
      }
    }

    public override int Scale
    {
      get
      {
        return DataScale;
      }
      set
      {
        if (value > Db2DataType.MaxScale)
        {
          value = Db2DataType.MaxScale;
        }
        // Scale is capped by the current precision, so Precision should be set before Scale: with
        // precision 5, setting Scale to 8 stores 5.
        if(value > DataPrecision)
        {
          value = DataPrecision;
        }
        DataScale = value;
      }
    }

    public override string ToSqlDefinition(
      bool forDisplay
      , bool withDefault
    )
    {
      
      // With precision 7 and scale 2, this yields the type followed by ' ( 7,2 )'.
      string sDefn
        = Type
          + " ( "
          + Precision
          + ","
          + Scale
          + " )"
          ;

      if (withDefault)
      {
        sDefn += "\tDEFAULT\t" + DefaultValue;
      }

      return sDefn;

    }
  }
}
