/// <summary>
/// Converts every 3-byte group of the whole source array into 3 output bytes, starting at index 0
/// in both arrays. The offset, size and stride arguments are not used. Each output is read from the
/// clamp table at clampOffset plus the first byte plus one more term: CrToRed of the third byte,
/// then the CbToGreen and CrToGreen sum shifted right by 16, then CbToBlue of the second byte.
/// </summary>
internal sealed class PaletteExpandConverter : IndexedConverterBase
{
    public PaletteExpandConverter()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        byte[] clampTable;
        
        int value;
        
        int clampOffset = DitherTables.GetClampOffset();
        clampTable = DitherTables.GetClampTable();
        int destinationIndex = 0;
        int sourceIndex = 0;
        
        while (sourceIndex < source.Length)
        {
            short luma = source[sourceIndex];
            
            short cb = source[sourceIndex + 1];
            
            short cr = source[sourceIndex + 2];
            value = clampTable[clampOffset + luma + this.CrToRed[(int)cr]];
            destination[destinationIndex++] = (byte)value;
            value = clampTable[clampOffset + luma + BitMath.ShiftRight(this.CbToGreen[(int)cb] + this.CrToGreen[(int)cr], 16)];
            destination[destinationIndex++] = (byte)value;
            value = clampTable[clampOffset + luma + this.CbToBlue[(int)cb]];
            destination[destinationIndex++] = (byte)value;
            sourceIndex += 3;
        }
    }
}
