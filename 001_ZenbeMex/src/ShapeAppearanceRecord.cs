/*
 * Value record for a shape's drawing state. It holds an owner kind, three native handles, a fill
 * flag, a four-byte colour and twenty-eight single-byte flags, all hidden from the debugger.
 * Nothing here packs the colour or flags into wider values, so each byte is read and written
 * through its own field. A copy of this struct copies every byte, including all flags.
 */
using System.Diagnostics;

internal struct ShapeAppearanceRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SegmentKind Owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsFilled;
    /// <summary>
    /// Brush and Pen are pointer-sized, so their width, and the total size of the struct, differ
    /// between 32-bit and 64-bit processes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Brush;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Pen;
    /// <summary>
    /// Colour channels are stored as separate bytes in red, green, blue, alpha order. The byte type
    /// limits each channel to the range 0 to 255.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Red;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Green;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Blue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Alpha;
    /// <summary>
    /// Flag1 to Flag28 are 28 consecutive bytes. Together with the four colour bytes, they give 32
    /// byte-sized fields after Pen.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag6;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag7;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag8;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag9;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag10;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag11;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag12;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag13;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag14;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag15;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag16;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag17;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag18;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag19;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag20;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag21;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag22;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag23;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag24;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag25;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag26;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag27;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag28;
}
