/*
 * Remaps packed indexed pixels through a 256-entry byte table. BuildPalette fills awuk so that
 * each possible source byte maps to a byte whose packed indices have been translated, either
 * through a custom conversion table or by nearest-colour matching against amxa. UnpackIndexedRows
 * then swaps each source byte for its table entry, so BuildPalette must run first.
 */
using System;
using SelneNo;

internal sealed class IndexedPixelConverter : PixelConverterBase
{
    protected override void BuildPalette()
    {
        if (amwz == null)
            throw new ArgumentNullException(ResourceStrings.alzw(1652391777));
        if (amxa == null)
            throw new ArgumentNullException(ResourceStrings.alzw(1652391765));

        awuk = new byte[1 << 8];

        // amww is the width in bits of one packed index. For example, amww = 4 gives 16 colours,
        // mask 0xF and two indices per byte.
        int colorCount = 1 << amww;
        int pixelMask = colorCount - 1;
        int packedPixels = 8 / amww;
        int mask = pixelMask;
        //if we specified custom converter we are going to use it
        if (amxb == DitheringMethods.CustomConverter)
        {
            byte[] conversionTable = amxm(amxc, amwv, amwv, colorCount, colorCount);
            for (var i = 0; i < 1 << 8; i++)
            {
                int shift = 8 - amww;
                byte packedValue = 0;
                for (int j = 0; j < packedPixels; j++)
                {
                    // The shift starts at 8 - amww, so the first index comes from the high bits.
                    // With amww = 2, byte 0xB4 (10 11 01 00) yields indices 2, 3, 1 and 0 in that
                    // order.
                    int index = ((i >> shift) & pixelMask);
                    packedValue |= (byte)(conversionTable[index] << shift);
                    shift -= amww;
                }
                awuk[i] = packedValue;
            }
        }
        else
        {
            int[] allColors = PixelConverterBase.amxl(amwz, amww).Argb32Entries;
            NearestColorMatcher matcher = new NearestColorMatcher(amxa);
            for (var i = 0; i < 1 << 8; i++)
            {
                int shift = 8 - amww;
                byte packedValue = 0;
                for (int j = 0; j < packedPixels; j++)
                {
                    int index = (i >> shift) & pixelMask;
                    int color = (int)allColors[index];
                    int nearestColor = matcher.GetNearestColorIndex(color);
                    // A matched index wider than amww bits would spill into the neighbouring
                    // packed slot, so it is replaced by amxd.
                    if (nearestColor > mask)
                        nearestColor = amxd;
                    packedValue |= (byte)(nearestColor << shift);
                    shift -= amww;
                }
                awuk[i] = packedValue;
            }
        }
    }
    protected override void UnpackIndexedRows(
        byte[] data,
        int rowIdx,
        int imageLeft,
        int imageWidth,
        int imageHeight,
        //destination 
        byte[] output,
        int outputRowIdx,
        int packedValuesPerByte
    )
    {
        // imageLeft is counted in bits here. With imageLeft = 4, width = 3 and amww = 4, the last
        // byte is (4 + 12 - 1) / 8 = 1, the first is 0, and each row remaps 2 whole bytes, edge
        // pixels included.
        int left = (int)((imageLeft + imageWidth * amww - 1) / 8);
        int firstByteInSource = (int)(imageLeft / 8);
        int sourceBytesPerRun = (int)(left - firstByteInSource + 1);
        for (int i = 0; i < imageHeight; i++)
        {
            // Source rows are amwt bytes apart, and output rows step by the last argument.
            int dataRowIdx = rowIdx + amwt * i - 0;
            int outXIdx = i*packedValuesPerByte + outputRowIdx; //row in output
            for (int j = 0; j < sourceBytesPerRun; j++)
            {
                byte value = awuk[data[dataRowIdx + j]];
                output[outXIdx + j] = value;
            }
        }
    }
}
