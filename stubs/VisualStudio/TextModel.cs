// Part of the plain stand-in for the running Visual Studio (see README): the text of documents,
// with points, edit points and the selection.
using System;
using EnvDTE;

namespace VisualStudio.StandIn
{
	/// <summary>
	/// The text of one document.
	/// </summary>
	public class TextBuffer
	{
		public TextBuffer(string text)
		{
			Text = text;
		}

		public string Text { get; set; }
	}

	[StandsFor(typeof(TextSelection))]
	public class TextSelectionStandIn
	{
		public TextSelectionStandIn(TextBuffer buffer)
		{
			Buffer = buffer;
		}

		public TextBuffer Buffer { get; private set; }
	}
}
