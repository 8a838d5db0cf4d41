using System;
using System.Data.OleDb;
using System.Collections;
using System.Text;
using IBM.Data.DB2;

namespace IBM.Data.Tools.CommandCache.nongui
{
  //*****************************************************************************
  //
  // Class:       RowIdType
  //
  // Purpose:     To represent the Data Descriptor for a ROWID column
  //
  //*****************************************************************************
  public class RowIdType : Db2DataType
  {

    //***************************************************************************
    // Method:      RowIdType
    //
    // Purpose:     The constructor for this class
    //
    // Arguments:   None
    //
    // Return:      None
    //***************************************************************************
    public RowIdType ()
    {

      base.TypeName = Db2DataType.RowIdName;
      // The default text is the literal used when a DEFAULT clause is generated for this column.
      base.DefaultValueText = Db2DataType.NullKeyword;
      base.CompatibleTypes = BuildCompatibleDataTypes ();
      base.PromotionalTypes = BuildPromotionalDataTypes ();

    } // end of RowIdType

    //***************************************************************************
    // Method:      ParseValue
    //
    // Purpose:     Returns data for C# in native form
    //
    // Arguments:   dataValue = text representation of data
    //
    // Return:      the actual C# data
    //***************************************************************************
    public override object ParseValue (String dataValue)
    {
      object toReturn;
      try
      {
        // Entered text is always sent as UTF-8 bytes; a null string makes GetBytes throw, which
        // the catch turns into null.
        toReturn = System.Text.Encoding.UTF8.GetBytes (dataValue);
      }
      catch (Exception e)
      {
        toReturn = null;
      }

      return toReturn;

    } // end of ParseValue

    //***************************************************************************
    // Method:      GetParameterValueText
    //
    // Purpose:     Returns data for C# in text form
    //
    // Arguments:   dataValue = data in DB2 form
    //
    // Return:      the text version
    //***************************************************************************
    public override String GetParameterValueText (DB2Parameter dataValue)
    {

      // Both a null value and DBNull are reported as null text rather than as an empty string.
      if (dataValue.Value == null)
        return null;

      if (dataValue.Value.Equals (System.DBNull.Value))
        return null;

      // The cast assumes the parameter holds a byte array, matching what ParseValue produces; any
      // other value type throws here.
      return System.Text.Encoding.UTF8.GetString ((System.Byte[]) dataValue.Value);

    } // end of GetParameterValueText

    //***************************************************************************
    // Method:      BuildPromotionalDataTypes
    //
    // Purpose:     Returns the list of possible types this type can be 
    //              converted into
    //
    // Arguments:   None
    //
    // Return:      the list of type names
    //***************************************************************************
    public override SortedList BuildPromotionalDataTypes ()
    {
      // Cleared before refilling because SortedList.Add throws on a duplicate key; the only
      // promotion target is the type itself.
      base.PromotionalTypes.Clear ();
      base.PromotionalTypes.Add (Db2DataType.RowIdName, Db2DataType.RowIdName);
      return base.PromotionalTypes;

    } // end of BuildPromotionalDataTypes

    //***************************************************************************
    // Method:      BuildCompatibleDataTypes
    //
    // Purpose:     Returns the list of possible types we can convert into this
    //              data type
    //
    // Arguments:   None
    //
    // Return:      the list of type names
    //***************************************************************************
    public override SortedList BuildCompatibleDataTypes ()
    {
      // Cleared first so that a second call does not throw on keys already present.
      base.CompatibleTypes.Clear ();

      base.CompatibleTypes.Add (Db2DataType.CharName, Db2DataType.CharName);
      base.CompatibleTypes.Add (Db2DataType.SmallIntName, Db2DataType.SmallIntName);
      base.CompatibleTypes.Add (Db2DataType.IntegerName, Db2DataType.IntegerName);
      base.CompatibleTypes.Add (Db2DataType.BigIntName, Db2DataType.BigIntName);
      base.CompatibleTypes.Add (Db2DataType.DecimalName, Db2DataType.DecimalName);
      base.CompatibleTypes.Add (Db2DataType.VarCharName, Db2DataType.VarCharName);
      base.CompatibleTypes.Add (Db2DataType.DoubleName, Db2DataType.DoubleName);
      base.CompatibleTypes.Add (Db2DataType.RealName, Db2DataType.RealName);

      return base.CompatibleTypes;

    } // end of BuildCompatibleDataTypes

  } // end of RowIdType

} // end of namespace IBM.Data.Tools.CommandCache.nongui
