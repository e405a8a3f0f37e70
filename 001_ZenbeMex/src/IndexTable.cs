/*
 * Parses a record that holds three 32-bit header values (format, kind, count) followed by count
 * 16-bit indices. It validates the count against the buffer before reading, and also provides
 * scaling helpers between integers and doubles.
 */
using System;
using System.Text;

internal sealed class IndexTable : TagRecord
{
    #region Fields
    public int Format;

    public int Kind;

    public int Count;

    public int[] Indices;
    #endregion

    #region Constructor
    protected internal IndexTable(int p_recordFunction, byte[] p_data, int p_offset, int p_size)
        : base(p_recordFunction, p_data, p_offset, p_offset + 8)
    {
        Format = BinaryRecord.ReadInt(p_data, p_offset);
        Kind = BinaryRecord.ReadInt(p_data, (int)(p_offset + 4));
        Count = BinaryRecord.ReadInt(p_data, (int)(p_offset + 8));
        // Count × 2 is computed in long so a huge count cannot overflow. With offset 0 and Count
        // 3, the record needs 12 + 6 = 18 bytes.
        if (Count < 0 || (long)p_offset + 12 + (long)Count * 2 > p_data.Length)
        {
            throw new ArgumentOutOfRangeException(nameof(p_data));
        }
        Indices = new int[Count];
        for (int i = 0; i < Count; i++)
        {
            // Indices start 12 bytes after the offset and take 2 bytes each; masking with 0xFFFF
            // makes them unsigned, 0..65535.
            Indices[i] = BinaryRecord.ReadShort(p_data, (int)(p_offset + 12 + i * 2)) & 0xFFFF;
        }
    }

    #endregion

    #region Converter

    /// <summary>
    /// Represents this record as a <see cref="string"/>.
    /// </summary>
    public override string ToString()
    {
        return new StringBuilder("[").Append(base.ToString()).Append(", pointCount=").Append(Convert.ToString(Count)).Append(", polygons.length=" + Convert.ToString(Indices.Length) + StringTable2.Lookup(-2076918933)).Append(']').ToString();
    }

    /// <summary>
    /// Maps 0..65535 onto 0..1; 65535 gives 1.0.
    /// </summary>
    public static double ToNormalized(int i) { return i / 65535D; }
    /// <summary>
    /// Rounds to nearest by adding 0.5 before Floor: 0.25 gives 16383.75 + 0.5, floored to 16384.
    /// </summary>
    public static Int16 ToShortScaled(double d) { return (Int16)Math.Floor((d * 65535) + 0.5); }

    /// <summary>
    /// Reads a fixed-point value with 8 fractional bits: 384 gives 1.5.
    /// </summary>
    public static double FromFixed8(int i) { return i / 256D; }
    #endregion

    #region Methods
    public int GetIndex(int i)
    {
        return Indices[i];
    }
    #endregion
}
