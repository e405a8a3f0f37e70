/// <summary>
/// Mutable holder for a page's width, height, two ImageHeaderInfo arrays and an enabled flag, each
/// exposed through a plain getter and setter with no validation. The arrays are stored and returned
/// by reference, so callers share them; enabled starts true, while width and height start at 0 and
/// both arrays start as null.
/// </summary>
internal sealed class PageState
{
    private int width;
    private int height;
    private ImageHeaderInfo[] palette;
    private ImageHeaderInfo[] glyphs;
    private bool enabled = true;
    public PageState()
    {
    }
    public int GetWidth()
    {
        return width;
    }
    public void SetWidth(int value)
    {
        width = value;
    }
    public int GetHeight()
    {
        return height;
    }
    public void SetHeight(int value)
    {
        height = value;
    }
    public ImageHeaderInfo[] GetPalette()
    {
        return palette;
    }
    public void SetPalette(ImageHeaderInfo[] value)
    {
        palette = value;
    }
    public ImageHeaderInfo[] GetGlyphs()
    {
        return glyphs;
    }
    public void SetGlyphs(ImageHeaderInfo[] value)
    {
        glyphs = value;
    }
    public bool IsEnabled()
    {
        return enabled;
    }
    public void SetEnabled(bool value)
    {
        enabled = value;
    }
}
