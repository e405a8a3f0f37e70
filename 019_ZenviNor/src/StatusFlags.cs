/// <summary>
/// Represents packed status flags.
/// </summary>
internal sealed class StatusFlags : FlagsBase
{
    /// <summary>
    /// Packed flags.
    /// </summary>
    private int flags;

    /// <summary>
    /// Gets the packed flags.
    /// </summary>
    public int GetFlags()
    {
        return this.flags;
    }

    /// <summary>
    /// Sets the packed flags.
    /// </summary>
    /// <param name="packetData">packetData int value.</param>
    public void SetFlags(int packetData)
    {
        this.flags = packetData;
    }



    /// <summary>
    /// Gets a value indicating whether the lowest bit is set.
    /// </summary>
    public bool GetIsEnabled()
    {
        // Bit 0 holds the enabled state.
        return ((this.flags & 1) == 1);
    }

    /// <summary>
    /// Sets a value indicating whether the lowest bit is set.
    /// </summary>
    public void SetIsEnabled(bool value)
    {
        if (value)
        {
            this.flags |= 1;
        }
        else
        {
            // The mask 65534 clears bit 0 and also every bit above 15.
            this.SetFlags(this.GetFlags() & 65534);
        }
    }



    /// <summary>
    /// Gets the level value.
    /// </summary>
    public byte GetLevel()
    {
        // Bits 2 to 7 hold the level, so it ranges from 0 to 63.
        return (byte)((this.flags & 252) >> 2);
    }

    /// <summary>
    /// Sets the level value.
    /// </summary>
    /// <param name="value"></param>
    public void SetLevel(byte value)
    {
        int packed = value;

        packed = packed << 2;

        this.flags &= ~252;
        // Level values above 63 lose their high bits; for example, 65 shifted becomes 260, and
        // after masking only 4 is kept, so the stored level is 1.
        packed &= 252;
        this.flags |= packed;
    }



    /// <summary>
    /// Gets the descriptor.
    /// </summary>
    public PackedFlags41 GetDescriptor()
    {
        // Bits 8 to 15 hold the descriptor: the kind in the high nibble and the alignment in the
        // low nibble.
        int temp = (this.flags >> 8) & 255;

        PackedFlags41 descriptor = new PackedFlags41();
        descriptor.SetKind((CompressionKind2)((temp >> 4) & 15));
        descriptor.SetAlignment((ColorType2)(temp & 15));

        return descriptor;
    }

    /// <summary>
    /// Sets the descriptor.
    /// </summary>
    /// <param name="value"></param>
    public void SetDescriptor(PackedFlags41 value)
    {
        int packed = (int)value.GetKind();

        packed = packed << 4;
        packed |= (int)value.GetAlignment();

        packed = packed << 8;

        // The mask 2147418367 clears bits 8 to 15 and also bit 31.
        this.flags &= 2147418367;
        this.flags |= packed;
    }
}
