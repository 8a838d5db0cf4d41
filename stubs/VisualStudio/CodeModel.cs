// Part of the plain stand-in for the running Visual Studio (see README): the code model of a
// document, kept in step with its text.
using System;
using EnvDTE;

namespace VisualStudio.StandIn
{
	[StandsFor(typeof(FileCodeModel))]
	public class FileCodeModelStandIn
	{
		public FileCodeModelStandIn(TextBuffer buffer)
		{
			Buffer = buffer;
		}

		public TextBuffer Buffer { get; private set; }
	}
}
