using System;
using System.Data.OleDb;

namespace IBM.Data.Tools.CommandCache.nongui
{
  //*****************************************************************************
  //
  // Class:       DefaultCharType
  //
  // Purpose:     To represent the Data Descriptor for a CHAR column
  //
  //*****************************************************************************
  public class DefaultCharType : Db2DataType
  {

    //***************************************************************************
    // Method:      DefaultCharType
    //
    // Purpose:     The constructor for this class
    //
    // Arguments:   None
    //
    // Return:      None
    //***************************************************************************
    public DefaultCharType ()
    {

      // The type name and length come first; the flag setters below do not read them, so their
      // order relative to the flag lines does not matter.
      base.TypeName = Db2DataType.CharName;
      base.DataLength = Db2DataType.MaxSbcsCharLength;
      // Setting ForBitData to true also forces DefaultSchema on and clears the SBCS, mixed and
      // CCSID subtypes, so the subtype and schema flags start mutually consistent.
      ForBitData = Db2DataType.IsStrictMode;
      // Setting DefaultSchema to true clears both the ASCII and EBCDIC flags; a false value is
      // ignored rather than stored.
      DefaultSchema = true;
      base.DefaultValueText = Db2DataType.NullLiteralAlt;
      // This assignment goes through the CCSIDLength setter, so the stored value is clamped
      // between DefaultCcsid and MaxRecordSize rather than kept as NoLimit.
      CCSIDLength = Db2DataType.NoLimit;

    } // end of DefaultCharType

    //***************************************************************************
    // Method:      ParseValue
    //
    // Purpose:     Returns data for C# in native form
    //
    // Arguments:   dataValue = data in text form
    //
    // Return:      the actual C# data
    //***************************************************************************
    public override object ParseValue (String dataValue)
    {
      // CHAR text needs no conversion, so the entered string is returned as is, including null or
      // empty.
      return dataValue;

    } // end of ParseValue

    //***************************************************************************
    // Method:      ToSqlDefinition
    //
    // Purpose:     Returns a CREATE TABLE string for this type
    //
    // Arguments:   forDisplay - passed on to the full type description
    //              withDefault - if true, append the DEFAULT clause
    //
    // Return:      the string
    //***************************************************************************
    public override String ToSqlDefinition (Boolean forDisplay,
                              Boolean withDefault)
    {
      String output;

      // The length is wrapped in parentheses after the type name, so a CHAR of length 10 gives
      // "CHAR ( 10 )" before the subtype and default parts are appended.
      output = Type + " ( "
             + Length
             + " )";

      output += GetFullTypeDescription (forDisplay);

      // The DEFAULT clause is tab separated and uses DefaultValue as it stands, with no quoting
      // added here.
      if (withDefault == true)
        output += "\tDEFAULT\t" + DefaultValue;

      return output;

    } // end of ToSqlDefinition

    //***************************************************************************
    // Property:    DefaultSchema
    //
    // Purpose:     Sets whether this column will have the specify default schema
    //
    // Get:         Returns whether to use the default
    //
    // Set:         Designate that this column will or won't use the default
    //***************************************************************************
    public override Boolean DefaultSchema
    {
      get
      {
        // DefaultSchema has no backing flag of its own; it is true exactly when neither the ASCII
        // nor the EBCDIC flag is set.
        if (ASCIISchema == true)
          return false;

        if (EBCDICSchema == true)
          return false;

        return true;
      }
      set
      {
        // Assigning false is a no-op, so turning the default off only happens by setting
        // ASCIISchema or EBCDICSchema to true.
        if (value == false)
          return;

        ASCIISchema = false;
        EBCDICSchema = false;
      }

    } // end of DefaultSchema

    //***************************************************************************
    // Property:    ASCIISchema
    //
    // Purpose:     Sets whether this column will have the ASCII schema
    //
    // Get:         Returns whether to use the ASCII schema
    //
    // Set:         Designate that this column will or won't use the ASCII schema
    //***************************************************************************
    public override Boolean ASCIISchema
    {
      get
      {
        return AsciiSchemaFlag;
      }
      set
      {
        // The flag is stored before the early return, so setting false clears it without touching
        // EBCDIC.
        AsciiSchemaFlag = value;

        if (value == false)
          return;

        // ASCII and EBCDIC exclude each other; this sets only a false value on the other setter,
        // which returns early, so the two setters never recurse without end.
        EBCDICSchema = false;
      }

    } // end of ASCIISchema

    //***************************************************************************
    // Property:    EBCDICSchema
    //
    // Purpose:     Sets whether this column will have the EBCDIC schema
    //
    // Get:         Returns whether to use the EBCDIC schema
    //
    // Set:         Designate that this column will or won't use the EBCDIC schema
    //***************************************************************************
    public override Boolean EBCDICSchema
    {
      get
      {
        return EbcdicSchemaFlag;
      }
      set
      {
        // Stored first so that the ASCIISchema call below, which sets EBCDIC to false only when
        // given true, cannot undo it.
        EbcdicSchemaFlag = value;

        if (value == false)
          return;

        // Keeps EBCDIC and ASCII mutually exclusive; passing false stops any further chained
        // resets.
        ASCIISchema = false;
      }

    } // end of EBCDICSchema

