using System.IO;

/// <summary>
/// Bit fields packed into a 32-bit value.
/// </summary>
internal struct BitFlags2
{
    private uint m_store;

    /// <summary>
    /// Gets the mode.
    /// </summary>
    public uint GetMode()
    {
        // Bits 0-1 hold the mode, so values 0-3 survive; SetMode(6) stores 2.
        return (m_store & 0x03);
    }

    /// <summary>
    /// Sets the mode.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetMode(uint value)
    {
        // The 64-bit mask literal keeps every bit except the two mode bits; the cast back to uint
        // drops the upper half, which m_store never has.
        m_store = (uint)((m_store & 0xFFFFFFFFFFFFFFFC) | (value & 0x03));
    }

    /// <summary>
    /// Gets the second flag.
    /// </summary>
    public uint GetFlag2()
    {
        return ((m_store & 0x04) >> 2);
    }

    /// <summary>
    /// Sets the second flag.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFlag2(uint value)
    {
        // The value is shifted and then masked, so only its lowest bit counts: SetFlag2(3) stores
        // 1 and SetFlag2(2) stores 0.
        m_store = (uint)((m_store & 0xFFFFFFFFFFFFFFFB) | ((value << 2) & 0x04));
    }

    /// <summary>
    /// Gets the third flag.
    /// </summary>
    public uint GetFlag3()
    {
        return ((m_store & 0x08) >> 3);
    }

    /// <summary>
    /// Sets the third flag.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFlag3(uint value)
    {
        m_store = (uint)((m_store & 0xFFFFFFFFFFFFFFF7) | ((value << 3) & 0x08));
    }

    /// <summary>
    /// Gets the fourth flag.
    /// </summary>
    public uint GetFlag4()
    {
        return ((m_store & 0x10) >> 4);
    }

    /// <summary>
    /// Sets the fourth flag.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFlag4(uint value)
    {
        m_store = (uint)((m_store & 0xFFFFFFFFFFFFFFEF) | ((value << 4) & 0x10));
    }

    /// <summary>
    /// Gets the fifth flag.
    /// </summary>
    public uint GetFlag5()
    {
        return ((m_store & 0x20) >> 5);
    }

    /// <summary>
    /// Sets the fifth flag.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFlag5(uint value)
    {
        m_store = (uint)((m_store & 0xFFFFFFFFFFFFFFDF) | ((value << 5) & 0x20));
    }

    /// <summary>
    /// Gets the sixth flag.
    /// </summary>
    public uint GetFlag6()
    {
        return ((m_store & 0x40) >> 6);
    }

    /// <summary>
    /// Sets the sixth flag.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFlag6(uint value)
    {
        m_store = (uint)((m_store & 0xFFFFFFFFFFFFFFBF) | ((value << 6) & 0x40));
    }

    /// <summary>
    /// Gets the index stored in the upper bits.
    /// </summary>
    public uint GetIndex()
    {
        // Bits 7-31 hold the index, giving 25 bits, so the largest index is 33,554,431.
        return (uint)(m_store & 0xFFFFFFFFFFFFFF80) >> 7;
    }

    /// <summary>
    /// Sets the index stored in the upper bits.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetIndex(uint value)
    {
        // Index bits above 25 are dropped: SetIndex(0x2000000) stores 0, and the low seven flag
        // bits are kept.
        m_store = (uint)((m_store & 0x7F) | ((value << 7) & 0xFFFFFFFFFFFFFF80));
    }

    /// <summary>
    /// Reads the value from the specified reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    public BitFlags2 Read(BinaryReader reader)
    {
        // This reads exactly four bytes, and the method returns a copy of the struct with the new
        // value.
        m_store = reader.ReadUInt32();
        return this;
    }
}
