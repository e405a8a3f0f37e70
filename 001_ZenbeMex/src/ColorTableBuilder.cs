/*
 * Converts YCbCr samples to RGB through lookup tables. BuildTables must run first: it fills the
 * per-channel tables from the colour coefficients and reference ranges. After that, Convert only
 * adds table entries and saturates the sum through a shared clamp table. Chroma contributions to
 * the colour channels are kept in 16.16 fixed point.
 */
using System;

internal sealed class ColorTableBuilder
{
    /// <summary>
    /// Clamp table: entries 0..255 hold 0, 256..511 hold the identity and 512..1023 hold 255, so
    /// any sum offset by 256 saturates to a byte.
    /// </summary>
    private byte[] rangeLimit;

    private int[] crToRed;

    private int[] cbToBlue;

    private int[] crToGreen;

    private int[] cbToGreen;

    private int[] lumaTable;

    public ColorTableBuilder()
    {
        rangeLimit = new byte[1024];
        crToRed = new int[256];
        cbToBlue = new int[256];
        crToGreen = new int[256];
        cbToGreen = new int[256];
        lumaTable = new int[256];
    }

    public void BuildTables(float[] coefficients, float[] referenceRange)
    {
        System.Array.Clear(rangeLimit, 0, 256);
        int index, value;
        for (value = 0; value < 256; value++)
        {
            rangeLimit[256 + value] = (byte)value;
        }

        int upperStart = 512;
        int upperEnd, position;
        for (position = upperStart, upperEnd = upperStart + 512; position < upperEnd; position++)
        {
            rangeLimit[position] = 255;
        }

        float kr, kg, kb, crFactor, cbFactor;
        kr = coefficients[0];
        kg = coefficients[1];
        kb = coefficients[2];
        // Fixed-point multipliers: for example, kr 0.299 gives crFactor 1.402, and crRed is
        // ToFixed(1.402) = 91881.
        crFactor = 2f - 2f * kr;
        int crRed = ToFixed(crFactor);
        int crGreen = -ToFixed(kr * crFactor / kg);
        cbFactor = 2f - 2f * kb;
        int cbBlue = ToFixed(cbFactor);
        int cbGreen = -ToFixed(kb * cbFactor / kg);
        int cr, cb, offset;
        for (index = 0, offset = -128; index < 256; index++, offset++)
        {
            cr = Scale(offset, referenceRange[4] - 128, referenceRange[5] - 128, 127f);
            cb = Scale(offset, referenceRange[2] - 128, referenceRange[3] - 128, 127f);
            crToRed[index] = (crRed * cr + 32768) >> 16;
            cbToBlue[index] = (cbBlue * cb + 32768) >> 16;
            // The green terms stay unshifted so both chroma parts are summed before one shift in
            // Convert; the 32768 rounding half is added only to cbToGreen, so it is counted once.
            crToGreen[index] = crGreen * cr;
            cbToGreen[index] = cbGreen * cb + 32768;
            // Rescales luma to 0..255: with a range of 16..235, input 16 gives 0 and 235 gives
            // 219*255/219 = 255.
            lumaTable[index] = Scale(offset + 128, referenceRange[0], referenceRange[1], 255f);
        }
    }

    /// <summary>
    /// Caps luma at 255 and clamps both chroma values to 0..255 so each can index the 256-entry
    /// tables.
    /// </summary>
    public void Convert(int luma, int cb, int cr, out int red, out int green, out int blue)
    {
        luma = Min(luma, 255);
        cb = Clamp(cb, 0, 255);
        cr = Clamp(cr, 0, 255);
        red = rangeLimit[256 + lumaTable[luma] + crToRed[cr]];
        green = rangeLimit[256 + lumaTable[luma] + ((cbToGreen[cb] + crToGreen[cr]) >> 16)];
        blue = rangeLimit[256 + lumaTable[luma] + cbToBlue[cb]];
    }

    private static int ToFixed(float value)
    {
        return (int)(value * 65536 + 0.5);
    }

    private static int Scale(int value, float min, float max, float range)
    {
        // Maps value from min..max onto 0..range with integer truncation; a span that truncates to
        // zero is replaced by a divisor of 1.
        return (int)((value - (int)min) * range / ((((int)(max - min)) != 0) ? (max - min) : 1f));
    }

    private static int Clamp(int value, int min, int max)
    {
        if (value >= min && value <= max)
        {
            return value;
        }
        else if (value < min)
        {
            return min;
        }
        else
        {
            return max;
        }
    }

    private static int Min(int value, int max)
    {
        if (value <= max)
        {
            return value;
        }
        else
        {
            return max;
        }
    }
}
