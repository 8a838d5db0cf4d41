/*
 * An integer-based type under its own name: ParseValue gives the text back as is, the compatible
 * and promotional lists are one shared list built by the inherited Build method, and DisplayID
 * shows the integer type's name.
 */
using IBM.Data.DB2;

namespace IBM.Data.Tools.CommandCache.nongui
{
  public class SpecialUserDefinedType : IntegerType
  {
    public SpecialUserDefinedType() : base()
    {
      TypeName = Db2DataType.SpecialUserDefinedName;
      
      CompatibleTypes = PromotionalTypes = BuildCompatibleDataTypes();
    }

    public override object ParseValue(string val)
    {
      return val;
    }

    public override string DisplayID
    {
      get
      {
        return Db2DataType.IntegerName;
      }
    }
  }
}
