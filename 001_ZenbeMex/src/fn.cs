/*
 * Declares a font metrics matcher, a text codec with the same Configure shape as the block codec,
 * and native structs. NativeUnion pins every field to an explicit byte offset: a header of kinds,
 * flags and ids from 0 to 21, counters from 32 to 55, and two overlapping blocks from 56.
 * HeaderFooterSet and NativeFlagSet use default sequential layout, so their declaration order
 * fixes their memory order.
 */
using System;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Diagnostics;

internal interface IPositionMatcher
{
    /// <summary>
    /// The out result must be assigned on every path; read it only when TryMatch returns true.
    /// </summary>
    bool TryMatch(IFontMetrics metrics, DocumentProperties2 properties, float size, out IFontMetrics result);
}

internal interface ITextCodec
{
    string GetEncodingName();

    void Configure(bool forEncoding, ICipherParameters2 parameters);

    byte[] Encode(byte[] data, int offset, int count);

    byte[] Decode(byte[] data, int offset, int count);
}

/// <summary>
/// Eight two-byte shorts make this struct 16 bytes, the span that the Shorts field of NativeUnion
/// covers from offset 56 to 71.
/// </summary>
internal struct NativeShortBlock
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public short Component1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public short Component2;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public short Component3;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public short Component4;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public short Component5;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public short Component6;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public short Component7;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public short Component8;
}

internal struct HeaderFooterSet
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private GridPosition origin;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FieldLayoutInfo EvenHeader;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public GridPosition Position;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FieldLayoutInfo EvenFooter;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FieldLayoutInfo FirstHeader;
}

internal struct NativeFlagSet
{
    /// <summary>
    /// A bool without MarshalAs is marshalled as a four-byte BOOL, unlike the single-byte booleans
    /// in NativeUnion.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsSet;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Limit;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Context;
}

/// <summary>
/// Explicit layout lets fields share bytes and fixes every offset. Reordering declarations changes
/// nothing, while changing an offset moves that field's bytes for every reader of the raw layout.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct NativeUnion
{
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public gmy Kind;

    [FieldOffset(2)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Code;

    /// <summary>
    /// MarshalAs U1 keeps this bool one byte when marshalled, so it fits its slot at offset 3
    /// without touching Id at 4.
    /// </summary>
    [FieldOffset(3)]
    [MarshalAs(UnmanagedType.U1)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Flagged;

    [FieldOffset(4)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ushort Id;

    [FieldOffset(6)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public short Delta;

    [FieldOffset(8)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ushort Low;

    [FieldOffset(10)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ushort High;

    /// <summary>
    /// The five flags occupy consecutive single bytes 12 to 16, and each is U1 so marshalling does
    /// not widen them.
    /// </summary>
    [FieldOffset(12)]
    [MarshalAs(UnmanagedType.U1)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Visible;

    [FieldOffset(13)]
    [MarshalAs(UnmanagedType.U1)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Locked;

    [FieldOffset(14)]
    [MarshalAs(UnmanagedType.U1)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Focused;

    [FieldOffset(15)]
    [MarshalAs(UnmanagedType.U1)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Selected;

    [FieldOffset(16)]
    [MarshalAs(UnmanagedType.U1)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Hidden;

    /// <summary>
    /// Fills byte 17 so Width starts at the even offset 18 and Height at 20.
    /// </summary>
    [FieldOffset(17)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte reserved;

    [FieldOffset(18)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public short Width;

    [FieldOffset(20)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public short Height;

    /// <summary>
    /// Height ends at byte 22 and Count starts at 32, so bytes 22 to 31 belong to no field.
    /// </summary>
    [FieldOffset(32)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count;

    [FieldOffset(36)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Capacity;

    [FieldOffset(40)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Stride;

    [FieldOffset(44)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Offset;

    [FieldOffset(48)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Length;

    [FieldOffset(52)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Flags;

    /// <summary>
    /// Shorts and Payload both start at 56, so writing either overwrites the same bytes the other
    /// reads.
    /// </summary>
    [FieldOffset(56)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeShortBlock Shorts;

    [FieldOffset(56)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeShortBlock2 Payload;
}
