/*
 * Lets the tools reach the environment's DTE through static state. RegisterDTEInstance stores the
 * object in one static field, every VSIPHelper instance returns that same field, and
 * VSIPHelperAccessorClass hands out one shared helper. GetDTEInstance gives null until a DTE is
 * registered, and a later registration replaces the earlier one.
 */
using System;

namespace IBM.Data.Tools.db2vstrt
{
	public interface IVSIPHelper
	{
		object GetDTEInstance();
	}

	public interface IVSIPHelperAccessor
	{
		VSIPHelper GetGlobalVSIPHelper();
	}

	public interface VSIPHelperAccessor : IVSIPHelperAccessor
	{
	}

	/// <summary>
	/// Hands back the environment's DTE, which the environment registers when it starts.
	/// </summary>
	public class VSIPHelper : IVSIPHelper
	{
		private static object dteInstance;

		public static void RegisterDTEInstance(object dte)
		{
			dteInstance = dte;
		}

		public object GetDTEInstance()
		{
			return dteInstance;
		}
	}

	public class VSIPHelperAccessorClass : VSIPHelperAccessor
	{
		private static VSIPHelper globalHelper = new VSIPHelper();

		public VSIPHelper GetGlobalVSIPHelper()
		{
			return globalHelper;
		}
	}
}
