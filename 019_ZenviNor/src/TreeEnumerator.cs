/*
 * Walks a tree supplied through an IDynamicAccessor depth-first and serves it as a sequence of
 * items with look-ahead. MoveNext advances the walk and appends each visited node to a growable
 * circular buffer. Non-matching nodes with children get STRUCT and STRUCTEND markers around those
 * children. GetRow peeks ahead by filling that buffer, and Reset consumes its head item.
 * GetPosition snapshots the walk state, both stacks and the buffered items so that SetPosition can
 * rewind to that point.
 */
using System;
using System.Text;

internal sealed class TreeEnumerator : IObjectTable, ICounterState
{
	/// <summary>
	/// Circular queue of emitted but not yet consumed items; it starts with room for 5 and doubles
	/// when full.
	/// </summary>
	protected internal object[] buffer = new object[5];

	private IDataTable current;

	protected bool StrictMode;

	/// <summary>
	/// nodeStack holds the ancestors of currentNode, and indexStack holds the child index taken at
	/// each ancestor; the two are pushed and popped together.
	/// </summary>
	protected internal ObjectStack nodeStack = new ObjectStack();

	protected internal ObjectStack indexStack = new ObjectStack();

	protected internal object root;

	protected IItemSet itemSet;

	private IDynamicAccessor accessor;

	protected internal object currentNode;

	/// <summary>
	/// LastItem is the most recently consumed item, and lastIndex counts consumed items minus one.
	/// </summary>
	protected internal object LastItem;

	protected internal int ChildIndex;

	protected int lastIndex;

	/// <summary>
	/// Items live between bufferStart (inclusive) and bufferEnd (exclusive), wrapping around; equal
	/// values mean the buffer is empty.
	/// </summary>
	protected internal int bufferStart;

	protected internal int bufferEnd;

	/// <summary>
	/// Snapshot slots indexed by marker. Slot 0 is a null placeholder, so markers start at 1.
	/// </summary>
	protected System.Collections.IList SavedStates;

	protected int SavedStateIndex;

	protected int lastSavedIndex;

	protected object structToken;

	protected object structEndToken;

	protected object endToken;

	[System.Runtime.CompilerServices.SpecialName]
	public object GetCurrent()
	{
		return root;
	}

	/// <summary>
	/// Rewinds the walk to the root. A ChildIndex of -1 tells MoveNext that the root itself has not
	/// been emitted yet.
	/// </summary>
	public void Reset4()
	{
		currentNode = root;
		LastItem = null;
		ChildIndex = -1;
		lastIndex = -1;
		bufferStart = (bufferEnd = 0);
	}

	public bool MoveNext()
	{
		// Once the walk is finished, each call enqueues another end token, so look-ahead past the
		// end keeps yielding end tokens.
		if (currentNode == null)
		{
			EnqueueBuffer(endToken);
			current = null;
			return false;
		}
		// The first call emits the root, or goes straight to its first child if the root matches.
		if (ChildIndex == -1)
		{
			current = (IDataTable)StartNode();
			return true;
		}
		if (ChildIndex < accessor.GetDepth(currentNode))
		{
			current = (IDataTable)MoveToChild(ChildIndex);
			return true;
		}
		// Climbs out of exhausted subtrees before stepping to the next sibling; a null currentNode
		// after this means the walk is over.
		PopFinishedNodes();
		if (currentNode != null)
		{
			current = (IDataTable)MoveToChild(ChildIndex);
			return true;
		}
		return false;
	}

	public object Current()
	{
		return current;
	}

	public object GetObject(int index)
	{
		throw new NotSupportedException("Random access is not supported on structure iterators");
	}

	/// <summary>
	/// Index -1 returns the last consumed item and 0 returns a fixed default. Positive indexes peek
	/// ahead, 1-based, without consuming anything.
	/// </summary>
	public object GetRow(int index)
	{
		if (index == -1)
		{
			return LastItem;
		}
		if (index < 0)
		{
			throw new ArgumentNullException("n", "Argument out of range");
		}
		if (index == 0)
		{
			return StaticDefaults.Default;
		}
		// For example, with bufferStart 4 in a 5-slot buffer, index 2 reads slot (4+2-1)%5 = 0.
		FillBufferTo(index);
		return buffer[(bufferStart + index - 1) % buffer.Length];
	}

