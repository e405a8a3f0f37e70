/*
 * Pairs a HeaderBlock with an optional OwnerRef and context and packages them as a
 * ValueCollection2. Instances come from the number-based constructors or from the Wrap helpers,
 * which return an existing ContainerWrapper unchanged or build one from an ArgumentList whose
 * first element becomes the header.
 */
using System;

/// <summary>
/// Wraps a header block with an optional owner and context.
/// </summary>
internal sealed class ContainerWrapper : NodeBase2
{
    /// <summary>
    /// Set by every constructor; owner and context may stay null.
    /// </summary>
    private readonly HeaderBlock mRoot;
    private readonly OwnerRef mValue;
    private readonly ContextRef2 mObjectinfo;

    /// <summary>
    /// Builds the root from the first element; owner and context stay null.
    /// </summary>
    public ContainerWrapper(SourceArgs args)
    {
        mRoot = HeaderBlock.FromObject(args[0]);
    }

    public ContainerWrapper(int r)
    {
        mRoot = new HeaderBlock(r);
        mValue = null;
        mObjectinfo = null;
    }

    public ContainerWrapper(int r, OwnerRef v)
    {
        mRoot = new HeaderBlock(r);
        mValue = v;
        mObjectinfo = null;
    }

    public ContainerWrapper(int r, OwnerRef v, LayoutSnapshot2 objectinfo)
    {
        mRoot = new HeaderBlock(r);
        mValue = v;
        mObjectinfo = objectinfo;
    }

    /// <summary>
    /// A null input gives null rather than an exception, unlike WrapFrom.
    /// </summary>
    public static ContainerWrapper Wrap(object obj)
    {
        if (obj == null)
            return null;

        var that = (obj as ContainerWrapper);
        if (that != null)
            return that;

        return new ContainerWrapper(ArgumentList.GetInstance(obj));
    }

    public static ContainerWrapper WrapFromRef(SourceStream obj, bool explicitly)
    {
        return new ContainerWrapper(ArgumentList.GetInstance(obj, explicitly));
    }

    public static ContainerWrapper WrapFromRefAlt(SourceStream obj, bool explicitly)
    {
        return new ContainerWrapper(ArgumentList.GetInstanceExplicit(obj, explicitly));
    }

    /// <summary>
    /// A null node throws, and null is returned when ArgumentList.GetInstance gives no list.
    /// </summary>
    public static ContainerWrapper WrapFrom(NodeBase2 node)
    {
        if (node == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077926901));

        var that = (node as ContainerWrapper);
        if (that != null)
            return that;

        ArgumentList args = ArgumentList.GetInstance(node);
        if (args != null)
            return new ContainerWrapper(args);

        return null;
    }

    public BigNumber GetInnerValue()
    {
        return mRoot.GetValue();
    }

    public HeaderBlock GetInner()
    {
        return mRoot;
    }

    public OwnerRef GetOwner()
    {
        return mValue;
    }

    public ContextRef2 GetContext()
    {
        return mObjectinfo;
    }

    /// <summary>
    /// The header is added first; AddIfNotNull receives owner and context for the optional entries,
    /// and the list is created with room for three.
    /// </summary>
    public override AsnObject ToPackage()
    {
        ItemList5 v = new ItemList5(3);
        v.Add(mRoot);
        v.AddIfNotNull(mValue, mObjectinfo);

        return new ValueCollection2(v);
    }
}
