using System;
using System.IO;

/// <summary>
///     Binary writer that writes values with swapped byte order
/// </summary>
internal sealed class EndianBinaryWriter
{
    private readonly BinaryWriter _innerWriter;

    /// <summary>
    ///     Initializes a new instance of the <see cref="EndianBinaryWriter" /> class.
    /// </summary>
    /// <param name="bytesWriter">Bytes writer.</param>
    public EndianBinaryWriter(Stream bytesWriter)
    {
        // BinaryWriter always writes little-endian, so swapping each value first puts it in the
        // stream in big-endian byte order.
        _innerWriter = new BinaryWriter(bytesWriter);
    }

    /// <summary>
    ///     Gets the inner stream.
    /// </summary>
    /// <returns>
    ///     The inner stream.
    /// </returns>
    public Stream GetBaseStream()
    {
        return _innerWriter.BaseStream;
    }

    /// <summary>
    ///     Writes a 4-byte signed integer
    /// </summary>
    /// <param name="value">The value.</param>
    public void WriteInt32(int value)
    {
        _innerWriter.Write(EndianConverter.SwapInt32(value));
    }

    /// <summary>
    ///     Writes an unsigned 4-byte integer
    /// </summary>
    /// <param name="value">The value.</param>
    [CLSCompliant(false)]
    public void WriteUInt32(uint value)
    {
        // The cast keeps the bit pattern, so four bytes are written.
        _innerWriter.Write((int)EndianConverter.SwapUInt32(value));
    }

    /// <summary>
    ///     Writes an unsigned 2-byte integer
    /// </summary>
    /// <param name="value">The value.</param>
    [CLSCompliant(false)]
    public void WriteUInt16(ushort value)
    {
        _innerWriter.Write((ushort)EndianConverter.SwapUInt16(value));
    }

    /// <summary>
    ///     Writes a 2-byte signed integer
    /// </summary>
    /// <param name="value">The value.</param>
    public void WriteInt16(int value)
    {
        // The cast truncates: 70000 is written as 4464, because 70000 minus 65536 is 4464.
        _innerWriter.Write(EndianConverter.SwapInt16((short)value));
    }

    /// <summary>
    ///     Writes a single byte.
    /// </summary>
    /// <param name="value">The value.</param>
    public void WriteByte(byte value)
    {
        // Single bytes have no byte order and are written unchanged.
        _innerWriter.Write(value);
    }

    /// <summary>
    ///     Writes an array of bytes
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="count">The count.</param>
    public void WriteBytes(byte[] buffer, int offset, int count)
    {
        _innerWriter.Write(buffer, offset, count);
    }

    /// <summary>
    ///     Flushes this instance.
    /// </summary>
    public void Flush()
    {
        _innerWriter.Flush();
    }
}
