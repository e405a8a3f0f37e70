/*
 * Expands gradient stop values into a 256-entry byte table by linear interpolation between
 * neighbouring stops. GetBytes rebuilds the table on every call.
 */
using System;

internal sealed class GradientLookupTable : IDataBlock
{
    private int stopCount;
    public byte[] table;
    public int[] stops;

    public GradientLookupTable(int[] values)
    {
        stops = values;
        stopCount = values.Length;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public byte[] GetBytes()
    {
        BuildTable();
        return table;
    }

    private void BuildTable()
    {
        int lower = default(int);
        int upper;

        table = new byte[256];
        for (int i = 0; i <= 255; i++)
        {
            // The integer product is divided by 255f. With 3 stops, i=128 gives 256/255 ≈ 1.004,
            // so lower is 1, upper is 2 and the fraction is about 0.004.
            float position = i * (stopCount - 1) / 255f;
            lower = (int) Math.Floor((double) position);
            // At i=255 the position equals the last stop, so upper is clamped to it. A single stop
            // always uses index 0 for both.
            if (lower + 1 > stopCount - 1)
            {
                upper = stopCount - 1;
            }
            else
            {
                upper = lower + 1;
            }

            float fraction = position - (float) lower;
            table[i] = (byte) (int) ((float) stops[lower] + fraction * (float) (stops[upper] - stops[lower]));
        }
    }
}
