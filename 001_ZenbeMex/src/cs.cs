/*
 * Declares small contracts for shape transforming, stream providers carrying a covariant typed
 * value, chunked byte reading and byte sinks, plus structs built from native-sized and pointer
 * fields. ISourceHolder and IChunkHolder share one shape: an untyped state object plus a provider
 * whose value is an IChecksum or an IByteSink2. Several structs hold raw pointers (nint*,
 * NativeHeader*, NativeVertexData**, char*, uint*), so code reading those members must run in an
 * unsafe context.
 */
using System;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Diagnostics;

internal interface ITransformer
{
    DrawingShape Transform(DrawingShape shape);
}

/// <summary>
/// The out modifier makes TValue covariant. An IStreamProvider of a derived type can be used where
/// one of its base type is expected, and TValue may only appear in return positions.
/// </summary>
internal interface IStreamProvider<out TValue>
{
    System.IO.Stream OpenStream();

    TValue GetValue();
}

internal interface ISourceHolder
{
    object GetState();

    IStreamProvider<IChecksum> GetProvider();
}

internal interface IBufferedData : IStreamBuffer2
{
    bool Validate();

    byte[] GetBytes();

    void Assign(byte[] data);
}

/// <summary>
/// Extends IDisposable, so callers should release a reader with using or Dispose once they are done
/// reading.
/// </summary>
internal interface IChunkReader : IDisposable
{
    byte[] ReadHeader();

    byte[] ReadBody();
}

/// <summary>
/// Both writes report success as a bool, so callers must check the result rather than assume the
/// data was taken.
/// </summary>
internal interface IByteSink2
{
    bool TryWrite(byte[] data);

    bool TryWriteRange(byte[] data, int offset, int count);
}

internal interface IChunkHolder
{
    object GetState();

    IStreamProvider<IByteSink2> GetWriter();
}

internal struct NativeHandleInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Height;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public unsafe nint* Buffer;
}

/// <summary>
/// With default sequential layout on a 64-bit process, Address fills bytes 0–7, Columns and Rows
/// fill 8–11, and Depth and Flags fill 12–13. Two padding bytes then place Offset at 16.
/// </summary>
internal struct NativeRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal nint Address;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ushort Columns;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ushort Rows;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Depth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Flags;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal nint Offset;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal nint Length;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal nint Capacity;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal nint Stride;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal unsafe NativeHeader* Items;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal nint Tag;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal nint Owner;
}

internal struct NativeCharBuffer
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Length;

    /// <summary>
    /// A pointer to pointers: each element must be dereferenced again to reach a NativeVertexData.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public unsafe NativeVertexData** Vertices;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public unsafe char* Chars;
}

/// <summary>
/// Seven uint fields take 28 bytes, so on a 64-bit process four padding bytes put the Table pointer
/// at offset 32.
/// </summary>
internal struct NativeVertexData
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Code;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Mode;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Index;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Stamp;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Marker;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Level;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Mask;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public unsafe uint* Table;
}

internal struct FlagPair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FlagPair.PrimaryFlag Primary;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FlagPair.SecondaryFlag Secondary;

    /// <summary>
    /// Size = 4 reserves four bytes although only Value, at offset 0, is declared, so the other
    /// three bytes have no field. UnsafeValueType flags the type for the runtime's buffer-overrun
    /// handling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [global::System.Runtime.CompilerServices.UnsafeValueType]
    public struct SecondaryFlag
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public byte Value;
    }

    /// <summary>
    /// Has the same four-byte shape as SecondaryFlag, so FlagPair totals eight bytes, with Primary
    /// at 0 and Secondary at 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [global::System.Runtime.CompilerServices.UnsafeValueType]
    public struct PrimaryFlag
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public byte Value;
    }
}

/// <summary>
/// Its only member is a four-byte MarkerValue, so the struct itself is four bytes.
/// </summary>
internal struct MarkerHolder
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal MarkerHolder.MarkerValue Marker;

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [global::System.Runtime.CompilerServices.UnsafeValueType]
    public struct MarkerValue
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public byte Value;
    }
}
