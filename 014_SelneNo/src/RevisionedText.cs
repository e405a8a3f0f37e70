using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Text over a list of nodes that keeps, per group id, a list of spans to apply when rendering:
/// insertions placed before a node, and ranges that replace nodes. Spans are only recorded here;
/// they take effect in RenderWithMarkers.
/// </summary>
internal sealed class RevisionedText : LinkedNodeCursor
{
	/// <summary>
	/// Maps a group id to an ArrayList of spans. A span's SourceIndex is its index in that list.
	/// </summary>
	protected IDictionary groups;

	/// <summary>
	/// Maps a group id to a boxed int position.
	/// </summary>
	protected IDictionary positions;

	public RevisionedText()
	{
		InitializeCollections();
	}

	public RevisionedText(ICharSource instrumentation) : base(instrumentation)
	{
		InitializeCollections();
	}

	public RevisionedText(ICharSource instrumentation, int capacity) : base(instrumentation, capacity)
	{
		InitializeCollections();
	}

	protected internal void InitializeCollections()
	{
		groups = new Hashtable();
		// The default group exists from the start, and every overload without an id uses this key.
		groups[StringTable.GetString(1522928713)] = new ArrayList(100);
		positions = new Hashtable();
	}

	/// <param name="keepLength">
	/// length of content that will be saved
	/// </param>
	public void TruncateRange(int keepLength)
	{
		TruncateRange(StringTable.GetString(1522928713), keepLength);
	}

	/// <param name="id">
	/// group id
	/// </param>
	/// <param name="keepLength">
	/// length of content that will be saved
	/// </param>
	public void TruncateRange(string id, int keepLength)
	{
		// A missing group is left alone. keepLength must lie between 0 and the group size, or
		// GetRange throws. Keeping a prefix keeps SourceIndex valid for the spans that remain.
		IList idList = (IList)groups[id];
		if (idList != null)
		{
			groups[id] = ((ArrayList)idList).GetRange(0, keepLength);
		}
	}

	/// <summary>
	/// Clear the content of this builder. This method use default instrumentation group.
	/// </summary>
	public void ClearRange()
	{
		ClearRange(StringTable.GetString(1522928713));
	}

	/// <summary>
	/// Clear the content of this builder. This method use specified instrumentation group.
	/// </summary>
	/// <param name="id">
	/// group id
	/// </param>
	public void ClearRange(string id)
	{
		// The group stays registered and is only emptied.
		TruncateRange(id, 0);
	}

	/// <summary>
	/// Inserts a value after specified position. This method use default instrumentation group.
	/// </summary>
	/// <param name="hint">
	/// region holding the position after which the value will be inserted.
	/// </param>
	/// <param name="position">
	/// value that will be inserted.
	/// </param>
	public void InsertAfter(IRegion hint, object position)
	{
		InsertAfter(StringTable.GetString(1522928713), hint, position);
	}

	/// <summary>
	/// Inserts a value after specified position. This method use default instrumentation group.
	/// </summary>
	/// <param name="hint">
	/// position index of text after where the value will be inserted.
	/// </param>
	/// <param name="position">
	/// value that will be inserted.
	/// </param>
	public void InsertAfter(int hint, object position)
	{
		InsertAfter(StringTable.GetString(1522928713), hint, position);
	}

	/// <summary>
	/// Inserts a value after specified position. This method use specified instrumentation group.
	/// </summary>
	/// <param name="id">
	/// instrumentation group id
	/// </param>
	/// <param name="hint">
	/// region holding the position after which the value will be inserted.
	/// </param>
	/// <param name="position">
	/// value that will be inserted.
	/// </param>
	public void InsertAfter(string id, IRegion hint, object position)
	{
		// The region's GetHeight() is used as the node index.
		InsertAfter(id, hint.GetHeight(), position);
	}

