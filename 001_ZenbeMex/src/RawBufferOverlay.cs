/// <summary>
/// Sixteen bytes read through overlapping typed lanes. FieldOffset places each field at a fixed
/// byte position, so the byte, 16-, 32- and 64-bit integer, float and double fields all alias the
/// same storage. Writing any lane changes every lane that shares those bytes, so no field is
/// independent. The furthest fields end at offset 15 or 8 + 8, which makes the struct 16 bytes. A
/// default instance has every byte zero, so every integer lane reads 0 and every float lane reads
/// 0.0.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
internal struct RawBufferOverlay {
    /// <summary>
    /// Unsigned byte lanes 0 to 15 each cover exactly one byte and are the finest view; U8LaneN is
    /// byte N of the overlay and also forms part of every wider lane that covers offset N.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane0;
    /// <summary>
    /// Byte 1 is the second byte of U16Lane0 and I16Lane0; on a little-endian machine it supplies
    /// bits 8 to 15, so U8Lane0 = 0x34 and U8Lane1 = 0x12 give U16Lane0 = 0x1234.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(1)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane1;
    [System.Runtime.InteropServices.FieldOffset(2)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane2;
    /// <summary>
    /// Byte 3 is the last byte of U32Lane0, I32Lane0 and F32Lane0; on little-endian it holds the
    /// sign bit of I32Lane0 and of F32Lane0.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(3)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane3;
    /// <summary>
    /// Byte 4 begins U32Lane1 and F32Lane1 but still lies inside U64Lane0 and F64Lane0, so it joins
    /// the two 32-bit halves of the first eight bytes.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(4)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane4;
    [System.Runtime.InteropServices.FieldOffset(5)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane5;
    [System.Runtime.InteropServices.FieldOffset(6)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane6;
    [System.Runtime.InteropServices.FieldOffset(7)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane7;
    /// <summary>
    /// Byte 8 begins the upper eight bytes, which are shared with U64Lane1, I64Lane1 and F64Lane1;
    /// writes to bytes 8 through 15 never touch U64Lane0.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(8)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane8;
    [System.Runtime.InteropServices.FieldOffset(9)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane9;
    [System.Runtime.InteropServices.FieldOffset(10)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane10;
    [System.Runtime.InteropServices.FieldOffset(11)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane11;
    [System.Runtime.InteropServices.FieldOffset(12)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane12;
    [System.Runtime.InteropServices.FieldOffset(13)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane13;
    [System.Runtime.InteropServices.FieldOffset(14)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane14;
    /// <summary>
    /// Byte 15 is the final byte; on little-endian it holds the sign bit of I16Lane7, I32Lane3,
    /// I64Lane1 and F64Lane1.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(15)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte U8Lane15;
    /// <summary>
    /// Signed byte lanes read the same sixteen bytes in two's complement: 0xFF stored through
    /// U8Lane0 reads here as -1, and 0x80 reads as -128.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane0;
    [System.Runtime.InteropServices.FieldOffset(1)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane1;
    [System.Runtime.InteropServices.FieldOffset(2)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane2;
    [System.Runtime.InteropServices.FieldOffset(3)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane3;
    [System.Runtime.InteropServices.FieldOffset(4)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane4;
    [System.Runtime.InteropServices.FieldOffset(5)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane5;
    [System.Runtime.InteropServices.FieldOffset(6)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane6;
    [System.Runtime.InteropServices.FieldOffset(7)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane7;
    /// <summary>
    /// I8Lane8 aliases U8Lane8 and, on little-endian, the lowest byte of I64Lane1, so writing -1
    /// here sets that byte of I64Lane1 to 0xFF.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(8)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane8;
    [System.Runtime.InteropServices.FieldOffset(9)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane9;
    [System.Runtime.InteropServices.FieldOffset(10)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane10;
    [System.Runtime.InteropServices.FieldOffset(11)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane11;
    [System.Runtime.InteropServices.FieldOffset(12)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane12;
    [System.Runtime.InteropServices.FieldOffset(13)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane13;
    [System.Runtime.InteropServices.FieldOffset(14)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane14;
    [System.Runtime.InteropServices.FieldOffset(15)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal sbyte I8Lane15;
    /// <summary>
    /// Eight 16-bit lanes sit at the even offsets 0 to 14, each covering U8Lane(2N) and
    /// U8Lane(2N+1); how those two bytes combine depends on the machine's byte order.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ushort U16Lane0;
    [System.Runtime.InteropServices.FieldOffset(2)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ushort U16Lane1;
    [System.Runtime.InteropServices.FieldOffset(4)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ushort U16Lane2;
    [System.Runtime.InteropServices.FieldOffset(6)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ushort U16Lane3;
    /// <summary>
    /// U16Lane4, at offset 8, is the first 16-bit lane of the upper half and overlaps U32Lane2 and
    /// U64Lane1.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(8)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ushort U16Lane4;
    [System.Runtime.InteropServices.FieldOffset(10)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ushort U16Lane5;
    [System.Runtime.InteropServices.FieldOffset(12)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ushort U16Lane6;
    [System.Runtime.InteropServices.FieldOffset(14)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ushort U16Lane7;
    /// <summary>
    /// Signed 16-bit lanes alias the unsigned ones at the same offsets: U16Lane0 = 0xFFFF reads as
    /// I16Lane0 = -1, and 0x8000 reads as -32768.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal short I16Lane0;
    [System.Runtime.InteropServices.FieldOffset(2)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal short I16Lane1;
    [System.Runtime.InteropServices.FieldOffset(4)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal short I16Lane2;
    [System.Runtime.InteropServices.FieldOffset(6)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal short I16Lane3;
    [System.Runtime.InteropServices.FieldOffset(8)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal short I16Lane4;
    [System.Runtime.InteropServices.FieldOffset(10)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal short I16Lane5;
    [System.Runtime.InteropServices.FieldOffset(12)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal short I16Lane6;
    [System.Runtime.InteropServices.FieldOffset(14)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal short I16Lane7;
    /// <summary>
    /// Four 32-bit lanes sit at offsets 0, 4, 8 and 12; on little-endian, U32Lane0 equals U16Lane0
    /// | U16Lane1 &lt;&lt; 16, so 0x5678 and 0x1234 give 0x12345678.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal uint U32Lane0;
    [System.Runtime.InteropServices.FieldOffset(4)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal uint U32Lane1;
    [System.Runtime.InteropServices.FieldOffset(8)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal uint U32Lane2;
    [System.Runtime.InteropServices.FieldOffset(12)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal uint U32Lane3;
    /// <summary>
    /// Signed 32-bit lanes share their bits with the U32 lanes; U32Lane0 = 0xFFFFFFFF reads as
    /// I32Lane0 = -1.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int I32Lane0;
    [System.Runtime.InteropServices.FieldOffset(4)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int I32Lane1;
    [System.Runtime.InteropServices.FieldOffset(8)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int I32Lane2;
    [System.Runtime.InteropServices.FieldOffset(12)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int I32Lane3;
    /// <summary>
    /// Two 64-bit lanes split the overlay into halves; on little-endian, U64Lane0 equals U32Lane0 |
    /// (ulong)U32Lane1 &lt;&lt; 32.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ulong U64Lane0;
    [System.Runtime.InteropServices.FieldOffset(8)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ulong U64Lane1;
    /// <summary>
    /// Signed 64-bit halves alias U64Lane0 and U64Lane1; U64Lane1 = ulong.MaxValue reads as
    /// I64Lane1 = -1.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal long I64Lane0;
    [System.Runtime.InteropServices.FieldOffset(8)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal long I64Lane1;
    /// <summary>
    /// Float lanes reinterpret the bits of the matching 32-bit lanes without converting them:
    /// U32Lane0 = 0x3F800000 reads as F32Lane0 = 1.0f, while writing 1.0f here does not make
    /// I32Lane0 equal 1.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal float F32Lane0;
    [System.Runtime.InteropServices.FieldOffset(4)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal float F32Lane1;
    /// <summary>
    /// F32Lane2, at offset 8, shares its bytes with the low-order half of F64Lane1 on
    /// little-endian, so writing it changes F64Lane1's value.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(8)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal float F32Lane2;
    [System.Runtime.InteropServices.FieldOffset(12)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal float F32Lane3;
    /// <summary>
    /// Double lanes reinterpret each 64-bit half: U64Lane0 = 0x3FF0000000000000 reads as F64Lane0 =
    /// 1.0, and all-zero bits read as 0.0.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal double F64Lane0;
    /// <summary>
    /// F64Lane1 covers bytes 8 to 15, the same storage as U64Lane1, I64Lane1, F32Lane2 and
    /// F32Lane3.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(8)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal double F64Lane1;
}
