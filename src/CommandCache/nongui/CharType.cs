using System;
using System.Data.OleDb;
using System.Text;
using System.Collections;
using IBM.Data.DB2;

namespace IBM.Data.Tools.CommandCache.nongui
{
  //*****************************************************************************
  //
  // Class:       CharType
  //
  // Purpose:     To represent the Data Descriptor for a CHAR column
  //
  //*****************************************************************************
  public class CharType : DefaultCharType
  {

    //***************************************************************************
    // Method:      CharType
    //
    // Purpose:     The constructor for this class
    //
    // Arguments:   None
    //
    // Return:      None
    //***************************************************************************
    public CharType ()
    {

      // These assign the base fields directly rather than through the overriding properties, so no
      // chained subtype or schema resets run during construction.
      base.TypeName = Db2DataType.CharName;
      base.DataLength = Db2DataType.MaxSbcsCharLength;
      base.BitDataFlag = Db2DataType.IsStrictMode;
      base.DefaultValueText = Db2DataType.NullLiteralAlt;
      // The maximum allowed length is set here, unlike the CHAR descriptor this class extends.
      base.MaxLengthLimit = Db2DataType.MaxLiteralLength;
      // Both lists are filled by the overrides below, which clear and refill the base lists and
      // return those same list objects.
      base.CompatibleTypes = BuildCompatibleDataTypes ();
      base.PromotionalTypes = BuildPromotionalDataTypes ();

    } // end of CharType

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
        // Without a character subtype the value is handed on as text; with any subtype it is sent
        // as UTF-8 bytes.
        if (base.NoCharSubType == true)
        {
          toReturn = dataValue;
          return toReturn;
        }

        // A null string makes GetBytes throw, which the catch below turns into a null result.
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

      // This must match the branch in ParseValue: text values are converted back with
      // Convert.ToString, byte values with UTF-8.
      if (NoCharSubType == true)
        return Convert.ToString (dataValue.Value);

      // The cast assumes the parameter holds a byte array whenever a subtype is set; any other
      // value type throws here.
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
      // The list is cleared before refilling because SortedList.Add throws on a duplicate key, so
      // calling this a second time would otherwise fail.
      base.PromotionalTypes.Clear ();
      base.PromotionalTypes.Add (Db2DataType.CharName, Db2DataType.CharName);
      base.PromotionalTypes.Add (Db2DataType.VarCharName, Db2DataType.VarCharName);
      base.PromotionalTypes.Add (Db2DataType.LongVarCharName, Db2DataType.LongVarCharName);
      base.PromotionalTypes.Add (Db2DataType.ClobName, Db2DataType.ClobName);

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
      // Cleared first so repeated calls do not throw on keys that are already present.
      base.CompatibleTypes.Clear ();

      base.CompatibleTypes.Add (Db2DataType.CharName, Db2DataType.CharName);
      base.CompatibleTypes.Add (Db2DataType.SmallIntName, Db2DataType.SmallIntName);
      base.CompatibleTypes.Add (Db2DataType.IntegerName, Db2DataType.IntegerName);
      base.CompatibleTypes.Add (Db2DataType.BigIntName, Db2DataType.BigIntName);
      base.CompatibleTypes.Add (Db2DataType.DecimalName, Db2DataType.DecimalName);
      base.CompatibleTypes.Add (Db2DataType.VarCharName, Db2DataType.VarCharName);
      base.CompatibleTypes.Add (Db2DataType.LongVarCharName, Db2DataType.LongVarCharName);
      base.CompatibleTypes.Add (Db2DataType.ClobName, Db2DataType.ClobName);
      base.CompatibleTypes.Add (Db2DataType.DateName, Db2DataType.DateName);
      base.CompatibleTypes.Add (Db2DataType.TimeName, Db2DataType.TimeName);
      base.CompatibleTypes.Add (Db2DataType.TimestampName, Db2DataType.TimestampName);

      return base.CompatibleTypes;

    } // end of BuildCompatibleDataTypes

  } // end of CharType

} // end of namespace IBM.Data.Tools.CommandCache.nongui
