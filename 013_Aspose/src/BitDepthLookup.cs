/*
 * Maps an index to an integer for the 1-, 4- and 8-bit indexed pixel formats, using three tables
 * filled once during static initialization from PixelFormatTables.
 */
using System;
using Aspose.Drawing.Imaging;
internal static class BitDepthLookup
{
    private static int[] oneBitTable = BitDepthLookup.ReadValues(PixelFormatTables.d());

    private static int[] fourBitTable = BitDepthLookup.ReadValues(PixelFormatTables.v());

    private static int[] eightBitTable = BitDepthLookup.ReadValues(PixelFormatTables.c());

    public static int Lookup(Aspose.Drawing.Imaging.PixelFormat format, int index)
    {
        switch (format)
        {
            case Aspose.Drawing.Imaging.PixelFormat.Format4bppIndexed:
                return BitDepthLookup.fourBitTable[index];
            case Aspose.Drawing.Imaging.PixelFormat.Format1bppIndexed:
                return BitDepthLookup.oneBitTable[index];
            default:
                if (format != Aspose.Drawing.Imaging.PixelFormat.Format8bppIndexed)
                {
                    throw new NotSupportedException();
                }
                // Any other format throws NotSupportedException; an index outside the chosen table
                // throws IndexOutOfRangeException.
                return BitDepthLookup.eightBitTable[index];
        }
    }

    private static int[] ReadValues(ElementGroup group)
    {
        // Copies lak() of each item in order, so the table length equals the group's item count.
        int[] values = new int[group.GetItems().Length];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = group.GetItems()[i].lak();
        }
        return values;
    }
}
