/// <summary>
/// Combines a mask pixel loader's alpha with a byte mask covering the segment's layer-mask
/// rectangle. Outside that rectangle, or past the end of the mask array, the segment's background
/// colour is returned shifted into the top byte. Inside it, the base alpha is ANDed with the mask
/// byte.
/// </summary>
internal sealed class AlphaMaskSampler : MaskPixelLoader
{
    private byte[] mask;
    private int left;
    private int top;
    private int width;
    private int height;
    private int background;

    public AlphaMaskSampler(byte[] buffer, byte[] secondaryBuffer, byte[] maskData, ImageSegment segment)
        : base(buffer, secondaryBuffer, segment)
    {
        this.mask = maskData;
        this.left = ((LayerMaskInfo)segment).GetLeft2();
        this.width = ((LayerMaskInfo)segment).GetRight2() - this.left;
        this.top = ((LayerMaskInfo)segment).GetTop2();
        this.height = ((LayerMaskInfo)segment).GetBottom2() - this.top;
        this.background = ((LayerMaskInfo)segment).GetBackgroundColor() << 24;
    }

    public override int GetBackgroundColor(int x, int y, int z)
    {
        int alpha = base.GetBackgroundColor(x, y, z) >> 24;
        int localX = x - this.left;
        int localY = y - this.top;
        if (localX < 0 || localY < 0 || localX >= this.width || localY >= this.height)
        {
            return this.background;
        }

        // Row-major indexing: width 10 and local point (3,2) give index 23.
        int index = localY * this.width + localX;
        if (index >= this.mask.Length)
        {
            return this.background;
        }

        return (alpha & this.mask[index] & 255) << 24;
    }
}
