/*
 * Holds a layer's edges, size, opacity and blend mode key, filled once from a PsdLayer and a
 * Rectangle, and exposes each value through a plain getter and setter pair that other code can
 * read or overwrite.
 */
using SelneNo;

[TagAttribute]
internal sealed class ImageHeaderInfo2
{
    private int xOffset;
    private int yOffset;
    private int depth;
    private int flags;
    private int width;
    private int height;
    private byte bitsPerPixel;
    private BlendModeKind palette;
    /// <summary>
    /// The constructor does not set this, so GetIndices returns null until SetIndices is called.
    /// </summary>
    private int[] indices;

    /// <summary>
    /// The edges are stored as left into xOffset, top into depth, bottom into flags and right into
    /// yOffset. Width and height come from bounds, not from the edges. Opacity goes to
    /// bitsPerPixel.
    /// </summary>
    public ImageHeaderInfo2(PsdLayer layer, Rectangle bounds)
    {
        xOffset = layer.GetLeft();
        depth = layer.GetTop();
        flags = layer.GetBottom();
        yOffset = layer.GetRight();
        width = bounds.Width;
        height = bounds.Height;
        bitsPerPixel = layer.GetOpacity();
        palette = layer.GetBlendModeKey();
    }

    public int GetXOffset()
    {
        return xOffset;
    }

    public void SetXOffset(int value)
    {
        xOffset = value;
    }

    public int GetYOffset()
    {
        return yOffset;
    }

    public void SetYOffset(int value)
    {
        yOffset = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public int GetFlags()
    {
        return flags;
    }

    public void SetFlags(int value)
    {
        flags = value;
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

    public byte GetBitsPerPixel()
    {
        return bitsPerPixel;
    }

    public void SetBitsPerPixel(byte value)
    {
        bitsPerPixel = value;
    }

    public BlendModeKind GetPalette()
    {
        return palette;
    }

    public void SetPalette(BlendModeKind value)
    {
        palette = value;
    }

    /// <summary>
    /// Returns the stored array reference rather than a copy.
    /// </summary>
    public int[] GetIndices()
    {
        return indices;
    }

    public void SetIndices(int[] value)
    {
        indices = value;
    }
}
