/// <summary>
/// Converts palette indexes to ARGB32 pixels.
/// </summary>
sealed class ArgbPixelConverter : BmpImageLoaderBase
{
    /// <summary>
    /// Always false for indexed
    /// </summary>
    public override bool IsRawDataAvailable => false;

    /// <inheritdoc />
    public override void FillArgb32Pixels(int[] line, byte[] buf, SelneNo.Rectangle region, int stride)
    {
        if (cynl() == null)
            throw new System.NotSupportedException(StringDecoder.DecodeString(312541166));

        int i, k;
        int j = 0;
        int off;
        int width = region.Width;
        int height = region.Height;
        for (k = 0; k < height; k++)
        {
            // Source rows are stride bytes apart, but the output is packed. With width 3 and
            // stride 4, row 1 reads buf[4..6] into line[3..5].
            off = stride * k;

            for (i = 0; i < width; i++)
                line[j++] = cynl().GetArgb32Color(buf[off++]);
        }
    }
}
