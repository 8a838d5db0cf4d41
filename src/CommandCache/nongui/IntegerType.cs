using System;
using System.Data.OleDb;
using System.Collections;

namespace IBM.Data.Tools.CommandCache.nongui
{
  //*****************************************************************************
  //
  // Class:       IntegerType
  //
  // Purpose:     To represent the Data Descriptor for a INTEGER column
  //
  //*****************************************************************************
  public class IntegerType : Db2DataType
  {

    //***************************************************************************
    // Method:      IntegerType
    //
    // Purpose:     The constructor for this class
    //
    // Arguments:   None
    //
    // Return:      None
    //***************************************************************************
    public IntegerType ()
    {

      base.TypeName = Db2DataType.IntegerName;
      // The default text is the literal used when a DEFAULT clause is generated for this column.
      base.DefaultValueText = Db2DataType.ZeroSmallLiteral;
      // The compatible list is built before the promotional list; the two overrides fill separate
      // base lists and do not depend on each other.
      base.CompatibleTypes = BuildCompatibleDataTypes ();
      base.PromotionalTypes = BuildPromotionalDataTypes ();

    } // end of IntegerType

    //***************************************************************************
    // Method:      ParseValue
    //
    // Purpose:     Returns data for C# in native form
    //
    // Arguments:   dataValue = INTEGER data in text form
    //
    // Return:      the actual C# data
    //***************************************************************************
    public override object ParseValue (String dataValue)
    {
      object toReturn;
      try
      {
        // Text outside the 32-bit range, for example 3000000000, or text that is not a number,
        // makes Convert.ToInt32 throw and yields null; a null string gives 0.
        toReturn = Convert.ToInt32 (dataValue);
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
      // Cleared before refilling because SortedList.Add throws on a duplicate key.
      base.PromotionalTypes.Clear ();
      base.PromotionalTypes.Add (Db2DataType.IntegerName, Db2DataType.IntegerName);
      base.PromotionalTypes.Add (Db2DataType.BigIntName, Db2DataType.BigIntName);
      base.PromotionalTypes.Add (Db2DataType.DecimalName, Db2DataType.DecimalName);
      base.PromotionalTypes.Add (Db2DataType.RealName, Db2DataType.RealName);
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

  } // end of IntegerType

} // end of namespace IBM.Data.Tools.CommandCache.nongui
