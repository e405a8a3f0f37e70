/// <summary>
/// Node of a singly linked circular ring, in which a lone node points to itself. Each node holds a
/// cost, an Arc priority and a HalfEdge slot whose face is its port. Removing or marking a node
/// only sets a flag and leaves the links intact. Search methods walk the ring from the node they
/// are called on, and splice methods insert nodes after this one.
/// </summary>
internal sealed class RingNode
{
	private double cost = 0.0;

	private Arc priority;

	private HalfEdge slot;

	private RingNode next;

	private bool removed = false;

	private bool terminal;

	private bool marked = false;

	public RingNode()
	{
	}

	public RingNode(Segment2D segment, double cost, Arc priority, bool isTerminal)
	{
		Reset((HalfEdge)segment, cost, priority, isTerminal);
	}

	/// <summary>
	/// Copies only the cost, priority, slot and terminal state, so the copy starts as its own
	/// one-node ring with both flags cleared.
	/// </summary>
	public RingNode(RingNode other)
	{
		Reset(other.Slot(), other.Cost(), other.Priority(), other.IsTerminal());
	}

	public double Cost()
	{
		return cost;
	}

	public void Cost(double value)
	{
		cost = value;
	}

	public Arc Priority()
	{
		return priority;
	}

	public void Priority(Arc value)
	{
		priority = value;
	}

	public bool IsDetached()
	{
		return slot.GetLoop() != this;
	}

	public bool IsMarked()
	{
		return marked;
	}

	public bool IsRemoved()
	{
		return removed;
	}

	public bool IsTerminal()
	{
		return terminal;
	}

	public Endpoint Endpoint()
	{
		return Port().GetEndpoint();
	}

	public CurveGeometry Port()
	{
		return slot.GetFace();
	}

	public HalfEdge Slot()
	{
		return slot;
	}

	public void Slot(HalfEdge value)
	{
		slot = value;
	}

	public RingNode Next()
	{
		return next;
	}

	public RingNode Predecessor()
	{
		// Walks the whole ring, so the time taken grows with the ring's length.
		RingNode previous = this;
		RingNode node = this;
		while ((node = node.next) != this)
		{
			previous = node;
		}
		return previous;
	}

	public void Reset(HalfEdge edge, double cost, Arc priority, bool isTerminal)
	{
		Cost(cost);
		Priority(priority);
		slot = edge;
		next = this;
		terminal = isTerminal;
		removed = false;
		marked = false;
	}

	public RingNode MinWith(RingNode other)
	{
		// On equal costs this node is returned, while MaxWith returns the other node on a tie.
		if (!(Cost() < other.Cost()))
		{
			return this;
		}
		return other;
	}

	public RingNode FindLiveCounterpart()
	{
		if (!removed)
		{
			return this;
		}
		RingNode node = this;
		RingNode start = node;
		// Looks for a live node elsewhere in the ring that shares this node's slot, and returns
		// null when there is none.
		while ((node = node.next) != start)
		{
			if (node.slot == slot && !node.removed)
			{
				return node;
			}
		}
		return null;
	}

	public void SpliceWith(RingNode first, RingNode second)
	{
		// Links the chain from first through second in after this node, with second taking over
		// the old successor.
		RingNode oldNext = next;
		next = first;
		second.next = oldNext;
	}

	public bool Contains(RingNode target)
	{
		RingNode node = this;
		RingNode start = node;
		// Contains, HasEntry, HasCost and FindByPort start at the successor and stop before this
		// node, so this node itself is never matched.
		while ((node = node.next) != start)
		{
			if (node == target)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasEntry(CurveGeometry port, Arc arc)
	{
		RingNode node = this;
		RingNode start = node;
		while ((node = node.next) != start)
		{
			if (node.Priority() == arc && node.Port() == port)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasCost(CurveGeometry port, double value)
	{
		RingNode node = this;
		RingNode start = node;
		while ((node = node.next) != start)
		{
			if (node.Cost() == value && node.Port() == port)
			{
				return true;
			}
		}
		return false;
	}

	public RingNode FindByPort(CurveGeometry port)
	{
		RingNode node = this;
		RingNode start = node;
		while ((node = node.next) != start)
		{
			if (node.Port() == port && !node.removed)
			{
				return node;
			}
		}
		return null;
	}

	public RingNode FindFirstByPort(CurveGeometry port)
	{
		RingNode node = this;
		RingNode start = node;
		RingNode following;
		// Unlike FindByPort, this do-while tests this node first.
		do
		{
			if (node.Port() == port && !node.removed)
			{
				return node;
			}
			following = node.next;
			node = following;
		}
		while (following != start);
		return null;
	}

	public void Mark()
	{
		marked = true;
	}

	public void Remove()
	{
		removed = true;
	}

	public void InsertNext(RingNode node)
	{
		node.next = next;
		next = node;
	}

	public RingNode FindPredecessor(RingNode target)
	{
		// Walks forward from target to find the node whose next is target, and returns null once
		// the walk reaches this node.
		RingNode node = target.next;
		if (node == this)
		{
			return null;
		}
		while (node.next != target)
		{
			node = node.next;
			if (node == this)
			{
				return null;
			}
		}
		return node;
	}

	public bool IsActiveAtPort()
	{
		HalfEdge edge = slot;
		// True only when this node is its slot's loop and the slot is the port's start or end
		// edge.
		if (edge.GetLoop() != this)
		{
			return false;
		}
		CurveGeometry port = Port();
		if (edge != port.GetStartEdge())
		{
			return edge == port.GetEndEdge();
		}
		return true;
	}

	public static bool TryGetBounds(RingNode first, RingNode second, RingNode third, RingNode fourth, ref RingNode lower, ref RingNode upper)
	{
		// lower is the smaller node of one pair when ApproxMath.IsBetweenDouble places it within
		// the other pair's costs, and upper is found the same way from the larger nodes. The
		// result is true only when both are found and differ.
		RingNode minFirst = ((first.Cost() < second.Cost()) ? first : second);
		RingNode minSecond = ((third.Cost() < fourth.Cost()) ? third : fourth);
		lower = (ApproxMath.IsBetweenDouble(first.Cost(), minSecond.Cost(), second.Cost()) ? minSecond : (ApproxMath.IsBetweenDouble(third.Cost(), minFirst.Cost(), fourth.Cost()) ? minFirst : null));
		RingNode maxFirst = ((first.Cost() < second.Cost()) ? second : first);
		RingNode maxSecond = ((third.Cost() < fourth.Cost()) ? fourth : third);
		upper = (ApproxMath.IsBetweenDouble(first.Cost(), maxSecond.Cost(), second.Cost()) ? maxSecond : (ApproxMath.IsBetweenDouble(third.Cost(), maxFirst.Cost(), fourth.Cost()) ? maxFirst : null));
		if (lower == upper)
		{
			return false;
		}
		if (lower != null)
		{
			return upper != null;
		}
		return false;
	}

	public bool HasPriorityConflict(RingNode node)
	{
		// Compares this node's priority with each node from node forward, up to but not including
		// this node.
		while (this != node)
		{
			if (Priority() == node.Priority())
			{
				return true;
			}
			node = node.next;
		}
		return false;
	}

	public RingNode MaxWith(RingNode other)
	{
		if (!(Cost() < other.Cost()))
		{
			return other;
		}
		return this;
	}
}
