// Part of the plain stand-in for the running Visual Studio (see README): the code model of a
// document, kept in step with its text. No parser: the test or host declares the elements, and the
// declarations are only located in the text (by name) to give them their start and end points.
//
// Building a model (C# or Visual Basic text; the language is seen from "End Class"-style lines):
//
//   TextBuffer buffer = new TextBuffer(source);
//   FileCodeModelStandIn model = new FileCodeModelStandIn(buffer);   // model.Parent = the ProjectItem stand-in
//   NamespaceStandIn shop = model.DeclareNamespace("Shop");            // "namespace Shop" / "Namespace Shop"; nested: shop.DeclareNamespace("Inner")
//   ClassStandIn form = shop.DeclareClass("Form1", "System.Windows.Forms.Form");  // bases: full names or ClassStandIn objects
//   ClassStandIn top = model.DeclareClass("Module1");                  // a class at file level
//   form.DeclareFunction("Form1", "void");                             // the constructor ("New" in VB)
//   form.DeclareFunction("Sum", "int", vsCMAccess.vsCMAccessPublic, true)  // public static int Sum(ref int a, string b)
//       .DeclareParameter("a", "int").DeclareParameter("b", "string");
//   form.DeclareVariable("components", "System.ComponentModel.IContainer");
//   ClassStandIn external = new ClassStandIn("System.Data.DataSet");  // a class known only by name (for Bases)
//
// Each Declare* finds its declaration in the parent's body (C# braces or VB "End ..." lines) for
// the whole and body points; one not found is in the model without points. Parameters take the
// text between the parentheses in order, so "ref", "out" and "ByRef" are read from it. Types: C#
// or VB keywords or CLR names. AddFunction, AddVariable and CodeVariable.Comment write into the
// text; a Sub or Function written as text into a class is found by its Members.Item(name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using EnvDTE;

namespace VisualStudio.StandIn
{
	[StandsFor(typeof(FileCodeModel))]
	public class FileCodeModelStandIn
	{
		public FileCodeModelStandIn(TextBuffer buffer)
		{
			Buffer = buffer;
			CodeElements = new ElementsStandIn(this);
		}

		public TextBuffer Buffer { get; private set; }

		/// <summary>
		/// The project item the file belongs to (set by whoever builds the project).
		/// </summary>
		public object Parent { get; set; }

		public ElementsStandIn CodeElements { get; private set; }

		public bool IsVisualBasic
		{
			get { return Regex.IsMatch(Buffer.Text, @"^\s*End\s+(Class|Namespace|Module|Sub)\b", RegexOptions.Multiline | RegexOptions.IgnoreCase); }
		}

		public NamespaceStandIn DeclareNamespace(string name)
		{
			return CodeElements.Declare(new NamespaceStandIn(this, this, name));
		}

		public ClassStandIn DeclareClass(string name, params object[] bases)
		{
			return CodeElements.Declare(new ClassStandIn(this, this, name, bases));
		}
	}

	/// <summary>
	/// What all code elements share: name, kind, parent and points into the text.
	/// </summary>
	public abstract class CodeElementStandIn
	{
		internal TextPointStandIn start, bodyStart, bodyEnd, end;

		protected CodeElementStandIn(FileCodeModelStandIn model, object parent, string name)
		{
			Model = model;
			Parent = parent;
			Name = name;
		}

		public FileCodeModelStandIn Model { get; private set; }

		public object Parent { get; private set; }

		public string Name { get; protected set; }

		public abstract vsCMElement Kind { get; }

		public virtual string FullName
		{
			get
			{
				CodeElementStandIn parent = Parent as CodeElementStandIn;
				return parent == null ? Name : parent.FullName + "." + Name;
			}
		}

		public object ProjectItem
		{
			get { return Model == null ? null : Model.Parent; }
		}

		public TextPointStandIn StartPoint
		{
			get { return GetStartPoint(vsCMPart.vsCMPartWhole); }
		}

		public TextPointStandIn GetStartPoint(vsCMPart part)
		{
			return PointAt(part == vsCMPart.vsCMPartBody ? bodyStart : start);
		}

