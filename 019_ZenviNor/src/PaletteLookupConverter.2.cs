/// <summary>
/// Converts rows of 3-byte pixels, read as luma, cb and cr, into 4-byte pixels that end in 255.
/// Each of the first three outputs is read from the clamp table at clampOffset + luma plus a term
/// from LookupConverterBase's static tables. The terms are CrToRed[cr] for the first output,
/// CbToGreen[cb] + CrToGreen[cr] passed through BitMath.ShiftRight by 16 for the second, and
/// CbToBlue[cb] for the third. Source rows start SourceRowStride bytes apart.
/// </summary>
internal sealed class PaletteLookupConverter : LookupConverterBase
{
    public PaletteLookupConverter()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        byte[] clampTable;
        
        int row;
        
        int clampOffset = LookupTables.GetClampOffset();
        clampTable = LookupTables.GetClampTable();
        row = 0;
        
        while (row < height)
        {
            int destinationIndex;
            
            int sourceIndex = sourceOffset + this.SourceRowStride * row;
            destinationIndex = destinationOffset + destinationStride * row;
            int column = 0;
            
            while (column < width)
            {
                byte luma = source[sourceIndex++];
                
                byte cb = source[sourceIndex++];
                
                byte cr = source[sourceIndex++];
                destination[destinationIndex++] = clampTable[clampOffset + luma + LookupConverterBase.CrToRed[(int)cr]];
                destination[destinationIndex++] = clampTable[clampOffset + luma + BitMath.ShiftRight(LookupConverterBase.CbToGreen[(int)cb] + LookupConverterBase.CrToGreen[(int)cr], 16)];
                destination[destinationIndex++] = clampTable[clampOffset + luma + LookupConverterBase.CbToBlue[(int)cb]];
                destination[destinationIndex++] = byte.MaxValue;
                column++;
            }
            
            row++;
        }
    }
}
