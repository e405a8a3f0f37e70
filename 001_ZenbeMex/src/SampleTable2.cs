/*
 * Holds a lookup table of float sample rows with a layout byte array and a jrt format tag. Integer
 * input is scaled to floats, ushort rows divided by 65535 and byte rows by 255, so both maxima
 * become 1.0, and the format is set to Corrected or LGray respectively; float input keeps the
 * caller's type. Every constructor ends in Validate, which ties the row count to the layout.
 * Equals(object) defers to the typed Equals overload.
 */
using System;
using System.Diagnostics;
using System.Linq;

internal sealed partial class SampleTable2 : IEquatable<SampleTable2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly float[][] samples;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly jrt format;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int count;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte[] indices;

    public SampleTable2(float[][] lut, byte[] layout, jrt outputType)
    {
        ArgumentChecks2.eprv(lut, StringTable2.Lookup(-2076876636));
        ArgumentChecks2.eprv(layout, StringTable2.Lookup(-2077863526));
        samples = lut;
        format = outputType;
        count = layout.Length;
        // width comes from the first row only; Validate then requires every row to match it.
        width = lut[0].Length;
        indices = layout;
        Validate();
    }

    public SampleTable2(ushort[][] lut, byte[] layout)
    {
        ArgumentChecks2.eprv(lut, StringTable2.Lookup(-2076876636));
        ArgumentChecks2.eprv(layout, StringTable2.Lookup(-2077863526));
        samples = new float[lut.Length][];

        for (int i = 0; i < lut.Length; i++)
        {
            // Rows are written through GetSamples(), which returns the array just assigned to
            // samples, so readonly does not block filling it.
            GetSamples()[i] = new float[lut[i].Length];

            for (int j = 0; j < lut[i].Length; j++)
            {
                GetSamples()[i][j] = lut[i][j] / 65535.0f;
            }
        }

        format = jrt.Corrected;
        count = layout.Length;
        width = lut[0].Length;
        indices = layout;
        Validate();
    }

    public SampleTable2(byte[][] lut, byte[] layout)
    {
        ArgumentChecks2.eprv(lut, StringTable2.Lookup(-2076876636));
        ArgumentChecks2.eprv(layout, StringTable2.Lookup(-2077863526));
        samples = new float[lut.Length][];

        for (int i = 0; i < lut.Length; i++)
        {
            GetSamples()[i] = new float[lut[i].Length];

            for (int z = 0; z < lut[i].Length; z++)
            {
                GetSamples()[i][z] = lut[i][z] / 255.0f;
            }
        }

        format = jrt.LGray;
        count = layout.Length;
        width = lut[0].Length;
        indices = layout;
        Validate();
    }

    public float[][] GetSamples()
    {
        return samples;
    }

    public jrt GetFormat()
    {
        return format;
    }

    public int GetCount()
    {
        return count;
    }

    public int GetWidth()
    {
        return width;
    }

    public byte[] GetIndices()
    {
        return indices;
    }

    public override bool Equals(object obj)
    {
        // A null or non-SampleTable2 obj gives false; otherwise the typed overload decides.
        SampleTable2 other = obj as SampleTable2;
        return other != null && Equals(other);
    }

    public override int GetHashCode()
    {
        return HashCombiner3.dwlz(GetSamples(), GetFormat(), GetCount(), GetWidth(), GetIndices());
    }

    private void Validate()
    {
        // Count (the layout length) and width are each checked against the bounds 1 and 15.
        ArgumentChecks2.epsb(GetCount(), 1, 15, StringTable2.Lookup(-2077863539));
        ArgumentChecks2.epsb(GetWidth(), 1, 15, StringTable2.Lookup(-2077863499));
        ArgumentChecks2.eprw(GetSamples().Any<float[]>(HasWrongWidth), StringTable2.Lookup(-2077863460), StringTable2.Lookup(-2077863473));
        int i = 0;

        // Expected rows are the sum of layout[h] raised to count, then integer-divided by count:
        // layout {2,2,2} gives (8+8+8)/3 = 8 rows, layout {3,3} gives (9+9)/2 = 9.
        for (int h = 0; h < GetCount(); h++)
        {
            i += (int)(Math.Pow(GetIndices()[h], GetCount()));
        }

        i /= GetCount();
        ArgumentChecks2.eprv(GetSamples().Length == i, StringTable2.Lookup(-2077863460), StringTable2.Lookup(-2077863450));
    }

    private bool HasWrongWidth(float[] layoutUnit)
    {
        return !(layoutUnit.Length == GetWidth());
    }
}