		public TextPointStandIn GetEndPoint(vsCMPart part)
		{
			return PointAt(part == vsCMPart.vsCMPartBody ? bodyEnd : end);
		}

		private TextPointStandIn PointAt(TextPointStandIn point)
		{
			if (point == null)
				throw new InvalidOperationException(Name + " has no place in the text");
			return new TextPointStandIn(point.Buffer, point.Offset);
		}

		internal bool IsVisualBasic
		{
			get { return Model != null && Model.IsVisualBasic; }
		}

		/// <summary>
		/// Gives the element its points: whole from start to end, body between.
		/// </summary>
		internal void Place(int startOffset, int bodyStartOffset, int bodyEndOffset, int endOffset)
		{
			TextBuffer buffer = Model.Buffer;
			start = new TextPointStandIn(buffer, startOffset);
			bodyStart = new TextPointStandIn(buffer, bodyStartOffset);
			bodyEnd = new TextPointStandIn(buffer, bodyEndOffset, true);
			end = new TextPointStandIn(buffer, endOffset, true);
		}

		/// <summary>
		/// Locates "keyword name" in the parent's body (the whole text for the file) and its block.
		/// </summary>
		internal void Locate(string keyword)
		{
			CodeElementStandIn parent = Parent as CodeElementStandIn;
			int from = parent != null && parent.bodyStart != null ? parent.bodyStart.Offset : 0;
			int to = parent != null && parent.bodyEnd != null ? parent.bodyEnd.Offset : Model.Buffer.Text.Length;
			Match match = new Regex(@"\b" + keyword + @"\s+" + Regex.Escape(Name) + @"\b", RegexOptions.IgnoreCase).Match(Model.Buffer.Text.Substring(0, to), from);
			if (match.Success)
				PlaceBlock(match, match.Index + match.Length, keyword);
		}

		/// <summary>
		/// Locates a block declared by the match: braces in C#, "End keyword" in VB. The search for
		/// the opening brace starts at blockFrom (after a parameter list).
		/// </summary>
		internal bool PlaceBlock(Match match, int blockFrom, string keyword)
		{
			string text = Model.Buffer.Text;
			TextBuffer buffer = Model.Buffer;
			int startOffset = buffer.LineStart(match.Index) + buffer.IndentOf(match.Index).Length;
			if (IsVisualBasic)
			{
				Regex opening = new Regex(@"^\s*(?!End\b)[^'\r\n]*\b" + keyword + @"[ \t]+\w", RegexOptions.IgnoreCase);
				Regex closing = new Regex(@"^\s*End[ \t]+" + keyword + @"\b", RegexOptions.IgnoreCase);
				int depth = 1;
				for (int line = buffer.NextLineStart(blockFrom); line < text.Length; line = buffer.NextLineStart(line))
				{
					string lineText = text.Substring(line, buffer.LineEnd(line) - line);
					if (closing.IsMatch(lineText) && --depth == 0)
					{
						Place(startOffset, buffer.NextLineStart(blockFrom), line, buffer.LineEnd(line));
						return true;
					}
					if (opening.IsMatch(lineText))
						depth++;
				}
				return false;
			}
			int open = text.IndexOfAny(new char[] { '{', ';' }, blockFrom);
			if (open == -1 || text[open] == ';' || !Regex.IsMatch(text.Substring(blockFrom + 1, open - blockFrom - 1), @"^\s*(:[^;{]*)?$"))
				return false;
			int close = open, level = 0;
			for (; close < text.Length; close++)
			{
				if (text[close] == '{')
					level++;
				else if (text[close] == '}' && --level == 0)
					break;
			}
			if (close >= text.Length)
				return false;
			int body = text.Substring(open + 1, buffer.LineEnd(open) - open - 1).Trim().Length == 0 ? buffer.NextLineStart(open) : open + 1;
			int bodyEndOffset = text.Substring(buffer.LineStart(close), close - buffer.LineStart(close)).Trim().Length == 0 ? buffer.LineStart(close) : close;
			Place(startOffset, Math.Min(body, bodyEndOffset), bodyEndOffset, close + 1);
			return true;
		}
	}

