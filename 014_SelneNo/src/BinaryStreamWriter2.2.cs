/*
 * Writes primitive values, byte arrays, text and 7-bit variable-length integers to a wrapped
 * writable stream. Numeric values are turned into bytes by the supplied ByteConverter in a shared
 * 16-byte scratch buffer, and then WriteBuffer writes the first 1 to 16 bytes of that buffer. Text
 * is encoded with the chosen encoding, which is UTF-8 unless one is given, and only the encoded
 * bytes are written, with no length prefix. Most writes call ThrowIfDisposed before touching the
 * stream. Dispose flushes and disposes the stream only when the writer was told it owns it.
 */
using System.IO;
using System.Text;
internal sealed class BinaryStreamWriter2 : System.IDisposable
{
    private readonly bool closeStream;
    private bool disposed;
    private ByteConverter converter;
    private System.Text.Encoding encoding;
    private System.IO.Stream stream;
    public BinaryStreamWriter2(ByteConverter byteConverter, System.IO.Stream output, bool ownsStream) : this(byteConverter, output, Encoding.UTF8, ownsStream)
    {
    }

    /// <summary>
    /// Sized for the largest fixed-width value, the 16-byte decimal; every primitive Write reuses
    /// it, so its contents hold only until the next write.
    /// </summary>
    private byte[] buffer = new byte[16];
    /// <summary>
    /// Lets Write(char) reuse the char[] path, so one char can become several bytes, e.g. 'é'
    /// becomes 2 bytes in UTF-8.
    /// </summary>
    private char[] charBuffer = new char[1];
    public BinaryStreamWriter2(ByteConverter byteConverter, System.IO.Stream output, System.Text.Encoding textEncoding, bool ownsStream)
    {
        if (byteConverter == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522708002));
        }
        if (output == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522707991));
        }
        if (textEncoding == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522707992));
        }
        // A stream that cannot be written is rejected here, at construction, instead of failing on
        // the first Write.
        if (!output.CanWrite)
        {
            throw new System.ArgumentException(StringTable.GetString(1522707981), StringTable.GetString(1522708193));
        }
        stream = output;
        converter = byteConverter;
        encoding = textEncoding;
        closeStream = ownsStream;
    }

    public ByteConverter GetFormatter()
    {
        return converter;
    }

    public System.Text.Encoding GetTextEncoding()
    {
        return encoding;
    }

    public System.IO.Stream GetBaseStream()
    {
        return stream;
    }

    public void Dispose()
    {
        // When the stream is not owned, nothing happens here and the writer stays usable, since
        // disposed remains false.
        if (!disposed && closeStream)
        {
            // Flush runs before disposed is set because Flush calls ThrowIfDisposed and would
            // throw once the flag is true.
            Flush();
            disposed = true;
            stream.Dispose();
        }
    }

    public void Close()
    {
        Dispose();
    }

    public void Flush()
    {
        ThrowIfDisposed();
        stream.Flush();
    }

    public void Seek(int offset, SeekOrigin origin)
    {
        ThrowIfDisposed();
        stream.Seek(offset, origin);
    }

    public void Write(bool value)
    {
        converter.WriteBoolean(value, buffer, 0);
        WriteBuffer(buffer, 1);
    }

    public void Write(short value)
    {
        converter.WriteInt16(value, buffer, 0);
        WriteBuffer(buffer, 2);
    }

    public void Write(int value)
    {
        converter.WriteInt32(value, buffer, 0);
        WriteBuffer(buffer, 4);
    }

    public void Write(long value)
    {
        converter.WriteInt64(value, buffer, 0);
        WriteBuffer(buffer, 8);
    }

    public void Write(ushort value)
    {
        converter.WriteUInt16(value, buffer, 0);
        WriteBuffer(buffer, 2);
    }

    public void Write(uint value)
    {
        converter.WriteUInt32(value, buffer, 0);
        WriteBuffer(buffer, 4);
    }

    public void Write(ulong value)
    {
        converter.WriteUInt64(value, buffer, 0);
        WriteBuffer(buffer, 8);
    }

    public void Write(float value)
    {
        converter.WriteSingle(value, buffer, 0);
        WriteBuffer(buffer, 4);
    }

    public void Write(decimal value)
    {
        converter.WriteDecimal(value, buffer, 0);
        WriteBuffer(buffer, 16);
    }

    public void Write(byte value)
    {
        buffer[0] = value;
        WriteBuffer(buffer, 1);
    }

    public void Write(sbyte value)
    {
        buffer[0] = (byte)value;
        WriteBuffer(buffer, 1);
    }

    public void Write(byte[] value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522708202));
        }
        WriteBuffer(value, value.Length);
    }

    public void Write(byte[] value, int offset, int count)
    {
        ThrowIfDisposed();
        // Writes the caller's slice straight to the stream, bypassing the scratch buffer.
        stream.Write(value, offset, count);
    }

    public void Write(char value)
    {
        charBuffer[0] = value;
        Write(charBuffer);
    }

    public void Write(char[] value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522708191));
        }
        ThrowIfDisposed();
        byte[] bytes = GetTextEncoding().GetBytes(value, 0, value.Length);
        WriteBuffer(bytes, bytes.Length);
    }

    public void Write(string value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522708160));
        }
        ThrowIfDisposed();
        byte[] bytes = GetTextEncoding().GetBytes(value);
        WriteBuffer(bytes, bytes.Length);
    }

    public void WriteVarInt(int value)
    {
        ThrowIfDisposed();
        // Only non-negative values are encoded.
        if (value < 0)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522708149), StringTable.GetString(1522708158));
        }
        // Emits 7 bits per byte, lowest group first, with bit 7 set on every byte but the last.
        // For 300: 300 & 127 = 44, OR 128 gives 172 (0xAC), and 300 >> 7 = 2, so the bytes are AC
        // 02. int.MaxValue needs 5 bytes, which fits the buffer.
        int count = 0;
        while (value >= 128)
        {
            buffer[count++] = (byte)((value & 127) | 128);
            value >>= 7;
        }
        buffer[count++] = (byte)value;
        stream.Write(buffer, 0, count);
    }

    private void ThrowIfDisposed()
    {
        if (disposed)
        {
            throw new System.ObjectDisposedException(StringTable.GetString(1522708110));
        }
    }

    private void WriteBuffer(byte[] data, int count)
    {
        ThrowIfDisposed();
        stream.Write(data, 0, count);
    }
}
