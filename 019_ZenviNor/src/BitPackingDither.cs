internal sealed partial class BitPackingDither : BitPackerBase
{
    public BitPackingDither() {}
    /// <summary>
    /// Reads three bytes per pixel in red, green, blue order from rows abov bytes apart, and packs
    /// each pixel's palette index into destination bytes, most significant field first.
    /// </summary>
    protected override void __n8d592bdc3d512becd0e8dcee(byte[] srcData, int srcOffset, int startColumn, int width, int height, byte[] destData, int destOffset, int destStride, int pixelShift)
    {
        for (int row = 0; row < height; row++)
        {
            int srcIndex = srcOffset + this.abov * row;
            int destIndex = row * destStride + destOffset;
            int shift = pixelShift;
            for (int column = 0; column < width; column++)
            {
                byte red = srcData[srcIndex++];
                byte green = srcData[srcIndex++];
                byte blue = srcData[srcIndex++];
                int color = unchecked((int)4278190080U) | (int)red << 16 | (int)green << 8 | (int)blue;
                int colorIndex = PaletteLookup.GetNearestColorIndex(color);
                if (colorIndex > this.dmgh)
                {
                    colorIndex = this.abpf;
                }
                byte bits = (byte)(colorIndex << shift);
                this.ckpf |= bits;
                shift -= this.abor;
                // A byte is written when the next field would fall below bit 0 or the row ends, so
                // each row starts a fresh byte. With abor 2 and pixelShift 6, fields go at 6, 4, 2
                // and 0, and the byte is written after the fourth pixel.
                bool byteComplete = shift < 0 || column + 1 == width;
                if (byteComplete)
                {
                    shift = this.dmgj;
                    destData[destIndex++] = this.ckpf;
                    this.ckpf = 0;
                }
            }
        }
    }
}