	/// <summary>
	/// A list of code elements (FileCodeModel.CodeElements, Members, Bases, Parameters).
	/// </summary>
	[StandsFor(typeof(CodeElements))]
	public class ElementsStandIn : IEnumerable
	{
		private readonly List<CodeElementStandIn> items = new List<CodeElementStandIn>();

		private readonly ClassStandIn owner;

		/// <summary>
		/// A class owning the list gets asked for functions written into its text since.
		/// </summary>
		public ElementsStandIn(object parent)
		{
			owner = parent as ClassStandIn;
		}

		public int Count
		{
			get { return items.Count; }
		}

		public List<CodeElementStandIn> Items
		{
			get { return items; }
		}

		/// <summary>
		/// By 1-based index or by name; a class also looks for a Sub or Function written into its
		/// text since. A missing element throws, as in the environment.
		/// </summary>
		public CodeElementStandIn Item(object index)
		{
			if (index is int)
				return items[(int)index - 1];
			foreach (CodeElementStandIn item in items)
				if (item.Name == (string)index)
					return item;
			CodeElementStandIn found = owner == null ? null : owner.FindWrittenFunction((string)index);
			if (found == null)
				throw new ArgumentException("No element " + index);
			return found;
		}

		public IEnumerator GetEnumerator()
		{
			return items.ToArray().GetEnumerator();
		}

		/// <summary>
		/// Adds a declared element at the end.
		/// </summary>
		internal T Declare<T>(T element) where T : CodeElementStandIn
		{
			items.Add(element);
			return element;
		}
	}

	[StandsFor(typeof(CodeNamespace), typeof(CodeElement))]
	public class NamespaceStandIn : CodeElementStandIn
	{
		public NamespaceStandIn(FileCodeModelStandIn model, object parent, string name) : base(model, parent, name)
		{
			Members = new ElementsStandIn(this);
			Locate("Namespace");
		}

		public override vsCMElement Kind
		{
			get { return vsCMElement.vsCMElementNamespace; }
		}

		public ElementsStandIn Members { get; private set; }

		public NamespaceStandIn DeclareNamespace(string name)
		{
			return Members.Declare(new NamespaceStandIn(Model, this, name));
		}

		public ClassStandIn DeclareClass(string name, params object[] bases)
		{
			return Members.Declare(new ClassStandIn(Model, this, name, bases));
		}
	}

	[StandsFor(typeof(CodeClass), typeof(CodeType), typeof(CodeElement))]
	public class ClassStandIn : CodeElementStandIn
	{
		private readonly string fullName;

		/// <summary>
		/// A class known only by its full name, as a base of others.
		/// </summary>
		public ClassStandIn(string fullName, params object[] bases) : base(null, null, fullName.Substring(fullName.LastIndexOf('.') + 1))
		{
			this.fullName = fullName;
			Members = new ElementsStandIn(this);
			Bases = BaseList(bases);
		}

		public ClassStandIn(FileCodeModelStandIn model, object parent, string name, params object[] bases) : base(model, parent, name)
		{
			Members = new ElementsStandIn(this);
			Bases = BaseList(bases);
			Locate("Class");
		}

		private ElementsStandIn BaseList(object[] bases)
		{
			ElementsStandIn list = new ElementsStandIn(null);
			foreach (object item in bases ?? new object[0])
				list.Items.Add(item as ClassStandIn ?? new ClassStandIn((string)item));
			return list;
		}

		public override vsCMElement Kind
		{
			get { return vsCMElement.vsCMElementClass; }
		}

		public override string FullName
		{
			get { return fullName ?? base.FullName; }
		}

		public ElementsStandIn Members { get; private set; }

		public ElementsStandIn Bases { get; private set; }

		public FunctionStandIn DeclareFunction(string name, string type, vsCMAccess access = vsCMAccess.vsCMAccessPublic, bool isShared = false)
		{
			return Members.Declare(new FunctionStandIn(this, name, type, access, isShared));
		}

		public VariableStandIn DeclareVariable(string name, string type, vsCMAccess access = vsCMAccess.vsCMAccessPrivate)
		{
			return Members.Declare(new VariableStandIn(this, name, type, access));
		}

