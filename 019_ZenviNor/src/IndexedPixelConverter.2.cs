/// <summary>
/// Converts YCbCr pixels to 32-bit BGRA with alpha 255, using the tables from ColorLookupTables and
/// ColorLookupBase. ConvertRow takes interleaved Y, Cb, Cr triplets, and ConvertRegion takes three
/// separate planes and a rectangle. Both write their output densely from destination index 0.
/// </summary>
internal sealed class IndexedPixelConverter : ColorLookupBase
{
    public IndexedPixelConverter()
    {
    }

    /// <summary>
    /// Walks the whole source array from index 0 in steps of 3, so its length must be a multiple of
    /// 3 and the destination must hold 4 bytes per triplet; a 6-byte source fills 8 destination
    /// bytes.
    /// </summary>
    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int width, int rowCount, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destIndex = 0;
        int sourceIndex, lumaIndex;
        byte blueDifference, redDifference;
        int tableOffset = ColorLookupTables.GetTableOffset();
        for (sourceIndex = 0; sourceIndex < source.Length; sourceIndex += 3)
        {
            byte luma = source[sourceIndex];
            blueDifference = source[sourceIndex + 1];
            redDifference = source[sourceIndex + 2];
            lumaIndex = tableOffset + luma;
            byte red = ColorLookupTables.GetTable()[lumaIndex + ColorLookupBase.CrToRed[redDifference]];
            // In C#, + binds tighter than >>, so the two green chroma terms are summed before the
            // shift by 16; the red and blue entries are added to the luma index directly.
            byte green = ColorLookupTables.GetTable()[lumaIndex + (ColorLookupBase.CbToGreen[blueDifference] + ColorLookupBase.CrToGreen[redDifference] >> 16)];
            byte blue = ColorLookupTables.GetTable()[lumaIndex + ColorLookupBase.CbToBlue[blueDifference]];
            destination[destIndex++] = blue;
            destination[destIndex++] = green;
            destination[destIndex++] = red;
            destination[destIndex++] = 255;
        }
    }

    /// <summary>
    /// Reads planes 0, 1 and 2 as Y, Cb and Cr at the same index, over rowCount rows of the
    /// rectangle. With planeStride 100, planeOffset 0 and an area at left 10, top 2 and width 20,
    /// reading starts at 210, ends the first row at 230, then skips rowGap 80 to reach 310, the
    /// start of the next row.
    /// </summary>
    protected override void ConvertRegion(ZenviNor.Rectangle area, byte[][] planes, int planeOffset, int sourceLength, int width, int rowCount, byte[] destination, int destinationOffset, int destinationStride, int planeStride)
    {
        int destIndex = 0;
        int sourceIndex;
        byte[] table;
        int row, column, lumaIndex;
        byte blueDifference, redDifference;
        int rowGap = planeStride - area.Width;
        sourceIndex = planeOffset + area.Left + area.Top * planeStride;
        int tableOffset = ColorLookupTables.GetTableOffset();
        table = ColorLookupTables.GetTable();
        byte[] lumaPlane = planes[0];
        byte[] blueDifferencePlane = planes[1];
        byte[] redDifferencePlane = planes[2];
        for (row = 0; row < rowCount; row++)
        {
            column = area.Left;
            // rowGap assumes that this span from Left to Right is area.Width pixels long.
            for (; column < area.Right; column++)
            {
                byte luma = lumaPlane[sourceIndex];
                blueDifference = blueDifferencePlane[sourceIndex];
                redDifference = redDifferencePlane[sourceIndex];
                lumaIndex = tableOffset + luma;
                byte red = table[lumaIndex + ColorLookupBase.CrToRed[redDifference]];
                byte green = table[lumaIndex + (ColorLookupBase.CbToGreen[blueDifference] + ColorLookupBase.CrToGreen[redDifference] >> 16)];
                byte blue = table[lumaIndex + ColorLookupBase.CbToBlue[blueDifference]];
                destination[destIndex++] = blue;
                destination[destIndex++] = green;
                destination[destIndex++] = red;
                destination[destIndex++] = 255;
                sourceIndex++;
            }

            sourceIndex += rowGap;
        }
    }
}
