using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;

namespace IBM.Data.Tools.Archive {
  /// <summary>
  /// A helper for extracting services from a <see
  /// cref="Microsoft.VisualStudio.OLE.Interop.IServiceProvider"/>.
  /// </summary>
  public class ServiceLocator {
    /// <summary>
    /// Returns a service by its type. This provides less type safety
    /// than the <see
    /// cref="Microsoft.VisualStudio.OLE.Interop.IServiceProvider">IServiceProvider</see> interface; in
    /// particular, it's possible to accidentally request a service as
    /// type A, while the service manager provides a service object of
    /// type B.
    /// </summary>
		/// <param name="isp">The <see cref="Microsoft.VisualStudio.OLE.Interop.IServiceProvider"/> from
		/// which the service should be requested.</param>
    /// <returns>An object providing the given service.</returns>
    public static A GetService< A >( Microsoft.VisualStudio.OLE.Interop.IServiceProvider isp ) where A: class {
      // Starts as zero so that a failed QueryService leaves no stale pointer behind before the
      // throw.
      IntPtr unk = IntPtr.Zero;
			// The service is looked up by the GUID of the requested type A, so A must carry the
			// GUID the service was registered under.
			System.Guid guidService = typeof(A).GUID;
			// The interface asked for is always IUnknown; the cast below decides the real type,
			// which is where the weaker type safety comes from.
			System.Guid guidInterface = VSConstants.IID_IUnknown;
				int rc = isp.QueryService(ref guidService,
                                  ref guidInterface, out unk);
        // Throws on a failing HRESULT, so unk is only used after a successful query.
        ErrorHandler.ThrowOnFailure(rc);

        // The runtime callable wrapper holds its own reference, so the raw pointer can be released
        // right after; the cast throws InvalidCastException if the object is not an A.
        A pkgsvc = (A) Marshal.GetObjectForIUnknown(unk);
        // Balances the reference QueryService added to unk; leaving it out would leak one COM
        // reference per call.
        Marshal.Release( unk );
        return pkgsvc;
    }
  }
}