		/// <summary>
		/// A Sub or Function written into the class's text after the model was built.
		/// </summary>
		internal FunctionStandIn FindWrittenFunction(string name)
		{
			if (bodyStart == null)
				return null;
			FunctionStandIn function = new FunctionStandIn(this, name, "void", vsCMAccess.vsCMAccessPrivate, false);
			return function.bodyStart == null ? null : Members.Declare(function);
		}

		/// <summary>
		/// Writes a field after the given member (at the top of the body for none); adds it to Members.
		/// </summary>
		public VariableStandIn AddVariable(string name, object type, object position, vsCMAccess access, object location)
		{
			string typeName = Convert.ToString(type);
			string line = IsVisualBasic
				? AccessText(access, true) + " " + name + " As " + typeName
				: AccessText(access, false) + " " + typeName + " " + name + ";";
			VariableStandIn variable = new VariableStandIn(this, name, typeName, access);
			int at = InsertMember(line + "\r\n", position, variable);
			variable.Place(at, at, at + line.Length, at + line.Length);
			return variable;
		}

		/// <summary>
		/// Writes an empty C# function (and a blank line) after the given member; adds it to Members.
		/// </summary>
		public FunctionStandIn AddFunction(string name, vsCMFunction kind, object type, object position, vsCMAccess access, object location)
		{
			string typeName = type is vsCMTypeRef ? type.ToString().Substring(11).ToLower() : Convert.ToString(type);
			string indent = Model.Buffer.IndentOf(start.Offset) + "\t";
			string text = AccessText(access, false) + " " + typeName + " " + name + "()\r\n" + indent + "{\r\n\r\n" + indent + "}";
			FunctionStandIn function = new FunctionStandIn(this, name, typeName, access, false);
			int at = InsertMember(text + "\r\n\r\n", position, function);
			int body = Model.Buffer.NextLineStart(Model.Buffer.NextLineStart(at));
			function.Place(at, body, Model.Buffer.NextLineStart(body), at + text.Length);
			return function;
		}

		/// <summary>
		/// Writes a member's text on its own lines after the given member (at the top of the body
		/// for none), adds the member to Members and returns where its text starts.
		/// </summary>
		private int InsertMember(string text, object position, CodeElementStandIn member)
		{
			TextBuffer buffer = Model.Buffer;
			CodeElementStandIn after = StandIn.Unwrap(position) as CodeElementStandIn;
			int at, index;
			if (after != null)
			{
				at = buffer.NextLineStart(after.end.Offset);
				index = Members.Items.IndexOf(after) + 1;
			}
			else
			{
				at = bodyStart.Offset;
				index = 0;
				while (Regex.IsMatch(buffer.Text.Substring(at, buffer.LineEnd(at) - at), @"^\s*(Inherits|Implements)\b", RegexOptions.IgnoreCase))
					at = buffer.NextLineStart(at);
			}
			string prefix = (at > buffer.LineStart(at) ? "\r\n" : "") + buffer.IndentOf(start.Offset) + "\t";
			buffer.Insert(at, prefix + text);
			Members.Items.Insert(index, member);
			return at + prefix.Length;
		}

		internal static string AccessText(vsCMAccess access, bool vb)
		{
			string text = access == vsCMAccess.vsCMAccessPublic ? "Public" : access == vsCMAccess.vsCMAccessProtected ? "Protected" : access == vsCMAccess.vsCMAccessProject ? (vb ? "Friend" : "Internal") : "Private";
			return vb ? text : text.ToLower();
		}
	}

	[StandsFor(typeof(CodeFunction), typeof(CodeElement))]
	public class FunctionStandIn : CodeElementStandIn
	{
		private int parametersFrom = -1, parametersTo = -1;

