using ZenviNor;

[StringValue]
internal sealed class ColorIndexRecord2 : ChunkDescriptor
{
    private ColorIndex2 colorIndex;
    /// <summary>
    /// Initializes a new instance of the ColorIndexRecord2 class.
    /// </summary>
    public ColorIndexRecord2() : this(default(ColorIndex2))
    {
    }
    /// <summary>
    /// Initializes a new instance of the ColorIndexRecord2 class.
    /// </summary>
    /// <param name="colorIndex">The color index.</param>
    public ColorIndexRecord2(ColorIndex2 colorIndex)
    {
        this.SetColorIndex(colorIndex);
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ColorIndexRecord2"/> class.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <exception cref="FormatException"></exception>
    public ColorIndexRecord2(byte[] data)
    {
        // Any other length throws, so a truncated or padded chunk never yields a partial record.
        if (data.Length != 8)
        {
            throw new FormatException("Cannot read parameters from " + this.GetType()?.ToString() + " array.");
        }
        short num = BigEndianConverter.ReadInt16BigEndian(data, 0);
        // The remaining six bytes are ignored.
        this.SetColorIndex((ColorIndex2)num);
    }
    /// <summary>
    /// Gets the color index.
    /// </summary>
    /// <returns>The color index.</returns>
    public ColorIndex2 GetColorIndex()
    {
        return colorIndex;
    }
    /// <summary>
    /// Sets the color index.
    /// </summary>
    /// <param name="value">Value to assign as color index.</param>
    public void SetColorIndex(ColorIndex2 value)
    {
        this.colorIndex = value;
    }
    /// <summary>
    /// These four overrides return fixed constants, so every instance reports the same id, size,
    /// crc and flags.
    /// </summary>
    public override int GetId()
    {
        return 943868237;
    }
    public override int GetSize()
    {
        return 1818455154;
    }
    public override int GetCrc()
    {
        return 8;
    }
    public override int GetFlags()
    {
        return 6;
    }
    /// <summary>
    /// Writes the header followed by an 8-byte body: the index as a big-endian Int16 in the first
    /// two bytes and zeros after it, which matches the length the byte-array constructor expects.
    /// </summary>
    public override void WriteBody(StreamContainer output, int fileVersion)
    {
        WriteOwnHeader(output);
        byte[] buf = new byte[8];
        BigEndianConverter.Int16ToBigEndianBytes((short)GetColorIndex()).CopyTo(buf, 0);
        output.Write(buf);
    }
}
