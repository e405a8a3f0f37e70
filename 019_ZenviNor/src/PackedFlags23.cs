using System.IO;

/// <summary>
/// A 32-bit value whose low four bits hold a kind and whose remaining bits hold a payload.
/// </summary>
internal struct PackedFlags23
{
    private uint lBrushStyle;

    public uint GetKind()
    {
        return this.lBrushStyle & 0xF;
    }

    public void SetKind(uint value)
    {
        // The 64-bit mask is narrowed to uint, so only the low four bits are cleared before the
        // new kind is merged in.
        this.lBrushStyle = (uint)((this.lBrushStyle & 0xFFFFFFFFFFFFFFF0) | (value & 0xF));
    }

    public uint GetPayload()
    {
        return (uint)(this.lBrushStyle & 0xFFFFFFFFFFFFFFF0) >> 4;
    }

    public void SetPayload(uint value)
    {
        // Payload bits shifted above bit 31 are dropped, so only the low 28 bits of value are
        // stored.
        this.lBrushStyle = (uint)((this.lBrushStyle & 0xF) | ((value << 4) & 0xFFFFFFFFFFFFFFF0));
    }

    /// <summary>
    /// The struct is copied on return, so callers must use the returned value.
    /// </summary>
    public PackedFlags23 ReadFrom(BinaryReader br)
    {
        this.lBrushStyle = br.ReadUInt32();

        return this;
    }
}
