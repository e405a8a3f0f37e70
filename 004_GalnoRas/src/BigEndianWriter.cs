using System;
using System.IO;

/// <summary>
/// Writes values to the underlying stream in big-endian byte order.
/// </summary>
internal sealed class BigEndianWriter
{        
    /// <summary>
    /// BinaryWriter writes multi-byte values little-endian, so every numeric write here goes
    /// through BitHelper.aenk first. Bytes and byte arrays are written as given.
    /// </summary>
    private readonly BinaryWriter _writer;
    /// <summary>
    /// Creates an instance of BigEndianWriter class.
    /// </summary>
    /// <param name="stream">Stream to write.</param>
    public BigEndianWriter(Stream stream)
    {
        // This class never closes the stream, so the caller keeps ownership of it.
        _writer = new BinaryWriter(stream);
    }
    /// <summary>
    /// Gets the underlying stream that this writer is writing.
    /// </summary>
    /// <returns>The underlying stream that this writer is writing.</returns>
    public Stream GetBaseStream() { return _writer.BaseStream; }

    /// <summary>
    /// Write an integer (Int32) value to the stream 
    /// </summary>
    /// <param name="value">The value to write to the stream.</param>
    public void WriteInt(int value) { _writer.Write(BitHelper.aenk(value)); }

    /// <summary>
    /// Write an short (Int16) value to the stream 
    /// </summary>
    /// <param name="value">The value to write to the stream.</param>
    public void WriteShortInt(int value) { _writer.Write(BitHelper.aenk((short)value)); }

    /// <summary>
    /// Write an integer (Int32) value to the stream 
    /// </summary>
    /// <param name="value">The value to write to the stream.</param>
    public void WriteInt(uint value) { _writer.Write((int)BitHelper.aenk(value)); }

    /// <summary>
    /// Write an unsigned short (UInt16) value to the stream 
    /// </summary>
    /// <param name="value">The value to write to the stream.</param>
    public void WriteUShortInt(int value) { _writer.Write(BitHelper.aenk((ushort)value)); }

    /// <summary>
    /// Write an int (Int32) value to the stream as an 24 bit integer.
    /// </summary>
    /// <param name="value">The value to write to the stream.</param>
    public void WriteInt24(int value)
    {
        // Only the low 24 bits are kept, most significant first. For example, 0x12345678 is
        // written as 34 56 78, and -1 as FF FF FF.
        byte b1 = (byte)((value & 0xff0000) >> 16);
        byte b2 = (byte)((value & 0xff00) >> 8);
        byte b3 = (byte)((value & 0xff));

        // The three bytes are written one at a time in the order already fixed above, so no
        // BitHelper call is needed.
        _writer.Write(b1);
        _writer.Write(b2);
        _writer.Write(b3);
    }

    /// <summary>
    /// Write a long (Int64) value to the stream.
    /// </summary>
    /// <param name="value">A long to write.</param>
    public void WriteLong(long value) { _writer.Write(BitHelper.aenk(value)); }

    /// <summary>
    /// Write a byte value to the stream.
    /// </summary>
    /// <param name="value">A byte to write.</param>
    public void WriteByte(byte value) { _writer.Write(value); }
    /// <summary>
    /// Writes a portion of an array of bytes to the stream.
    /// </summary>
    /// <param name="data">The array to write byte from.</param>
    /// <param name="start">The start position of the array.</param>
    /// <param name="length">The length starting from the start position to write.</param>
    public void WriteBytes(byte[] data, int start, int length) { _writer.Write(data, start, length); }

    /// <summary>
    /// Writes an array of bytes to the stream.
    /// </summary>
    /// <param name="data">The array to write byte from.</param>
    public void WriteBytes(byte[] data) { _writer.Write(data, 0, data.Length); }

    /// <summary>
    /// Clears all buffers for the current writer and causes any buffered data to be written to the underlying stream.
    /// </summary>
    public void Flush() { _writer.Flush(); }
}
