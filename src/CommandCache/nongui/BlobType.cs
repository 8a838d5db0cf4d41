/*
 * Describes a binary large-object column type. The constructor sets its name, length, unit,
 * default literal and length cap, then fills both type lists through its own Build overrides; each
 * override clears the inherited list, refills it and returns it. Values pass as UTF-8 bytes
 * between ParseValue and GetParameterValueText, and ToSqlDefinition prints the length with a
 * one-letter unit suffix.
 */
using System;

using IBM.Data.DB2;

namespace IBM.Data.Tools.CommandCache.nongui
{
  public class BlobType : DefaultCharType
  {
    public BlobType() : base()
    {
      TypeName = Db2DataType.BlobName;
      DataLength = Db2DataType.MaxVarGraphicLength;
      UnitName = Db2DataType.BlobDefaultUnit;
      DefaultValueText = Db2DataType.BlankLongLiteral;
      MaxLengthLimit = Db2DataType.MaxBigLength;

      CompatibleTypes = BuildCompatibleDataTypes();
      PromotionalTypes = BuildPromotionalDataTypes();

    }
        
    public override object ParseValue(string val)
    {
      try
      {
        // A null input makes GetBytes throw, and the catch turns that into a null result.
        return System.Text.Encoding.UTF8.GetBytes(val);
      }
      catch (Exception) { }
      return null;           
    }

    public override string GetParameterValueText(DB2Parameter prm)
    {
      if (prm.Value == null)
      {
        return null;
      }

      if (prm.Value.Equals(DBNull.Value))
      {
        return null;
      }

      // Value must be a byte array by this point; ClobType checks for a string before calling
      // this.
      return System.Text.Encoding.UTF8.GetString((byte[])prm.Value);
    }

    public override System.Collections.SortedList BuildPromotionalDataTypes()
    {
      PromotionalTypes.Clear();
      PromotionalTypes.Add(Db2DataType.BlobName, Db2DataType.BlobName);
      
      return PromotionalTypes;
    }

    public override System.Collections.SortedList BuildCompatibleDataTypes()
    {
      CompatibleTypes.Clear();
      CompatibleTypes.Add(Db2DataType.CharName, Db2DataType.CharName);
      CompatibleTypes.Add(Db2DataType.ClobName, Db2DataType.ClobName);
      CompatibleTypes.Add(Db2DataType.GraphicName, Db2DataType.GraphicName);
      CompatibleTypes.Add(Db2DataType.VarCharName, Db2DataType.VarCharName);
      CompatibleTypes.Add(Db2DataType.VarGraphicName, Db2DataType.VarGraphicName);
      CompatibleTypes.Add(Db2DataType.DbClobName, Db2DataType.DbClobName);
      CompatibleTypes.Add(Db2DataType.BlobName, Db2DataType.BlobName);
      
      return CompatibleTypes;
    }

    public override string ToSqlDefinition(
      bool forDisplay
      , bool withDefault
    )
    {
      string sDefn
        = Type
          + " ( "
          + Length;

      // Only the upper-cased first letter of Unit is kept, and nothing is added when it is B;
      // Length 2 with a unit starting with k gives ' ( 2K ) '. Unit must be non-empty because its
      // first character is read.
      if (Unit.ToUpper()[0] != 'B')
      {
        sDefn += new string(Unit.ToUpper()[0], 1);
      }

      sDefn += " ) ";
      sDefn += GetFullTypeDescription(forDisplay);

      if (withDefault)
      {
        sDefn += "\tDEFAULT\t" + DefaultValue;
      }

      return sDefn;
    }
  }
}