    //***************************************************************************
    // Property:    ForSBCSData
    //
    // Purpose:     Sets whether this column will have the FOR SBCS DATA subtype
    //
    // Get:         Returns whether to use the FOR SBCS DATA subtype
    //
    // Set:         Designate that this column will or won't use the FOR SBCS
    //              DATA subtype
    //***************************************************************************
    public override Boolean ForSBCSData
    {
      get
      {
        return SbcsDataFlag;
      }
      set
      {
        // The flag is stored before any chained setter runs, so the others only see false values
        // and each chain ends after one step.
        SbcsDataFlag = value;

        if (value == false)
          return;

        // SBCS, mixed and bit data subtypes and an explicit CCSID exclude each other; choosing
        // SBCS clears the rest.
        ForMixedData = false;
        ForBitData = false;
        CCSID = false;
      }

    } // end of ForSBCSData

    //***************************************************************************
    // Property:    ForMixedData
    //
    // Purpose:     Sets whether this column will have the FOR MIXED DATA subtype
    //
    // Get:         Returns whether to use the FOR MIXED DATA subtype
    //
    // Set:         Designate that this column will or won't use the FOR MIXED
    //              DATA subtype
    //***************************************************************************
    public override Boolean ForMixedData
    {
      get
      {
        return MixedDataFlag;
      }
      set
      {
        // Stored before clearing the other subtypes, which are all set to false and so return
        // without calling back here.
        MixedDataFlag = value;

        if (value == false)
          return;

        // Choosing mixed data clears the SBCS, bit data and CCSID choices so only one subtype is
        // active.
        ForSBCSData = false;
        ForBitData = false;
        CCSID = false;
      }

    } // end of ForMixedData

    //***************************************************************************
    // Property:    ForBitData
    //
    // Purpose:     Sets whether this column will have the FOR BIT DATA subtype
    //
    // Get:         Returns whether to use the FOR BIT DATA subtype
    //
    // Set:         Designate that this column will or won't use the FOR BIT
    //              DATA subtype
    //***************************************************************************
    public override Boolean ForBitData
    {
      get
      {
        return BitDataFlag;
      }
      set
      {
        // The flag is stored first; the setters called below receive true only for DefaultSchema,
        // which touches just the schema flags.
        BitDataFlag = value;

        if (value == false)
          return;

        // Bit data forces the default schema, clearing ASCII and EBCDIC, as well as clearing the
        // other character subtypes.
        DefaultSchema = true;
        ForSBCSData = false;
        ForMixedData = false;
        CCSID = false;
      }

    } // end of ForBitData

    //***************************************************************************
    // Property:    NoCharSubtype
    //
    // Purpose:     Sets whether this column will have a character subtype
    //
    // Get:         True if there is no character subtype
    //
    // Set:         Designate that this column will or won't use a character
    //              subtype
    //***************************************************************************
    public override Boolean NoCharSubType
    {
      get
      {
        // NoCharSubType has no backing flag; it is true exactly when none of the four subtype
        // flags is set.
        if (ForSBCSData == true)
          return false;

        if (ForMixedData == true)
          return false;

        if (ForBitData == true)
          return false;

        if (CCSID == true)
          return false;

        return true;
      }
      set
      {
        // Assigning false is ignored, so a subtype is chosen only by setting one of the subtype
        // properties directly.
        if (value == false)
          return;

        ForSBCSData = false;
        ForMixedData = false;
        ForBitData = false;
        CCSID = false;
      }

    } // end of NoCharSubType

    //***************************************************************************
    // Property:    CCSID
    //
    // Purpose:     Sets whether this column will have a CCSID
    //
    // Get:         True if a CCSID is used
    //
    // Set:         Designate that this column will or won't use a CCSID
    //***************************************************************************
    public override Boolean CCSID
    {
      get
      {
        return CcsidFlag;
      }
      set
      {
        // The flag is stored before the branch so both the true and false paths leave it matching
        // the value assigned.
        CcsidFlag = value;

        if (value == false)
        {
          // Turning the CCSID off writes the backing field directly, bypassing the clamping in the
          // CCSIDLength setter.
          CcsidLengthValue = Db2DataType.DefaultCcsid;
          return;
        }

        // Choosing a CCSID clears every other subtype; the NoCharSubType assignment is false and
        // therefore does nothing.
        ForBitData = false;
        ForMixedData = false;
        ForBitData = false;
        ForSBCSData = false;
        NoCharSubType = false;

        // An already chosen CCSID value is kept; only the NoLimit marker is replaced with
        // DefaultCcsid.
        if (CCSIDLength != Db2DataType.NoLimit)
          return;

        CCSIDLength = Db2DataType.DefaultCcsid;
      }

    } // end of CCSID

    //***************************************************************************
    // Property:    CCSIDLength
    //
    // Purpose:     Gets and Sets the CCSID for this column
    //
    // Get:         Returns the CCSID for this field
    //
    // Set:         Sets the CCSID for this field
    //***************************************************************************
    public override int CCSIDLength
    {
      get
      {
        return CcsidLengthValue;
      }
      set
      {
        // Values are clamped into the range DefaultCcsid to MaxRecordSize; the upper bound is
        // checked first, so if DefaultCcsid were the larger of the two the lower bound would win.
        if (value > Db2DataType.MaxRecordSize)
          value = Db2DataType.MaxRecordSize;
        
        if (value < Db2DataType.DefaultCcsid)
        {
          value = Db2DataType.DefaultCcsid;
        }

        CcsidLengthValue = value;

      }

    } // end of CCSIDLength

  } // end of DefaultCharType

} // end of namespace IBM.Data.Tools.CommandCache.nongui