		/// <summary>
		/// Located as "name(...)" followed by a block in C#, "Sub name(" / "Function name(" in VB;
		/// an overload on the next such declaration after those its earlier namesakes took.
		/// </summary>
		public FunctionStandIn(ClassStandIn parent, string name, string type, vsCMAccess access, bool isShared) : base(parent.Model, parent, name)
		{
			Type = new TypeRefStandIn(type);
			Access = access;
			IsShared = isShared;
			Parameters = new ElementsStandIn(this);
			if (Model == null || parent.bodyStart == null)
				return;
			string text = Model.Buffer.Text.Substring(0, parent.bodyEnd.Offset);
			string pattern = IsVisualBasic ? @"\b(Sub|Function)[ \t]+" + Regex.Escape(name) + @"\s*\(" : @"\b" + Regex.Escape(name) + @"\s*\(";
			for (Match match = new Regex(pattern, RegexOptions.IgnoreCase).Match(text, parent.bodyStart.Offset); match.Success; match = match.NextMatch())
			{
				int close = MatchingParenthesis(text, match.Index + match.Length - 1);
				if (close == -1 || parent.Members.Items.Exists(item => item.Name == name && item is FunctionStandIn && ((FunctionStandIn)item).parametersFrom == match.Index + match.Length))
					continue;
				string keyword = IsVisualBasic ? match.Groups[1].Value : null;
				if (PlaceBlock(match, close, keyword))
				{
					parametersFrom = match.Index + match.Length;
					parametersTo = close;
					return;
				}
			}
		}

		private static int MatchingParenthesis(string text, int open)
		{
			int level = 0;
			for (int index = open; index < text.Length; index++)
			{
				if (text[index] == '(')
					level++;
				else if (text[index] == ')' && --level == 0)
					return index;
			}
			return -1;
		}

		public override vsCMElement Kind
		{
			get { return vsCMElement.vsCMElementFunction; }
		}

		public TypeRefStandIn Type { get; private set; }

		public vsCMAccess Access { get; set; }

		public bool IsShared { get; set; }

		public ElementsStandIn Parameters { get; private set; }

		/// <summary>
		/// Declares the next parameter; its points span the next comma-separated declaration
		/// between the parentheses.
		/// </summary>
		public FunctionStandIn DeclareParameter(string name, string type)
		{
			ParameterStandIn parameter = Parameters.Declare(new ParameterStandIn(this, name, type));
			if (parametersFrom == -1)
				return this;
			string text = Model.Buffer.Text;
			int from = Parameters.Count == 1 ? parametersFrom : ((ParameterStandIn)Parameters.Items[Parameters.Count - 2]).end.Offset + 1;
			int level = 0, to = from;
			for (; to < parametersTo && !(level == 0 && text[to] == ','); to++)
				level += "([<".IndexOf(text[to]) != -1 ? 1 : ")]>".IndexOf(text[to]) != -1 ? -1 : 0;
			int first = from;
			while (first < to && char.IsWhiteSpace(text[first]))
				first++;
			parameter.Place(first, first, to, to);
			return this;
		}
	}

	[StandsFor(typeof(CodeParameter), typeof(CodeElement))]
	public class ParameterStandIn : CodeElementStandIn
	{
		public ParameterStandIn(FunctionStandIn parent, string name, string type) : base(parent.Model, parent, name)
		{
			Type = new TypeRefStandIn(type);
		}

		public override vsCMElement Kind
		{
			get { return vsCMElement.vsCMElementParameter; }
		}

		public TypeRefStandIn Type { get; private set; }
	}

	[StandsFor(typeof(CodeVariable), typeof(CodeElement))]
	public class VariableStandIn : CodeElementStandIn
	{
		private string comment;

		/// <summary>
		/// Located as a field declaration "Type name;" / "Type name =" in C#, "name As" in VB.
		/// </summary>
		public VariableStandIn(ClassStandIn parent, string name, string type, vsCMAccess access) : base(parent.Model, parent, name)
		{
			Type = new TypeRefStandIn(type);
			Access = access;
			if (Model == null || parent.bodyStart == null)
				return;
			string pattern = IsVisualBasic ? @"\b" + Regex.Escape(name) + @"\s+As\b" : @"(?<=[\w\]>][ \t]+)" + Regex.Escape(name) + @"\s*[;=]";
			Match match = new Regex(pattern, RegexOptions.IgnoreCase).Match(Model.Buffer.Text.Substring(0, parent.bodyEnd.Offset), parent.bodyStart.Offset);
			if (match.Success)
			{
				TextBuffer buffer = Model.Buffer;
				int first = buffer.LineStart(match.Index) + buffer.IndentOf(match.Index).Length;
				Place(first, first, buffer.LineEnd(match.Index), buffer.LineEnd(match.Index));
			}
		}

