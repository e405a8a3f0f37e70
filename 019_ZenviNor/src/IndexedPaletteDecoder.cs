/*
 * Remaps packed palette indices byte by byte. InitializeConverter builds awix, a 256-entry table
 * that gives, for each possible source byte, the same byte with every bddd-bit index replaced.
 * ConvertRows then only looks each source byte up in that table, so it relies on the table being
 * built first.
 */
using System;

internal sealed partial class IndexedPaletteDecoder : FloatConverterBase
{
    public IndexedPaletteDecoder()
    {
    }

    protected override void InitializeConverter()
    {
        // Initialization stops with ArgumentNullException if bddg or bddh is null.
        if (this.bddg == null)
            throw new ArgumentNullException(StringTable.GetString(-934185292));
        if (this.bddh == null)
            throw new ArgumentNullException(StringTable.GetString(-934185344));
        this.awix = new byte[256];
        // With bddd 2 there are 4 colours and 4 indices per byte, the mask is 3, and the shifts
        // run 6, 4, 2, 0 from the top bits down.
        int colorCount = (int) Math.Pow(2.0, (double) this.bddd);
        byte[] indexMap = (byte[]) null;
        int pixelsPerByte = 8 / this.bddd;
        int indexMask = colorCount - 1;
        int maxIndex = indexMask;
        if (this.bddi == DitheringMode.Threshold)
        {
            // In threshold mode the replacement index comes from the bdds table. Otherwise each
            // index is matched through its palette ARGB entry.
            indexMap = this.bdds(this.bddj, this.bddc, this.bddc, colorCount, colorCount);
            for (int value = 0; value < 256; ++value)
            {
                int shift = 8 - this.bddd;
                byte packed = 0;
                for (int pixel = 0; pixel < pixelsPerByte; ++pixel)
                {
                    int sourceIndex = value >> shift & indexMask;
                    byte mappedIndex = indexMap[sourceIndex];
                    // Each new index goes back into the same bit position, so the byte layout is
                    // kept.
                    packed |= (byte) ((uint) mappedIndex << shift);
                    shift -= this.bddd;
                }
                this.awix[value] = packed;
            }
        }
        else
        {
            int[] argbEntries = FloatConverterBase.bddr(this.bddg, this.bddd).Argb32Entries;
            IColorMatcher matcher = new IColorMatcher(this.bddh);
            for (int value = 0; value < 256; ++value)
            {
                int shift = 8 - this.bddd;
                byte packed = 0;
                for (int pixel = 0; pixel < pixelsPerByte; ++pixel)
                {
                    int sourceIndex = value >> shift & indexMask;
                    int argb = argbEntries[sourceIndex];
                    int nearestIndex = matcher.GetNearestColorIndex(argb);
                    // A nearest index too large for bddd bits is replaced by bddk.
                    if (nearestIndex > maxIndex)
                        nearestIndex = this.bddk;
                    packed |= (byte) ((uint) nearestIndex << shift);
                    shift -= this.bddd;
                }
                this.awix[value] = packed;
            }
        }
    }

    protected override void ConvertRows(
      byte[] source,
      int sourceOffset,
      int startBit,
      int width,
      int height,
      byte[] destination,
      int destinationOffset,
      int destinationStride)
    {
        // With startBit 0, width 5 and bddd 2 the run covers bits 0-9, so bytes 0 and 1 of each
        // row are remapped.
        int lastByte = (startBit + width * this.bddd - 1) / 8;
        int firstByte = startBit / 8;
        int byteCount = lastByte - firstByte + 1;
        for (int row = 0; row < height; ++row)
        {
            int sourceIndex = sourceOffset + this.bdda * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int i = 0; i < byteCount; ++i)
            {
                byte mapped = this.awix[(int) source[sourceIndex + i]];
                destination[destinationIndex + i] = mapped;
            }
        }
    }
}
