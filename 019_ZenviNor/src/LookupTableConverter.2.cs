/// <summary>
/// Maps each 4-byte source pixel to 3 output bytes through ColorTable, using the first three bytes
/// as indexes and skipping the fourth. Each output byte sums three table entries, one per input
/// byte, each read at the byte plus a multiple of 256. Because + binds tighter than &gt;&gt;, the
/// whole sum is shifted right by 16 before the byte cast. The largest index is 255 + 1792, so the
/// table needs at least 2048 entries. Source rows start SourceStride bytes apart.
/// </summary>
internal sealed class LookupTableConverter : LookupConverterBase2
{
    public LookupTableConverter()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceIndex;
        int destinationIndex;
        int row = 0;
        
        while (row < height)
        {
            int column;
            
            byte first;
            
            byte second;
            
            byte third;
            
            int rowStart = sourceOffset + this.SourceStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            column = 0;
            
            while (column < width)
            {
                first = source[sourceIndex++];
                
                second = source[sourceIndex++];
                
                third = source[sourceIndex++];
                
                sourceIndex++;
                
                destination[destinationIndex++] = (byte)(this.ColorTable[(int)first] + this.ColorTable[second + 256] + this.ColorTable[third + 512] >> 16);
                destination[destinationIndex++] = (byte)(this.ColorTable[first + 768] + this.ColorTable[second + 1024] + this.ColorTable[third + 1280] >> 16);
                destination[destinationIndex++] = (byte)(this.ColorTable[first + 1280] + this.ColorTable[second + 1536] + this.ColorTable[third + 1792] >> 16);
                column++;
            }
            
            row++;
        }
    }
}
