/*
 * Holds drawing settings on top of ImageBase: a canvas, text properties, export options, a
 * visibility flag and a page size, each behind a get and set pair.
 */
using ZenviNor;
internal sealed class DrawingSettings2 : ImageBase
{
    private RenderOptions canvas;
    private TextProperties transform = new TextProperties();
    private ExportOptions3 palette;
    private bool isVisible;
    private ZenviNor.SizeF pageSize;
    public DrawingSettings2()
    {
        // Every new instance starts at a 72 by 72 resolution through the inherited setter; text
        // properties start as a fresh object, while canvas and palette start null.
        this.SetResolutionSetting(new ResolutionSetting(72.0, 72.0));
    }
    public TextProperties GetTransform()
    {
        return transform;
    }
    public void SetTransform(TextProperties value)
    {
        transform = value;
    }
    public ExportOptions3 GetPalette()
    {
        return palette;
    }
    public void SetPalette(ExportOptions3 value)
    {
        palette = value;
    }
    public ZenviNor.SizeF GetPageSize()
    {
        return pageSize;
    }
    public void SetPageSize(ZenviNor.SizeF value)
    {
        pageSize = value;
    }
    internal RenderOptions GetCanvas()
    {
        return canvas;
    }
    internal void SetCanvas(RenderOptions value)
    {
        canvas = value;
    }
    public bool GetIsVisible()
    {
        return isVisible;
    }
    public void SetIsVisible(bool value)
    {
        isVisible = value;
    }
}
