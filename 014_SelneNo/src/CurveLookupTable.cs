using System;
using System.Linq;

///  <summary>
/// Represents a lookup table interpolated from the supplied values.
///  </summary>
[Configuration(FormatKind.Binary)]
internal sealed class CurveLookupTable : IDigestSource
{
    [Serialized]
    private int _count;

    [Serialized]
    public byte[] Table;

    [Serialized]
    public int[] Values;

    ///  <summary>
    /// Initializes a new instance of the <see cref="CurveLookupTable" /> class.
    ///  </summary>
    [DefaultConstructor]
    private CurveLookupTable()
    {
    }

    public CurveLookupTable(int[] values)
    {
        this.Values = values;
        this._count = values.Length;
    }

    /// <summary>
    /// The table is rebuilt on every call.
    /// </summary>
    public byte[] GetDigest()
    {
        this.BuildTable();

        return this.Table;
    }

    ///  <summary>
    /// Calculates the table.
    ///  </summary>
    private void BuildTable()
    {
        this.Table = new byte[0x100];

        for (int i = 0; i <= 255; ++i)
        {
            // Maps i onto the range 0..count-1. With 5 values, i=128 gives 2.008, so the result is
            // values[2] plus 0.008 of the step to values[3].
            float gray = (i * (this._count - 1)) / 255F;
            int floor = (int)System.Math.Floor(gray);
            // The upper index is clamped so that i=255 does not read past the end.
            int ceil = (floor + 1) > (this._count - 1) ? (this._count - 1) : (floor + 1);
            float dgray = gray - floor;

            // The cast truncates, and values outside 0..255 wrap around.
            this.Table[i] = (byte)(int)(this.Values[floor] + (dgray * (this.Values[ceil] - this.Values[floor])));
        }
    }
}
