using System;
using System.Diagnostics;

namespace IBM.Data.Tools.db2vutlx
{
	/// <summary>
	/// Writes function entry, exit and error lines of one function through System.Diagnostics.Trace.
	/// </summary>
	public class TraceWriter
	{
		/// <summary>
		/// The part of the tools a trace line comes from.
		/// </summary>
		public enum TraceCategory
		{
			Tools
		}

		private string function;
		private TraceCategory category;
		private int assemblyCode;
		private string fileName;

		/// <summary>
		/// Writes the entry line of a function and keeps its name for the lines that follow.
		/// </summary>
		public void FuncIn(string function, TraceCategory category, int assemblyCode, string fileName, int probeId)
		{
			this.function = function;
			this.category = category;
			this.assemblyCode = assemblyCode;
			this.fileName = fileName;
			Write(probeId, "> " + function);
		}

		/// <summary>
		/// Writes the exit line of the function with its return code.
		/// </summary>
		public void FuncOut(int probeId, int returnCode)
		{
			Write(probeId, "< " + function + " rc=" + returnCode);
		}

		/// <summary>
		/// Writes an error line of the function with its text and HRESULT.
		/// </summary>
		public void ErrorST(int probeId, string text, int hresult)
		{
			Write(probeId, "! " + function + " hr=0x" + hresult.ToString("X8") + " " + text);
		}

		private void Write(int probeId, string text)
		{
			Trace.WriteLine(String.Format("{0}({1}.{2}) {3}", fileName, assemblyCode, probeId, text), category.ToString());
		}
	}
}
