/*
 * Builds and rebuilds its lists in the same order as LongVarCharType, but with the graphic type
 * names and DBCLOB's default unit. Its default is the blank var-binary literal, as in DbClobType,
 * and its length limit is MaxVarcharLength. ToSqlDefinition writes the type and its full
 * description, adding a tab-separated DEFAULT clause only when withDefault is set.
 */
using System;

using IBM.Data.DB2;

namespace IBM.Data.Tools.CommandCache.nongui
{
  /// <summary>
  /// Double-byte text type written without a length, like LongVarCharType.
  /// </summary>
  public class LongVarGraphicType : DefaultCharType
  {
    public LongVarGraphicType() : base()
    {
      TypeName = Db2DataType.LongVarGraphicName;
      UnitName = Db2DataType.DbClobDefaultUnit;
      DefaultValueText = Db2DataType.BlankVarBinaryLiteral;
      MaxLengthLimit = Db2DataType.MaxVarcharLength;

      CompatibleTypes = BuildCompatibleDataTypes();
      PromotionalTypes = BuildPromotionalDataTypes();
    }
            
    public override string ToSqlDefinition(
      bool forDisplay
      , bool withDefault
    )
    {
      string sDefn
        = Type
          + " ";

      sDefn += GetFullTypeDescription(forDisplay);

      if (withDefault)
      {
        sDefn += "\tDEFAULT\t" + DefaultValue;
      }

      return sDefn;
    }

    /// <summary>
    /// Gives the text back unchanged, null included.
    /// </summary>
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
      // Promotion goes to the DbClob type or stays LONG VARGRAPHIC, while the compatible list
      // below also takes the Graphic and VarGraphic types.
      PromotionalTypes.Add(Db2DataType.DbClobName, Db2DataType.DbClobName);
      PromotionalTypes.Add(Db2DataType.LongVarGraphicName, Db2DataType.LongVarGraphicName);
      return PromotionalTypes;
    }

    public override System.Collections.SortedList BuildCompatibleDataTypes()
    {
      CompatibleTypes.Clear();
      CompatibleTypes.Add(Db2DataType.GraphicName, Db2DataType.GraphicName);
      CompatibleTypes.Add(Db2DataType.DbClobName, Db2DataType.DbClobName);
      CompatibleTypes.Add(Db2DataType.VarGraphicName, Db2DataType.VarGraphicName);
      CompatibleTypes.Add(Db2DataType.LongVarGraphicName, Db2DataType.LongVarGraphicName);

      return CompatibleTypes;
    }
  }
}
