/*
 * Declares plain value types made only of fields, with no methods or properties. Each field
 * carries DebuggerBrowsable(Never), which hides it from debugger variable windows without changing
 * layout or behaviour. Only TransformBlock and NativeUnion set a StructLayout; the rest use the
 * default sequential layout for structs, so field order fixes memory order and alignment padding
 * is added between fields. Many structs hold IntPtr fields, whose size is 4 or 8 bytes depending
 * on process bitness, so their sizes and offsets differ between 32- and 64-bit processes.
 * NativeDeviceInfo, NativeMonitorInfo, NativeBrushInfo, NativeFileInfo and NativeTimerInfo all
 * begin with the same Handle, Value1, Flag, Value2 and Value3 fields in the same order.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// The fields are two shorts, two enum fields, nineteen bytes and three ints, in that order. With
/// default packing the ints are aligned to four bytes, so padding may come before IntA, depending
/// on how many bytes the enums take.
/// </summary>
internal struct PackedState
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal short ShortA;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal short ShortB;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal PackedKind Kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal PackedMode Mode;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteA;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteB;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteC;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteD;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteE;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteF;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteG;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteH;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteI;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteJ;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteK;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteL;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteM;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteN;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteO;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteP;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteQ;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte ByteR;
    /// <summary>
    /// Being private, ByteS can only be reached from inside the struct, yet it still takes its byte
    /// in the layout.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte ByteS;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int IntA;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int IntB;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int IntC;
}

/// <summary>
/// Pack = 1 removes all padding, so Node sits directly after Row2 even when that offset is not a
/// multiple of the pointer size. The size is three Point3D values plus one pointer of 4 or 8 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TransformBlock
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Point3D Row0;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Point3D Row1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Point3D Row2;
    /// <summary>
    /// A pointer field needs the unsafe modifier, and the project must be built with unsafe code
    /// allowed.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public unsafe NativeNode* Node;
}

/// <summary>
/// Red, green and blue are ints, while Alpha is a byte, so only alpha is limited by its type to
/// 0–255. Sequential layout pads the 13 bytes of fields to 16 to keep four-byte alignment.
/// </summary>
internal struct ColorBlock
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Red;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Green;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Blue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Alpha;
}

/// <summary>
/// Starts with the same three fields as NativeRecord (a RecordKind3, a uint Flags and an int Size),
/// so those sit at identical offsets in both structs.
/// </summary>
internal struct NativeHeader2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public RecordKind3 Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Size;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeVariant Owner;
    /// <summary>
    /// The private Reserved fields are never set here, so a new instance holds zero in them. They
    /// still take space and shift the offset of ShortValue.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte Reserved1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte Reserved2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte Reserved3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public short ShortValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort Reserved4;
}

internal struct NativeRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public RecordKind3 Kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Size;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeStatus Status;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeReason Reason;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte Reserved1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte Reserved2;
}

/// <summary>
/// Mixing IntPtr, bool and int fields makes default alignment insert padding after each narrow
/// field that is followed by an IntPtr. The bool fields also make the struct non-blittable, and
/// default P/Invoke marshalling turns each bool into a four-byte Win32 BOOL.
/// </summary>
internal struct NativeDeviceInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Level Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Flag;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value6;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Code;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Enabled;
}

internal struct NativeMonitorInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Level Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Flag;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Enabled;
}

/// <summary>
/// Matches NativeMonitorInfo field for field through Value5 but ends with a single int Count.
/// Reading one layout as the other is therefore consistent only up to Value5.
/// </summary>
internal struct NativeBrushInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Level Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Flag;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count;
}

/// <summary>
/// Four ints with no padding between them, sixteen bytes in all.
/// </summary>
internal struct ContentBounds
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Top;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Bottom;
}

/// <summary>
/// Has the same field types in the same order as NativeTimerInfo, so both have identical size and
/// offsets, yet they remain distinct types that do not convert into each other.
/// </summary>
internal struct NativeFileInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Level Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Flag;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count2;
}

internal struct NativeTimerInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Level Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Flag;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count2;
}

/// <summary>
/// Example for a 64-bit process: Value1–Value3 fill bytes 0–23 and Count1–Count5 fill 24–43, so
/// Value4 is aligned to 48 and Value5 to 64. Value10 lands at 120, and the struct is 128 bytes. In
/// a 32-bit process every field before Enabled is four bytes, so nothing is padded until Enabled,
/// and Value10 lands at 76 for 80 bytes in all.
/// </summary>
internal struct NativeProcessInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count6;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value6;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value7;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value8;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value9;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count7;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count8;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count9;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Enabled;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Value10;
}

/// <summary>
/// Three ints and a bool make 13 bytes of field data, padded to 16 so that each element of an array
/// keeps Flags1 four-byte aligned.
/// </summary>
internal struct RenderFlags
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Flags1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Flags2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Flags3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool Enabled;
}

/// <summary>
/// Explicit layout pins every field to a byte offset, so the order of declaration does not matter.
/// The offsets leave four bytes for Kind and two for Flags. If either enum's underlying type were
/// wider, it would overlap the next field, since explicit layout permits overlap.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct NativeUnion
{
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeKind Kind;
    [FieldOffset(4)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ByteFlags Flags;
    /// <summary>
    /// Tag fills bytes 6 and 7, so Handle starts on a four-byte boundary at 8.
    /// </summary>
    [FieldOffset(6)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ushort Tag;
    [FieldOffset(8)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Handle;
    [FieldOffset(12)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value1;
    [FieldOffset(16)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value2;
    /// <summary>
    /// Value3 occupies bytes 20 to 23, so the struct spans 24 bytes: 12 for the header fields and
    /// 12 for the three values.
    /// </summary>
    [FieldOffset(20)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Value3;
}
