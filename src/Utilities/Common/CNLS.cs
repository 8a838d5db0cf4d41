using System;
using System.Globalization;
using System.Resources;

namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// Loads the library's display strings from its string table (CNLS.resx).
	/// </summary>
	public class CNLS
	{
		private static ResourceManager resources = new ResourceManager(typeof(CNLS));

		public static string loadString(string key)
		{
			return resources.GetString(key, CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// Loads the string and puts the arguments in place of {0}, {1} and so on.
		/// </summary>
		public static string loadString(string key, string[] args)
		{
			return String.Format(CultureInfo.CurrentCulture, loadString(key), args);
		}
	}
}
