// Part of the plain stand-in for the environment (see README): the environment's OLE service
// provider. It answers a QueryService for a service type's GUID with the IUnknown of the object
// added for that type.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.Data
{
	public class OleServiceProvider : Microsoft.VisualStudio.OLE.Interop.IServiceProvider
	{
		private const int E_NOINTERFACE = unchecked((int)0x80004002);

		private readonly Dictionary<Guid, object> services = new Dictionary<Guid, object>();

		/// <summary>
		/// Offers a service under the GUID of its class (the environment's call).
		/// </summary>
		public void AddService(object service)
		{
			services[service.GetType().GUID] = service;
		}

		public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
		{
			object service;
			if (!services.TryGetValue(guidService, out service))
			{
				ppvObject = IntPtr.Zero;
				return E_NOINTERFACE;
			}
			ppvObject = Marshal.GetIUnknownForObject(service);
			return 0;
		}
	}
}
