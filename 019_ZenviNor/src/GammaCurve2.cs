/*
 * Builds a 256-entry byte lookup table from gain, gamma and offset. The table is rebuilt on every
 * GetBytes call, so changes to the public fields take effect on the next call.
 */
using System;

internal sealed class GammaCurve2 : IDataBlock
{
    public float Gamma;

    public byte[] Table;

    public float Gain;

    public float Offset;

    public byte[] GetBytes()
    {
        BuildTable();
        return Table;
    }

    private void BuildTable()
    {
        Table = new byte[256];
        for (int i = 0; i <= 255; i++)
        {
            // Each index is normalized to 0..1, raised to Gamma, multiplied by Gain and shifted by
            // Offset, then scaled back by 255. For example, Gain 1, Gamma 1 and Offset 0 give num
            // = i.
            int num = (int)Math.Round(255.0 * (Gain * Math.Pow((double)((float)i / 255f), (double)Gamma) + (double)Offset));
            // Results outside 0..255 are clamped before the cast to byte, so a negative Offset
            // yields zeros rather than wrapped values.
            if (num > 255)
            {
                num = 255;
            }
            else if (num < 0)
            {
                num = 0;
            }
            Table[i] = (byte)num;
        }
    }

    /// <summary>
    /// The arguments arrive as gain, gamma, offset, which differs from the order of the field
    /// declarations.
    /// </summary>
    public GammaCurve2(float a, float b, float c)
    {
        Gain = a;
        Gamma = b;
        Offset = c;
    }
}
