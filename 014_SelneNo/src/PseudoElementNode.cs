using Aspose.Css.Model;

/// <summary>
/// A node in a doubly linked chain of pseudo-element types; any node can reach the head or the tail
/// of the chain.
/// </summary>
internal sealed class PseudoElementNode
{
    private readonly PseudoElementType value;

    private PseudoElementNode next;

    private PseudoElementNode previous;

    /// <summary>Initializes a new instance of the <see cref="PseudoElementNode" /> class.</summary>
    public PseudoElementNode(PseudoElementType value)
    {
        this.value = value;
    }

    /// <summary>Gets the next pseudo element.</summary>
    /// <returns>The next pseudo element.</returns>
    public PseudoElementNode GetNext()
    {
        return next;
    }

    internal PseudoElementNode GetFirst()
    {
        PseudoElementNode node = this;
        while (node.previous != null)
        {
            node = node.previous;
        }
        return node;
    }

    internal PseudoElementNode GetLast()
    {
        PseudoElementNode node = this;
        while (node.next != null)
        {
            node = node.next;
        }
        return node;
    }

    public bool HasNext()
    {
        return next != null;
    }

    /// <summary>Gets the pseudo element type.</summary>
    /// <returns>The pseudo element type.</returns>
    public PseudoElementType GetElementType()
    {
        return value;
    }

    /// <summary>
    /// Links the node after this one and returns it so calls can be chained. Any node that followed
    /// this one before is unlinked and its back link is not cleared.
    /// </summary>
    internal PseudoElementNode Append(PseudoElementNode node)
    {
        next = node;
        node.previous = this;
        return next;
    }

    /// <summary>
    /// A prefix match: it succeeds when the given chain ends first and every type matched so far,
    /// and fails when this chain is the shorter one.
    /// </summary>
    internal bool MatchesChain(PseudoElementNode first)
    {
        if (GetElementType() != first.GetElementType())
        {
            return false;
        }
        if (HasNext() != first.HasNext())
        {
            if (!first.HasNext())
            {
                return true;
            }
            return false;
        }
        if (HasNext())
        {
            return GetNext().MatchesChain(first.GetNext());
        }
        return true;
    }

    /// <summary>Compares two nodes.</summary>
    /// <param name="a">The node.</param>
    /// <param name="b">The another node.</param>
    /// <returns>True if are equal.</returns>
    public static bool operator ==(PseudoElementNode a, PseudoElementNode b)
    {
        if ((object)a == (object)b)
        {
            return true;
        }
        if ((object)a == null || (object)b == null)
        {
            return false;
        }
        // Equality compares types along the rest of each chain only, not the earlier nodes, so two
        // nodes that differ only before them are equal.
        return EqualNextElement(a, b);
    }

    /// <summary>Compares two nodes.</summary>
    /// <param name="a">A node.</param>
    /// <param name="b">The another node.</param>
    /// <returns>True if are not equal.</returns>
    public static bool operator !=(PseudoElementNode a, PseudoElementNode b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="obj">An object to compare with this object.</param>
    /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        PseudoElementNode other = obj as PseudoElementNode;
        if ((object)other == null)
        {
            return false;
        }
        return EqualNextElement(other, this);
    }

    /// <summary>
    /// Deep-copies this node and the nodes after it; the copy has no link back to anything before
    /// this node.
    /// </summary>
    internal PseudoElementNode CloneChain()
    {
        PseudoElementNode node = new PseudoElementNode(GetElementType());
        if (HasNext())
        {
            node.Append(GetNext().CloneChain());
        }
        return node;
    }

    private static bool EqualNextElement(PseudoElementNode a, PseudoElementNode b)
    {
        if (a.GetElementType() != b.GetElementType())
        {
            return false;
        }
        if (a.HasNext() != b.HasNext())
        {
            return false;
        }
        if (a.HasNext())
        {
            return EqualNextElement(a.GetNext(), b.GetNext());
        }
        return true;
    }
}
