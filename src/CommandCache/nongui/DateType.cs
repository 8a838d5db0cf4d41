using System;
using System.Data.OleDb;
using System.Collections;

namespace IBM.Data.Tools.CommandCache.nongui
{
  //*****************************************************************************
  //
  // Class:       DateType
  //
  // Purpose:     To represent the Data Descriptor for a DATE column
  //
  //*****************************************************************************
  public class DateType : Db2DataType
  {

    //***************************************************************************
    // Method:      DateType
    //
    // Purpose:     The constructor for this class
    //
    // Arguments:   None
    //
    // Return:      None
    //***************************************************************************
    public DateType ()
    {

      base.TypeName = Db2DataType.DateName;
      // The default text is the literal used when a DEFAULT clause is generated for this column.
      base.DefaultValueText = Db2DataType.CurrentDateLiteral;
      base.CompatibleTypes = BuildCompatibleDataTypes ();
      base.PromotionalTypes = BuildPromotionalDataTypes ();

    } // end of DateType

    //***************************************************************************
    // Method:      ParseValue
    //
    // Purpose:     Returns data for C# in native form
    //
    // Arguments:   dataValue = DATE data in text form
    //
    // Return:      the actual C# data
    //***************************************************************************
    public override object ParseValue (String dataValue)
    {
      object toReturn;
      try
      {
        // The date is passed on unparsed as text, so no format check happens here.
        toReturn = dataValue;
      }
      catch (Exception e)
      {
        toReturn = null;
      }

      return toReturn;

    } // end of ParseValue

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
      // promotion target is DATE itself.
      base.PromotionalTypes.Clear ();
      base.PromotionalTypes.Add (Db2DataType.DateName, Db2DataType.DateName);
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
      base.CompatibleTypes.Add (Db2DataType.DateName, Db2DataType.DateName);
      base.CompatibleTypes.Add (Db2DataType.TimestampName, Db2DataType.TimestampName);
      base.CompatibleTypes.Add (Db2DataType.VarCharName, Db2DataType.VarCharName);

      return base.CompatibleTypes;

    } // end of BuildCompatibleDataTypes

  } // end of DateType

} // end of namespace IBM.Data.Tools.CommandCache.nongui
