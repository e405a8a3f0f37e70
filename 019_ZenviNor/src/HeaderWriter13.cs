/*
 * Passes canvas data for a rectangle to a filler. The two draw methods read colors or pixels for
 * the area and hand them on with the area's top-left and bottom-right corners. GetIsEmpty always
 * reports false, and GetRegion and Render throw NotSupportedException.
 */
using ZenviNor;
using System;
internal sealed class HeaderWriter13 : IBoundsHandler, IRegionRenderer
{
    private readonly RasterCanvas canvas;
    public HeaderWriter13(RasterCanvas target)
    {
        this.canvas = target;
    }
    public bool GetIsEmpty()
    {
        return false;
    }
    public RenderOptions6 GetRegion()
    {
        throw new System.NotSupportedException();
    }
    public void DrawWithColors(Rectangle area, IGradientFiller filler)
    {
        Point start = new Point(area.Left, area.Top);
        Point end = new Point(area.Right, area.Bottom);
        // With no canvas the filler is never called, so nothing is drawn.
        if (this.canvas != null)
        {
            Color[] colors = this.canvas.ReadColors(area);
            filler.Fill(area, colors, start, end);
        }
    }
    public void Render(Rectangle area, RenderOptions6 options, IRenderOptions2 renderOptions)
    {
        throw new System.NotSupportedException();
    }
    public void Draw(Rectangle area, IRegionFiller filler)
    {
        Point start = new Point(area.Left, area.Top);
        Point end = new Point(area.Right, area.Bottom);
        if (this.canvas != null)
        {
            int[] pixels = this.canvas.ReadPixels(area);
            filler.FillRegion(area, pixels, start, end);
        }
    }
}
