/// <summary>
/// Data writer for 4-bit bitmap on other platforms than Windows.
/// </summary>
internal sealed class IndexedBitUnpacker : sca
{
    /// <summary>
    /// Setups the port byte-to-byte converter.
    /// </summary>
    /// <exception cref="System.ArgumentNullException">
    /// The original version of palette is null -or-
    /// The palette reference is null
    /// </exception>
    protected override void BuildLookupTable()
    {
                // Both palettes are checked before dzcv is replaced, so a failure leaves any
                // earlier table in place.
                if (djdd == null)
                {
                    throw new System.ArgumentNullException(StringTable.edrd(-1250792329));
                }

                if (djde == null)
                {
                    throw new System.ArgumentNullException(StringTable.edrd(-1250792373));
                }

                // One entry per possible source byte, so a whole packed byte is translated by a
                // single lookup later.
                this.dzcv = new byte[256];
                int shift;
                // With djda bits per index, for example 4, there are 16 palette entries, mask 15
                // and 2 pixels per byte; this only covers the byte exactly when djda divides 8.
                int paletteSize = (int)System.Math.Pow(2, djda);
                int maxIndex; // maxIndex mask
                byte mapped;
                byte packed;
                var pixelsPerByte
                    = 8 / djda;
                byte[] indexMap = null;
                maxIndex = paletteSize - 1;
                int maxAllowedIndex = maxIndex;

                if (
                    djdf == abet.Format4bppIndexed)
                {
                    indexMap = djdp(
                        djdg,
                        djcz,
                        djcz,
                        paletteSize,
                        paletteSize);

                    // The first index sits in the high bits: shift starts at 8 - djda. For value
                    // 0x3A at 4 bits this gives indices 3 and 10, and the entry becomes
                    // indexMap[3] << 4 | indexMap[10].
                    for (int value = 0; value < 256; value++)
                    {
                        shift = 8 - djda;
                        mapped = 0;
                        for (int pixel = 0; pixel < pixelsPerByte; pixel++)
                        {
                            int sourceIndex = (value >> shift) & maxIndex;
                            int targetIndex = indexMap[sourceIndex];
                            mapped |= (byte)(targetIndex << shift);
                            shift -= djda;
                        }

                        dzcv[value] = mapped;
                    }
                }
                else
                {
                    int nearestIndex;

                    // Each source index is turned into its ARGB colour and matched to the nearest
                    // target palette colour; the entries array must hold at least paletteSize
                    // colours.
                    var sourcePalette
                        = sca.djdo(djdd, djda);

                    int[] entries = sourcePalette.Argb32Entries;
                    var nearestFinder
                        = new vww(djde);

                    int pixel, sourceIndex;
                    for (int value = 0; value < 256; value++)
                    {
                        shift = 8 - djda;
                        packed = 0;
                        for (pixel = 0; pixel < pixelsPerByte; pixel++)
                        {
                            sourceIndex = (value >> shift) & maxIndex;
                            int argb = entries[sourceIndex];
                            nearestIndex = nearestFinder.GetNearestColorIndex(argb);
                            // An index too wide for djda bits would spill into the neighbouring
                            // pixel's bits, so it is replaced by djdh.
                            if (nearestIndex > maxAllowedIndex)
                            {
                                nearestIndex = djdh;
                            }

                            packed |= (byte)(nearestIndex << shift);
                            shift -= djda;
                        }

                        this.dzcv[value] = packed;
                    }
                }
    }
    
    /// <summary>
    /// Does the bit block transfer.
    /// </summary>
    /// <param name="source">The source array.</param>
    /// <param name="sourceOffset">The source offset.</param>
    /// <param name="sourceStride">The source stride.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="target">The target array.</param>
    /// <param name="targetOffset">The target offset.</param>
    /// <param name="targetStride">The target stride.</param>
    protected override void UnpackBitRows(
        byte[] source,
        int sourceOffset,
        int sourceStride,
        int width,
        int height,
        byte[] target,
        int targetOffset,
        int targetStride)
    {
            int firstByte; 
            // sourceStride is treated here as a bit offset; the count covers every byte touched by
            // width * djda bits starting there. For offset 0, width 5 and 4 bits: lastByte = 19 /
            // 8 = 2, so 3 bytes.
            int lastByte = ((sourceStride + width * djda) - 1) / 8;
            int startByte = sourceStride / 8;

            firstByte = startByte;

            // For width 0 and offset 0, lastByte is -1 / 8, which is 0 in C#, so one byte per row
            // is still copied.
            int byteCount = lastByte - firstByte + 1;
            int row, column;
            int count = byteCount;
            for (row = 0; row < height; row++)
            {
                // Source rows are djcx bytes apart from sourceOffset; target rows follow
                // targetStride from targetOffset.
                int sourceRowStart = sourceOffset + djcx * row;
                int targetRowStart = (row * targetStride) + targetOffset;
                for (column = 0; column < count; column++)
                {
                    // Requires BuildLookupTable to have filled dzcv; each source byte is
                    // translated as a whole, with its pixels in the same bit positions.
                    byte mapped = this.dzcv[source[sourceRowStart + column]];
                    target[targetRowStart + column] = mapped;
                }
            }
    }
}
