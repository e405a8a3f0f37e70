/// <summary>
/// Packs 4-byte source pixels into 2-byte little-endian values; the fourth byte is never read. Each
/// of the first three bytes is divided by 8.2258..., rounded by adding 0.5, masked to 5 bits and
/// placed at bits 0..4, 5..9 and 10..14. For example, 255 becomes 31 and 128 becomes 16, so bytes
/// 255, 0, 0 give 0x001F, written as 0x1F then 0x00. Rows start SourceRowStride bytes apart.
/// </summary>
internal sealed class Rgb555Packer : ChannelConverterBase
{
    public Rgb555Packer()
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
            int column = 0;
            
            while (column < width)
            {
                sourceIndex = column * 4 + rowStart;
                
                byte first = source[sourceIndex++];
                
                byte second = source[sourceIndex++];
                
                byte third = source[sourceIndex];
                packed = 31 & (int)((double)first / 8.225806451612904 + 0.5) | (31 & (int)((double)second / 8.225806451612904 + 0.5)) << 5 | (31 & (int)((double)third / 8.225806451612904 + 0.5)) << 10;
                destination[destinationIndex++] = (byte)packed;
                destination[destinationIndex++] = (byte)((packed & 65280) >> 8);
                column++;
            }
            
            row++;
        }
    }
}
