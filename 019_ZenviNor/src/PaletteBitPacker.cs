/// <summary>
/// Data writer packing 24-bit pixels into palette indices.
/// </summary>
internal sealed class PaletteBitPacker : sdc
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
    protected override void PackPaletteRows(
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
            // Like the indexed packer, except the source bytes are read in red, green, blue order
            // and rows are cdwi bytes apart.
            int bitShift, sourceIndex;
            for (int row = 0; row < nrows; row++)
            {
                int rowStart = sourceOffset + cdwi * row;
                int targetIndex = row * targetStride + targetOffset;
                // The shift resets to x0 at each row start, so packing can begin part-way into a
                // byte.
                bitShift = x0;
                sourceIndex = rowStart;
                for (int column = 0; column < rowWidth; column++)
                {
                    byte red = source[sourceIndex++];
                    byte green = source[sourceIndex++];
                    byte blue = source[sourceIndex++];
                    var argb = (int)(0xFF000000 | (((red) << 16))
                        | (((green) << 8)) | (blue));
                    int colorIndex =
                        djhc.GetNearestColorIndex(argb);
                    // An index above djhb does not fit the bit depth and is replaced by cdws.
                    if (colorIndex > djhb)
                    {
                        colorIndex = cdws;
                    }

                    byte packed = (byte)((colorIndex) << (bitShift));
                    dzap |= packed;
                    bitShift -= cdwe;
                    // The byte is written when it is full or the row ends, so a partial last byte
                    // is always flushed.
                    if (bitShift < 0 || column + 1 == rowWidth)
                    {
                        bitShift = djhd;
                        target[targetIndex++] = dzap;
                        dzap = 0;
                    }
                }
            }
    }
}
