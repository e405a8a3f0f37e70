/*
 * Unpacks pixels stored several to a byte into ints by table lookup. Each source byte selects a
 * row of the lookup table, and one entry per pixel slot is copied out, so no bit masking happens
 * here.
 */
using System;
using ZenviNor;

internal sealed class PaletteRowUnpacker : RasterBitWriter
{
    /// <summary>
    /// Indexed first by source byte value, then by pixel slot within that byte; each row needs 8 /
    /// bits-per-pixel entries.
    /// </summary>
    private readonly int[][] lookupTable;
    public PaletteRowUnpacker(int width, int height, int bitsPerPixel, int[][] lookup, Rectangle bounds) : base(width, height, bitsPerPixel, bounds)
    {
        lookupTable = lookup;
    }
    #region Methods

    #region Protected Methods

    /// <summary>
    /// Only out_pointer's advance reaches the caller. Example at 2 bits per pixel, shift 0, six
    /// pixels: four values come from the first byte's row, then shift hits 8 and pointer moves by
    /// GetBlockWordCount(); two more come from the next byte, leaving shift 4.
    /// </summary>
    protected override void WritePixels(object out_object, ref int out_pointer, System.Collections.Generic.IList<byte> buffer, int pointer, int shift, int out_end_pointer)
    {
        int[] out_array = (int[])out_object;
        int words_per_block = GetBlockWordCount();

        int current_out_pointer = 0;
        while (current_out_pointer < out_end_pointer)
        {
            int offset = shift / BitsPerPixel();
            int peek_shift = (8 - shift) / BitsPerPixel();
            int next_out_pointer = Math.Min(out_end_pointer - current_out_pointer, peek_shift);
            int[] lut_bank = lookupTable[buffer[pointer]];
            int current_offset = offset;

            for (int t = 0; t < next_out_pointer; t++)
            {
                out_array[out_pointer++] = lut_bank[current_offset++];
            }

            current_out_pointer += next_out_pointer;
            shift += next_out_pointer * BitsPerPixel();

            if (shift == 8)
            {
                shift = 0;
                pointer += words_per_block;
            }
        }
    }
    #endregion Protected Methods
    #endregion Methods
}
