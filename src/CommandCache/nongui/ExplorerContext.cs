/*
 * Holds one shared context in a static field and gives default answers for every lookup.
 * SetCurrent stores an instance, GetCurrent returns it, and GetCurrentValue passes the call on to
 * that instance's ReadValue. Each virtual method returns null, empty strings or zero unless a
 * subclass overrides it.
 */
using System;


namespace IBM.Data.Tools.CommandCache.nongui
{
    /// <summary>
    /// Base class for the link to the external Data Explorer component.
    /// Every member returns an empty default; an implementation overrides them.
    /// </summary>
    public class ExplorerContext
    {
		/// <summary>
		/// Public and static, so code can also assign it directly without calling SetCurrent; it
		/// stays null until something assigns it.
		/// </summary>
		public static ExplorerContext Current;

        [Obsolete("Depends on IBM Explorer")]
        public static void SetCurrent(ExplorerContext context)
        {
			Current = context;
		}
        
        [Obsolete("Depends on IBM Explorer")]
        public static ExplorerContext GetCurrent()
        {
			return Current;
		}
        
        [Obsolete("Depends on IBM Explorer")]
        public static Object GetCurrentValue()
        {
			// When no context is set, this returns null rather than calling ReadValue on a null
			// reference.
			if (Current == null)
			{
				return null;
			}
			return Current.ReadValue();
		}
        

		[Obsolete("Depends on IBM Explorer")]
        public ExplorerContext()
		{
		}

        [Obsolete("Depends on IBM Explorer")]
        public virtual Object ReadValue()
        {
			return null;
		}

        [Obsolete("Depends on IBM Explorer")]
        public virtual void ResolveName(string name, bool flag, out string result)
        {
			// The out parameter must be assigned on every path, so the base class returns an empty
			// result.
			result = "";
		}

        [Obsolete("Depends on IBM Explorer")]
        public virtual void QueryDetails(String first, String second, String third, out int code, out String details)
        {
			code = 0;
			details = "";
        }

        [Obsolete("Depends on IBM Explorer")]
        public virtual void LookupDetails(String first, String second, String third, out int code, out String details)
        {
			code = 0;
			details = "";
		}

        [Obsolete("Depends on IBM Explorer")]
        public virtual void GetLabel(String name, out String label)
        {
			label = "";
		}

        [Obsolete("Depends on IBM Explorer")]
        public virtual void FetchStatus(String first, String second, out String status, out int code)
        {
			status = "";
			code = 0;
		}

        [Obsolete("Depends on IBM Explorer")]
        public virtual void Reset()
        {
		}

        /// <summary>
        /// The base class ignores both arguments and does nothing.
        /// </summary>
        [Obsolete("Depends on IBM Explorer")]
        public virtual void Register(String first, String second)
        {
		}
    }
}
