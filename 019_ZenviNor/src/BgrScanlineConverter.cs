/// <summary>
/// Converts interleaved three-byte luma, Cb, Cr pixels into three-byte blue, green, red output, one
/// row at a time. Each channel is read from the shared range table at the range offset plus luma,
/// moved by offsets taken from the base class's chroma tables.
/// </summary>
internal sealed class BgrScanlineConverter : YCbCrConverterBase
{
    protected override void ConvertScanlines(byte[] source, int sourceOffset, int startBit, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int index;
        int temp;
        byte[] colorTable;
        int colorIndex;
        byte cb, cr;
        // Every lookup below starts from this offset plus the luma byte, and the chroma offsets
        // are added to that base.
        int rangeOffset = PaletteLookup.GetRangeOffset();
        colorTable = PaletteLookup.GetRangeTable();
        int[] crToRedTable = YCbCrConverterBase.crToRed;
        int[] cbToGreenTable = YCbCrConverterBase.cbToGreen;
        int[] crToGreenTable = YCbCrConverterBase.crToGreen;
        int[] cbToBlueTable = YCbCrConverterBase.cbToBlue;

        // Walks width by height pixels of three bytes each; source rows step by TargetStride from
        // the source offset, destination rows by the destination stride from its offset.
        for (int y = 0; y < height; y++)
        {
            temp = sourceOffset + TargetStride * y;
            index = destinationOffset + y * destinationStride;
            for (int x = 0; x < width; x++)
            {
                byte luma = source[temp++];
                cb = source[temp++];
                cr = source[temp++];

                colorIndex = rangeOffset + luma;
                byte redByte = colorTable[colorIndex + crToRedTable[cr]];
                // The two green tables are summed and then shifted right by 16, so they hold
                // fixed-point values scaled by 65536. The red and blue tables are used as offsets
                // without a shift.
                byte greenByte = colorTable[colorIndex + ((cbToGreenTable[cb] + crToGreenTable[cr]) >> 16)];
                byte blueByte = colorTable[colorIndex + cbToBlueTable[cb]];
                // Output bytes go out in blue, green, red order, the reverse of how they were
                // computed.
                destination[index++] = blueByte;
                destination[index++] = greenByte;
                destination[index++] = redByte;
            }
        }
    }
}
