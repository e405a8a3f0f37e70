/*
 * Serialises values through the wrapped BinaryWriter, so every multi-byte value comes out
 * little-endian. Composite values are written as their parts in a fixed order: points as X then Y,
 * rectangles as X, Y, Width, Height, and matrices as six components. Arrays of floats carry a
 * count in front of them. A caller writes a record's data and then calls WritePadding with that
 * data's length to bring it to a 4-byte boundary.
 */
using System.Drawing;

internal sealed class BinaryRecordWriter
{
    private readonly System.IO.BinaryWriter bw;

    public BinaryRecordWriter(System.IO.BinaryWriter bw)
    {
        this.bw = bw;
    }

    public void WriteValue(int value)
    {
        this.bw.Write((int)value);
    }

    public void WriteValue(uint value)
    {
        this.bw.Write((uint)value);
    }

    public void WriteValue(short value)
    {
        this.bw.Write((short)value);
    }

    public void WriteValue(ushort value)
    {
        this.bw.Write((ushort)value);
    }

    public void WriteValue(float value)
    {
        this.bw.Write((float)value);
    }

    /// <summary>
    /// Writes a 4-byte element count and then each float, so {1f, 2f} takes 4 + 2 × 4 = 12 bytes.
    /// </summary>
    public void WriteValue(float[] value)
    {
        this.WriteValue((int)value.Length);
        foreach (float i in value)
        {
            this.WriteValue((float)i);
        }
    }

    public void WriteValue(byte value)
    {
        this.bw.Write((byte)value);
    }

    public void WriteValue(PointF value)
    {
        this.WriteValue((float)value.X);
        this.WriteValue((float)value.Y);
    }

    public void WriteValue(RectangleF value)
    {
        this.WriteValue((float)value.X);
        this.WriteValue((float)value.Y);
        this.WriteValue((float)value.Width);
        this.WriteValue((float)value.Height);
    }

    /// <summary>
    /// Unlike RectangleF, each field is narrowed to a 16-bit short, so this form takes 8 bytes
    /// rather than 16.
    /// </summary>
    public void WriteValue(Rectangle value)
    {
        this.WriteValue((short)value.X);
        this.WriteValue((short)value.Y);
        this.WriteValue((short)value.Width);
        this.WriteValue((short)value.Height);
    }

    /// <summary>
    /// Writes the same fixed 4-byte value on every call.
    /// </summary>
    public void WriteMarker()
    {
        this.bw.Write((uint)3686797314U);
    }

    public void WriteValue(ColorValue2 v)
    {
        this.bw.Write(v.dick());
    }

    /// <summary>
    /// The six components are written as floats in this order, and a reader must take them back in
    /// the same order.
    /// </summary>
    public void WriteValue(TransformMatrix v)
    {
        this.WriteValue(v.elgc());
        this.WriteValue(v.elgd());
        this.WriteValue(v.elge());
        this.WriteValue(v.elgf());
        this.WriteValue(v.elgg());
        this.WriteValue(v.elgh());
    }

    public void WriteValue(byte[] value)
    {
        this.bw.Write(value);
    }

    /// <summary>
    /// Writes only the Lenght bytes that start at Start, not the whole array.
    /// </summary>
    public void WriteValue(byte[] value, int Start, int Lenght)
    {
        this.bw.Write(value, Start, Lenght);
    }

    /// <summary>
    /// The padding depends only on the length passed in, not on the stream position. A length of 5
    /// gives align 4 − 1 = 3 and writes three zero bytes; a length of 8 writes none.
    /// </summary>
    public void WritePadding(int length)
    {
        int align = 0;
        if (length % 4 != 0)
            // align on 4 bytes
            align = 4 - (length % 4);
        for (int i = 0; i < align; i++)
        {
            this.WriteValue((byte)0);
        }
    }
}
