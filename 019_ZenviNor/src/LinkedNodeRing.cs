/*
 * Holds a circular ring of RingNode objects entered at Head and walked forward through dvxv until
 * the walk comes back to Head. RemoveNode unlinks a node from both neighbours and from the list
 * its dvyc returns, and lowers NodeCount only once that list is empty.
 */
using System.Collections.Generic;
internal sealed class LinkedNodeRing
{
    internal RingNode Head;
    internal int NodeCount;
	
    public LinkedNodeRing()
    {
    }

    internal System.Collections.Generic.IEnumerable<RingNode> EnumerateNodes()
    {
        var node = Head;

        while (true)
        {
            if (node == null)
                yield break;
            else
                yield return node;
            node = node.dvxv;
            if (node == Head)
                yield break;
        }
    }

    internal void RemoveNode(RingNode node)
    {
        node.dvxu.dvxv = node.dvxv;
        node.dvxv.dvxu = node.dvxu;
        var list = node.dvyc();
        var index = list.IndexOf(node);
        list.RemoveAt(index);
        if (list.Count == 0)
        {
            NodeCount--;
        }

        if (node == Head)
        {
            Head = node.dvxu;
        }
    }

    /// <summary>
    /// Walks the ring from Head and returns the dvyc list of the first node whose dvxy equals the
    /// point.
    /// </summary>
    internal bool TryFindNode(PointD point, out List<RingNode> nodes)
    {
        foreach (var node in EnumerateNodes())
        {
            if (node.dvxy().Equals(point))
            {
                nodes = node.dvyc();
                return true;
            }
        }

        nodes = null;
        return false;
    }
}
