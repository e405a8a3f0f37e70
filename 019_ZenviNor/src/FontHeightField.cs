using System;

/// <summary>
/// A value held in the low 12 bits of the underlying field.
/// </summary>
internal sealed class FontHeightField : ByteValueBase
{
    public short GetValue()
    {
        // Keeps the low 12 bits, 0 to 4095; the upper 4 bits hold other data.
        return (short)(GetRawValue() & 4095);
    }

    public void SetValue(short value)
    {
        // Accepted range is 1000 to 2200, which fits in 12 bits.
        if (value < 1000 || value > 2200)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923685672));

        // Clears the low 12 bits first so the OR does not merge with the old value, keeping the
        // upper 4 bits.
        SetRawValue((short)(GetRawValue() & -4096));
        SetRawValue((short)(GetRawValue() | value));
    }
}
