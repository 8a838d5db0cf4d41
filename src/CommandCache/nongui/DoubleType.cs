using System;
using System.Data.OleDb;
using System.Collections;

namespace IBM.Data.Tools.CommandCache.nongui
{
  //*****************************************************************************
  //
  // Class:       DoubleType
  //
  // Purpose:     To represent the Data Descriptor for a DOUBLE column
  //
  //*****************************************************************************
  public class DoubleType : Db2DataType
  {

    //***************************************************************************
    // Method:      DoubleType
    //
    // Purpose:     The constructor for this class
    //
    // Arguments:   None
    //
    // Return:      None
    //***************************************************************************
    public DoubleType ()
    {

      base.TypeName = Db2DataType.DoubleName;
      // The default text is the literal used when a DEFAULT clause is generated for this column.
      base.DefaultValueText = Db2DataType.ZeroFloatLiteral;
      base.CompatibleTypes = BuildCompatibleDataTypes ();
      base.PromotionalTypes = BuildPromotionalDataTypes ();

    } // end of DoubleType

    //***************************************************************************
    // Method:      ParseValue
    //
    // Purpose:     Returns data for C# in native form
    //
    // Arguments:   dataValue = DOUBLE data in text form
    //
    // Return:      the actual C# data
    //***************************************************************************
    public override object ParseValue (String dataValue)
    {
      object toReturn;
      try
      {
        // Parsed using the current culture; text that cannot be parsed yields null.
        toReturn = Convert.ToDouble (dataValue);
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
      // promotion target is DoubleName.
      base.PromotionalTypes.Clear ();
      base.PromotionalTypes.Add (Db2DataType.DoubleName, Db2DataType.DoubleName);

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
      // Cleared first so that a second call does not throw on keys already present; only numeric
      // types are listed.
      base.CompatibleTypes.Clear ();

      base.CompatibleTypes.Add (Db2DataType.SmallIntName, Db2DataType.SmallIntName);
      base.CompatibleTypes.Add (Db2DataType.IntegerName, Db2DataType.IntegerName);
      base.CompatibleTypes.Add (Db2DataType.BigIntName, Db2DataType.BigIntName);
      base.CompatibleTypes.Add (Db2DataType.DecimalName, Db2DataType.DecimalName);
      base.CompatibleTypes.Add (Db2DataType.DoubleName, Db2DataType.DoubleName);
      base.CompatibleTypes.Add (Db2DataType.RealName, Db2DataType.RealName);

      return base.CompatibleTypes;

    } // end of BuildCompatibleDataTypes

  } // end of DoubleType

} // end of namespace IBM.Data.Tools.CommandCache.nongui
