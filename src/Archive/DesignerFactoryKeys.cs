/*
 * Holds four string constants. DesignerFactories and DesignerFactory differ only in their plural
 * ending, so mixing them up yields a different key.
 */
namespace IBM.Data.Tools.Archive {
	public class DesignerFactoryKeys {
		public const string DesignerFactories = "DESIGNER_FACTORIES";
		public const string DesignerFactory = "DESIGNER_FACTORY";
		public const string FactoryClassName = "FACTORY_CLASS_NAME";
		public const string FactoryAssemblyName = "FACTORY_ASSEMBLY_NAME";
	}
}
