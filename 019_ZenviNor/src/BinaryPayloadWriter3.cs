using System;
using System.Buffers;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// Sequential binary writer that writes values in swapped byte order.
/// </summary>
internal sealed class BinaryPayloadWriter3
{
    /// <summary>Underlying primitive binary writer.</summary>
    private readonly BinaryWriter writer;

    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryPayloadWriter3"/> class.
    /// </summary>
    /// <param name="stream">Stream to write data</param>
    public BinaryPayloadWriter3(Stream stream)
    {
        // The stream is wrapped but not owned; nothing here disposes the writer or closes the
        // stream.
        writer = new BinaryWriter(stream);
    }

    /// <summary>Returns the backing stream.</summary>
    public Stream GetStream()
    {
        BinaryPayloadWriter3 a = this;
        return a.writer.BaseStream;
    }

    /// <summary>Writes an 32-bit value.</summary>
    public void WriteInt(int value)
    {
        BinaryPayloadWriter3 b = this;
        b.writer.Write(BitUtils.SwapInt32Bytes(value));
    }

    /// <summary>Writes an unsigned 32-bit value.</summary>
    [CLSCompliant(false)]
    public void WriteUInt32(uint value)
    {
        BinaryPayloadWriter3 b = this;
        // The swapped value is written as a four-byte int, so the output width is four bytes.
        b.writer.Write((int)BitUtils.SwapUInt32Bytes(value));
    }

    /// <summary>Writes an unsigned 16-bit value.</summary>
    [CLSCompliant(false)]
    public void WriteUInt16(ushort value)
    {
        BinaryPayloadWriter3 b = this;
        b.writer.Write((ushort)BitUtils.SwapUInt16Bytes(value));
    }

    /// <summary>Writes an 16-bit value.</summary>
    public void WriteInt16(int value)
    {
        BinaryPayloadWriter3 b = this;
        // The int argument is truncated to short first, so only its low 16 bits are written.
        b.writer.Write(BitUtils.SwapInt16Bytes((short)value));
    }

    /// <summary>Writes an unsigned byte.</summary>
    public void WriteByte(byte value)
    {
        BinaryPayloadWriter3 b = this;
        // Single bytes have no order to swap and are written as they are.
        b.writer.Write(value);
    }

    /// <summary>Block-writes a sub-range of bytes from the supplied buffer.</summary>
    public void WriteBytes(byte[] buffer, int offset, int count)
    {
        BinaryPayloadWriter3 g = this;
        g.writer.Write(buffer, offset, count);
    }

    /// <summary>Flush data</summary>
    public void Flush()
    {
        BinaryPayloadWriter3 a = this;
        a.writer.Flush();
    }
}
