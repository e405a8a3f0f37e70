using System.Collections.Generic;

internal sealed class RingList
{
	internal SpatialNode Head;

	internal int Count;

	/// <summary>
	/// Walks the ring once from Head until it comes back to Head; yields nothing when Head is null.
	/// Assumes the ring is closed, or the loop never ends.
	/// </summary>
	internal IEnumerable<SpatialNode> Nodes()
	{
		if (this.Head == null)
		{
			yield break;
		}
		SpatialNode current = this.Head;
		do
		{
			yield return current;
			current = current.nextSibling;
		}
		while (current != this.Head);
	}

	/// <summary>
	/// Unlinks the node from the ring through its firstChild and nextSibling neighbours, then drops
	/// it from its children list.
	/// </summary>
	internal void Remove(SpatialNode node)
	{
		node.firstChild.nextSibling = node.nextSibling;
		node.nextSibling.firstChild = node.firstChild;
		List<SpatialNode> list = node.GetChildren();
		int num = list.IndexOf(node);
		list.RemoveAt(num);
		// Count only goes down when the children list becomes empty, so it counts non-empty lists
		// rather than nodes.
		if (list.Count == 0)
		{
			this.Count--;
		}
		// Head moves to the node before it, so Nodes still has a starting point; a ring holding
		// only this node is left with a null Head.
		if (node == this.Head)
		{
			this.Head = node.firstChild == node ? null : node.firstChild;
		}
	}

	/// <summary>
	/// Returns the children list of the first node whose point equals the given point, in ring
	/// order from Head.
	/// </summary>
	internal bool TryFind(Vector3D2 point, out List<SpatialNode> children)
	{
		foreach (SpatialNode current in this.Nodes())
		{
			if (!current.GetPoint().Equals(point))
			{
				continue;
			}
			children = current.GetChildren();
			return true;
		}
		children = null;
		return false;
	}
}
