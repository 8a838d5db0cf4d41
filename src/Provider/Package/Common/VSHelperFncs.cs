using System;
using System.IO;

namespace IBM.Data.Tools.Provider.Package.Common
{
	public class VSHelperFncs
	{
		/// <summary>
		/// The folder the library is installed in.
		/// </summary>
		public static string GetToolsInstallPath()
		{
			return Path.GetDirectoryName(typeof(VSHelperFncs).Assembly.Location);
		}
	}
}
