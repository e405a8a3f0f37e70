/*
 * Packs two 16-bit halves into one 32-bit value and back, with High in the upper bits.
 */
#pragma warning disable RCS1160 // Abstract type should not have public constructors.
using System;

internal struct TextOrientation2
{
    public UInt16 High;
    public UInt16 Low;

    public static implicit operator System.UInt32(TextOrientation2 op)
    {
        // Example: High 0x0001 and Low 0x0002 give 0x00010002.
        return ((uint)op.High << 16) | (uint)op.Low;
    }

    public static implicit operator TextOrientation2(System.UInt32 op)
    {
        return new TextOrientation2()
        {
            Low = (UInt16)op,
            High = (UInt16)(op >> 16)
        };
    }
}
