/*
 * Walks the leaves of a search query tree from left to right without a stack, climbing through
 * parent links to find each next sibling. The first MoveNext descends from the root to its
 * leftmost leaf, and Reset returns to that starting state. Because this is a struct, each copy
 * keeps its own position.
 */
using System.Diagnostics;
using GalnoRas.Search;

/// <summary>Enumerates the leaf nodes of a search query tree.</summary>
internal struct SearchQueryEnumerator
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SearchQuery root;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SearchQuery current;

    public SearchQueryEnumerator(SearchQuery root)
    {
        this.root = root;
        current = null;
    }

    public SearchQuery GetCurrent()
    {
        return current;
    }

    public bool MoveNext()
    {
        // A root with no children is itself the only leaf returned.
        if (current == null)
        {
            current = root;
            if (current == null)
            {
                return false;
            }
            while (current.HasChildren())
            {
                current = current.FirstChild;
            }
            return true;
        }
        SearchQuery node = current;
        while (true)
        {
            SearchQuery parent = node.GetParent();
            // Reaching the root, the node with no parent, means every leaf has been visited.
            if (parent == null || !parent.HasChildren())
            {
                return false;
            }
            int index = 0;
            // The node's position is found by a reference scan, so each step scans its parent's
            // children from the start.
            while (!ReferenceEquals(parent.GetChild(index), node))
            {
                index++;
            }
            index++;
            if (index < parent.ChildCount)
            {
                current = parent.GetChild(index);
                while (current.HasChildren())
                {
                    current = current.FirstChild;
                }
                return true;
            }
            node = parent;
        }
    }

    public void Reset()
    {
        current = null;
    }
}
