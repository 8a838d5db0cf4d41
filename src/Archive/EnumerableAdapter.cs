using System;
using System.Collections;

namespace IBM.Data.Tools.Archive
{
	/// <summary>
	/// Invokes a function returning a java enumeration and uses it to
	/// provide a C# enumerable.
	/// </summary>
	/// <remarks>This class is necessary for using java enumerations with
	/// the C# foreach statement.</remarks>
	public class EnumerableAdapter : IEnumerable {

		/// <summary>
		/// Construct an enumerable from the function that supplies the
		/// java enumeration.
		/// </summary>
		/// <param name="pinvoke">the function to be invoked</param>
		public EnumerableAdapter(EnumerationSupplier pinvoke)
		{
			// Checked here so a missing supplier fails at construction rather than on the first
			// MoveNext.
			if (pinvoke == null) throw new System.ArgumentException();
			invoke = pinvoke;
		}

		/// <summary>
		/// Kept rather than a fixed enumeration, so every GetEnumerator call gets a fresh Java
		/// enumeration.
		/// </summary>
		private EnumerationSupplier invoke;

		public IEnumerator GetEnumerator()
		{ return new EnumeratorAdapter(invoke); }

		/// <summary>
		/// One enumerator per foreach; it asks the supplier for its enumeration lazily, on the
		/// first MoveNext.
		/// </summary>
		private class EnumeratorAdapter : IEnumerator

		{
			private EnumerationSupplier minvoke;
			private java.util.Enumeration enumobj;
			private object currobj;
			public EnumeratorAdapter(EnumerationSupplier pinvoke)
			{ minvoke = pinvoke; }

			/// <summary>
			/// Holds null before the first successful MoveNext and keeps the last element after the
			/// end is reached.
			/// </summary>
			object IEnumerator.Current {
				get {
					return currobj;
				}
			}

			/// <summary>
			/// Each Reset calls the supplier again, so the enumeration starts over; currobj keeps
			/// its old value until the next MoveNext.
			/// </summary>
			public void Reset() {
				// create a new java enumeration by calling the supplier
				this.enumobj = this.minvoke.Invoke();
				// A null from the supplier is reported as InvalidOperationException rather than
				// failing later.
				if (this.enumobj == null) {
					throw new System.InvalidOperationException();
				}
			}

			public bool MoveNext() {
				bool retval;
				// A null enumeration means nothing has been fetched yet, so the supplier is called
				// now.
				if (this.enumobj == null) {
					Reset();
				}
				// nextElement is only called after hasMoreElements returned true, so the Java
				// enumeration never runs past its end.
				retval = this.enumobj.hasMoreElements();
				if (retval) {
					this.currobj = this.enumobj.nextElement();
				}
				return (retval);
			}

		}

	}
}
