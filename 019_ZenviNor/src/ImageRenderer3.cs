/*
 * Runs a per-block action over a rectangular area, pairing an int pixel array with a byte array of
 * block data. The two public entry points reject null arrays and differ only in the action they
 * pass: one passes BlockColorEncoder.WriteBlock, the other BlockDecoder2.DecodeBlock. RenderBlocks
 * counts blocks along each axis with CellIndexHelper.CountBlocks and calls the action for every
 * block, row by row, passing the same BufferCursor over the bytes each time.
 */
using System;
using Rectangle = ZenviNor.Rectangle;

internal static class ImageRenderer3
{
    private delegate void TileAction(BufferCursor readHelper, int x, int y, Rectangle area, int[] block);

    public static void RenderWithNullCheckA(int[] block, byte[] bits, Rectangle area)
    {
        if (block == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923689643));
        if (bits == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923689638));
        RenderBlocks(block, bits, area, BlockColorEncoder.WriteBlock);
    }

    public static void RenderWithNullCheckB(int[] block, byte[] bits, Rectangle area)
    {
        if (block == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923689681));
        if (bits == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923689676));
        RenderBlocks(block, bits, area, BlockDecoder2.DecodeBlock);
    }

    private static void RenderBlocks(int[] block, byte[] bits, Rectangle area, TileAction action)
    {
        int columns = CellIndexHelper.CountBlocks(area.Width);
        int rows = CellIndexHelper.CountBlocks(area.Height);
        BufferCursor helper = new BufferCursor(bits);
        for (int y = 0; y < rows; y++)
        {
            for (int x = 0; x < columns; x++)
            {
                action(helper, x, y, area, block);
            }
        }
    }
}
