internal sealed partial class DrawingAnchorNode : DocumentHandleBase
{
    private readonly Anchor anchor;

    private readonly Asn1Factory optionalNode;

    private readonly Asn1Factory requiredNode;

    /// <summary>
    /// anchor and requiredNode must not be null and throw ArgumentNullException otherwise, while
    /// optionalNode may be null.
    /// </summary>
    public DrawingAnchorNode(Anchor anchor, Asn1Factory optionalNode, Asn1Factory requiredNode)
    {
        this.anchor = anchor ?? throw new System.ArgumentNullException(StringTable.Get(1246084622));
        this.optionalNode = optionalNode;
        this.requiredNode = requiredNode ?? throw new System.ArgumentNullException(StringTable.Get(1246084603));
    }

    /// <summary>
    /// Null stays null and an existing DrawingAnchorNode comes back as the same instance; any other
    /// value is wrapped in a node built from ValueList2.GetInstance.
    /// </summary>
    public static DrawingAnchorNode FromObject(object value)
    {
        if (value == null) {
            return null;
        }
        DrawingAnchorNode node = value as DrawingAnchorNode;
        if (node != null) {
            return node;
        }
        return new DrawingAnchorNode(ValueList2.GetInstance(value));
    }

    public static DrawingAnchorNode FromBinding(ValueSource2 source, bool isExplicit)
    {
        return new DrawingAnchorNode(ValueList2.GetInstance(source, isExplicit));
    }

    /// <summary>
    /// Differs from FromBinding only in calling ValueList2.GetTagged instead of GetInstance.
    /// </summary>
    public static DrawingAnchorNode FromBindingAlt(ValueSource2 source, bool isExplicit)
    {
        return new DrawingAnchorNode(ValueList2.GetTagged(source, isExplicit));
    }

    public Anchor GetAnchor()
    {
        return anchor;
    }

    public Asn1Factory GetOptionalNode()
    {
        return optionalNode;
    }

    public Asn1Factory GetRequiredNode()
    {
        return requiredNode;
    }

    /// <summary>
    /// Emits the three members in fixed order: the anchor as is, then the optional node added with
    /// flag true and tag 0, then the required node inside an explicit tag 2.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        ItemList items = new ItemList(3);
        items.Add((DocumentHandleBase)anchor);
        items.Add(true, 0, (DocumentHandleBase)optionalNode);
        items.Add((DocumentHandleBase)new ExplicitTag(2, (DocumentHandleBase)requiredNode));
        return new ItemList2(items);
    }
}
