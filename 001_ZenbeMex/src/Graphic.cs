/// <summary>
/// Wraps a HyperlinkData element as a Drawable, exposing the element and taking its bounds
/// rectangle from the element's bhqd call.
/// </summary>
internal sealed class Graphic : Drawable
{
    private readonly HyperlinkData element;

    public Graphic(HyperlinkData element)
    {
        this.element = element;
    }

    public HyperlinkData GetElement()
    {
        return element;
    }

    public System.Drawing.RectangleF GetBounds()
    {
        return GetElement().bhqd();
    }

    public override void Draw(INodeVisitor2 visitor)
    {
    }
}
