/*
 * Walks a BinaryTreeNode tree without a stack, relying on Parent links and following bpte as the
 * right subtree. Because this is a struct, each copy keeps its own position.
 */
#pragma warning disable CS1591
/// <summary>
/// Enumerates the nodes of a binary tree in order.
/// </summary>
internal struct NodeEnumerator
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BinaryTreeNode<IndexTerm> root;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BinaryTreeNode<IndexTerm> current;

    public NodeEnumerator(BinaryTreeNode<IndexTerm> root)
    {
        this.root = root;
        this.current = null;
    }

    /// <summary>
    /// Before the first MoveNext, after Reset, or on an empty tree, this returns the default
    /// IndexTerm.
    /// </summary>
    public IndexTerm GetCurrent()
    {
        if (this.current != null)
        {
            return this.current.bpta;
        }

        IndexTerm d = default(IndexTerm);
        return d;
    }

    public bool MoveNext()
    {
        // The first call moves from the root down to its leftmost node.
        if (this.current is null)
        {
            this.current = this.root;
            if (this.current == null)
            {
                return false;
            }

            while (this.current.Left != null)
            {
                this.current = this.current.Left;
            }

            return true;
        }

        // When a bpte subtree exists, the next node is that subtree's leftmost node.
        if (this.current.bpte != null)
        {
            this.current = this.current.bpte;
            while (this.current.Left != null)
            {
                this.current = this.current.Left;
            }

            return true;
        }

        // Otherwise the walk climbs until it arrives from a left child, and that parent is next;
        // reaching the root only through right children ends the walk.
        BinaryTreeNode<IndexTerm> p = this.current;
        while (p.Parent != null)
        {
            BinaryTreeNode<IndexTerm> q = p;
            p = p.Parent;
            if ((object)p.Left == (object)q)
            {
                this.current = p;
                return true;
            }
        }

        return false;
    }

    public void Reset()
    {
        this.current = null;
    }

    public override string ToString()
    {
        string s = "Current: ";
        IndexTerm value = this.GetCurrent();
        return s + value.ToString();
    }
}