	/// <summary>
	/// Calls MoveNext once for each missing item. One step can enqueue several items, such as a
	/// marker plus a node, so the buffer may end up holding more than requested.
	/// </summary>
	protected internal void FillBufferTo(int count)
	{
		int num = GetBufferedCount();
		for (int i = 1; i <= count - num; i++)
		{
			MoveNext();
			continue;
		}
	}

	/// <summary>
	/// When a write makes bufferEnd catch up with bufferStart, the buffer is full, so it doubles
	/// and unwraps. For example, with 5 slots and bufferStart 3, the tail slots 3 to 4 are copied
	/// to 0 to 1 and slots 0 to 2 go to 2 to 4. That leaves bufferStart 0 and bufferEnd 5.
	/// </summary>
	protected internal void EnqueueBuffer(object item)
	{
		buffer[bufferEnd] = item;
		bufferEnd = (bufferEnd + 1) % buffer.Length;
		if (bufferEnd != bufferStart)
		{
			return;
		}
		object[] array = new object[2 * buffer.Length];
		int num = buffer.Length - bufferStart;
		Array.Copy(buffer, bufferStart, array, 0, num);
		Array.Copy(buffer, 0, array, num, bufferEnd);
		buffer = array;
		bufferStart = 0;
		bufferEnd += num;
	}

	/// <summary>
	/// Consumes one item: it makes sure the head exists, records it as LastItem and advances
	/// bufferStart.
	/// </summary>
	public void Reset()
	{
		FillBufferTo(1);
		lastIndex++;
		LastItem = buffer[bufferStart];
		bufferStart = (bufferStart + 1) % buffer.Length;
	}

	public int Advance(int index)
	{
		object obj = (IDataTable)GetRow(index);
		if (obj == null)
		{
			return 0;
		}
		return accessor.GetLength(obj);
	}

	/// <summary>
	/// Stores a snapshot in the next slot, reusing an existing SavedState object when a released
	/// slot is available, and returns that slot's index as the marker.
	/// </summary>
	public int GetPosition()
	{
		if (SavedStates == null)
		{
			SavedStates = new System.Collections.ArrayList();
			SavedStates.Add(null);
		}
		SavedStateIndex++;
		SavedState state = null;
		if (SavedStateIndex >= SavedStates.Count)
		{
			state = new SavedState();
			SavedStates.Add(state);
		}
		else
		{
			state = (SavedState)SavedStates[SavedStateIndex];
		}
		state.SavedLastIndex = lastIndex;
		state.SavedChildIndex = ChildIndex;
		state.SavedNode = currentNode;
		state.SavedLastItem = LastItem;
		state.SavedVisitedCount = nodeStack.Count;
		state.SavedVisitedIndexCount = indexStack.Count;
		int num = GetBufferedCount();
		int num2 = 0;
		// The look-ahead items are copied out in order, because SetPosition rebuilds the buffer
		// from this copy.
		state.SavedBuffer = new object[num];
		for (int i = 1; i <= num; i++)
		{
			state.SavedBuffer[num2] = GetRow(i);
			num2++;
		}
		lastSavedIndex = SavedStateIndex;
		return SavedStateIndex;
	}

	/// <summary>
	/// Releases markers from this one upward, so the next GetPosition reuses the slot.
	/// </summary>
	public void SetLimit(int marker)
	{
		SavedStateIndex = marker;
		SavedStateIndex--;
	}

