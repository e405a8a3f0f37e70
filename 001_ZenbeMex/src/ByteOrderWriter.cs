/*
 * Writes signed and unsigned 16-, 32- and 64-bit integers through a BinaryWriter in a requested
 * byte order. Each method checks BitConverter.IsLittleEndian. When the host order differs from the
 * requested order, the value first goes through the reordering helper for its width:
 * ByteSwap16.cmep, BitOperations.ReverseBytes or ReverseBytesSigned, or BitOps2.eezr. Otherwise
 * the value is written unchanged. Every overload writes exactly the size of its type and nothing
 * else.
 */
using System;
using System.IO;

//-----------------------------------------------------------------------------------

internal static class ByteOrderWriter
{
    #region Write

    /// <summary>
    /// On a little-endian host a big-endian request goes through the helper, while a little-endian
    /// request is written as is.
    /// </summary>
    public static void WriteBigEndian(BinaryWriter writer, short value)
    {
        short ordered = BitConverter.IsLittleEndian ? ByteSwap16.cmep(value) : value;
        writer.Write(ordered);
    }

    public static void WriteLittleEndian(BinaryWriter writer, short value)
    {
        short ordered = BitConverter.IsLittleEndian ? value : ByteSwap16.cmep(value);
        writer.Write(ordered);
    }

    public static void WriteBigEndian(BinaryWriter writer, int value)
    {
        // The 32-bit signed and unsigned overloads use separate helpers, so each keeps its own
        // type without a cast.
        int ordered = BitConverter.IsLittleEndian ? BitOperations.ReverseBytesSigned(value) : value;
        writer.Write(ordered);
    }

    public static void WriteLittleEndian(BinaryWriter writer, int value)
    {
        int ordered = BitConverter.IsLittleEndian ? value : BitOperations.ReverseBytesSigned(value);
        writer.Write(ordered);
    }

    public static void WriteBigEndian(BinaryWriter writer, long value)
    {
        // A single helper name, BitOps2.eezr, serves both 64-bit overloads, long and ulong.
        long ordered = BitConverter.IsLittleEndian ? BitOps2.eezr(value) : value;
        writer.Write(ordered);
    }

    public static void WriteLittleEndian(BinaryWriter writer, long value)
    {
        long ordered = BitConverter.IsLittleEndian ? value : BitOps2.eezr(value);
        writer.Write(ordered);
    }

    /// <summary>
    /// Unsigned parameters are not CLS-compliant, so these overloads carry CLSCompliant(false).
    /// </summary>
    [CLSCompliant(false)]
    public static void WriteBigEndian(BinaryWriter writer, ushort value)
    {
        ushort ordered = BitConverter.IsLittleEndian ? ByteSwap16.cmep(value) : value;
        writer.Write(ordered);
    }

    [CLSCompliant(false)]
    public static void WriteLittleEndian(BinaryWriter writer, ushort value)
    {
        ushort ordered = BitConverter.IsLittleEndian ? value : ByteSwap16.cmep(value);
        writer.Write(ordered);
    }

    [CLSCompliant(false)]
    public static void WriteBigEndian(BinaryWriter writer, uint value)
    {
        uint ordered = BitConverter.IsLittleEndian ? BitOperations.ReverseBytes(value) : value;
        writer.Write(ordered);
    }

    [CLSCompliant(false)]
    public static void WriteLittleEndian(BinaryWriter writer, uint value)
    {
        uint ordered = BitConverter.IsLittleEndian ? value : BitOperations.ReverseBytes(value);
        writer.Write(ordered);
    }

    [CLSCompliant(false)]
    public static void WriteBigEndian(BinaryWriter writer, ulong value)
    {
        ulong ordered = BitConverter.IsLittleEndian ? BitOps2.eezr(value) : value;
        writer.Write(ordered);
    }

    [CLSCompliant(false)]
    public static void WriteLittleEndian(BinaryWriter writer, ulong value)
    {
        ulong ordered = BitConverter.IsLittleEndian ? value : BitOps2.eezr(value);
        writer.Write(ordered);
    }

    #endregion
}
