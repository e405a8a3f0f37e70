/*
 * Keeps a container's children as a linked chain bounded by firstChild and lastChild, in which
 * each node's GetSibling points forward and its GetParent points back to the preceding node.
 * Insertion, range removal, cloning, visiting and reset all walk or rewire that chain, so the head
 * and tail fields and the per-node links have to be changed together. Every inserted node gets
 * this container as its listener.
 */
using System.Collections;

internal abstract class ContainerNode : ChainNode2
{
	private ChainNode2 firstChild;

	private ChainNode2 lastChild;

	/// <summary>
	/// Clones start through end inclusive and inserts each clone just ahead of start, so the copies
	/// land in order right before the original range; cloning children A and B yields A', B', A, B.
	/// The first clone is returned.
	/// </summary>
	internal ChainNode2 CloneRange(ChainNode2 start, ChainNode2 end, IDictionary map, IShapeMapper mapper)
	{
		ChainNode2 result = null;
		// stop is the node after end, or null when end is last, in which case the walk runs to the
		// end of the chain.
		for (ChainNode2 stop = end.GetSibling(), node = start; !object.ReferenceEquals(node, stop); node = node.GetSibling())
		{
			ChainNode2 clone = ContainerNode.CloneInto(this, node, start, map, mapper);
			if (result == null)
			{
				result = clone;
			}
		}
		return result;
	}

	/// <summary>
	/// Children are cloned in order and appended, because a null reference tells InsertAfter to add
	/// at the tail.
	/// </summary>
	internal sealed override ChainNode2 CopyWithMap(IDictionary map, IShapeMapper mapper)
	{
		ContainerNode copy = (ContainerNode)base.CopyWithMap(map, mapper);
		for (ChainNode2 node = this.firstChild; node != null; node = node.GetSibling())
		{
			ContainerNode.CloneInto(copy, node, null, map, mapper);
		}
		return copy;
	}

	private static ChainNode2 CloneInto(ContainerNode container, ChainNode2 node, ChainNode2 before, IDictionary map, IShapeMapper mapper)
	{
		ChainNode2 clone = node.CopyWithMap(map, mapper);
		container.InsertAfter(clone, before);
		return clone;
	}

	/// <summary>
	/// With a reference, node is linked in directly ahead of it and becomes firstChild when the
	/// reference had no predecessor; lastChild is left as is. Without a reference, node is appended
	/// and becomes lastChild.
	/// </summary>
	internal void InsertAfter(ChainNode2 node, ChainNode2 reference)
	{
		if (reference != null)
		{
			ChainNode2 previous = reference.GetParent();
			ContainerNode.Link(node, reference);
			if (previous != null)
			{
				ContainerNode.Link(previous, node);
			}
			else
			{
				this.firstChild = node;
			}
		}
		else
		{
			if (this.lastChild != null)
			{
				ContainerNode.Link(this.lastChild, node);
			}
			else
			{
				this.firstChild = node;
			}
			this.lastChild = node;
		}
		node.SetListener(this);
	}

	/// <summary>
	/// Unlinks start through end by joining their outer neighbours; the head or tail field moves
	/// when the range touches that end, and a range covering every child empties the container.
	/// </summary>
	internal void RemoveRange(ChainNode2 start, ChainNode2 end)
	{
		if (object.ReferenceEquals(start, this.firstChild))
		{
			if (object.ReferenceEquals(end, this.lastChild))
			{
				this.Clear();
				return;
			}
			this.firstChild = end.GetSibling();
			this.firstChild.SetParent(null);
			return;
		}
		else
		{
			if (object.ReferenceEquals(end, this.lastChild))
			{
				this.lastChild = start.GetParent();
				this.lastChild.SetSibling(null);
				return;
			}
			ContainerNode.Link(start.GetParent(), end.GetSibling());
			return;
		}
	}

	internal void Clear()
	{
		this.firstChild = null;
		this.lastChild = null;
	}

	private static void Link(ChainNode2 first, ChainNode2 second)
	{
		// Sets both directions of the link between two adjacent nodes.
		second.SetParent(first);
		first.SetSibling(second);
	}

	internal override void Accept(ICellStyle visitor)
	{
		for (ChainNode2 node = this.firstChild; node != null; node = node.GetSibling())
		{
			node.Accept(visitor);
		}
	}

	/// <summary>
	/// Children are reset before the emptiness check, and a container left with no children removes
	/// itself from its owner.
	/// </summary>
	internal override void Reset()
	{
		for (ChainNode2 node = this.firstChild; node != null; node = node.GetSibling())
		{
			node.Reset();
		}
		if (this.IsEmpty())
		{
			this.RemoveFromOwner();
		}
	}

	internal ChainNode2 GetFirstChild()
	{
		return this.firstChild;
	}

	internal ChainNode2 GetLastChild()
	{
		return this.lastChild;
	}

	internal bool IsEmpty()
	{
		return this.firstChild == null;
	}
}