	/// <summary>
	/// Inserts a value after specified position. This method use specified instrumentation group.
	/// </summary>
	/// <param name="id">
	/// instrumentation group id
	/// </param>
	/// <param name="hint">
	/// position index of text after where the value will be inserted.
	/// </param>
	/// <param name="position">
	/// value that will be inserted.
	/// </param>
	public void InsertAfter(string id, int hint, object position)
	{
		// Stored as an insertion before the next node, so "after node 4" means "before node 5".
		// Past the last node, the value is emitted at the end of the text.
		AddInsertion(id, hint + 1, position);
	}

	/// <summary>
	/// inserts a value before specified position. This method use default instrumentation group.
	/// </summary>
	/// <param name="hint">
	/// region holding the position before which the value will be inserted.
	/// </param>
	/// <param name="position">
	/// value that will be inserted.
	/// </param>
	public void AddInsertion(IRegion hint, object position)
	{
		AddInsertion(StringTable.GetString(1522928713), hint, position);
	}

	/// <summary>
	/// inserts a value before specified position. This method use default instrumentation group.
	/// </summary>
	/// <param name="hint">
	/// position index of text before where the value will be inserted.
	/// </param>
	/// <param name="position">
	/// value that will be inserted.
	/// </param>
	public void AddInsertion(int hint, object position)
	{
		AddInsertion(StringTable.GetString(1522928713), hint, position);
	}

	/// <summary>
	/// inserts a value before specified position. This method use specified instrumentation group.
	/// </summary>
	/// <param name="id">
	/// instrumentation group id
	/// </param>
	/// <param name="hint">
	/// region holding the position before which the value will be inserted.
	/// </param>
	/// <param name="position">
	/// value that will be inserted.
	/// </param>
	public void AddInsertion(string id, IRegion hint, object position)
	{
		AddInsertion(id, hint.GetHeight(), position);
	}

	/// <summary>
	/// inserts a value before specified position. This method use specified instrumentation group.
	/// </summary>
	/// <param name="id">
	/// instrumentation group id
	/// </param>
	/// <param name="hint">
	/// position index of text before where the value will be inserted.
	/// </param>
	/// <param name="position">
	/// value that will be inserted.
	/// </param>
	public void AddInsertion(string id, int hint, object position)
	{
		// Insertions are not range-checked here. An index past the last node is handled by the
		// tail of RenderWithMarkers.
		RevisionedText.Span span = new RevisionedText.InsertionSpan(hint, position, this);
		IList group = GetOrCreateList(id);
		// BuildMarkerMap nulls spans through SourceIndex, so it must equal the span's list index
		// at the time the span is added.
		span.SourceIndex = group.Count;
		group.Add(span);
	}

	/// <summary>
	/// markup the text at specified position with specified hint. This method use default instrumentation group.
	/// </summary>
	/// <param name="hint">
	/// position of markup text
	/// </param>
	/// <param name="position">
	/// hint markup
	/// </param>
	public void AddRange(int hint, object position)
	{
		// A single-node range: start and end are both hint, and the second argument is the marker.
		AddRange(StringTable.GetString(1522928713), hint, hint, position);
	}

	/// <summary>
	/// markup specified text start with startPosition and end with endPosition. This method use default
	/// instrumentation group.
	/// </summary>
	/// <param name="hint">
	/// hint markup
	/// </param>
	/// <param name="startPosition">
	/// start position of markup text
	/// </param>
	/// <param name="endPosition">
	/// end position of markup text
	/// </param>
	public void AddRange(int startPosition, int endPosition, object hint)
	{
		AddRange(StringTable.GetString(1522928713), startPosition, endPosition, hint);
	}

	/// <summary>
	/// markup text. This insertion may be recognized when text generate.
	/// </summary>
	/// <param name="hint">
	/// region of markup text.
	/// </param>
	/// <param name="position">
	/// hint markup.
	/// </param>
	public void AddRange(IRegion hint, object position)
	{
		AddRange(StringTable.GetString(1522928713), hint, hint, position);
	}

