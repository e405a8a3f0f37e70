/*
 * Declares plain value-type records that hold only fields, with no methods, constructors or
 * properties. Every field is marked DebuggerBrowsable(Never), which hides it from the debugger's
 * variable windows. None declares a StructLayout attribute, so C# applies sequential layout and
 * field order decides each offset. Several mix pointer-sized IntPtr fields with fixed-width
 * integers and private reserved bytes, so their size depends on process bitness and padding. Being
 * structs, they are copied whole on assignment and zero-filled by default.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Thirty-two byte fields laid out one after another give a 32-byte value with no padding, because
/// byte has alignment 1. It acts as an inline 32-byte buffer without an unsafe fixed array, and
/// every assignment copies all 32 bytes.
/// </summary>
internal struct ByteBlock32
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte00;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte01;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte02;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte03;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte04;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte05;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte06;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte07;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte08;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte09;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte10;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte11;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte12;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte13;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte14;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte15;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte16;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte17;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte18;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte19;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte20;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte21;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte22;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte23;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte24;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte25;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte26;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte27;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte28;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte29;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte30;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Byte31;
}

internal struct RecordHeader
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ResultCode Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Length;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Offset;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeWindow Owner;
    /// <summary>
    /// reserved1 and reserved2 are private, so no code outside the struct can assign them and a
    /// default instance leaves them zero. They still take space in the layout, so removing them can
    /// change the struct's size.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte reserved1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte reserved2;
}

/// <summary>
/// FrameRecord shares Handle, Owner, Flags and the two reserved bytes with RecordHeader, but in a
/// different order and with uint Width and Height where RecordHeader has uint Length and int
/// Offset. The two are therefore not layout-compatible and cannot be reinterpreted as each other.
/// </summary>
internal struct FrameRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ResultCode Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Height;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeWindow Owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte reserved1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte reserved2;
    /// <summary>
    /// Bounds embeds a TripleReference by value, so FrameRecord grows by its full size and copying
    /// a frame copies all of its nested fields.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public TripleReference Bounds;
}

/// <summary>
/// The first three fields match RecordHeader in type, with Length unsigned and Position signed, so
/// Position can hold a negative value and Length cannot.
/// </summary>
internal struct StreamRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ResultCode Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Length;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Position;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Mode;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public StreamOrigin Source;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte reserved1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte reserved2;
}

/// <summary>
/// Both longs are private and the struct declares no methods or properties. The value is 16 bytes
/// with 8-byte alignment and is zeroed by default.
/// </summary>
internal struct LongPair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long first;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long second;
}

/// <summary>
/// ResultCode, uint and int in this order also open RecordHeader and StreamRecord, so under
/// sequential layout those three fields sit at the same offsets in all three structs.
/// </summary>
internal struct SizeRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ResultCode Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Length;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Offset;
}

internal struct TripleReference
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FirstReference First;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SecondReference Second;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ThirdReference Third;
    /// <summary>
    /// Count is unsigned 32-bit, so it ranges from 0 to 4,294,967,295 and cannot go negative;
    /// nothing here ties it to the three reference fields.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Count;
}

/// <summary>
/// Width, Height and Depth are uint while X and Y are int. X = -10 is therefore representable, but
/// Width = -1 is not and does not compile as a constant.
/// </summary>
internal struct ImageRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ResultCode Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Height;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Depth;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public PixelFormatKind Format;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeWindow Kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte reserved;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int X;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Y;
}

/// <summary>
/// Left, Data, Top and Right are IntPtr, which is 4 bytes in a 32-bit process and 8 in a 64-bit
/// one, so the struct's size and the offsets after each IntPtr differ by bitness.
/// </summary>
internal struct NativeWindowInfo2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeHandle4 Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Left;
    /// <summary>
    /// bool is not blittable. Marshaling turns it into a 4-byte value by default while managed code
    /// stores one byte, so the marshaled and managed layouts of a struct with bool fields differ.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsVisible;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Data;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Top;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsEnabled;
}

/// <summary>
/// Width and Height are 32-bit ints while Left, Top, Right and Bottom are pointer-sized, so in a
/// 64-bit process the edge fields can hold values an int cannot.
/// </summary>
internal struct NativeBounds
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsActive;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public BoundsSource Source;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Top;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Height;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Bottom;
}

/// <summary>
/// Only Handle, Left and IsVisible line up with NativeWindowInfo2. That struct then places Data
/// before Top, so the two layouts diverge from the fourth field on.
/// </summary>
internal struct NativeWindowState2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeHandle4 Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsVisible;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Top;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Flags;
}

/// <summary>
/// Under sequential layout the five ints occupy offsets 0 to 19. In a 64-bit process Pointer must
/// start on an 8-byte boundary, so four padding bytes push it to 24; in a 32-bit process it sits at
/// 20.
/// </summary>
internal struct NativeBufferInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Index;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Offset;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Size;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Stride;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Pointer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public BufferHandle Handle;
}

/// <summary>
/// A pointer field means the struct can be used only from an unsafe context, and C# permits
/// pointers only to unmanaged types. It is 8 bytes in a 32-bit process; in a 64-bit one, the 8-byte
/// pointer plus the 4-byte Length pad to 16.
/// </summary>
internal struct PointerLength
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public unsafe NativeHandleInfo* Pointer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Length;
}

/// <summary>
/// ListRecord holds only a long, ints and Extent pairs of ints, so it is blittable. Traced layout:
/// Position at 0–7, Value1–Value10 at 8–47, Start at 48–55, End at 56–63, and Value11–Value13 at
/// 64–75. Four padding bytes then round the size to 80 for the long's 8-byte alignment.
/// </summary>
internal struct ListRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public long Position;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value6;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value7;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value8;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value9;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value10;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ListRecord.Extent Start;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ListRecord.Extent End;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value11;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value12;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value13;

    /// <summary>
    /// Being nested, Extent is named ListRecord.Extent outside this struct. It is 8 bytes with Low
    /// before High, and nothing here requires Low &lt;= High.
    /// </summary>
    internal struct Extent
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Low;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int High;
    }
}

/// <summary>
/// Every field is private and the struct declares no methods or properties, so a default instance
/// has all fields zeroed.
/// </summary>
internal struct NativeContext2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TreeNode3 node;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr firstHandle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr secondHandle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int value1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int value2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int value3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int value4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int value5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int value6;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr thirdHandle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr fourthHandle;
    /// <summary>
    /// UIntPtr is unsigned and pointer-sized, so firstSize and secondSize can reach 2^32-1 in a
    /// 32-bit process and 2^64-1 in a 64-bit one.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private UIntPtr firstSize;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private UIntPtr secondSize;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int value7;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int value8;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int value9;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool flag;
    /// <summary>
    /// stamp is the only long, and sequential layout aligns it to 8 bytes, so padding can follow
    /// the one-byte flag before it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long stamp;
}

/// <summary>
/// ShortGroup and ShortQuadrant have identical fields, four ushorts totaling 8 bytes, but they are
/// distinct types, so neither can be assigned to the other without copying field by field.
/// </summary>
internal struct ShortGroup
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ushort First;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ushort Second;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ushort Third;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ushort Fourth;
}

/// <summary>
/// Six 32-bit ints make a 24-byte value with 4-byte alignment and no padding.
/// </summary>
internal struct IntSextet
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value6;
}

internal struct ShortQuadrant
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ushort First;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ushort Second;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ushort Third;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ushort Fourth;
}

/// <summary>
/// Handle, Width, Height and Depth match ImageRecord's opening fields in type and order. The fifth
/// field is TextureKind here but PixelFormatKind there, so only the first four line up under
/// sequential layout.
/// </summary>
internal struct TextureRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ResultCode Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Height;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Depth;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public TextureKind Kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Top;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Bottom;
}
