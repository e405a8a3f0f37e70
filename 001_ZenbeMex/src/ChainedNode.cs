using System.Collections;


/// <summary>
/// Base for a node that keeps its children as a singly linked chain: mFirstChild, then each node's
/// dsfv() link until null.
/// </summary>
internal abstract class ChainedNode : Execution
{
    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    protected ChainedNode(DualValueHolder doc, string name) : base(doc)
    {
        this.mName = name;
    }

    /// <summary>
    /// Applies the request to every node of the chain.
    /// </summary>
    protected void ApplyToChain(CommandRequest context, IDictionary parameters, ExecutionState state)
    {
        // Walks from the first node to the end of the chain; an empty chain does nothing.
        for (Execution curNode = GetFirstChild(); curNode != null; curNode = curNode.dsfv())
            curNode.dsft(context, parameters, state);
    }

    /// <summary>
    /// Appends the specified node to the end of the chain.
    /// </summary>
    internal void AddChild(Execution childNode, BlockFrame mapping)
    {
        // CanAdd is checked before any link changes, so a rejected node leaves the chain
        // untouched.
        if (!CanAdd(childNode))
            throw new ConfigurationException(StringTable.cgza(1247185693));

        if (mFirstChild == null)
            mFirstChild = childNode;
        else
        {
            // Appending walks the whole chain, so each add costs time proportional to the current
            // chain length.
            Execution lastNode = mFirstChild;
            while (lastNode.dsfv() != null)
                lastNode = lastNode.dsfv();

            lastNode.dsft(childNode);
        }

        childNode.dsft(this);

        if (mapping != null)
            childNode.dsft(mapping);

        // The node is already linked and mapped when OnAdded runs, so overrides see it in place.
        OnAdded(childNode);
    }

    /// <summary>
    /// Returns true if this node is an ancestor of the specified node.
    /// </summary>
    internal bool HasAncestor(Execution node)
    {
        // The walk starts at the node's parent, so a node never counts as its own ancestor.
        for (Execution curParent = node.dsfw(); curParent != null; curParent = curParent.dsfw())
            if (curParent == this)
                return true;
        return false;
    }

    /// <summary>
    /// Implementors can impose restrictions on the nodes that can be added.
    /// </summary>
    protected virtual bool CanAdd(Execution node)
    {
        // By default, nodes whose aidc() is true are refused.
        return !node.aidc();
    }

    /// <summary>
    /// Implementors can override this method to receive nodes when they are added.
    /// </summary>
    protected virtual void OnAdded(Execution node)
    {
    }

    /// <summary>
    /// Returns the first node of the chain.
    /// </summary>
    internal Execution GetFirstChild()
    {
        return this.mFirstChild;
    }

    internal override bool IsContainer()
    {
        return true;
    }

    internal string GetName()
    {
        return this.mName;
    }

    private readonly string mName;
    private Execution mFirstChild;
}
