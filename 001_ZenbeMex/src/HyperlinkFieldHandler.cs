/// <summary>
/// Collects a hyperlink's address and sub-address from RTF keyword values and applies the combined
/// link to a shape. CheckHyperlinkToken claims the location, source and frame keywords, and
/// ReadHyperlinkPart stores text for the source and location. ApplyHyperlink, on the hyperlink
/// keyword, sets the shape's HRef from whatever has been stored so far.
/// </summary>
internal sealed class HyperlinkFieldHandler : ChildHandler
{
    private readonly ZenbeMex.Drawing.ShapeBase shape;

    private string address;

    private string subAddress;

    internal HyperlinkFieldHandler(RtfReaderState state, ZenbeMex.Drawing.ShapeBase shape)
        : base(state)
    {
        this.shape = shape;
    }

    internal override void ApplyHyperlink()
    {
        if (GetContext().GetKeyword() == CompatMode.Hyperlink)
        {
            // A part that has not been read yet is still null when it is passed to
            // UrlHelper.Combine.
            shape.HRef = UrlHelper.Combine(address, subAddress);
        }
    }

    internal override void ReadHyperlinkPart(ValueBuffer buffer)
    {
        switch (GetContext().GetKeyword())
        {
            case CompatMode.HyperlinkLocation:
                subAddress = buffer.GetText();
                break;
            case CompatMode.HyperlinkSource:
                address = buffer.GetText();
                break;
        }
    }

    internal override ChildHandler CheckHyperlinkToken(ChildContext context)
    {
        switch (context.GetKeyword())
        {
            case CompatMode.HyperlinkLocation:
            case CompatMode.HyperlinkSource:
            case CompatMode.HyperlinkFrame:
                return this;
            default:
                return null;
        }
    }
}
