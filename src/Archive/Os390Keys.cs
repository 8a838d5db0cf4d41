/*
 * Holds option key strings in upper case with underscores. Os390Options equals
 * ProcedureCodeKeys.Os390Options, so both classes yield "OS390OPTIONS".
 */
namespace IBM.Data.Tools.Archive
{
	public  class Os390Keys
	{
		public const string Os390Options				= "OS390OPTIONS";
		public const string RuntimeOptions				= "RUNTIMEOPTIONS";
		public const string AdvancedOptionsSpecified	= "ADVANCED_OPTIONS_SPECIFIED";
		public const string SelectedBuiltUtility		= "SELECTED_BUILT_UTILITY";
		public const string CollectionId				= "COLLECTION_ID";
		/// <summary>
		/// The bind, link, prelink, compile and precompile option keys differ only in their first
		/// word, so choosing the wrong member silently picks another valid key.
		/// </summary>
		public const string BindOptions				= "BIND_OPTIONS";
		public const string LinkOptions				= "LINK_OPTIONS";
		public const string PrelinkOptions				= "PRELINK_OPTIONS";
		public const string WlmEnvironment				= "WLM_ENVIRONMENT";
		public const string StayResident				= "STAY_RESIDENT";
		public const string CompileOptions				= "COMPILE_OPTIONS";
		public const string PrecompileOptions			= "PRECOMPILE_OPTIONS";
		public const string BuildOwner					= "BUILD_OWNER";
		public const string ExternalName				= "EXTERNAL_NAME";
		public const string ExternalSecurity			= "EXTERNAL_SECURITY";
		/// <summary>
		/// Native and External are bare words with no suffix, unlike the option keys above.
		/// </summary>
		public const string Native						= "NATIVE";
		public const string External					= "EXTERNAL";
	}
}
