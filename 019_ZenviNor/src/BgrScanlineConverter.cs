internal sealed class BgrScanlineConverter : YCbCrConverterBase
{
    protected override void ConvertScanlines(byte[] source, int sourceOffset, int startBit, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int index = 0;
        int temp;
        byte[] colorTable;
        int colorIndex;
        byte cb, cr;
        int rangeOffset = PaletteLookup.GetRangeOffset();
        colorTable = PaletteLookup.GetRangeTable();
        int[] crToRedTable = YCbCrConverterBase.crToRed;
        int[] cbToGreenTable = YCbCrConverterBase.cbToGreen;
        int[] crToGreenTable = YCbCrConverterBase.crToGreen;
        int[] cbToBlueTable = YCbCrConverterBase.cbToBlue;

        // Walks the whole source array in steps of three. It does not use width, height or the
        // offsets, and writes from index 0 of the destination.
        for (temp = 0; temp < source.Length; temp += 3)
        {
            byte luma = source[temp];
            cb = source[temp + 1];
            cr = source[temp + 2];

            // The range offset shifts the index so that negative chroma contributions stay inside
            // the clamping table.
            colorIndex = rangeOffset + luma;
            byte redByte = colorTable[colorIndex + crToRedTable[cr]];
            // The green terms appear to be fixed-point values; their sum is shifted right by 16
            // before indexing.
            byte greenByte = colorTable[colorIndex + ((cbToGreenTable[cb] + crToGreenTable[cr]) >> 16)];
            byte blueByte = colorTable[colorIndex + cbToBlueTable[cb]];
            destination[index++] = blueByte;
            destination[index++] = greenByte;
            destination[index++] = redByte;
        }
    }
}
