/*
 * Keeps nodes in a circular ring that Nodes walks forward through dwdk, starting at Head; each
 * node also belongs to a list obtained through dwdr.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class NodeRing
{
	internal RingNode Head;

	internal int Count;

	internal IEnumerable<RingNode> Nodes()
	{
		if (Head == null)
		{
			yield break;
		}
		RingNode node = Head;
		do
		{
			yield return node;
			node = node.dwdk;
		}
		while (node != Head);
	}

	internal void Remove(RingNode node)
	{
		node.dwdj.dwdk = node.dwdk;
		node.dwdk.dwdj = node.dwdj;
		List<RingNode> list = node.dwdr();
		int index = list.IndexOf(node);
		list.RemoveAt(index);
		// Count goes down only when the node's shared list empties, so it counts lists rather than
		// nodes.
		if (list.Count == 0)
		{
			Count--;
		}
		if (node == Head)
		{
			Head = node.dwdj;
		}
	}

	/// <summary>
	/// Returns the list of the first node, in ring order, whose dwdn equals box.
	/// </summary>
	internal bool TryFind(BoundingBox2D box, out List<RingNode> list)
	{
		foreach (RingNode node in Nodes())
		{
			if (node.dwdn().Equals(box))
			{
				list = node.dwdr();
				return true;
			}
		}
		list = null;
		return false;
	}
}
