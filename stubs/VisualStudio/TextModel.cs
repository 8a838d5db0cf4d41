// Part of the plain stand-in for the running Visual Studio (see README): the text of documents,
// with points, edit points and the selection. Points keep their place in the text while it is
// edited: text inserted before a point moves it on.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using EnvDTE;

namespace VisualStudio.StandIn
{
	/// <summary>
	/// The text of one document. Offsets are 0-based; the points handed out through EnvDTE give
	/// 1-based lines and columns as the environment does.
	/// </summary>
	public class TextBuffer
	{
		private readonly List<WeakReference> points = new List<WeakReference>();

		public TextBuffer(string text)
		{
			Text = text ?? "";
		}

		public string Text { get; set; }

		/// <summary>
		/// Inserts text at the offset; points after it (and at it, when they lean right) move on.
		/// </summary>
		public void Insert(int offset, string text)
		{
			if (string.IsNullOrEmpty(text))
				return;
			Text = Text.Insert(offset, text);
			points.RemoveAll(reference => !reference.IsAlive);
			foreach (WeakReference reference in points.ToArray())
			{
				TextPointStandIn point = reference.Target as TextPointStandIn;
				if (point != null && (point.Offset > offset || point.Offset == offset && point.LeansRight))
					point.Offset += text.Length;
			}
		}

		internal void Track(TextPointStandIn point)
		{
			points.Add(new WeakReference(point));
		}

		public int Clamp(int offset)
		{
			return Math.Max(0, Math.Min(offset, Text.Length));
		}

		public int LineStart(int offset)
		{
			offset = Clamp(offset);
			return offset == 0 ? 0 : Text.LastIndexOf('\n', offset - 1) + 1;
		}

		/// <summary>
		/// The offset of the line break (or the end of the text) of the line holding the offset.
		/// </summary>
		public int LineEnd(int offset)
		{
			int end = Text.IndexOf('\n', Clamp(offset));
			if (end == -1)
				return Text.Length;
			return end > 0 && Text[end - 1] == '\r' ? end - 1 : end;
		}

		public int NextLineStart(int offset)
		{
			int end = Text.IndexOf('\n', Clamp(offset));
			return end == -1 ? Text.Length : end + 1;
		}

		/// <summary>
		/// The whitespace the line holding the offset starts with.
		/// </summary>
		public string IndentOf(int offset)
		{
			int start = LineStart(offset);
			int index = start;
			while (index < Text.Length && (Text[index] == ' ' || Text[index] == '\t'))
				index++;
			return Text.Substring(start, index - start);
		}
	}

	/// <summary>
	/// A place in a document's text that follows its edits.
	/// </summary>
	[StandsFor(typeof(TextPoint), typeof(VirtualPoint))]
	public class TextPointStandIn
	{
		public TextPointStandIn(TextBuffer buffer, int offset, bool leansRight = false)
		{
			Buffer = buffer;
			Offset = buffer.Clamp(offset);
			LeansRight = leansRight;
			buffer.Track(this);
		}

		public TextBuffer Buffer { get; private set; }

		public int Offset { get; set; }

		/// <summary>
		/// Whether text inserted right at this point lands before it (the point moves on).
		/// </summary>
		public bool LeansRight { get; set; }

		public EditPointStandIn CreateEditPoint()
		{
			return new EditPointStandIn(Buffer, Offset);
		}
	}

	[StandsFor(typeof(EditPoint))]
	public class EditPointStandIn : TextPointStandIn
	{
		public EditPointStandIn(TextBuffer buffer, int offset) : base(buffer, offset)
		{
		}

		/// <summary>
		/// The text from here to the given point, or the given number of characters.
		/// </summary>
		public string GetText(object pointOrCount)
		{
			TextPointStandIn point = StandIn.Unwrap(pointOrCount) as TextPointStandIn;
			int other = point != null ? point.Offset : Buffer.Clamp(Offset + Convert.ToInt32(pointOrCount));
			return Buffer.Text.Substring(Math.Min(Offset, other), Math.Abs(other - Offset));
		}

