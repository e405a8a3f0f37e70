/*
 * Walks a chain of IConfigNode links in either direction from a fixed first node. It returns only
 * nodes that match the entity flags and, when a lookup is given, whose GetItemIndex is 1. GetItem1
 * follows GetLast links and GetItem2 follows GetPrevious links. Both share currentNode, so a call
 * in one direction continues from the node the other direction last returned. Reset and Dispose
 * end the walk permanently.
 */
using System;

internal sealed class NodeEnumerator : IAsyncSource, IBidirectionalEnumerator, IDisposable
{
    private readonly IItemLookup lookup;

    private readonly IConfigNode firstNode;

    private readonly long flags;

    private IConfigNode currentNode;

    private bool isReset;

    public NodeEnumerator(IConfigNode node, long entityFlags, IItemLookup itemLookup)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523014955));
        }
        firstNode = node;
        flags = entityFlags;
        lookup = itemLookup;
    }

    public IConfigNode GetItems()
    {
        return firstNode;
    }

    /// <summary>
    /// Returns the entity flags passed to the constructor.
    /// </summary>
    public long GetCount()
    {
        return flags;
    }

    public IItemLookup GetEnumerator()
    {
        return lookup;
    }

    public IConfigNode GetItem1()
    {
        EnsureNotReset();
        IConfigNode start;
        // The first call tests firstNode itself; later calls start one link past the last returned
        // node, so that node is not returned again.
        if (currentNode == null)
        {
            start = firstNode;
        }
        else
        {
            start = currentNode.GetLast();
        }

        for (IConfigNode node = start; node != null; node = node.GetLast())
        {
            if (EntityFlagMatcher.MatchesEntityFlags(node, flags))
            {
                if (lookup != null)
                {
                    if (lookup.GetItemIndex(node) == 1)
                    {
                        return currentNode = node;
                    }
                }
                else
                {
                    return currentNode = node;
                }
            }
        }

        // On no match currentNode is left as it was, so a later call searches the same range
        // again.
        return null;
    }

    public IConfigNode GetItem2()
    {
        EnsureNotReset();
        IConfigNode start;
        if (currentNode == null)
        {
            start = firstNode;
        }
        else
        {
            start = currentNode.GetPrevious();
        }

        for (IConfigNode node = start; node != null; node = node.GetPrevious())
        {
            if (EntityFlagMatcher.MatchesEntityFlags(node, flags))
            {
                if (lookup != null)
                {
                    if (lookup.GetItemIndex(node) == 1)
                    {
                        return currentNode = node;
                    }
                }
                else
                {
                    return currentNode = node;
                }
            }
        }

        return null;
    }

    public void Reset()
    {
        // isReset is never cleared, so after Reset or Dispose every GetItem1 or GetItem2 call
        // throws StatusException.
        isReset = true;
        currentNode = null;
    }

    void System.IDisposable.Dispose()
    {
        Reset();
    }

    private void EnsureNotReset()
    {
        if (isReset)
        {
            throw new StatusException((ushort)11);
        }
    }
}
