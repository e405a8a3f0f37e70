/// <summary>
/// Unpacks 2-byte little-endian pixels into 3 bytes written in blue, green, red order; each pixel's
/// bytes are found at the row start plus twice its column. Convert takes 5-bit fields from bits
/// 10..14, 5..9 and 0..4. ConvertRgb565 takes bits 11..15, a 6-bit field at 5..10, and 0..4. Fields
/// are scaled by 8.2258..., or 4.0476... for the 6-bit one, plus 0.5, then truncated, so 31 and 63
/// map to 255. For example, 0x7C00 in Convert gives 0, 0, 255.
/// </summary>
internal sealed class Rgb16Unpacker : Rgb16ConverterBase
{
    public Rgb16Unpacker()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int pixel;
        
        int packed;
        
        int row = 0;
        
        while (row < height)
        {
            int destinationIndex;
            
            int rowStart = sourceOffset + this.SourceRowStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            pixel = 0;
            int column = 0;
            
            while (column < width)
            {
                int byteOffset = pixel * 2;
                
                packed = source[rowStart + byteOffset] | (int)source[rowStart + byteOffset + 1] << 8;
                byte red = (byte)(8.225806451612904 * (double)((packed & 31744) >> 10) + 0.5);
                
                byte green = (byte)(8.225806451612904 * (double)((packed & 992) >> 5) + 0.5);
                
                byte blue = (byte)(8.225806451612904 * (double)(packed & 31) + 0.5);
                destination[destinationIndex++] = blue;
                destination[destinationIndex++] = green;
                destination[destinationIndex++] = red;
                pixel++;
                column++;
            }
            
            row++;
        }
    }

    protected override void ConvertRgb565(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int pixel;
        
        int packed;
        
        int row = 0;
        
        while (row < height)
        {
            int destinationIndex;
            
            int rowStart = sourceOffset + this.SourceRowStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            pixel = 0;
            int column = 0;
            
            while (column < width)
            {
                int byteOffset = pixel * 2;
                
                packed = source[rowStart + byteOffset] | (int)source[rowStart + byteOffset + 1] << 8;
                byte red = (byte)(8.225806451612904 * (double)((packed & 63488) >> 11) + 0.5);
                
                byte green = (byte)(4.0476190476190474 * (double)((packed & 2016) >> 5) + 0.5);
                
                byte blue = (byte)(8.225806451612904 * (double)(packed & 31) + 0.5);
                destination[destinationIndex++] = blue;
                destination[destinationIndex++] = green;
                destination[destinationIndex++] = red;
                pixel++;
                column++;
            }
            
            row++;
        }
    }
}
