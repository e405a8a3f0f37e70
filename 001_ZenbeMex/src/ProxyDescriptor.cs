/// <summary>
/// Passes the style and alignment to NodeContext2 and keeps two more PropertyBag5 values, returned
/// as the secondary and tertiary values. The type key is default(BitMode) and the format info is
/// null.
/// </summary>
internal sealed class ProxyDescriptor : NodeContext2
{
    private readonly PropertyBag5 leftIndent;
    private readonly PropertyBag5 rightIndent;

    internal ProxyDescriptor(IStyledNode2 style, PropertyBag5 alignment, PropertyBag5 leftIndent,
        PropertyBag5 rightIndent) : base(style, alignment)
    {
        this.leftIndent = leftIndent;
        this.rightIndent = rightIndent;
    }

    internal override BitMode CreateTypeKey()
    {
        return default(BitMode);
    }

    internal override Decoder CreateFormatInfo()
    {
        return null;
    }

    internal override PropertyBag5 GetSecondaryValue()
    {
        return leftIndent;
    }

    internal override PropertyBag5 GetTertiaryValue()
    {
        return rightIndent;
    }
}