	/// <summary>
	/// markup text specified with hints. This insertion may be recognized when text generate.
	/// </summary>
	/// <param name="startHint">
	/// start of markup text
	/// </param>
	/// <param name="endHint">
	/// end of markup text
	/// </param>
	public void AddRange(IRegion startHint, IRegion endHint, object hint)
	{
		AddRange(StringTable.GetString(1522928713), startHint, endHint, hint);
	}

	/// <summary>
	/// markup specified text in specified group. This insertion may be recognized when text generate.
	/// </summary>
	/// <param name="id">
	/// id of group
	/// </param>
	/// <param name="startPosition">
	/// start position of markup text
	/// </param>
	/// <param name="endPosition">
	/// end position of markup text
	/// </param>
	/// <param name="hint">
	/// hint markup.
	/// </param>
	public void AddRange(string id, int startPosition, int endPosition, object hint)
	{
		// Requires 0 <= start <= end < node count. For example, with 5 nodes, 4..4 is accepted and
		// 4..5 throws.
		if (startPosition > endPosition || startPosition < 0 || endPosition < 0 || endPosition >= nodes.Count)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522928703) + startPosition + StringTable.GetString(1522930262) + endPosition + StringTable.GetString(1522928668) + nodes.Count + StringTable.GetString(1522931795));
		}
		RevisionedText.Span span = new RevisionedText.RangeSpan(startPosition, endPosition, hint, this);
		IList group = GetOrCreateList(id);
		span.SourceIndex = group.Count;
		group.Add(span);
	}

	/// <summary>
	/// markup specified text in specified group. This insertion may be recognized when text generate.
	/// </summary>
	/// <param name="id">
	/// id of group
	/// </param>
	/// <param name="startHint">
	/// start of markup text
	/// </param>
	/// <param name="endHint">
	/// end of markup text
	/// </param>
	/// <param name="hint">
	/// hint.
	/// </param>
	public void AddRange(string id, IRegion startHint, IRegion endHint, object hint)
	{
		AddRange(id, startHint.GetHeight(), endHint.GetHeight(), hint);
	}

	/// <summary>
	/// markup position in text with null hint. This method use default instrumentation group.
	/// </summary>
	/// <param name="position">
	/// holding position to markup
	/// </param>
	public void AddEmptyRange(int position)
	{
		AddEmptyRange(StringTable.GetString(1522928713), position, position);
	}

	/// <summary>
	/// markup position in text with null hint. This method use default instrumentation group.
	/// </summary>
	/// <param name="startPosition">
	/// holding start position of markup text
	/// </param>
	/// <param name="endPosition">
	/// holding end position of markup text
	/// </param>
	public void AddEmptyRange(int startPosition, int endPosition)
	{
		AddEmptyRange(StringTable.GetString(1522928713), startPosition, endPosition);
	}

	/// <summary>
	/// markup position in text with null hint. This method use default instrumentation group.
	/// </summary>
	/// <param name="position">
	/// holding position to markup
	/// </param>
	public void AddEmptyRange(IRegion position)
	{
		AddEmptyRange(StringTable.GetString(1522928713), position, position);
	}

	/// <summary>
	/// markup position in text with null hint. This method use default instrumentation group.
	/// </summary>
	/// <param name="startHint">
	/// holding start hint of markup text
	/// </param>
	/// <param name="endHint">
	/// holding end hint of markup text
	/// </param>
	public void AddEmptyRange(IRegion startHint, IRegion endHint)
	{
		AddEmptyRange(StringTable.GetString(1522928713), startHint, endHint);
	}

	/// <summary>
	/// markup the position in text with null hint
	/// </summary>
	/// <param name="id">
	/// group of markup
	/// </param>
	/// <param name="startPosition">
	/// start position of markup
	/// </param>
	/// <param name="endPosition">
	/// end position of markup
	/// </param>
	public void AddEmptyRange(string id, int startPosition, int endPosition)
	{
		// A null marker makes the range render as nothing, so the covered nodes drop out of the
		// output.
		AddRange(id, startPosition, endPosition, null);
	}

	/// <summary>
	/// markup the position in text with null hint
	/// </summary>
	/// <param name="id">
	/// group of markup
	/// </param>
	/// <param name="startHint">
	/// start of markup
	/// </param>
	/// <param name="endHint">
	/// end of markup
	/// </param>
	public void AddEmptyRange(string id, IRegion startHint, IRegion endHint)
	{
		AddRange(id, startHint, endHint, null);
	}

	/// <summary>
	/// Gets the integer value which pointer progress
	/// </summary>
	/// <returns>
	/// the current pointer
	/// </returns>
	public int GetPosition()
	{
		return GetPosition(StringTable.GetString(1522928713));
	}

	/// <summary>
	/// Gets the integer value which pointer is stopped at group
	/// </summary>
	/// <param name="id">
	/// instrumentation group id
	/// </param>
	/// <returns>
	/// the pointer where specified group stopped
	/// </returns>
	protected int GetPosition(string id)
	{
		object position = positions[id];
		if (position == null)
		{
			// -1 means no position was set for this group.
			return -1;
		}
		return (int)position;
	}

	protected void SetPosition(string id, int point)
	{
		positions[id] = point;
	}

	protected IList GetOrCreateList(string id)
	{
		IList group = (IList)groups[id];
		if (group == null)
		{
			group = CreateList(id);
		}
		return group;
	}

	private IList CreateList(string id)
	{
		IList group = new ArrayList(100);
		groups[id] = group;
		return group;
	}

	/// <summary>
	/// Get entire text.
	/// </summary>
	/// <returns>
	/// the plain text.
	/// </returns>
	public string GetPlainText()
	{
		return GetPlainText(0, GetOffset() - 1);
	}

	/// <summary>
	/// Get text that starting with startPosition and ending with endPosition. No instrumentation will be insert.
	/// </summary>
	/// <param name="startPosition">
	/// start position of text
	/// </param>
	/// <param name="endPosition">
	/// end position of text
	/// </param>
	/// <returns>
	/// the plain text
	/// </returns>
	public string GetPlainText(int startPosition, int endPosition)
	{
		StringBuilder builder = new StringBuilder();
		// A negative start yields an empty string because the loop condition fails at once. An end
		// past the last node is cut to the last node.
		for (int i = startPosition; i >= 0 && i <= endPosition && i < nodes.Count; i++)
		{
			builder.Append(GetColorSpaceByRef(i).GetName());
		}
		return builder.ToString();
	}

	public override string ToString()
	{
		return FormatRange(0, GetOffset() - 1);
	}

	/// <summary>
	/// Get a String from the list specified with id with inserted instrumentation.
	/// </summary>
	/// <param name="id">
	/// id of instrumentation group
	/// </param>
	/// <returns>
	/// Instrument String.
	/// </returns>
	public string RenderKey(string id)
	{
		return RenderWithMarkers(id, 0, GetOffset() - 1);
	}

	/// <param name="startPosition">
	/// start position of text
	/// </param>
	/// <param name="endPosition">
	/// end position of text
	/// </param>
	/// <returns>
	/// an instrumentation text
	/// </returns>
	public override string FormatRange(int startPosition, int endPosition)
	{
		return RenderWithMarkers(StringTable.GetString(1522928713), startPosition, endPosition);
	}

	/// <summary>
	/// Get a String from the list specified with id with inserted instrumentation.
	/// </summary>
	/// <param name="id">
	/// id of instrumentation group
	/// </param>
	/// <returns>
	/// Instrument String.
	/// </returns>
	public string RenderWithMarkers(string id, int startPosition, int endPosition)
	{
		IList instrumentationGroup = (IList)groups[id];
		// Bounds are clamped here, unlike GetPlainText, which returns nothing for a negative
		// start.
		if (endPosition > nodes.Count - 1)
		{
			endPosition = nodes.Count - 1;
		}
		if (startPosition < 0)
		{
			startPosition = 0;
		}
		// With no spans, the result equals the plain text.
		if (instrumentationGroup == null || instrumentationGroup.Count == 0)
		{
			return GetPlainText(startPosition, endPosition);
		}
		StringBuilder result = new StringBuilder();
		// Spans are looked up by start index. BuildMarkerMap may change the group list itself.
		IDictionary instrumentationBoard = BuildMarkerMap(instrumentationGroup);
		for (int i = startPosition; i <= endPosition && i < nodes.Count; )
		{
			// when a instrumentation begin in ith index, insert the instrumentation
			RevisionedText.Span span = (RevisionedText.Span)instrumentationBoard[i];
			// Each entry is removed when visited, so what remains after the loop are spans the
			// loop never reached.
			instrumentationBoard.Remove(i);
			IRegion node = (IRegion)nodes[i];
			if (span == null)
			{
				result.Append(node.GetName());
				i++;
			}
			else
			{
				// AppendTo returns the index to continue from: one past the node for an insertion,
				// or one past End for a range, so covered nodes are skipped.
				i = span.AppendTo(result);
			}
		}
		// to process insertions at the last of string
		if (endPosition == nodes.Count - 1)
		{
			foreach (RevisionedText.Span span in instrumentationBoard.Values)
			{
				// Insertions at the last index or beyond were never visited, and they are appended
				// only when the render reaches the last node. For example, with 5 nodes,
				// InsertAfter(4, v) adds v after all the text.
				if (span is RevisionedText.InsertionSpan && span.Start >= nodes.Count - 1)
				{
					result.Append(span.Value);
				}
			}
		}
		return result.ToString();
	}

	/// <summary>
	/// Resolves the group into at most one span per start index. It works on the list in place:
	/// absorbed spans are set to null and merged values are stored on the surviving spans, so the
	/// changes remain after rendering. Only spans added earlier than the current one are compared.
	/// </summary>
	protected IDictionary BuildMarkerMap(IList group)
	{
		// to instrument with null length instrumentation body.
		for (int i = 0; i < group.Count; i++)
		{
			// test whether an insertion or a range lies inside the range
			if (group[i] != null && group[i] is RevisionedText.RangeSpan)
			{
				RevisionedText.RangeSpan range = (RevisionedText.RangeSpan)group[i];
				// An earlier insertion anywhere within the range, its start included, is dropped.
				IList hintBox = FilterByTypeUpTo(group, typeof(RevisionedText.InsertionSpan), i);
				for (int j = 0; j < hintBox.Count; j++)
				{
					RevisionedText.InsertionSpan insertion = (RevisionedText.InsertionSpan)hintBox[j];
					if (insertion.Start >= range.Start && insertion.Start <= range.End)
					{
						group[insertion.SourceIndex] = null;
					}
				}
				IList tagBox = FilterByTypeUpTo(group, typeof(RevisionedText.RangeSpan), i);
				for (int j = 0; j < tagBox.Count; j++)
				{
					RevisionedText.RangeSpan other = (RevisionedText.RangeSpan)tagBox[j];
					// An earlier range lying fully inside this one is dropped, for example 3..4
					// added before 2..5.
					if (other.Start >= range.Start && other.End <= range.End)
					{
						group[other.SourceIndex] = null;
					}
					else
					{
						// Any other overlap with an earlier range throws, for example 4..7 added
						// before 2..5. Disjoint ranges pass.
						bool t1 = other.End < range.Start || other.Start > range.End;
						bool t2 = other.Start == range.Start && other.End == range.End;
						if (!t1 && !t2)
						{
							throw new ArgumentOutOfRangeException(StringTable.GetString(1522928643) + range + StringTable.GetString(1522928867) + other);
						}
					}
				}
			}
		}
		// to merge insertions and ranges at same position.
		for (int i = 0; i < group.Count; i++)
		{
			if (group[i] != null && group[i] is RevisionedText.InsertionSpan)
			{
				RevisionedText.InsertionSpan insertion = (RevisionedText.InsertionSpan)group[i];
				// Later insertions go first: adding "a" and then "b" at index 3 gives "ba".
				IList irtdBox = FilterByTypeUpTo(group, typeof(RevisionedText.InsertionSpan), i);
				for (int j = 0; j < irtdBox.Count; j++)
				{
					RevisionedText.InsertionSpan other = (RevisionedText.InsertionSpan)irtdBox[j];
					if (other.Start == insertion.Start)
					{
						insertion.Value = ConcatValues(insertion.Value, other.Value);
						group[other.SourceIndex] = null;
					}
				}
				IList rndBox = FilterByTypeUpTo(group, typeof(RevisionedText.RangeSpan), i);
				for (int j = 0; j < rndBox.Count; j++)
				{
					RevisionedText.RangeSpan range = (RevisionedText.RangeSpan)rndBox[j];
					// An insertion added after a range with the same start is folded into the
					// range's value, ahead of it. An insertion strictly inside that range throws.
					if (insertion.Start == range.Start)
					{
						range.Value = ConcatValues(insertion.Value, range.Value);
						group[i] = null;
					}
					else
					{
						if (insertion.Start >= range.Start && insertion.Start <= range.End)
						{
							throw new ArgumentOutOfRangeException(StringTable.GetString(1522928833) + insertion + StringTable.GetString(1522928816) + range);
						}
					}
				}
			}
		}
		// to build instrumentation data map
		IDictionary result = new Hashtable();
		for (int i = 0; i < group.Count; i++)
		{
			RevisionedText.Span span = (RevisionedText.Span)group[i];
			if (span != null)
			{
				// Two surviving spans with the same start throw.
				if (result[span.Start] != null)
				{
					throw new ArgumentException(StringTable.GetString(1522928798));
				}
				result[span.Start] = span;
			}
		}
		return result;
	}

	/// <summary>
	/// Null counts as empty. The result is always a string, so a merged Value becomes a string.
	/// </summary>
	protected static string ConcatValues(object a, object b)
	{
		string blank = string.Empty;
		string blank1 = string.Empty;
		if (a != null)
		{
			blank = a.ToString();
		}
		if (b != null)
		{
			blank1 = b.ToString();
		}
		return blank + blank1;
	}

	protected IList FilterByType(IList group, Type type)
	{
		return FilterByTypeUpTo(group, type, group.Count);
	}

	/// <summary>
	/// Scans indices below both length and the list size, and skips null entries. The type must
	/// match exactly, so a PlaceholderSpan is not returned when asking for RangeSpan.
	/// </summary>
	protected static IList FilterByTypeUpTo(IList group, Type type, int length)
	{
		IList result = new ArrayList();
		for (int i = 0; i < length && i < group.Count; i++)
		{
			RevisionedText.Span span = (RevisionedText.Span)group[i];
			if (span != null && span.GetType() == type)
			{
				result.Add(span);
			}
		}
		return result;
	}

	/// <summary>
	/// Get the entire text as formatted by each node.
	/// </summary>
	/// <returns>
	/// the formatted text.
	/// </returns>
	public string GetMarkedText()
	{
		return GetMarkedText(0, GetOffset() - 1);
	}

	/// <summary>
	/// Get text that starting with startPosition and ending with endPosition, as formatted by each node.
	/// </summary>
	/// <param name="startPosition">
	/// start position of text
	/// </param>
	/// <param name="endPosition">
	/// end position of text
	/// </param>
	/// <returns>
	/// the formatted text
	/// </returns>
	public string GetMarkedText(int startPosition, int endPosition)
	{
		StringBuilder result = new StringBuilder();
		for (int i = startPosition; i >= 0 && i <= endPosition && i < nodes.Count; i++)
		{
			// Appends each node's ToString(), whereas GetPlainText uses GetName().
			result.Append(GetColorSpaceByRef(i));
		}
		return result.ToString();
	}

	/// <summary>
	/// a comparator of instrumentation that compare a instrumentation with its positon
	/// </summary>
	private sealed class StartComparer : IComparer
	{
		/// <summary>
		/// Orders by Start only; spans with equal starts compare as equal.
		/// </summary>
		public int Compare(object a, object b)
		{
			RevisionedText.Span first = (RevisionedText.Span)a;
			RevisionedText.Span second = (RevisionedText.Span)b;
			if (first.Start < second.Start)
			{
				return -1;
			}
			if (first.Start > second.Start)
			{
				return 1;
			}
			return 0;
		}
	}

	protected internal class Span
	{
		protected internal int SourceIndex;
		protected internal int Start;
		protected internal object Value;
		protected internal RevisionedText Owner;

		protected internal Span(int position, object hint, RevisionedText callback)
		{
			Start = position;
			Value = hint;
			Owner = callback;
		}

		/// <summary>
		/// Returns the next index to render from. Subclasses override it.
		/// </summary>
		public virtual int AppendTo(StringBuilder sb)
		{
			return Start;
		}

		public override string ToString()
		{
			string typeName = GetType().FullName;
			int typeNameStartIndex = typeName.IndexOf('$');
			// Keeps the part after the first '$'. With none, IndexOf gives -1 and the whole name
			// is kept. Nested .NET type names use '+', so they are kept whole.
			typeName = typeName.Substring(typeNameStartIndex + 1, typeName.Length - (typeNameStartIndex + 1));
			return StringTable.GetString(1522931383) + typeName + StringTable.GetString(1522928705) + Start + StringTable.GetString(1522928727) + Value + StringTable.GetString(1522928734);
		}
	}

	protected internal sealed class InsertionSpan : RevisionedText.Span
	{
		public InsertionSpan(int position, object hint, RevisionedText outterInstance) : base(position, hint, outterInstance)
		{
		}

		public override int AppendTo(StringBuilder sb)
		{
			// Emits the inserted value, then the node at Start. Start must be a valid node index.
			sb.Append(Value);
			sb.Append(Owner.GetColorSpaceByRef(Start).GetName());
			return Start + 1;
		}
	}

	protected internal class RangeSpan : RevisionedText.Span
	{
		protected internal int End;

		public RangeSpan(int startPosition, int endPosition, object hint, RevisionedText outterInstance) : base(startPosition, hint,
			outterInstance)
		{
			End = endPosition;
		}

		/// <summary>
		/// Replaces nodes Start..End with Value: range 2..4 with "X" over "abcdef" gives "abXf". A
		/// null Value emits nothing.
		/// </summary>
		public override int AppendTo(StringBuilder sb)
		{
			if (Value != null)
			{
				sb.Append(Value);
			}
			return End + 1;
		}

		public override string ToString()
		{
			return StringTable.GetString(1522928741) + Start + StringTable.GetString(1522930262) + End + StringTable.GetString(1522928727) + Value + StringTable.GetString(1522928734);
		}
	}

	/// <summary>
	/// A range with a null value, so the nodes it covers render as nothing.
	/// </summary>
	protected internal sealed class PlaceholderSpan : RevisionedText.RangeSpan
	{
		public PlaceholderSpan(int startPosition, int endPosition, RevisionedText outterInstance) : base(startPosition, endPosition, null, outterInstance)
		{
		}

		public override string ToString()
		{
			return StringTable.GetString(1522929034) + Start + StringTable.GetString(1522930262) + End + StringTable.GetString(1522931391);
		}
	}
}
