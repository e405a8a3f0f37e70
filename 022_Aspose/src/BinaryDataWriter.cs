/*
 * Writes primitives, byte arrays and encoded text to a stream, and ByteConverter2 decides the byte
 * layout of multi-byte numbers. Each number is written into a reused 16-byte scratch buffer and
 * then goes out through WriteBuffer, which checks disposal first. buffer and charBuffer are shared
 * by every call, so one instance must not serve concurrent writers. Dispose flushes and disposes
 * the stream only when the writer owns it.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BinaryDataWriter : IDisposable
{
    /// <summary>
    /// When false, Dispose does nothing at all: disposed stays false and the writer remains usable.
    /// </summary>
    private readonly bool ownsStream;
    private bool disposed;
    private ByteConverter2 converter;
    private Encoding encoding;
    private Stream stream;
    /// <summary>
    /// Sixteen bytes hold the largest value written, a decimal.
    /// </summary>
    private byte[] buffer = new byte[16];
    /// <summary>
    /// A one-element array lets Write(char) reuse the char[] encoding path.
    /// </summary>
    private char[] charBuffer = new char[1];

    public BinaryDataWriter(ByteConverter2 converter, Stream stream, bool ownsStream)
        : this(converter, stream, Encoding.UTF8, ownsStream)
    {
    }

    /// <summary>
    /// All three references must be non-null and the stream writable. They are checked once here,
    /// so the Write methods do not check them again.
    /// </summary>
    public BinaryDataWriter(ByteConverter2 converter, Stream stream, Encoding encoding, bool ownsStream)
    {
        if (converter == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109613987));
        }
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109613998));
        }
        if (encoding == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109614037));
        }
        if (!stream.CanWrite)
        {
            throw new ArgumentException(StringTable.DecodeString(2109614016), StringTable.DecodeString(2109614076));
        }
        this.stream = stream;
        this.converter = converter;
        this.encoding = encoding;
        this.ownsStream = ownsStream;
    }

    public ByteConverter2 GetConverter()
    {
        return converter;
    }

    public Encoding GetEncoding()
    {
        return encoding;
    }

    public Stream GetStream()
    {
        return stream;
    }

    public void Dispose()
    {
        if (!disposed && ownsStream)
        {
            // Flush must run before disposed is set, because Flush itself throws once the writer
            // is disposed.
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
        // Only the first count bytes of buffer are sent, so each count must match what PutBytes
        // writes for that type: 1 for bool, 2 for short and ushort, 4 for int, uint and float, 8
        // for long and ulong, 16 for decimal.
        converter.PutBytes(value, buffer, 0);
        WriteBuffer(buffer, 1);
    }

    public void Write(short value)
    {
        converter.PutBytes(value, buffer, 0);
        WriteBuffer(buffer, 2);
    }

    public void Write(int value)
    {
        converter.PutBytes(value, buffer, 0);
        WriteBuffer(buffer, 4);
    }

    public void Write(long value)
    {
        converter.PutBytes(value, buffer, 0);
        WriteBuffer(buffer, 8);
    }

    public void Write(ushort value)
    {
        converter.PutBytes(value, buffer, 0);
        WriteBuffer(buffer, 2);
    }

    public void Write(uint value)
    {
        converter.PutBytes(value, buffer, 0);
        WriteBuffer(buffer, 4);
    }

    public void Write(ulong value)
    {
        converter.PutBytes(value, buffer, 0);
        WriteBuffer(buffer, 8);
    }

    public void Write(float value)
    {
        converter.PutBytes(value, buffer, 0);
        WriteBuffer(buffer, 4);
    }

    public void Write(decimal value)
    {
        converter.PutBytes(value, buffer, 0);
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
            throw new ArgumentNullException(StringTable.DecodeString(2109614059));
        }
        WriteBuffer(value, value.Length);
    }

    public void Write(byte[] value, int offset, int count)
    {
        ThrowIfDisposed();
        // Offset and count go straight to the stream, which does the bounds checking.
        stream.Write(value, offset, count);
    }

    public void Write(char value)
    {
        charBuffer[0] = value;
        // The char passes through the encoding, so it may take more than one byte: under UTF-8,
        // 'é' becomes two.
        Write(charBuffer);
    }

    public void Write(char[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109613846));
        }
        ThrowIfDisposed();
        byte[] bytes = GetEncoding().GetBytes(value, 0, value.Length);
        WriteBuffer(bytes, bytes.Length);
    }

    public void Write(string value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109613853));
        }
        ThrowIfDisposed();
        // No length prefix is written, so a reader must learn the text's end some other way.
        byte[] bytes = GetEncoding().GetBytes(value);
        WriteBuffer(bytes, bytes.Length);
    }

    /// <summary>
    /// Stores 7 bits per byte, low group first, with the high bit set on every byte but the last:
    /// 300 becomes 0xAC, 0x02. An int needs at most 5 bytes.
    /// </summary>
    public void Write7BitEncodedInt(int value)
    {
        ThrowIfDisposed();
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109613832), StringTable.DecodeString(2109613879));
        }
        int count = 0;
        while (value >= 128)
        {
            buffer[count++] = (byte)(value & 127 | 128);
            value >>= 7;
        }
        buffer[count++] = (byte)value;
        // Writes directly to the stream; the disposal check already ran at the top of the method.
        stream.Write(buffer, 0, count);
    }

    private void ThrowIfDisposed()
    {
        if (disposed)
        {
            throw new ObjectDisposedException(StringTable.DecodeString(2109613895));
        }
    }

    private void WriteBuffer(byte[] data, int count)
    {
        ThrowIfDisposed();
        stream.Write(data, 0, count);
    }
}
