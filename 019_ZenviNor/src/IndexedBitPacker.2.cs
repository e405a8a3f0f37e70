/// <summary>
/// Data writer for bit per colorindex bitmap.
/// </summary>
internal sealed class IndexedBitPacker : jzc
{
    /// <summary>
    /// Scales row to target stride.
    /// </summary>
    /// <param name="source">The source array</param>
    /// <param name="sourceOffset">The source offset.</param>
    /// <param name="sourceStride">The source stride.</param>
    /// <param name="rowWidth">Row width in pixels.</param>
    /// <param name="nrows">Number of rows.</param>
    /// <param name="target">The target array.</param>
    /// <param name="targetOffset">The target offset.</param>
    /// <param name="targetStride">The target stride.</param>
    /// <param name="x0">The starting position relative to left of first pixel</param>
    protected override void PackIndexedRows(
        byte[] source,
        int sourceOffset,
        int sourceStride,
        int rowWidth,
        int nrows,
        byte[] target,
        int targetOffset,
        int targetStride,
        int x0)
    {
            // Each pixel is read from three bytes in blue, green, red order, and its nearest
            // palette index is packed into a shared output byte.
            int sourceIndex;
            for (int row = 0; row < nrows; row++)
            {
                // Source rows are djcx bytes apart; the sourceStride argument is not used.
                int pixelStart = sourceOffset + djcx * row;
                // The shift starts at x0 on every row, so the first pixel of a row can begin
                // part-way into a byte.
                var bitShift = x0;
                var targetIndex = row * targetStride + targetOffset;
                for (int column = 0; column < rowWidth; column++)
                {
                    sourceIndex = pixelStart;
                    byte blue = source[sourceIndex++];
                    byte green = source[sourceIndex++];
                    byte red = source[sourceIndex++];
                    var argb = (int)(0xFF000000 | ((red << 16)) | ((green << 8)) | blue);
                    int colorIndex = cafk.GetNearestColorIndex(argb);
                    // An index above cafj does not fit the bit depth and is replaced by djdh.
                    if (colorIndex > cafj)
                    {
                        colorIndex = djdh;
                    }

                    byte packed = (byte)((colorIndex) << (bitShift));
                    dues |= packed;
                    bitShift -= djct;
                    // The byte is written when it is full or the row ends, so a partial last byte
                    // is still flushed and no row shares a byte with the next.
                    if (bitShift < 0 || column + 1 == rowWidth)
                    {
                        bitShift = cafl;
                        target[targetIndex++] = dues;
                        dues = 0;
                    }

                    pixelStart += cafn;
                }
            }
    }
}
