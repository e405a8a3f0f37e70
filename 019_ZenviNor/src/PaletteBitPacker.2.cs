internal sealed partial class PaletteBitPacker : PaletteConverterBase
{
    public PaletteBitPacker()
    {
    }

    /// <summary>
    /// Maps each source pixel to a palette index and packs the indexes into bytes from the high
    /// bits down. A row's first pixel goes in at initialShift, and each later one sits
    /// TargetBitsPerPixel lower. A byte is written when the shift goes negative or the row ends,
    /// and the shift then restarts at StartShift.
    /// </summary>
    protected override void ConvertIndexed(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int initialShift)
    {
        int shift;
        
        int colorIndex;
        
        int row = 0;
        
        while (row < height)
        {
            int pixelStart;
            int sourceIndex;
            
            int destinationIndex;
            
            int rowStart = sourceOffset + this.SourceRowStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            shift = initialShift;
            pixelStart = rowStart;
            int column = 0;
            
            while (column < width)
            {
                sourceIndex = pixelStart;
                
                byte first = source[sourceIndex++];
                
                byte second = source[sourceIndex++];
                
                byte third = source[sourceIndex];
                // The first byte becomes the low byte and the third byte bits 16..23, with the top
                // byte forced to 0xFF. For example, bytes 1, 2, 3 give 0xFF030201.
                int color = -16777216 | third << 16 | second << 8 | first;
                colorIndex = PaletteMatcher.GetNearestColorIndex(color);
                if (colorIndex > this.MaxColorIndex)
                {
                    colorIndex = this.FallbackColorIndex;
                }
                
                byte shifted = (byte)(colorIndex << shift);
                this.packedByte |= shifted;
                shift -= this.TargetBitsPerPixel;
                // Writing at the last column empties packedByte at each row end, so no partial
                // byte carries into the next row.
                if (shift < 0 || column + 1 == width)
                {
                    shift = this.StartShift;
                    destination[destinationIndex++] = this.packedByte;
                    this.packedByte = 0;
                }
                
                // Only three bytes of each pixel are read, but the start advances by
                // SourcePixelSize, so any extra bytes per pixel are skipped.
                pixelStart += this.SourcePixelSize;
                column++;
            }
            
            row++;
        }
    }
}