		public void StartOfDocument()
		{
			Offset = 0;
		}

		public void EndOfDocument()
		{
			Offset = Buffer.Text.Length;
		}

		public void StartOfLine()
		{
			Offset = Buffer.LineStart(Offset);
		}

		/// <summary>
		/// Moves down the given number of lines, keeping the column where the line is long enough.
		/// </summary>
		public void LineDown(int count)
		{
			int column = Offset - Buffer.LineStart(Offset);
			int start = Buffer.LineStart(Offset);
			for (int index = 0; index < count; index++)
			{
				int lineBreak = Buffer.Text.IndexOf('\n', start);
				if (lineBreak == -1)
				{
					Offset = Buffer.Text.Length;
					return;
				}
				start = lineBreak + 1;
			}
			Offset = Math.Min(start + column, Buffer.LineEnd(start));
		}

		/// <summary>
		/// Inserts the text here; this point ends after it.
		/// </summary>
		public void Insert(string text)
		{
			int at = Offset;
			Buffer.Insert(at, text);
			Offset = at + (text ?? "").Length;
		}

		public void MoveToPoint(TextPointStandIn point)
		{
			Offset = point.Offset;
		}

		/// <summary>
		/// Formatting is left to the text as written.
		/// </summary>
		public void SmartFormat(TextPointStandIn point)
		{
		}

		/// <summary>
		/// Finds the pattern from here on. With vsFindOptionsWildcards (1024) '*' stands for any
		/// text within a line; without vsFindOptionsMatchCase (2) case is ignored. On a match this
		/// point moves to its start and endPoint to its end.
		/// </summary>
		public bool FindPattern(string pattern, int options, ref EditPointStandIn endPoint, ref object tags)
		{
			string expression = Regex.Escape(pattern);
			if ((options & (int)vsFindOptions.vsFindOptionsWildcards) != 0)
				expression = expression.Replace(@"\*", @"[^\r\n]*?");
			RegexOptions regexOptions = (options & (int)vsFindOptions.vsFindOptionsMatchCase) != 0 ? RegexOptions.None : RegexOptions.IgnoreCase;
			Match match = new Regex(expression, regexOptions).Match(Buffer.Text, Offset);
			if (!match.Success)
				return false;
			Offset = match.Index;
			if (endPoint == null)
				endPoint = new EditPointStandIn(Buffer, match.Index + match.Length);
			else
				endPoint.Offset = match.Index + match.Length;
			return true;
		}
	}

	/// <summary>
	/// The selection of a document's text window: an anchor and an active point.
	/// </summary>
	[StandsFor(typeof(TextSelection))]
	public class TextSelectionStandIn
	{
		private readonly TextPointStandIn anchor;

		public TextSelectionStandIn(TextBuffer buffer)
		{
			Buffer = buffer;
			anchor = new TextPointStandIn(buffer, 0);
			ActivePoint = new TextPointStandIn(buffer, 0);
		}

		public TextBuffer Buffer { get; private set; }

		public TextPointStandIn ActivePoint { get; private set; }

		public void MoveToPoint(TextPointStandIn point, bool extend)
		{
			ActivePoint.Offset = point.Offset;
			if (!extend)
				anchor.Offset = point.Offset;
		}

		/// <summary>
		/// Puts the text at the start of the selection (vsInsertFlagsInsertAtStart) or at its end;
		/// the selection then collapses after the new text.
		/// </summary>
		public void Insert(string text, int flags)
		{
			int at = (flags & (int)vsInsertFlags.vsInsertFlagsInsertAtStart) != 0 ? Math.Min(anchor.Offset, ActivePoint.Offset) : Math.Max(anchor.Offset, ActivePoint.Offset);
			Buffer.Insert(at, text);
			ActivePoint.Offset = anchor.Offset = at + (text ?? "").Length;
		}
	}
}
