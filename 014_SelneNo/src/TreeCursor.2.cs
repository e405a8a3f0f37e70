/// <summary>
/// Flattens a tree into a stream of nodes in pre-order. A type-2 marker goes before a node's
/// children, a type-3 marker after them, and an end marker comes once the walk is done. An
/// IDynamicObject adaptor supplies child counts (GetRank), children (Slice), node type values
/// (GetLength) and nil tests, so the walk does not depend on one node class. MoveNext advances the
/// walk along a path of parents and child indexes and appends its output to a circular lookahead
/// buffer that can grow. GetCount peeks ahead, Reset consumes one item, and GetNext, Move and
/// RewindToMark save, release and restore positions.
/// </summary>
internal sealed class TreeCursor : IStatsCollector, IIndexProvider
{
	/// <summary>
	/// Type values of the markers around a node's children; AppendTree writes the same numbers into
	/// its text.
	/// </summary>
	private const int DownTokenType = 2;
	private const int UpTokenType = 3;

	private IVariantArray currentItem;
	protected bool createFreshTokens;
	/// <summary>
	/// Together the two stacks hold the path from the root: the parent nodes, and at each depth the
	/// child index being visited.
	/// </summary>
	protected internal ObjectStack nodeStack = new ObjectStack();
	protected internal ObjectStack indexStack = new ObjectStack();
	protected internal object currentNode;
	protected internal object lastConsumed;
	/// <summary>
	/// -1 means the root has not been emitted yet; otherwise this is the next child of currentNode
	/// to visit.
	/// </summary>
	protected internal int childIndex;
	protected int consumedIndex;
	/// <summary>
	/// Items sit from bufferStart up to, but not including, bufferEnd, and equal values mean the
	/// buffer is empty.
	/// </summary>
	protected internal int bufferStart;
	protected internal int bufferEnd;
	protected internal object[] buffer = new object[5];
	protected internal object root;
	protected IColorSpaceResolver formatter;
	private IDynamicObject adaptor;
	/// <summary>
	/// Slot 0 holds null, so the mark numbers that GetNext returns start at 1. saveDepth is the
	/// deepest mark in use.
	/// </summary>
	protected System.Collections.IList savedStates;
	protected int saveDepth;
	protected int currentSaveIndex;
	protected object startToken;
	protected object endToken;
	protected object eofToken;
	public TreeCursor(object a) : this(new DefaultProvider(), a){}
	public TreeCursor(IDynamicObject a, object b)
	{
		this.root = b;
		this.adaptor = a;
		this.Reset4();
		this.startToken = a.CreateNode(DownTokenType, StringTable.GetString(1522929166));
		this.endToken = a.CreateNode(UpTokenType, StringTable.GetString(1522929395));
		this.eofToken = a.CreateNode(LayoutConstants.Unset, StringTable2.SecondKey);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public object GetDefault()
	{
		return this.root;
	}

	/// <summary>
	/// Restarts the walk at the root with an empty buffer; childIndex -1 makes the next MoveNext
	/// emit the root first.
	/// </summary>
	public void Reset4()
	{
		this.currentNode = this.root;
		this.lastConsumed = null;
		this.childIndex = -1;
		this.consumedIndex =  - 1;
		this.bufferStart = this.bufferEnd = 0;
	}

	/// <summary>
	/// Adds the next step of the walk to the buffer and keeps the visited node in currentItem. One
	/// of four cases applies. If the walk is over, the end marker is pushed and false returned. If
	/// the root is still unread, it is read. If currentNode has a child left, the walk descends
	/// into it. Otherwise the walk climbs until an ancestor has a next child. One call can push
	/// several items, because Descend and Ascend add markers.
	/// </summary>
	public bool MoveNext()
	{
		if (this.currentNode == null)
		{
			this.Push(this.eofToken);
			this.currentItem = null;
			return false;
		}
		if (this.childIndex ==  - 1)
		{
			this.currentItem = (IVariantArray)this.ReadFirst();
			return true;
		}
		if (this.childIndex < this.adaptor.GetRank(this.currentNode))
		{
			this.currentItem = (IVariantArray)this.Descend(this.childIndex);
			return true;
		}
		this.Ascend();
		if (this.currentNode != null)
		{
			this.currentItem = (IVariantArray)this.Descend(this.childIndex);
			return true;
		}
		else
		{
			return false;
		}
	}

	public object Current()
	{
		return this.currentItem;
	}

	public object GetStat(int a)
	{
		throw new System.NotSupportedException(StringTable.GetString(1522929346));
	}

	/// <summary>
	/// Peeks k items ahead: k=-1 gives the last consumed item, k=0 gives TreeConstants.InvalidNode,
	/// and k&gt;=1 fills the buffer as needed. With bufferStart 3 in 5 slots, k=4 reads slot
	/// (3+4-1)%5 = 1.
	/// </summary>
	public object GetCount(int a)
	{
		if (a ==  - 1)
		{
			return this.lastConsumed;
		}
		if (a < 0)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522929319), StringTable.GetString(1522927972));
		}
		if (a == 0)
		{
			return TreeConstants.InvalidNode;
		}
		this.EnsureBuffered(a);
		return this.buffer[(this.bufferStart + a - 1)%(this.buffer.Length)];
	}

	/// <summary>
	/// Calls MoveNext once for each missing item, counted against what was buffered on entry; since
	/// one call can add several items, more than a may end up buffered.
	/// </summary>
	protected internal void EnsureBuffered(int a)
	{
		for (int b = this.GetBufferedCount(), c = 1; c <= a - b; c++)
		{
			this.MoveNext();
		}
	}

	/// <summary>
	/// Doubles the buffer when the end catches up with the start. With 5 slots, bufferStart 2 and
	/// the write wrapping bufferEnd to 2, slots 2 to 4 move to 0 to 2 and slots 0 to 1 move to 3 to
	/// 4. The indexes then become 0 and 5 in 10 slots.
	/// </summary>
	protected internal void Push(object a)
	{
		this.buffer[this.bufferEnd] = a;
		this.bufferEnd = (this.bufferEnd + 1)%(this.buffer.Length);
		if (this.bufferEnd == this.bufferStart)
		{
			object[] b = new object[2 * this.buffer.Length];
			int c = this.buffer.Length - this.bufferStart;
			System.Array.Copy((System.Array)(this.buffer), this.bufferStart, (System.Array)(b), 0, c);
			System.Array.Copy((System.Array)(this.buffer), 0, (System.Array)(b), c, this.bufferEnd);
			this.buffer = b;
			this.bufferStart = 0;
			this.bufferEnd += c;
		}
	}

	/// <summary>
	/// Consumes one item: buffers one if needed, advances consumedIndex, keeps the item as
	/// lastConsumed and frees its slot.
	/// </summary>
	public void Reset()
	{
		this.EnsureBuffered(1);
		this.consumedIndex++;
		this.lastConsumed = this.buffer[this.bufferStart];
		this.bufferStart = (this.bufferStart + 1)%(this.buffer.Length);
	}

	/// <summary>
	/// Returns the type value of the item k ahead, or 0 when GetCount gives null, as for k=-1
	/// before anything has been consumed.
	/// </summary>
	public int GetIndex(int a)
	{
		object b = (IVariantArray)this.GetCount(a);
		if (b == null)
		{
			return 0;
		}
		return this.adaptor.GetLength(b);
	}

	/// <summary>
	/// Saves the current position and returns its mark number. The list is created on first use. A
	/// mark deeper than any earlier one gets a new CursorState; otherwise the record at that depth
	/// is overwritten. The lookahead is copied out in order, so a rewind can restore it without
	/// walking the tree again.
	/// </summary>
	public int GetNext()
	{
		if (this.savedStates == null)
		{
			this.savedStates = new System.Collections.ArrayList();
			this.savedStates.Add(null);
		}
		this.saveDepth++;
		TreeCursor.CursorState a = null;
		if (this.saveDepth >= this.savedStates.Count)
		{
			a = new TreeCursor.CursorState();
			this.savedStates.Add((TreeCursor.CursorState)a);
		}
		else
		{
			a = (TreeCursor.CursorState)this.savedStates[this.saveDepth];
		}
		a.savedConsumedIndex = this.consumedIndex;
		a.savedChildIndex = this.childIndex;
		a.savedNode = this.currentNode;
		a.savedValue = this.lastConsumed;
		a.savedPathCount = this.nodeStack.Count;
		a.savedIndexCount = this.indexStack.Count;
		int b = this.GetBufferedCount();
		int c = 0;
		a.savedBuffer = new object[b];
		
		int g = 1;
		while (g <= b)
		{
			a.savedBuffer[c] = this.GetCount(g);
			g++;
			c++;
		}
		return this.currentSaveIndex = this.saveDepth;
	}

	/// <summary>
	/// Releases mark a and every mark after it, so the next GetNext hands out a again.
	/// </summary>
	public void Move(int a)
	{
		this.saveDepth = a;
		this.saveDepth--;
	}

	/// <summary>
	/// Restores the saved fields, pops both path stacks back to their saved depths, reloads the
	/// saved lookahead at the front of the buffer and releases the mark. Does nothing if no mark
	/// was ever made.
	/// </summary>
	public void RewindToMark(int a)
	{
		if (this.savedStates == null)
		{
			return ;
		}
		TreeCursor.CursorState b = (TreeCursor.CursorState)this.savedStates[a];
		this.consumedIndex = b.savedConsumedIndex;
		this.childIndex = b.savedChildIndex;
		this.currentNode = b.savedNode;
		this.lastConsumed = b.savedValue;
		while (this.nodeStack.Count > b.savedPathCount) this.nodeStack.Pop();
		while (this.indexStack.Count > b.savedIndexCount) this.indexStack.Pop();
		this.bufferStart = this.bufferEnd = 0;
		while (this.bufferEnd < b.savedBuffer.Length)
		{
			this.buffer[this.bufferEnd] = b.savedBuffer[this.bufferEnd];
			this.bufferEnd++;
		}
		this.Move(a);
	}

	public void RewindToMark()
	{
		this.RewindToMark(this.currentSaveIndex);
	}

	/// <summary>
	/// Consumes items until the index reaches a; a target behind the current index throws, and a
	/// target equal to it does nothing.
	/// </summary>
	public void SetOffset(int a)
	{
		if (a < this.GetPrevious())
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522927980), StringTable.GetString(1522927926));
		}
		while (this.GetPrevious() < a)
		{
			this.Reset();
		}
	}

	/// <summary>
	/// A new cursor, with consumedIndex -1, is at index 0.
	/// </summary>
	public int GetPrevious()
	{
		return this.consumedIndex + 1;
	}

	public int GetOffset()
	{
		return new TreeSizeCounter(this.root).GetOffset();
	}

	/// <summary>
	/// Emits the root. A nil root is not emitted, and the walk goes straight to its first child
	/// with no start marker. A root without children is emitted alone and ends the walk.
	/// </summary>
	protected internal object ReadFirst()
	{
		object a = this.currentNode;
		this.childIndex = 0;
		if (this.adaptor.IsNull(a))
		{
			a = this.Descend(this.childIndex);
		}
		else
		{
			this.Push(a);
			if (this.adaptor.GetRank(this.currentNode) == 0)
			{
				this.currentNode = null;
			}
		}
		return a;
	}

	/// <summary>
	/// Records currentNode and child index a on the path, pushes a start marker before the first
	/// child of a non-nil node, then moves to child a and pushes it. Ascend then climbs straight
	/// back if that child has no children.
	/// </summary>
	protected internal object Descend(int a)
	{
		object b = null;
		this.nodeStack.Push(this.currentNode);
		this.indexStack.Push(a);
		if (a == 0 && !this.adaptor.IsNull(this.currentNode))
		{
			this.PushSentinel(DownTokenType);
		}
		this.currentNode = this.adaptor.Slice(this.currentNode, a);
		this.childIndex = 0;
		b = this.currentNode;
		this.Push(b);
		this.Ascend();
		return b;
	}

	protected internal void PushSentinel(int a)
	{
		object b = null;
		if (a == DownTokenType)
		{
			if (this.IsReversed())
			{
				b = this.adaptor.CreateNode(DownTokenType, StringTable.GetString(1522929166));
			}
			else
			{
				b = this.startToken;
			}
		}
		else
		{
			if (this.IsReversed())
			{
				b = this.adaptor.CreateNode(UpTokenType, StringTable.GetString(1522929395));
			}
			else
			{
				b = this.endToken;
			}
		}
		this.Push(b);
	}

	/// <summary>
	/// Climbs while currentNode has no children left to visit. Each step pops the parent and moves
	/// to its next child. A parent whose children are all done gets an end marker unless it is nil.
	/// Finishing the root this way ends the walk by setting currentNode to null.
	/// </summary>
	protected internal void Ascend()
	{
		while (this.currentNode != null && this.childIndex >= this.adaptor.GetRank(this.currentNode))
		{
			this.currentNode = this.nodeStack.Pop();
			if (this.currentNode == null)
			{
				return ;
			}
			this.childIndex = (int)(this.indexStack.Pop());
			this.childIndex++;
			if (this.childIndex >= this.adaptor.GetRank(this.currentNode))
			{
				if (!this.adaptor.IsNull(this.currentNode))
				{
					this.PushSentinel(UpTokenType);
				}
				if (this.currentNode == this.root)
				{
					this.currentNode = null;
				}
			}
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IDynamicObject GetSummary()
	{
		return this.adaptor;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetLabel()
	{
		return this.GetGroup().GetLabel();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IColorSpaceResolver GetGroup()
	{
		return this.formatter;
	}

	public void SetFormatter(IColorSpaceResolver a)
	{
		this.formatter = a;
	}

	public bool IsReversed()
	{
		return this.createFreshTokens;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetEnabled(bool a)
	{
		this.createFreshTokens = a;
	}

	public void SetItem(object a, int b, int c, object g)
	{
		throw new System.NotSupportedException(StringTable.GetString(1522927930));
	}

	public override string ToString()
	{
		return this.Compare(this.root, null);
	}

	/// <summary>
	/// Counts across the wrap: with 5 slots, bufferStart 4 and bufferEnd 1, the count is 5 - 4 + 1
	/// = 2.
	/// </summary>
	protected int GetBufferedCount()
	{
		if (this.bufferEnd >= this.bufferStart)
		{
			return this.bufferEnd - this.bufferStart;
		}
		else
		{
			return this.buffer.Length - this.bufferStart + this.bufferEnd;
		}
	}

	/// <summary>
	/// With a formatter set, the text comes from FormatRange. Its end is the adaptor's index of a
	/// when b is an end marker, otherwise GetOffset() - 1. Without a formatter, AppendTree builds
	/// the text.
	/// </summary>
	public string Compare(object a, object b)
	{
		if (a == null)
		{
			return string.Empty;
		}
		if (this.formatter != null)
		{
			int c = this.adaptor.GetOffset(a);
			this.adaptor.GetIndex(b);
			int g;
			if (b != null && this.adaptor.GetLength(b) == UpTokenType)
			{
				g = this.adaptor.GetIndex(a);
			}
			else
			{
				g = this.GetOffset() - 1;
			}
			return this.formatter.FormatRange(c, g);
		}
		System.Text.StringBuilder l = new System.Text.StringBuilder();
		this.AppendTree(a, b, l);
		return l.ToString();
	}

	/// <summary>
	/// Writes a's label, or a prefix plus its type when it has none. For a non-nil node with
	/// children it then writes " 2", each child in turn and " 3". Reaching b stops after b's label.
	/// For A with leaf children B and C the text is "A 2BC 3".
	/// </summary>
	protected internal void AppendTree(object a, object b, System.Text.StringBuilder c)
	{
		if (!this.adaptor.IsNull(a))
		{
			string l = this.adaptor.GetLabel(a);
			if (l == null)
			{
				l = StringTable.GetString(1522931482) + this.adaptor.GetLength(a);
			}
			c.Append(l);
		}
		if (a == b)
		{
			return ;
		}
		int m = this.adaptor.GetRank(a);
		if (m > 0 && !this.adaptor.IsNull(a))
		{
			c.Append(' ');
			c.Append(DownTokenType);
		}
		for (int g = 0; g < m; g++)
		{
			object n = this.adaptor.Slice(a, g);
			this.AppendTree(n, b, c);
		}
		if (m > 0 && !this.adaptor.IsNull(a))
		{
			c.Append(' ');
			c.Append(UpTokenType);
		}
	}
	/// <summary>
	/// Snapshot that GetNext takes and RewindToMark restores: the walk indexes, the current and
	/// last consumed nodes, both path depths and a copy of the lookahead.
	/// </summary>
	protected sealed class CursorState
	{
		protected internal int savedChildIndex;
		protected internal int savedConsumedIndex;
		protected internal object savedNode;
		protected internal object savedValue;
		protected internal int savedPathCount;
		protected internal int savedIndexCount;
		protected internal object[] savedBuffer;
	}
}
