internal sealed partial class RectangleRenderer : IBoundsHandler, IRegionRenderer
{
    private bool isEmpty;
    private RenderOptions6 region;

    /// <summary>
    /// Stores the given bitmap as the canvas that Render and Draw delegate to, and marks the
    /// renderer as not empty.
    /// </summary>
    public RectangleRenderer(BitmapHeader4 decoratedTemplateMethod)
    {
        SetIsEmpty(false);
        canvas = decoratedTemplateMethod;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetIsEmpty()
    {
        var me = this;
        return me.isEmpty;
    }

    private void SetIsEmpty(bool value)
    {
        isEmpty = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public RenderOptions6 GetRegion()
    {
        var me = this;
        return me.region;
    }

    private void SetRegion(RenderOptions6 value)
    {
        region = value;
    }

    /// <summary>
    /// Passes every argument unchanged to the canvas.
    /// </summary>
    public void Render(ZenviNor.Rectangle rectangle, RenderOptions6 options, IRenderOptions2 renderOptions)
    {
        var me = this;
        me.canvas.Render(rectangle, options, renderOptions);
    }

    /// <summary>
    /// Reads the canvas pixels inside the rectangle. It hands them to the filler with the
    /// rectangle's top-left location and with its right-bottom corner as a point.
    /// </summary>
    public void Draw(ZenviNor.Rectangle rectangle, IRegionFiller filler)
    {
        var regionFiller = filler;
        var area = rectangle;
        var me = this;
        var pixels = me.canvas.ReadPixels(rectangle);
        var point = new ZenviNor.Point(rectangle.Right, rectangle.Bottom);
        regionFiller.FillRegion(area, pixels, rectangle.Location, point);
    }
}
