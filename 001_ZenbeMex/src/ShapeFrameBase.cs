/*
 * Base layout node for a shape frame: bounds, a name, fill and fallback colors, alternate text,
 * visibility and z-order. The name and both colors are fixed at construction, while bounds, alt
 * text, visibility and z-order can change later. A fallback color for which azhc() is true is
 * replaced by ColorValue.azgn.
 */
using ZenbeMex.XAttr;
using System.Drawing;

internal abstract class ShapeFrameBase : LayoutNode2
{
    protected ShapeFrameBase(RectangleF bounds, string name, ColorValue fillColor, ColorValue fallbackColor)
    {
        this.bounds = bounds;
        this.name = name;
        this.fillColor = fillColor;
        // The substitution happens only here, so GetFallbackColor returns the replacement and not
        // the argument.
        this.fallbackColor = fallbackColor.azhc() ? defaultColor : fallbackColor;
    }

    private static readonly ColorValue defaultColor = ColorValue.azgn;

    [xyy]
    public PointF GetBottomLeft()
    {
        // Built from the current bounds, so it follows any later SetBounds call. Bottom is Y plus
        // Height, for example 10 + 40 = 50.
        return new PointF(GetBounds().Left, GetBounds().Bottom);
    }
    [xyy]
    public RectangleF GetBounds()
    {
        return this.bounds;
    }
    public void SetBounds(RectangleF bounds)
    {
        this.bounds = bounds;
    }
    public string GetShapeName()
    {
        return this.name;
    }
    public string GetAltText()
    {
        return this.altText;
    }
    public void SetAltText(string altText)
    {
        this.altText = altText;
    }
    public bool IsVisible()
    {
        return this.visible;
    }
    public void SetVisible(bool visible)
    {
        this.visible = visible;
    }
    public ColorValue GetFillColor()
    {
        return this.fillColor;
    }
    public ColorValue GetFallbackColor()
    {
        return this.fallbackColor;
    }
    public int GetZOrder()
    {
        return this.zOrder;
    }
    public void SetZOrder(int zOrder)
    {
        this.zOrder = zOrder;
    }

    private readonly string name;
    private string altText;
    /// <summary>
    /// New frames start visible.
    /// </summary>
    private bool visible = true;
    private int zOrder;
    private RectangleF bounds;
    private readonly ColorValue fallbackColor;
    private readonly ColorValue fillColor;
}