	/// <summary>
	/// Restores the snapshot by trimming both stacks back to their saved depths and refilling the
	/// buffer from slot 0. It then releases the marker through SetLimit.
	/// </summary>
	public void SetPosition(int marker)
	{
		if (SavedStates == null)
		{
			return;
		}
		SavedState state = (SavedState)SavedStates[marker];
		lastIndex = state.SavedLastIndex;
		ChildIndex = state.SavedChildIndex;
		currentNode = state.SavedNode;
		LastItem = state.SavedLastItem;
		while (nodeStack.Count > state.SavedVisitedCount) nodeStack.Pop();
		while (indexStack.Count > state.SavedVisitedIndexCount) indexStack.Pop();
		bufferStart = (bufferEnd = 0);
		while (bufferEnd < state.SavedBuffer.Length)
		{
			buffer[bufferEnd] = state.SavedBuffer[bufferEnd];
			bufferEnd++;
		}
		SetLimit(marker);
	}

	public void SetPosition()
	{
		SetPosition(lastSavedIndex);
	}

	/// <summary>
	/// Only moves forward: a target below the consumed count throws. Otherwise it consumes items
	/// until the count reaches index, so after 3 items Seek(5) consumes 2 more.
	/// </summary>
	public void Seek(int index)
	{
		if (index < GetLength())
		{
			throw new ArgumentOutOfRangeException("n", "Argument out of range");
		}
		while (GetLength() < index)
		{
			Reset();
		}
	}

	public int GetLength()
	{
		return lastIndex + 1;
	}

	public int GetIndex()
	{
		return new NodeSequence(root).GetIndex();
	}

	/// <summary>
	/// Emits the node the walk is on, or its first child when it matches. A non-matching leaf ends
	/// the walk at once.
	/// </summary>
	protected internal object StartNode()
	{
		object obj = currentNode;
		ChildIndex = 0;
		if (accessor.IsMatch(obj))
		{
			obj = MoveToChild(ChildIndex);
		}
		else
		{
			EnqueueBuffer(obj);
			if (accessor.GetDepth(currentNode) == 0)
			{
				currentNode = null;
			}
		}
		return obj;
	}

	/// <summary>
	/// Saves the parent and index before descending, so that PopFinishedNodes can return to the
	/// next sibling. Entering a non-matching node's first child emits STRUCT first.
	/// </summary>
	protected internal object MoveToChild(int index)
	{
		object obj = null;
		nodeStack.Push(currentNode);
		indexStack.Push(index);
		if (index == 0)
		{
			if (!accessor.IsMatch(currentNode))
			{
				EmitToken(2);
			}
		}
		currentNode = accessor.GetSlot(currentNode, index);
		ChildIndex = 0;
		obj = currentNode;
		EnqueueBuffer(obj);
		PopFinishedNodes();
		return obj;
	}

	/// <summary>
	/// Kind 2 yields a STRUCT marker and any other kind a STRUCTEND marker. In strict mode each
	/// marker is a new object from the accessor; otherwise the cached constructor tokens are
	/// reused.
	/// </summary>
	protected internal void EmitToken(int kind)
	{
		object obj = null;
		if (kind == 2)
		{
			if (IsStrict())
			{
				obj = accessor.GetValue(2, "STRUCT");
			}
			else
			{
				obj = structToken;
			}
		}
		else if (IsStrict())
		{
			obj = accessor.GetValue(3, "STRUCTEND");
		}
		else
		{
			obj = structEndToken;
		}
		EnqueueBuffer(obj);
	}

	/// <summary>
	/// While the current node has no unvisited children, it pops to the parent and moves to the
	/// next index there. A parent with children left stops the climb, and a finished non-matching
	/// parent emits STRUCTEND.
	/// </summary>
	protected internal void PopFinishedNodes()
	{
		while (currentNode != null && ChildIndex >= accessor.GetDepth(currentNode))
		{
			currentNode = nodeStack.Pop();
			if (currentNode == null)
			{
				break;
			}
			ChildIndex = (int)indexStack.Pop();
			ChildIndex++;
			if (ChildIndex < accessor.GetDepth(currentNode))
			{
				continue;
			}
			if (!accessor.IsMatch(currentNode))
			{
				EmitToken(3);
			}
			// Finishing the root ends the walk, so the next MoveNext yields the end token.
			if (currentNode == root)
			{
				currentNode = null;
				break;
			}
		}
	}

