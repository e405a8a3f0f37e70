using System.IO;

/// <summary>
///  Represents a storage class for the object flags.
/// </summary>
internal struct PackedFlags39
{
    /// <summary>
    /// Bits 0-1 mode, 2-3 level, 4-5 priority, 6-9 kind, 10-11 channel, 12 visible, 13-15 offset,
    /// 16 locked, 17 hidden, 18 dirty, 19-31 reserved.
    /// </summary>
    private uint flags;

    /// <summary>
    /// Gets the mode bits.
    /// </summary>
    /// <returns>Mode value.</returns>
    public uint Mode()
    {
        return this.flags & 0x00000003;
    }

    /// <summary>
    /// Sets the mode bits.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetMode(uint value)
    {
        // Each setter masks the value to its field width, so SetMode(5) stores 1 and leaves the
        // other fields unchanged.
        this.flags = (this.flags & 0xFFFFFFFC) | (value & 0x00000003);
    }

    /// <summary>
    /// Gets the level bits.
    /// </summary>
    /// <returns>Level value.</returns>
    public uint Level()
    {
        return (this.flags & 0x0000000C) >> 2;
    }

    /// <summary>
    /// Sets the level bits.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetLevel(uint value)
    {
        this.flags = (this.flags & 0xFFFFFFF3) | ((value << 2) & 0x0000000C);
    }

    /// <summary>
    /// Gets the priority bits.
    /// </summary>
    /// <returns>Priority value.</returns>
    public uint Priority()
    {
        return (this.flags & 0x00000030) >> 4;
    }

    /// <summary>
    /// Sets the priority bits.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetPriority(uint value)
    {
        this.flags = (this.flags & 0xFFFFFFCF) | ((value << 4) & 0x00000030);
    }

    /// <summary>
    /// Gets the kind bits.
    /// </summary>
    /// <returns>Kind value.</returns>
    public uint Kind()
    {
        return (this.flags & 0x000003C0) >> 6;
    }

    /// <summary>
    /// Sets the kind bits.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetKind(uint value)
    {
        this.flags = (this.flags & 0xFFFFFC3F) | ((value << 6) & 0x000003C0);
    }

    /// <summary>
    /// Gets the channel bits.
    /// </summary>
    /// <returns>Channel value.</returns>
    public uint Channel()
    {
        return (this.flags & 0x00000C00) >> 10;
    }

    /// <summary>
    /// Sets the channel bits.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetChannel(uint value)
    {
        this.flags = (this.flags & 0xFFFFF3FF) | ((value << 10) & 0x00000C00);
    }

    /// <summary>
    /// Gets the visible bit.
    /// </summary>
    /// <returns>Visible value.</returns>
    public uint Visible()
    {
        return (this.flags & 0x00001000) >> 12;
    }

    /// <summary>
    /// Sets the visible bit.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetVisible(uint value)
    {
        this.flags = (this.flags & 0xFFFFEFFF) | ((value << 12) & 0x00001000);
    }

    /// <summary>
    /// Gets the offset bits.
    /// </summary>
    /// <returns>Offset value.</returns>
    public uint Offset()
    {
        return (this.flags & 0x0000E000) >> 13;
    }

    /// <summary>
    /// Sets the offset bits.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetOffset(uint value)
    {
        this.flags = (this.flags & 0xFFFF1FFF) | ((value << 13) & 0x0000E000);
    }

    /// <summary>
    /// Gets the locked bit.
    /// </summary>
    /// <returns>Locked value.</returns>
    public uint Locked()
    {
        return (this.flags & 0x00010000) >> 16;
    }

    /// <summary>
    /// Sets the locked bit.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetLocked(uint value)
    {
        this.flags = (this.flags & 0xFFFEFFFF) | ((value << 16) & 0x00010000);
    }

    /// <summary>
    /// Gets the hidden bit.
    /// </summary>
    /// <returns>Hidden value.</returns>
    public uint Hidden()
    {
        return (this.flags & 0x00020000) >> 17;
    }

    /// <summary>
    /// Sets the hidden bit.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetHidden(uint value)
    {
        this.flags = (this.flags & 0xFFFDFFFF) | ((value << 17) & 0x00020000);
    }

    /// <summary>
    /// Gets the dirty bit.
    /// </summary>
    /// <returns>Dirty value.</returns>
    public uint Dirty()
    {
        return (this.flags & 0x00040000) >> 18;
    }

    /// <summary>
    /// Sets the dirty bit.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetDirty(uint value)
    {
        this.flags = (this.flags & 0xFFFBFFFF) | ((value << 18) & 0x00040000);
    }

    /// <summary>
    /// Gets the reserved bits.
    /// </summary>
    /// <returns>Reserved value.</returns>
    public uint Reserved()
    {
        // Masking with the 64 bit constant gives a long, so the cast brings it back to uint before
        // the shift; the 13 reserved bits come out in 0 to 8191.
        return (uint)(this.flags & 0xFFFFFFFFFFF80000) >> 19;
    }

    /// <summary>
    /// Sets the reserved bits.
    /// </summary>
    /// <param name="value">New value.</param>
    public void SetReserved(uint value)
    {
        // The low 19 bits are kept, and the shifted value loses any bits above bit 31.
        this.flags = (uint)((this.flags & 0x7FFFF) | ((value << 19) & 0xFFFFFFFFFFF80000));
    }

    /// <summary>
    ///  Sets a value from reader.
    /// </summary>
    /// <param name="reader">Reader of the flag value.</param>
    public PackedFlags39 Read(BinaryReader reader)
    {
        // The whole word is replaced from four little endian bytes; since this is a struct, the
        // returned copy carries the read value.
        this.flags = reader.ReadUInt32();
        return this;
    }
}
