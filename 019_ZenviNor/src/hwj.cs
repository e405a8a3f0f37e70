internal sealed partial class PalettePacker : GrayscaleConverterBase
{
    public PalettePacker() {}
    /// <summary>
    /// Fills cgnt so that one lookup turns a packed source byte into a packed destination byte.
    /// Source and destination both use aboy bits per pixel, so each field keeps its shift. Example:
    /// aboy 2 gives 4 palette entries, 4 pixels per byte and mask 3, with fields at shifts 6, 4, 2
    /// and 0.
    /// </summary>
    protected override void BuildLookup()
    {
        if (this.abpb == null)
        {
            throw new System.ArgumentNullException(ResourceStrings.uvc(-646716835));
        }
        if (this.abpc == null)
        {
            throw new System.ArgumentNullException(ResourceStrings.uvc(-646716823));
        }
        this.cgnt = new byte[256];
        int paletteSize = (int)System.Math.Pow(2.0, (double)this.aboy);
        int pixelsPerByte = 8 / this.aboy;
        int indexMask = paletteSize - 1;
        int maxIndex = indexMask;
        if (this.abpd == ZenviNor.DitheringMethods.CustomConverter)
        {
            // The custom path remaps indices through the map built by abpn, passing abox as both
            // palette arguments.
            byte[] indexMap = abpn(this.abpe, this.abox, this.abox, paletteSize, paletteSize);
            for (int value = 0; value < 256; value++)
            {
                int shift = 8 - this.aboy;
                byte packed = 0;
                for (int i = 0; i < pixelsPerByte; i++)
                {
                    int index = (value >> shift) & indexMask;
                    packed |= (byte)(indexMap[index] << shift);
                    shift -= this.aboy;
                }
                this.cgnt[value] = packed;
            }
        }
        else
        {
            // Otherwise each source palette colour is matched to the nearest colour in abpc, and
            // indices beyond the field's range fall back to abpf.
            int[] argb32Entries = GrayscaleConverterBase.abpm(this.abpb, this.aboy).Argb32Entries;
            ColorMatcher matcher = new ColorMatcher(this.abpc);
            for (int value = 0; value < 256; value++)
            {
                int shift = 8 - this.aboy;
                byte packed = 0;
                for (int i = 0; i < pixelsPerByte; i++)
                {
                    int index = (value >> shift) & indexMask;
                    int colorIndex = matcher.GetNearestColorIndex(argb32Entries[index]);
                    if (colorIndex > maxIndex)
                    {
                        colorIndex = this.abpf;
                    }
                    packed |= (byte)(colorIndex << shift);
                    shift -= this.aboy;
                }
                this.cgnt[value] = packed;
            }
        }
    }
    /// <summary>
    /// Copies whole bytes through cgnt, treating startColumn as a bit offset. With startColumn 0,
    /// width 5 and aboy 2, the row spans bits 0 to 9, so 2 bytes are converted.
    /// </summary>
    protected override void ConvertRowsIndexed(byte[] srcData, int srcOffset, int startColumn, int width, int height, byte[] destData, int destOffset, int destStride)
    {
        int lastByte = (startColumn + width * this.aboy - 1) / 8;
        int firstByte = startColumn / 8;
        int byteCount = lastByte - firstByte + 1;
        for (int row = 0; row < height; row++)
        {
            int srcIndex = srcOffset + this.abov * row;
            int destIndex = row * destStride + destOffset;
            for (int i = 0; i < byteCount; i++)
            {
                destData[destIndex + i] = this.cgnt[(int)srcData[srcIndex + i]];
            }
        }
    }
}
internal sealed class GrayscaleConverter : GrayscaleConverterBase
{
    public GrayscaleConverter() {}
    /// <summary>
    /// Reads four bytes per pixel as blue, green, red and alpha, and writes two: the grey level and
    /// the unchanged alpha.
    /// </summary>
    protected override void ConvertRowsToGrayscale(byte[] srcData, int srcOffset, int startColumn, int width, int height, byte[] destData, int destOffset, int destStride)
    {
        for (int row = 0; row < height; row++)
        {
            int srcIndex = srcOffset + this.abov * row;
            int destIndex = row * destStride + destOffset;
            for (int column = 0; column < width; column++)
            {
                byte blue = srcData[srcIndex++];
                byte green = srcData[srcIndex++];
                byte red = srcData[srcIndex++];
                byte alpha = srcData[srcIndex++];
                // The weights are the Rec. 709 luma coefficients, and the cast truncates; red 100
                // on its own gives 21.
                destData[destIndex++] = (byte)(0.2126 * (double)red + 0.7152 * (double)green + 0.0722 * (double)blue);
                destData[destIndex++] = alpha;
            }
        }
    }
}
