/// <summary>
/// Holds the settings of one node: its kind, an optional name, a context, two flag sets, four
/// boolean options and an optional child array, with setters that return the node so calls can be
/// chained. Each node also carries a long bit set: SetChildren gives every child the single bit
/// chosen by matchFlag.ajhh(), and CombineRange ORs the bits of a slice and writes the union back
/// to every node in it, so grouped nodes match the same HasBits queries. The string constructor
/// always makes an Element node, and the kind-only constructor leaves the name null, so HasName
/// returns false.
/// </summary>
internal sealed class FlagNode2
{
    private readonly NodeKind8 kind;
    private readonly string name;
    private readonly NodeContext3 context;
    private NodeFlags primaryFlags;
    private NodeFlags secondaryFlags;
    private bool marked;
    private bool locked;
    private bool hidden;
    private bool optional;
    private FlagNode2[] children;
    /// <summary>
    /// Read by HasBits and AddBits; it stays 0 until SetChildren or CombineRange assigns it.
    /// </summary>
    private long bits;

    internal FlagNode2(NodeKind8 nodeType, NodeContext3 nodeListener)
        : this(nodeType, null, nodeListener)
    {
    }

    internal FlagNode2(string tag, NodeContext3 nodeListener)
        : this(NodeKind8.Element, tag, nodeListener)
    {
    }

    private FlagNode2(NodeKind8 nodeType, string tag, NodeContext3 nodeListener)
    {
        this.kind = nodeType;
        this.name = tag;
        this.context = nodeListener;
    }

    internal FlagNode2 SetPrimaryFlags(NodeFlags attrMapping)
    {
        this.primaryFlags = attrMapping;

        return this;
    }

    internal FlagNode2 SetSecondaryFlags(NodeFlags additionalAttrMapping)
    {
        this.secondaryFlags = additionalAttrMapping;

        return this;
    }

    /// <summary>
    /// With the argument true it returns the bitwise union of both flag sets; otherwise it returns
    /// only the primary set.
    /// </summary>
    internal NodeFlags GetFlags(bool withAdditionalAttributes)
    {
        if (!withAdditionalAttributes)
        {
            return primaryFlags;
        }

        return primaryFlags | secondaryFlags;
    }

    internal FlagNode2 SetMarked(bool parseMixedContent)
    {
        marked = parseMixedContent;

        return this;
    }

    internal FlagNode2 SetLocked(bool ignoreUnknownAttributes)
    {
        locked = ignoreUnknownAttributes;

        return this;
    }

    internal FlagNode2 SetHidden(bool addToParent)
    {
        hidden = addToParent;

        return this;
    }

    internal FlagNode2 SetOptional(bool overrideOnDuplicateElements)
    {
        optional = overrideOnDuplicateElements;

        return this;
    }

    internal FlagNode2 SetChildren(OffsetSource matchFlag, FlagNode2[] childNodes)
    {
        if (childNodes != null)
        {
            for (int i = 0; i < childNodes.Length; i++)
            {
                // Every child gets the same single bit; for example, ajhh() returning 3 gives each
                // child bits = 8.
                childNodes[i].bits = 1 << matchFlag.ajhh();
            }
        }

        // A null array is stored as is, and HasChildren then reports false.
        this.children = childNodes;

        return this;
    }

    /// <summary>
    /// Works on the array stored by SetChildren, so that call must come first, and offset + length
    /// must stay within the array.
    /// </summary>
    internal FlagNode2 SetChildRange(int offset, int length)
    {
        CombineRange(this.children, offset, length);

        return this;
    }

    internal static void Combine(FlagNode2[] elemsCfg)
    {
        CombineRange(elemsCfg, 0, elemsCfg.Length);
    }

    /// <summary>
    /// Example: nodes with bits 1, 4 and 8 all end with 13. A length of 0 changes nothing.
    /// </summary>
    private static void CombineRange(FlagNode2[] elemsCfg, int offset, int length)
    {
        long mask = 0L;
        for (int i = offset; i < offset + length; i++)
        {
            mask |= elemsCfg[i].bits;
        }

        for (int i = offset; i < offset + length; i++)
        {
            elemsCfg[i].bits = mask;
        }
    }

    internal bool HasBits(long match)
    {
        return (bits & match) != 0L;
    }

    /// <summary>
    /// Leaves the node unchanged and only returns the union of match and this node's bits.
    /// </summary>
    internal long AddBits(long match)
    {
        return match | bits;
    }

    internal NodeKind8 GetKind()
    {
        return kind;
    }

    internal bool HasName()
    {
        return !string.IsNullOrEmpty(name);
    }

    internal string GetName()
    {
        return name;
    }

    internal NodeContext3 GetContext()
    {
        return context;
    }

    internal bool IsMarked()
    {
        return marked;
    }

    internal bool IsLocked()
    {
        return locked;
    }

    internal bool IsHidden()
    {
        return hidden;
    }

    internal bool IsOptional()
    {
        return optional;
    }

    internal bool HasChildren()
    {
        return children != null && children.Length != 0;
    }

    internal FlagNode2[] GetChildren()
    {
        return children;
    }
}
