internal sealed partial class FieldResultReader2 : IFieldContext, System.IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly FieldResultReader2.IFieldSource source;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.Stack<ZenbeMex.Fields.FieldStart> fieldStarts = new System.Collections.Generic.Stack<ZenbeMex.Fields.FieldStart>();

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private WalkToken kind;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool locked;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool startExcluded;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private NodeEnumerator enumerator;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int nestedFieldDepth;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int resultLevel;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ZenbeMex.Node savedStart;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ZenbeMex.Node savedEnd;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private InlineSet excludedInlines;

	/// <summary>
	/// ExtractResultText uses this constructor. The reader is not advanced here, so the first
	/// IsNested call moves to the first node.
	/// </summary>
	private FieldResultReader2(ZenbeMex.Fields.Field field) : this(field, false)
	{
	}

	internal FieldResultReader2(ZenbeMex.Fields.Field field, bool moveFirst)
	{
		source = new FieldResultReader2.FieldSource(field);
		this.Initialize(field.Start, field.GetNodeRange(), moveFirst, field.HasResultInfo() ? field.GetResultInfo().GetInlines() : null);
	}

	internal FieldResultReader2(Selection selection, bool moveFirst)
	{
		source = new FieldResultReader2.FieldRangeSource(selection);
		this.Initialize(selection.GetField().Start, selection.GetNodeRange(), moveFirst, (!selection.GetField().HasResultInfo()) ? null : selection.GetField().GetResultInfo().GetInlines());
		// Starting inside the result makes IsAtTopLevel false, which turns off the
		// separator-to-end report in IsNested.
		if (selection.IsInResult())
		{
			resultLevel++;
		}
	}

	internal FieldResultReader2(ZenbeMex.Fields.FieldStart start, ZenbeMex.Fields.FieldChar end, bool moveFirst)
	{
		// With no source, ApplySource does nothing and IsSourceAttached is false, so a table
		// reached on the walk always has its contents skipped.
		source = null;
		this.Initialize(start, new NodeRange(start, false, end, false), moveFirst, null);
	}

	public void Dispose()
	{
		if (enumerator != null)
		{
			enumerator.Dispose();
		}
	}

	private void Initialize(ZenbeMex.Fields.FieldStart start, NodeRange range, bool moveFirst, InlineSet excluded)
	{
		// The set must be assigned before IsExcluded(start) below, because that lookup reads it.
		excludedInlines = ((excluded != null) ? excluded : new InlineSet());
		startExcluded = this.IsExcluded(start);
		enumerator = new NodeEnumerator(range);
		// With moveFirst set, the reader is already on its first accepted node, or locked, when
		// construction returns.
		if (moveFirst)
		{
			this.IsNested();
		}
	}

	/// <summary>
	/// Appends one character for each Character token. Every other listed token kind adds nothing,
	/// and any other kind throws ArgumentOutOfRangeException.
	/// </summary>
	internal static string ExtractResultText(ZenbeMex.Fields.Field field)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		FieldResultReader2 reader = new FieldResultReader2(field);
		try
		{
			while (reader.IsNested())
			{
				switch (reader.Kind())
				{
				case WalkToken.Character:
				{
					// A Character token whose cursor is at its end adds nothing, so Separator is
					// read only in the other case.
					if (reader.HasResult())
					{
						continue;
					}
					stringBuilder.Append(reader.Separator());
					continue;
				}
				case WalkToken.Other:
				case WalkToken.Paragraph:
				case WalkToken.Section:
				case WalkToken.FieldStart:
				case WalkToken.FieldSeparator:
				case WalkToken.FieldEnd:
					continue;
				}
				throw new System.ArgumentOutOfRangeException();
			}
		}
		finally
		{
			if (reader != null)
			{
				((System.IDisposable)reader).Dispose();
			}
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Moves to the next accepted node and returns true. When the range is exhausted, it sets
	/// locked and returns false.
	/// </summary>
	public bool IsNested()
	{
		// At top level, a FieldEnd node first reported as FieldSeparator is reported again as
		// FieldEnd without moving, so the caller sees both tokens on one node.
		if (this.IsAtTopLevel() && this.Kind() == WalkToken.FieldSeparator && this.Node().NodeType == ZenbeMex.NodeType.FieldEnd)
		{
			this.SetKind(WalkToken.FieldEnd);
			return true;
		}
		// If the current node is a table and no source is attached, Accept rejects all of its
		// descendants, so the walk passes through the table's contents without stopping.
		ZenbeMex.Node table = (this.Node() != null && this.Node().NodeType == ZenbeMex.NodeType.Table && !this.IsSourceAttached()) ? this.Node() : null;
		while (this.MoveToCandidate())
		{
			if (this.Accept(table))
			{
				return true;
			}
		}
		this.SetLocked(true);
		return false;
	}

	private bool MoveToCandidate()
	{
		// The second argument tells MoveNext whether the node being left is a marker node, as
		// IsMarkerNode decides.
		while (this.enumerator.MoveNext(true, this.IsMarkerNode()))
		{
			if (this.startExcluded)
			{
				return true;
			}
			// Field characters and non-inline nodes are always candidates. Only inlines in the
			// excluded set are skipped.
			if (this.Node() is ZenbeMex.Fields.FieldChar)
			{
				return true;
			}
			ZenbeMex.Inline inline = this.Node() as ZenbeMex.Inline;
			if (inline == null)
			{
				return true;
			}
			if (!this.IsExcluded(inline))
			{
				return true;
			}
		}
		return false;
	}

	private bool Accept(ZenbeMex.Node table)
	{
		bool insideTable = table != null && this.Node().IsInside(table);
		// ProcessFieldChar still runs for field characters inside a skipped table. Its effect is
		// kept even though the token is dropped.
		if (this.Node() is ZenbeMex.Fields.FieldChar)
		{
			return this.ProcessFieldChar() && !insideTable;
		}
		// ClassifyNode is evaluated last, so the kind changes only for nodes outside the table and
		// outside nested fields.
		return !insideTable && !this.IsInNestedField() && this.ClassifyNode();
	}

	/// <summary>
	/// Returns false when there is no start and true when the start is excluded. Otherwise it
	/// decides by the end, which is found from the separator through FieldBoundary when end is
	/// null.
	/// </summary>
	private bool IsFieldExcluded(ZenbeMex.Fields.FieldStart start, ZenbeMex.Fields.FieldSeparator separator, ZenbeMex.Fields.FieldEnd end)
	{
		if (start == null)
		{
			return false;
		}
		if (this.IsExcluded(start))
		{
			return true;
		}
		if (end == null)
		{
			FieldBoundary boundary = default(FieldBoundary);
			boundary.Init(separator, true);
			end = boundary.GetEnd();
		}
		return this.IsExcluded(end);
	}

	private static bool IsEntryFieldChar(ZenbeMex.Node node)
	{
		// The cast throws InvalidCastException unless node is a FieldChar.
		return FieldRules.IsEntryField(((ZenbeMex.Fields.FieldChar)node).FieldType);
	}

	private void ApplySource()
	{
		if (this.source != null)
		{
			this.source.ApplyTo(this);
		}
	}

	private bool ClassifyNode()
	{
		switch (this.Node().NodeType)
		{
		case ZenbeMex.NodeType.Run:
			// Empty runs are rejected because they have no character to report.
			if (((ZenbeMex.Run)this.Node()).Text.Length == 0)
			{
				return false;
			}
			this.SetKind(WalkToken.Character);
			break;
		case ZenbeMex.NodeType.Paragraph:
			this.SetKind(WalkToken.Paragraph);
			break;
		case ZenbeMex.NodeType.Section:
			this.SetKind(WalkToken.Section);
			break;
		// Bookmark, move-range, smart tag, structured document tag, comment range and form field
		// nodes are passed over without a token.
		case ZenbeMex.NodeType.BookmarkStart:
		case ZenbeMex.NodeType.BookmarkEnd:
		case ZenbeMex.NodeType.MoveFromRangeStart:
		case ZenbeMex.NodeType.MoveFromRangeEnd:
		case ZenbeMex.NodeType.MoveToRangeStart:
		case ZenbeMex.NodeType.MoveToRangeEnd:
		case ZenbeMex.NodeType.SmartTag:
		case ZenbeMex.NodeType.StructuredDocumentTag:
		case ZenbeMex.NodeType.CommentRangeStart:
		case ZenbeMex.NodeType.CommentRangeEnd:
		case ZenbeMex.NodeType.FormField:
			return false;
		default:
			this.SetKind(WalkToken.Other);
			break;
		}
		return true;
	}

	private bool IsMarkerNode()
	{
		// Before the first move there is no current node, so the answer is false.
		if (this.Node() != null)
		{
			switch (this.Node().NodeType)
			{
			case ZenbeMex.NodeType.BookmarkStart:
			case ZenbeMex.NodeType.BookmarkEnd:
			case ZenbeMex.NodeType.FieldStart:
			case ZenbeMex.NodeType.FieldSeparator:
			case ZenbeMex.NodeType.FieldEnd:
			case ZenbeMex.NodeType.SmartTag:
			case ZenbeMex.NodeType.StructuredDocumentTag:
			case ZenbeMex.NodeType.CommentRangeStart:
			case ZenbeMex.NodeType.CommentRangeEnd:
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Maps the current token to a cursor: after a separator, and before a field start or end. For
	/// any other node it uses the enumerator position or a composite's start or end.
	/// </summary>
	public NodeCursor Scope()
	{
		switch (this.Kind())
		{
		case WalkToken.FieldSeparator:
			return NodeCursor.After(this.Node());
		case WalkToken.FieldStart:
		case WalkToken.FieldEnd:
			return NodeCursor.Before(this.Node());
		}
		// Non-composite nodes and shapes use the enumerator's position, returned as a clone rather
		// than the enumerator's own instance.
		if (!this.Node().IsComposite || this.Node().NodeType == ZenbeMex.NodeType.Shape)
		{
			return this.GetCursor().Clone();
		}
		// A composite seen at the enumerator's start position maps to its start cursor; otherwise
		// it maps to its end cursor.
		if (this.GetCursor().IsAtStart())
		{
			return this.Node().GetStartCursor();
		}
		return this.Node().GetEndCursor();
	}

	private NodeCursor GetCursor()
	{
		return this.enumerator.GetCursor();
	}

	public ZenbeMex.Node Node()
	{
		return this.enumerator.GetCurrent();
	}

	private bool IsInNestedField()
	{
		return this.nestedFieldDepth > 0;
	}

	private bool IsAtFirstLevel()
	{
		return this.resultLevel == 1;
	}

	private bool IsAtTopLevel()
	{
		return this.resultLevel == 0;
	}

	public WalkToken Kind()
	{
		return this.kind;
	}

	private void SetKind(WalkToken value)
	{
		this.kind = value;
	}

	public bool HasResult()
	{
		return this.GetCursor().IsAtEnd();
	}

	/// <summary>
	/// Valid only when the current node is a Run and the cursor position is within its text.
	/// </summary>
	public char Separator()
	{
		return ((ZenbeMex.Run)this.Node()).Text[this.GetCursor().GetPosition()];
	}

	public bool IsLocked()
	{
		return this.locked;
	}

	private void SetLocked(bool value)
	{
		this.locked = value;
	}

	/// <summary>
	/// Returns 1024 when the current node is not an Inline. EndIndex and Depth do the same with the
	/// far-east and bidi locale ids.
	/// </summary>
	public int StartIndex()
	{
		ZenbeMex.Inline inline = this.Node() as ZenbeMex.Inline;
		if (inline != null)
		{
			return inline.Font.LocaleId;
		}
		return 1024;
	}

	public int EndIndex()
	{
		ZenbeMex.Inline inline = this.Node() as ZenbeMex.Inline;
		if (inline != null)
		{
			return inline.Font.LocaleIdFarEast;
		}
		return 1024;
	}

	public int Depth()
	{
		ZenbeMex.Inline inline = this.Node() as ZenbeMex.Inline;
		if (inline != null)
		{
			return inline.Font.LocaleIdBi;
		}
		return 1024;
	}

	public bool IsDirty()
	{
		ZenbeMex.Inline inline = this.Node() as ZenbeMex.Inline;
		// False for any node that is not an Inline.
		return inline != null && inline.Font.Bidi;
	}

	public string Code()
	{
		ZenbeMex.Inline inline = this.Node() as ZenbeMex.Inline;
		// Returns null for non-inline nodes and the font name otherwise.
		if (inline == null)
		{
			return null;
		}
		return inline.Font.Name;
	}

	private bool IsSourceAttached()
	{
		// False when there is no source.
		return this.source != null && this.source.IsAttached();
	}

	private bool IsExcluded(ZenbeMex.Inline inline)
	{
		return this.excludedInlines.Contains(inline);
	}

	private sealed partial class FieldSource : FieldResultReader2.IFieldSource
	{
		private readonly ZenbeMex.Fields.Field field;

		internal FieldSource(ZenbeMex.Fields.Field field)
		{
			this.field = field;
		}
	}

	private sealed partial class FieldRangeSource : FieldResultReader2.IFieldSource
	{
		private readonly Selection selection;

		internal FieldRangeSource(Selection selection)
		{
			this.selection = selection;
		}
	}

	/// <summary>
	/// Implemented by FieldSource and FieldRangeSource. ApplySource passes the reader to ApplyTo.
	/// </summary>
	private interface IFieldSource
	{
		void ApplyTo(FieldResultReader2 reader);

		bool IsAttached();
	}
}
