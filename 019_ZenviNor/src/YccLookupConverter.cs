/// <summary>
/// Converts interleaved Y, Cb, Cr rows to 15-bit color, two bytes per pixel with the low byte
/// first. Source rows start SourceStride apart from sourceOffset, and destination rows start
/// destinationStride apart from destinationOffset, so padding is skipped on both sides. Each
/// channel from the lookup tables is packed to 5 bits, with blue lowest and red highest.
/// </summary>
internal sealed class YccLookupConverter : LookupRowConverterBase
{
    public YccLookupConverter()
    {
    }

    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int width, int rowCount, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceIndex, row, destIndex, column;
        int tableOffset = ColorTableProvider.GetTableOffset();
        byte[] table = ColorTableProvider.GetTable();
        for (row = 0; row < rowCount; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            destIndex = row * destinationStride + destinationOffset;
            for (column = 0; column < width; column++)
            {
                sourceIndex = column * 3 + rowStart;
                short luma = source[sourceIndex++];
                short blueDifference = source[sourceIndex++];
                short redDifference = source[sourceIndex++];
                byte red = table[tableOffset + luma + CrToRed[(int)redDifference]];
                // The two green chroma terms are summed and then shifted right by 16 through
                // BitMath.ShiftRight; red and blue use their table entries directly.
                byte green = table[tableOffset + luma + BitMath.ShiftRight(CbToGreen[(int)blueDifference] + CrToGreen[(int)redDifference], 16)];
                byte blue = table[tableOffset + luma + CbToBlue[(int)blueDifference]];
                int packed = (31 & (int)(blue / 8.225806451612904 + 0.5)) | ((31 & (int)(green / 8.225806451612904 + 0.5)) << 5) | ((31 & (int)(red / 8.225806451612904 + 0.5)) << 10);
                destination[destIndex++] = (byte)packed;
                destination[destIndex++] = (byte)((packed & 65280) >> 8);
            }
        }
    }
}
