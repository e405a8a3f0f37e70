/*
 * Walks a tree through an IObjectAccessor and flattens it into a preorder stream of values. The
 * children of each non-collection node are wrapped in a start marker and an end marker, and the
 * stream ends with a root marker. MoveNext pushes values into a growable ring buffer, and
 * GetValueAt looks ahead by filling that buffer. Reset consumes one value, and Current saves the
 * whole walk state, which SetLimit restores for backtracking.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class TreeCursor : IAttributeStore, ICounterState
{
	private ITreeNode currentItem;
	protected bool attributeFlag;
	protected internal object root;
	protected IGlyphMap formatter;
	private IObjectAccessor accessor;
	protected internal object current;
	protected internal object lastValue;
	protected internal int childIndex;
	protected int position;
	/// <summary>
	/// Values live from ringStart up to, but not including, ringEnd, so equal bounds mean the
	/// buffer is empty.
	/// </summary>
	protected internal int ringStart;
	protected internal int ringEnd;
	protected IList savedStates;
	protected int stateIndex;
	protected int savedStateIndex;
	protected object startMarker;
	protected object endMarker;
	protected object rootMarker;
	protected internal ObjectStack2 nodeStack = new ObjectStack2();
	protected internal ObjectStack2 pathIndices = new ObjectStack2();
	protected internal Object[] buffer = new Object[5];

	public TreeCursor(IObjectAccessor nodeAccessor, object rootNode)
	{
		root = rootNode;
		accessor = nodeAccessor;
		Reset4();
		// These markers are cached for PushSentinel and for the end of the walk.
		startMarker = nodeAccessor.SelectNode(2, StringDecoder.DecodeString(312693396));
		endMarker = nodeAccessor.SelectNode(3, StringDecoder.DecodeString(312693419));
		rootMarker = nodeAccessor.SelectNode(Defaults3.NoValue, ResourceLabels.SecondaryLabel);
	}

	public object GetAttributeCount()
	{
		return root;
	}

	/// <summary>
	/// Resets this iterator to its initial state.
	/// </summary>
	public void Reset4()
	{
		current = root;
		lastValue = null;
		childIndex = -1;
		position = -1;
		ringStart = ringEnd = 0;
	}

	/// <summary>
	/// Moves to next node, returning true if advance is possible.
	/// </summary>
	/// <returns>true if advancing to next element is possible</returns>
	public bool MoveNext()
	{
		// Once the walk is finished, each further call pushes another root marker and returns
		// false.
		if (current == null)
		{
			PushValue(rootMarker);
			currentItem = null;
			return false;
		}

		// For a root R with leaf children A and B, successive calls buffer R, then the start
		// marker and A, then B and the end marker, then the root marker.
		if (childIndex == -1)
		{
			currentItem = (ITreeNode)MoveToFirstChild();
			return true;
		}

		if (childIndex < accessor.GetChildCount(current))
		{
			currentItem = (ITreeNode)MoveToChild(childIndex);
			return true;
		}

		// Climbs out of finished subtrees. If the climb passed the root, the walk is over.
		PopCompleted();

		if (current != null)
		{
			currentItem = (ITreeNode)MoveToChild(childIndex);
			return true;
		}

		return false;
	}

	public object Current2()
	{
		return currentItem;
	}

	public object GetAttributeByIndex(int index)
	{
		throw new NotSupportedException(StringDecoder.DecodeString(312693336));
	}

	public object GetValueAt(int offset)
	{
		// Offset -1 gives the last consumed value and 0 gives a fixed default. Positive offsets
		// look ahead, with 1 being the next unconsumed value.
		if (offset == -1)
		{
			return lastValue;
		}

		if (offset < 0)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312693375), StringDecoder.DecodeString(312693310));
		}

		if (offset == 0)
		{
			return Defaults2.DefaultInstance;
		}

		AdvanceTo(offset);
		return buffer[(ringStart + offset - 1) % buffer.Length];
	}

	protected internal void AdvanceTo(int offset)
	{
		// Calls MoveNext once per missing value. One call can push several values, so the buffer
		// may end up holding more than asked.
		for (int count = GetBufferedCount(), i = 1; i <= offset - count; ++i)
		{
			MoveNext();
		}
	}

	protected internal void PushValue(object value)
	{
		buffer[ringEnd] = value;
		ringEnd = (ringEnd + 1) % buffer.Length;
		// Equal bounds after a push mean the buffer is full, so it doubles and unrolls. With 5
		// slots and ringStart 2, slots 2 to 4 and then 0 to 1 move to the front of a 10-slot
		// array, and ringEnd becomes 5.
		if (ringEnd == ringStart)
		{
			var grown = new object[buffer.Length << 1];
			var tailLength = buffer.Length - ringStart;
			Array.Copy(buffer, ringStart, grown, 0, tailLength);
			Array.Copy(buffer, 0, grown, tailLength, ringEnd);
			buffer = grown;
			ringStart = 0;
			ringEnd += tailLength;
		}
	}

	/// <summary>
	/// Advance iterator to next element
	/// </summary>
	public void Reset()
	{
		AdvanceTo(1);
		// Consumes one value: it is buffered first if needed, then counted in position and kept as
		// lastValue.
		position++;
		lastValue = buffer[ringStart];
		ringStart = (ringStart + 1) % buffer.Length;
	}

	public int Adjust(int offset)
	{
		object node = (ITreeNode)GetValueAt(offset);
		if (node == null)
		{
			return 0;
		}

		return accessor.GetPosition(node);
	}

	public int Current()
	{
		if (savedStates == null)
		{
			savedStates = new ArrayList();
			// Slot 0 holds null, so returned markers start at 1.
			savedStates.Add(null);
		}

		stateIndex++;
		CursorState state = null;
		if (stateIndex >= savedStates.Count)
		{
			state = new CursorState();
			savedStates.Add(state);
		}
		else
		{
			state = (CursorState)savedStates[stateIndex];
		}

		state.savedPosition = position;
		state.savedChildIndex = childIndex;
		state.savedCurrent = current;
		state.savedLastValue = lastValue;
		state.savedPathCount = nodeStack.Count;
		state.savedPathIndexCount = pathIndices.Count;
		int count = GetBufferedCount();
		int index = 0;
		state.savedBuffer = new object[count];
		// Reads only offsets that are already buffered, so GetValueAt does not advance the walk
		// here.
		int i = 1;
		while (i <= count)
		{
			state.savedBuffer[index] = GetValueAt(i);
			i++;
			index++;
		}

		savedStateIndex = stateIndex;
		return stateIndex;
	}

	public void ReleaseState(int marker)
	{
		stateIndex = marker;
		stateIndex--;
	}

	public void SetLimit(int marker)
	{
		if (savedStates == null)
		{
			return;
		}

		CursorState state = (CursorState)savedStates[marker];
		position = state.savedPosition;
		childIndex = state.savedChildIndex;
		current = state.savedCurrent;
		lastValue = state.savedLastValue;
		while (nodeStack.Count > state.savedPathCount) nodeStack.Pop();
		while (pathIndices.Count > state.savedPathIndexCount) pathIndices.Pop();
		// Saved values are copied back starting at slot 0. The buffer never shrinks, so they
		// always fit.
		ringStart = ringEnd = 0;
		while (ringEnd < state.savedBuffer.Length)
		{
			buffer[ringEnd] = state.savedBuffer[ringEnd];
			ringEnd++;
		}

		// Releasing the marker lets the next Current call reuse its slot and overwrite that state.
		ReleaseState(marker);
	}

	public void ClearLimit()
	{
		SetLimit(savedStateIndex);
	}

	/// <summary>
	/// Advances to specified index
	/// </summary>
	/// <param name="index">the index position to advance</param>
	public void Rewind(int index)
	{
		// Only moves forward: it consumes values until Total, the count consumed so far, reaches
		// index.
		if (index < Total())
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312693302), StringDecoder.DecodeString(312694252));
		}

		while (Total() < index)
		{
			Reset();
		}
	}

	/// <summary>
	/// Gets index of current element
	/// </summary>
	/// <returns>index of current element</returns>
	public int Total()
	{
		return position + 1;
	}

	/// <summary>
	/// Gets length
	/// </summary>
	/// <returns>length</returns>
	public int Position()
	{
		return new NodeCounter(root).Position();
	}

	protected internal object MoveToFirstChild()
	{
		var node = current;
		childIndex = 0;

		if (accessor.IsCollectionNode(node))
		{
			node = MoveToChild(childIndex);
		}
		else
		{
			PushValue(node);
			// A childless start node ends the walk, so the next call yields the root marker.
			if (accessor.GetChildCount(current) == 0)
			{
				current = null;
			}
		}

		return node;
	}

	protected internal object MoveToChild(int index)
	{
		object node = null;
		nodeStack.Push(current);
		pathIndices.Push(index);

		// The start marker goes in before the first child of a non-collection parent, ahead of the
		// child itself.
		if (index == 0)
		{
			if (!accessor.IsCollectionNode(current))
			{
				PushSentinel(2);
			}
		}

		current = accessor.GetChild(current, index);
		childIndex = 0;

		node = current;

		PushValue(node);
		PopCompleted();
		return node;
	}

	protected internal void PushSentinel(int kind)
	{
		object marker = null;

		if (kind == 2)
		{
			// With the flag set, each marker is requested fresh from the accessor instead of
			// reusing the cached ones.
			if (GetAttributeFlag())
			{
				marker = accessor.SelectNode(2, StringDecoder.DecodeString(312693396));
			}
			else
			{
				marker = startMarker;
			}
		}
		else
		{
			if (GetAttributeFlag())
			{
				marker = accessor.SelectNode(3, StringDecoder.DecodeString(312693419));
			}
			else
			{
				marker = endMarker;
			}
		}

		PushValue(marker);
	}

	protected internal void PopCompleted()
	{
		// Pops every parent whose children have all been visited and advances its saved index. A
		// non-collection parent gets its end marker, and finishing the root sets current to null.
		while (current != null && childIndex >= accessor.GetChildCount(current))
		{
			current = nodeStack.Pop();
			if (current == null)
			{
				return;
			}

			childIndex = (int)pathIndices.Pop();
			childIndex++;
			if (childIndex >= accessor.GetChildCount(current))
			{
				if (!accessor.IsCollectionNode(current))
				{
					PushSentinel(3);
				}

				if (current == root)
				{
					current = null;
				}
			}
		}
	}

	public IObjectAccessor GetAccessor()
	{
		return accessor;
	}

	public string GetSourceName()
	{
		return GetOwnerNode().GetSourceName();
	}

	public IGlyphMap GetOwnerNode()
	{
		return formatter;
	}

	public void SetFormatter(IGlyphMap value)
	{
		formatter = value;
	}

	public bool GetAttributeFlag()
	{
		return attributeFlag;
	}

	public void SetAttributeFlag(bool value)
	{
		attributeFlag = value;
	}

	public void ReplaceChildren(object parent, int startIndex, int stopIndex, object node)
	{
		throw new NotSupportedException(StringDecoder.DecodeString(312694240));
	}

	public override string ToString()
	{
		return FormatPair(root, null);
	}

	protected int GetBufferedCount()
	{
		if (ringEnd < ringStart)
		{
			return buffer.Length - ringStart + ringEnd;
		}

		return ringEnd - ringStart;
	}

	public string FormatPair(object start, object stop)
	{
		if (start == null)
		{
			return string.Empty;
		}

		// With a formatter, the depth of start is joined with its width when stop's position is 3,
		// and otherwise with Position() - 1.
		if (formatter != null)
		{
			var depth = accessor.GetNodeDepth(start);
		
			accessor.GetNodeWidth(stop);
			if (stop != null)
			{
				if (accessor.GetPosition(stop) == 3)
				{
					var width = accessor.GetNodeWidth(start);
					return formatter.Join(depth, width);
				}
			}

			var last = Position() - 1;
			return formatter.Join(depth, last);
		}

		var sb = new StringBuilder();
		AppendNode(start, stop, sb);
		return sb.ToString();
	}

	/// <summary>
	/// Writes the names of non-collection nodes, or (@ plus the position when a node has no name,
	/// and stops descending at stop. A non-collection node's children are bracketed with 2 and 3,
	/// the sentinel kinds, so root r with leaves a and b renders as r 2ab 3.
	/// </summary>
	protected internal void AppendNode(object node, object stop, StringBuilder builder)
	{
		if (!accessor.IsCollectionNode(node))
		{
			var name = accessor.GetNodeName(node);
			if (name == null)
			{
				const string v = "(@";
				var nodePosition = accessor.GetPosition(node);
				name = v + nodePosition;
			}

			builder.Append(name);
		}

		if (node == stop)
		{
			return;
		}

		var count = accessor.GetChildCount(node);
		if (count > 0 && !accessor.IsCollectionNode(node))
		{
			builder.Append(' ');
			builder.Append(2);
		}

		for (var i = 0; i < count; ++i)
		{
			var child = accessor.GetChild(node, i);
			AppendNode(child, stop, builder);
		}

		if (count > 0 && !accessor.IsCollectionNode(node))
		{
			builder.Append(' ');
			builder.Append(3);
		}
	}

	/// <summary>
	/// Holds a snapshot taken by Current and applied by SetLimit.
	/// </summary>
	protected sealed class CursorState
	{
		protected internal int savedChildIndex;
		protected internal int savedPosition;
		protected internal object savedCurrent;
		protected internal object savedLastValue;
		protected internal int savedPathCount;
		protected internal int savedPathIndexCount;
		protected internal Object[] savedBuffer;
	}
}
