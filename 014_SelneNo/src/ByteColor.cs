/*
 * Holds a color as four separately stored, field-serialized bytes and converts it to and from
 * SelneNo.Color, a four-byte array and a packed ARGB int. Equality compares all four channels, and
 * the hash is taken from the packed ARGB value, so colors that compare equal hash alike. Each
 * constructor and Clone set the channels through the setters.
 */
using global::System;

[Configuration(FormatKind.Fields)]
internal sealed class ByteColor : ICloneable
{
    [Serialized]
    private byte alpha;
    [Serialized]
    private byte blue;
    [Serialized]
    private byte green;
    [Serialized]
    private byte red;

    [DefaultConstructor]
    public ByteColor()
    {
    }
    /// <summary>
    /// Arguments are stored in alpha, red, green, blue order whatever their names say; Clone passes
    /// its fields in that order.
    /// </summary>
    public ByteColor(byte matrixA, byte matrixB, byte matrixC, byte matrixD)
    {
        this.SetAlpha(matrixA);
        this.SetRed(matrixB);
        this.SetGreen(matrixC);
        this.SetBlue(matrixD);
    }

    /// <summary>
    /// A null array or one whose length is not 4 throws before anything is set.
    /// </summary>
    public ByteColor(byte[] ntscArray)
    {
        if (ntscArray == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522759045));
        }

        if (ntscArray.Length != 4)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522759054), StringTable.GetString(1522758771) + 4.ToString() + StringTable.GetString(1522904456));
        }

        // BitConverter.ToInt32 reads the bytes in the machine's byte order, the same order ToBytes
        // writes in, so ToBytes output fed back here gives the same color on the same machine.
        SelneNo.Color c = SelneNo.Color.FromArgb(BitConverter.ToInt32(ntscArray, 0));
        this.SetAlpha(c.A);
        this.SetRed(c.R);
        this.SetGreen(c.G);
        this.SetBlue(c.B);
    }

    public ByteColor(SelneNo.Color color)
    {
        this.SetAlpha(color.A);
        this.SetRed(color.R);
        this.SetGreen(color.G);
        this.SetBlue(color.B);
    }

    public byte GetAlpha() { return this.alpha; }
    public void SetAlpha(byte value) { this.alpha = value; }
    public byte GetBlue() { return this.blue; }
    public void SetBlue(byte value) { this.blue = value; }
    public byte GetGreen() { return this.green; }
    public void SetGreen(byte value) { this.green = value; }
    public byte GetRed() { return this.red; }
    public void SetRed(byte value) { this.red = value; }

    /// <summary>
    /// Two nulls are equal and a null against a non-null is unequal; otherwise the comparison is
    /// channel by channel.
    /// </summary>
    public static bool operator ==(ByteColor category1, ByteColor category2)
    {
        if (object.ReferenceEquals(category1, null)) { return object.ReferenceEquals(category2, null); }
        if (object.ReferenceEquals(category2, null)) { return object.ReferenceEquals(category1, null); }

        return (category1.EqualsColor(category2));
    }

    public static bool operator !=(ByteColor category1, ByteColor category2)
    {
        return !(category1 == category2);
    }

    public override bool Equals(object obj)
    {
        // A null or any object that is not a ByteColor gives false.
        return (obj is ByteColor && this.EqualsColor((ByteColor)obj));
    }

    /// <summary>
    /// other must not be null, since its fields are read directly.
    /// </summary>
    public bool EqualsColor(ByteColor other)
    {
        return (this.alpha == other.alpha) && (this.red == other.red) && (this.green == other.green) && (this.blue == other.blue);
    }

    public override int GetHashCode()
    {
        return this.ToArgb2().GetHashCode();
    }

    public ByteColor Clone() { return new ByteColor(this.alpha, this.red, this.green, this.blue); }
    public byte[] ToBytes() { return BitConverter.GetBytes(this.ToArgb2()); }
    public SelneNo.Color ToColor() { return SelneNo.Color.FromArgb(this.alpha, this.red, this.green, this.blue); }
    /// <summary>
    /// Packs via SelneNo.Color, so GetHashCode and ToBytes share one ARGB value.
    /// </summary>
    public int ToArgb2() { return this.ToColor().ToArgb(); }

    object ICloneable.Clone()
    {
        return this.Clone();
    }
}