	/// <summary>
	/// Marker and end tokens are created once here and reused whenever strict mode is off.
	/// </summary>
	public TreeEnumerator(IDynamicAccessor accessor, object root)
	{
		this.root = root;
		this.accessor = accessor;
		Reset4();
		structToken = accessor.GetValue(2, "STRUCT");
		structEndToken = accessor.GetValue(3, "STRUCTEND");
		endToken = accessor.GetValue(ParseSentinels.NoneValue, ResourceKeys5.secondaryKey);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IDynamicAccessor GetRows()
	{
		return accessor;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetLabel()
	{
		return GetColumns().GetLabel();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IItemSet GetColumns()
	{
		return itemSet;
	}

	public void SetFormatter(IItemSet items)
	{
		itemSet = items;
	}

	public bool IsStrict()
	{
		return StrictMode;
	}

	/// <summary>
	/// Sets the same flag that IsStrict reads, which controls whether markers are freshly created.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void SetIsReadOnly(bool value)
	{
		StrictMode = value;
	}

	public void SetValue(object parent, int start, int stop, object value)
	{
		throw new NotSupportedException("The method or operation is not implemented.");
	}

	public override string ToString()
	{
		return FormatValue(root, null);
	}

	/// <summary>
	/// Counts buffered items across the wrap; for example, with 5 slots, start 4 and end 1 there
	/// are 5-4+1 = 2.
	/// </summary>
	protected int GetBufferedCount()
	{
		if (bufferEnd < bufferStart)
		{
			return buffer.Length - bufferStart + bufferEnd;
		}
		return bufferEnd - bufferStart;
	}

	/// <summary>
	/// With an item set, returns a range label from start's rank to an end chosen by stop. Without
	/// one, it spells the subtree out as text.
	/// </summary>
	public string FormatValue(object start, object stop)
	{
		if (start == null)
		{
			return string.Empty;
		}
		if (itemSet != null)
		{
			int num = accessor.GetRank(start);
			accessor.GetSize(stop);
			int num2;
			// The upper bound is start's size only when stop has length 3; in every other case
			// GetIndex()-1 is used.
			if (stop != null && accessor.GetLength(stop) == 3)
			{
				num2 = accessor.GetSize(start);
			}
			else
			{
				num2 = GetIndex() - 1;
			}
			return itemSet.GetRangeLabel(num, num2);
		}
		StringBuilder stringBuilder = new StringBuilder();
		AppendNode(start, stop, stringBuilder);
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Writes a node's name, or "*" plus its length when it has no name, before its children in
	/// prefix order. Matching nodes print nothing themselves, and printing stops below the stop
	/// node. For example, A with leaf children B and C gives "A 2BC 3".
	/// </summary>
	protected internal void AppendNode(object node, object stop, StringBuilder builder)
	{
		if (!accessor.IsMatch(node))
		{
			string text = accessor.GetName(node);
			if (text == null)
			{
				text = "*" + accessor.GetLength(node).ToString();
			}
			builder.Append(text);
		}
		if (node == stop)
		{
			return;
		}
		int num3 = accessor.GetDepth(node);
		if (num3 > 0 && !accessor.IsMatch(node))
		{
			builder.Append(' ');
			builder.Append(2);
		}
		for (int i = 0; i < num3; i++)
		{
			object child = accessor.GetSlot(node, i);
			AppendNode(child, stop, builder);
		}
		if (num3 > 0 && !accessor.IsMatch(node))
		{
			builder.Append(' ');
			builder.Append(3);
		}
	}

	/// <summary>
	/// Snapshot of the walk fields, stack depths and a copy of the look-ahead buffer, kept for
	/// SetPosition.
	/// </summary>
	protected sealed class SavedState
	{
		protected internal int SavedChildIndex;

		protected internal int SavedLastIndex;

		protected internal object SavedNode;

		protected internal object SavedLastItem;

		protected internal int SavedVisitedCount;

		protected internal int SavedVisitedIndexCount;

		protected internal object[] SavedBuffer;
	}
}
