/// <summary>
/// Unpacks 2-byte little-endian pixels into 3 bytes in red, green, blue order. Convert reads 5-bit
/// fields at bits 10..14, 5..9 and 0..4. ConvertRgb565 reads a 5-bit field at 11..15, a 6-bit field
/// at 5..10 and a 5-bit field at 0..4. Each 5-bit field is multiplied by 8.2258..., the 6-bit field
/// by 4.0476..., then 0.5 is added before truncation. So 31 and 63 both become 255, and 16 becomes
/// 132. Rows start SourceRowStride bytes apart in the source and destinationStride apart in the
/// destination.
/// </summary>
internal sealed class Rgb16ToRgbUnpacker : Rgb16ConverterBase
{
    public Rgb16ToRgbUnpacker()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceIndex;
        int packed;
        
        int row = 0;
        
        while (row < height)
        {
            int destinationIndex;
            
            int rowStart = sourceOffset + this.SourceRowStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            int column = 0;
            while (column < width)
            {
                packed = (int)source[sourceIndex] | (int)source[sourceIndex + 1] << 8;
                byte red = (byte)(8.225806451612904 * (double)((packed & 31744) >> 10) + 0.5);
                
                byte green = (byte)(8.225806451612904 * (double)((packed & 992) >> 5) + 0.5);
                
                byte blue = (byte)(8.225806451612904 * (double)(packed & 31) + 0.5);
                destination[destinationIndex++] = red;
                destination[destinationIndex++] = green;
                destination[destinationIndex++] = blue;
                sourceIndex += 2;
                column = column + 1;
            }
            
            row++;
        }
    }

    protected override void ConvertRgb565(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceIndex;
        int packed;
        
        int row = 0;
        
        while (row < height)
        {
            int destinationIndex;
            
            int rowStart = sourceOffset + this.SourceRowStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            int column = 0;
            while (column < width)
            {
                packed = (int)source[sourceIndex] | (int)source[sourceIndex + 1] << 8;
                byte red = (byte)(8.225806451612904 * (double)((packed & 63488) >> 11) + 0.5);
                
                byte green = (byte)(4.0476190476190474 * (double)((packed & 2016) >> 5) + 0.5);
                
                byte blue = (byte)(8.225806451612904 * (double)(packed & 31) + 0.5);
                destination[destinationIndex++] = red;
                destination[destinationIndex++] = green;
                destination[destinationIndex++] = blue;
                sourceIndex += 2;
                column = column + 1;
            }
            
            row++;
        }
    }
}
