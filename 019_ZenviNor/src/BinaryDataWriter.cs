/*
 * Writes values to a writable stream without buffering of its own. Each fixed-size value is laid
 * out by the ByteOrder converter in a shared 16-byte scratch buffer, and the leading bytes for
 * that type are written at once. Chars and strings are encoded with the given Encoding and written
 * raw. Every write checks the disposed flag first. Dispose flushes and disposes the stream only
 * when the writer owns it; otherwise Dispose does nothing and the writer stays usable.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BinaryDataWriter : IDisposable
{
	private readonly bool ownsStream;

	/// <summary>
	/// Sixteen bytes hold the largest fixed-size value, a decimal, and also the at most five bytes
	/// that Write7BitEncodedInt produces for an int.
	/// </summary>
	private byte[] buffer = new byte[16];

	private bool disposed;

	private char[] charBuffer = new char[1];

	private ByteOrder converter;

	private Encoding encoding;

	private Stream stream;

	public BinaryDataWriter(ByteOrder converter, Stream stream, Encoding encoding, bool ownsStream)
	{
		if (converter == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923673823));
		}
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923673802));
		}
		if (encoding == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923673797));
		}
		if (!stream.CanWrite)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923673856), ResourceStrings2.GetString(-923673372));
		}
		this.stream = stream;
		this.converter = converter;
		this.encoding = encoding;
		this.ownsStream = ownsStream;
	}

	public ByteOrder GetConverter()
	{
		return converter;
	}

	public Encoding GetEncoding()
	{
		return encoding;
	}

	public Stream GetBaseStream()
	{
		return stream;
	}

	public void Dispose()
	{
		// FlushBuffer must run before disposed is set, because it throws once the flag is true.
		if (!disposed && ownsStream)
		{
			FlushBuffer();
			disposed = true;
			((IDisposable)stream).Dispose();
		}
	}

	public void Close()
	{
		Dispose();
	}

	public void FlushBuffer()
	{
		EnsureNotDisposed();
		stream.Flush();
	}

	public void Seek(int offset, SeekOrigin origin)
	{
		EnsureNotDisposed();
		stream.Seek(offset, origin);
	}

	public void Write(bool value)
	{
		converter.cefb(value, buffer, 0);
		WriteBuffer(buffer, 1);
	}

	public void Write(short value)
	{
		converter.cefb(value, buffer, 0);
		WriteBuffer(buffer, 2);
	}

	public void Write(int value)
	{
		converter.cefb(value, buffer, 0);
		WriteBuffer(buffer, 4);
	}

	public void Write(long value)
	{
		converter.cefb(value, buffer, 0);
		WriteBuffer(buffer, 8);
	}

	public void Write(ushort value)
	{
		converter.cefb(value, buffer, 0);
		WriteBuffer(buffer, 2);
	}

	public void Write(uint value)
	{
		converter.cefb(value, buffer, 0);
		WriteBuffer(buffer, 4);
	}

	public void Write(ulong value)
	{
		converter.cefb(value, buffer, 0);
		WriteBuffer(buffer, 8);
	}

	public void Write(float value)
	{
		converter.cefb(value, buffer, 0);
		WriteBuffer(buffer, 4);
	}

	public void Write(decimal value)
	{
		converter.cefb(value, buffer, 0);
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

	public void Write(byte[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923673367));
		}
		WriteBuffer(data, data.Length);
	}

	/// <summary>
	/// Offset and count are passed unchecked to Stream.Write, so range errors come from the stream;
	/// unlike WriteBuffer, this overload does not start at index 0.
	/// </summary>
	public void Write(byte[] data, int offset, int count)
	{
		EnsureNotDisposed();
		stream.Write(data, offset, count);
	}

	/// <summary>
	/// The one-element charBuffer is reused so that a single char goes through the same encoding
	/// path as a char array.
	/// </summary>
	public void Write(char value)
	{
		charBuffer[0] = value;
		Write(charBuffer);
	}

	public void Write(char[] chars)
	{
		if (chars == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923673346));
		}
		EnsureNotDisposed();
		byte[] bytes = GetEncoding().GetBytes(chars, 0, chars.Length);
		WriteBuffer(bytes, bytes.Length);
	}

	/// <summary>
	/// Only the encoded bytes are written, with no length prefix or terminator, so a reader must
	/// learn the byte count some other way.
	/// </summary>
	public void Write(string text)
	{
		if (text == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923673405));
		}
		EnsureNotDisposed();
		byte[] bytes = GetEncoding().GetBytes(text);
		WriteBuffer(bytes, bytes.Length);
	}

	/// <summary>
	/// Emits seven bits per byte, low bits first, and sets the high bit on every byte but the last.
	/// For 300 the loop writes 0xAC (44 | 128), shifts the value to 2, and then writes 0x02.
	/// Negative values are rejected rather than encoded.
	/// </summary>
	public void Write7BitEncodedInt(int value)
	{
		EnsureNotDisposed();
		if (value < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923673400), ResourceStrings2.GetString(-923673379));
		}
		int count = 0;
		while (value >= 128)
		{
			buffer[count++] = (byte)(value & 0x7F | 128);
			value >>= 7;
		}
		buffer[count++] = (byte)value;
		stream.Write(buffer, 0, count);
	}

	private void EnsureNotDisposed()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(ResourceStrings2.GetString(-923673459));
		}
	}

	private void WriteBuffer(byte[] data, int count)
	{
		EnsureNotDisposed();
		stream.Write(data, 0, count);
	}
}
