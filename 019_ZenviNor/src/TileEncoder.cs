/// <summary>
/// Renders the requested area into exactly one page of bytes, using the colour from
/// ColorValue.GetGray1.
/// </summary>
internal sealed class TileEncoder : PageRenderer2
{
    protected override System.Collections.Generic.List<byte[]> RenderPages(ZenviNor.Rectangle area)
    {
        System.Collections.Generic.List<byte[]> pages = new System.Collections.Generic.List<byte[]>();
        pages.Add(RenderBytes(area, ColorValue.GetGray1()));
        return pages;
    }
}
