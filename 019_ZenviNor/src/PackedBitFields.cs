using System.IO;

internal struct PackedBitFields
{
    private uint _state_component_masks;

    /// <summary>
    /// Returns the lowest six bits.
    /// </summary>
    public uint GetFirstField()
    {
        // Layout: bits 0-5 first field, bits 6-11 second, bits 12-31 third; setters mask inputs so
        // values outside a field's width are truncated, not spilled.
        return _state_component_masks & 0x3FU;
    }

    public void SetFirstField(uint value)
    {
        _state_component_masks = (uint)((_state_component_masks & ~0x3FUL) | (value & 0x3FU));
    }

    /// <summary>
    /// Returns bits six to eleven.
    /// </summary>
    public uint GetSecondField()
    {
        return (_state_component_masks & 0xFC0U) >> 6;
    }

    public void SetSecondField(uint value)
    {
        _state_component_masks = (uint)((_state_component_masks & ~0xFC0UL) | (value << 6 & 0xFC0U));
    }

    /// <summary>
    /// Returns bits from twelve upwards.
    /// </summary>
    public uint GetThirdField()
    {
        // The third field holds 20 bits, so values up to 1048575 round-trip.
        return (uint)(_state_component_masks & ~0xFFFUL) >> 12;
    }

    public void SetThirdField(uint value)
    {
        _state_component_masks = (uint)((_state_component_masks & 0xFFFUL) | (value << 12 & ~0xFFFUL));
    }

    /// <summary>
    /// Reads the packed value from the reader.
    /// </summary>
    public PackedBitFields ReadFrom(BinaryReader reader)
    {
        // Returns a copy of the struct; because this is a struct, callers holding another copy
        // don't see the new value.
        _state_component_masks = reader.ReadUInt32();

        return this;
    }
}
