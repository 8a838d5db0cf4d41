using System.Data.OleDb;

namespace IBM.Data.Tools.CommandCache.nongui
{
  //*****************************************************************************
  //
  // Class:       IdentityType
  //
  // Purpose:     To represent the Data Descriptor for an IDENTITY column
  //
  //*****************************************************************************
  public class IdentityType : IntegerType
  {

    //***************************************************************************
    // Method:      IdentityType
    //
    // Purpose:     The constructor for this class
    //
    // Arguments:   None
    //
    // Return:      None
    //***************************************************************************
    public IdentityType ()
    {

      // Only the name and default change; parsing and both type lists are inherited from
      // IntegerType.
      base.TypeName = Db2DataType.IdentityName;
      // The base constructor has already set the default; it is assigned again here together with
      // the name.
      base.DefaultValueText = Db2DataType.ZeroSmallLiteral;

    } // end of IdentityType

  } // end of IdentityType

} // end of namespace IBM.Data.Tools.CommandCache.nongui
