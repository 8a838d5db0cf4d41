using System;

namespace IBM.Data.Tools.db2vutlx
{
	/// <summary>
	/// Traces one function: the entry line is written when the scope is made, the exit line by
	/// FuncOut.
	/// </summary>
	public class TraceScope
	{
		private TraceWriter writer = new TraceWriter();

		public TraceScope(string function, TraceWriter.TraceCategory category, int assemblyCode, string fileName)
			: this(function, category, assemblyCode, fileName, 0)
		{
		}

		public TraceScope(string function, TraceWriter.TraceCategory category, int assemblyCode, string fileName, int probeId)
		{
			writer.FuncIn(function, category, assemblyCode, fileName, probeId);
		}

		public void FuncOut(int probeId, int returnCode)
		{
			writer.FuncOut(probeId, returnCode);
		}
	}
}