		public override vsCMElement Kind
		{
			get { return vsCMElement.vsCMElementVariable; }
		}

		public TypeRefStandIn Type { get; private set; }

		public vsCMAccess Access { get; set; }

		/// <summary>
		/// Setting a comment writes it as comment lines above the declaration.
		/// </summary>
		public string Comment
		{
			get { return comment; }
			set
			{
				comment = value;
				if (start == null || string.IsNullOrEmpty(value))
					return;
				TextBuffer buffer = Model.Buffer;
				string indent = buffer.IndentOf(start.Offset);
				string marker = IsVisualBasic ? "' " : "// ";
				string lines = "";
				foreach (string line in value.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None))
					lines += indent + marker + line + "\r\n";
				buffer.Insert(buffer.LineStart(start.Offset), lines);
			}
		}
	}

	/// <summary>
	/// A type as written (AsString) with its CLR name (AsFullName) and kind.
	/// </summary>
	[StandsFor(typeof(CodeTypeRef))]
	public class TypeRefStandIn
	{
		private static readonly Dictionary<string, string> keywords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ "string", "System.String" }, { "int", "System.Int32" }, { "integer", "System.Int32" }, { "long", "System.Int64" },
			{ "short", "System.Int16" }, { "decimal", "System.Decimal" }, { "double", "System.Double" }, { "float", "System.Single" },
			{ "single", "System.Single" }, { "bool", "System.Boolean" }, { "boolean", "System.Boolean" }, { "byte", "System.Byte" },
			{ "char", "System.Char" }, { "object", "System.Object" }, { "void", "System.Void" }, { "date", "System.DateTime" }
		};

		public TypeRefStandIn(string written)
		{
			AsString = written;
			string element = written;
			bool array = written.EndsWith("[]") || written.EndsWith("()");
			if (array)
				element = written.Substring(0, written.Length - 2);
			string fullName;
			if (!keywords.TryGetValue(element, out fullName))
			{
				System.Type type = System.Type.GetType(element) ?? System.Type.GetType("System." + element);
				fullName = type == null ? element : type.FullName;
			}
			AsFullName = array ? fullName + "[]" : fullName;
		}

		public string AsString { get; private set; }

		public string AsFullName { get; private set; }

		public vsCMTypeRef TypeKind
		{
			get
			{
				vsCMTypeRef kind;
				if (AsFullName.EndsWith("[]"))
					return vsCMTypeRef.vsCMTypeRefArray;
				return kinds.TryGetValue(AsFullName, out kind) ? kind : vsCMTypeRef.vsCMTypeRefCodeType;
			}
		}

		private static readonly Dictionary<string, vsCMTypeRef> kinds = new Dictionary<string, vsCMTypeRef>
		{
			{ "System.String", vsCMTypeRef.vsCMTypeRefString }, { "System.Int32", vsCMTypeRef.vsCMTypeRefInt }, { "System.Int64", vsCMTypeRef.vsCMTypeRefLong },
			{ "System.Int16", vsCMTypeRef.vsCMTypeRefShort }, { "System.Decimal", vsCMTypeRef.vsCMTypeRefDecimal }, { "System.Double", vsCMTypeRef.vsCMTypeRefDouble },
			{ "System.Single", vsCMTypeRef.vsCMTypeRefFloat }, { "System.Boolean", vsCMTypeRef.vsCMTypeRefBool }, { "System.Byte", vsCMTypeRef.vsCMTypeRefByte },
			{ "System.Char", vsCMTypeRef.vsCMTypeRefChar }, { "System.Object", vsCMTypeRef.vsCMTypeRefObject }, { "System.Void", vsCMTypeRef.vsCMTypeRefVoid }
		};
	}
}
