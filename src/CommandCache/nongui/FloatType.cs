/*
 * Describes a floating-point column type that carries only a precision. The constructor sets the
 * name, precision and default literal and builds its type lists, ParseValue reads text as a
 * double, and ToSqlDefinition prints the precision in parentheses.
 */
using System;

using IBM.Data.DB2;

namespace IBM.Data.Tools.CommandCache.nongui
{
  public class FloatType : Db2DataType
  {
    public FloatType()
      : base()
    {
      TypeName = Db2DataType.FloatName;
      DataPrecision = Db2DataType.DefaultPrecision;
      DefaultValueText = Db2DataType.ZeroNumericLiteral;

      CompatibleTypes = BuildCompatibleDataTypes();
      PromotionalTypes = BuildPromotionalDataTypes();
    }
    
    public override object ParseValue(string val)
    {
      try
      {
        // A null string converts to 0, and parsing follows the current culture. Text with a bad
        // format or out of range is caught and yields null.
        return Convert.ToDouble(val);
      }
      catch (Exception) { }
      return null;            
    }
    
    public override System.Collections.SortedList BuildPromotionalDataTypes()
    {
      PromotionalTypes.Clear();
      PromotionalTypes.Add(Db2DataType.FloatName, Db2DataType.FloatName);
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
      CompatibleTypes.Add(Db2DataType.FloatName, Db2DataType.FloatName);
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
        // Only values above MaxFloatPrecision are clamped; unlike DecimalType, there is no scale
        // to keep consistent.
        if (value > Db2DataType.MaxFloatPrecision)
        {
          value = Db2DataType.MaxFloatPrecision;
        }
        DataPrecision = value;
      }
    }

    public override string ToSqlDefinition(
      bool forDisplay
      , bool withDefault
    )
    {

      // Precision 10 gives the type followed by ' ( 10 )'; forDisplay does not change the output.
      string sDefn
        = Type
          + " ( "
          + Precision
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
