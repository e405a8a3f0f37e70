/*
 * Reads and writes raw bytes, strings in one fixed encoding and integers in a chosen byte order on
 * a Stream. Every read goes through ReadBytes, which loops until count bytes arrive. Every write
 * goes through WriteBytes. InsertBytes and CopyWithoutRange seek, so they need a seekable stream
 * and move its position.
 */
using System;
using System.IO;

internal sealed class StreamCodec
{
	private readonly System.Text.Encoding encoding;

	public StreamCodec(System.Text.Encoding encoding)
	{
		if (encoding == null)
		{
			throw new ArgumentNullException(nameof(encoding));
		}
		this.encoding = encoding;
	}

	public System.Text.Encoding GetEncoding()
	{
		return this.encoding;
	}

	/// <summary>
	/// Reads until the whole buffer is filled. A short read at end of stream throws.
	/// </summary>
	public byte[] ReadBytes(Stream stream, int count)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(nameof(stream));
		}
		// A count of zero returns an empty array without reading; a negative count throws when the
		// array is created.
		byte[] array = new byte[count];
		int read = 0;
		while (read < count)
		{
			// Read may return fewer bytes than asked, so the loop continues from where it stopped;
			// zero means end of stream.
			int n = stream.Read(array, read, count - read);
			if (n <= 0)
			{
				break;
			}
			read += n;
		}
		if (read != array.Length)
		{
			throw new DataException3("Error has occured while reading from stream");
		}
		return array;
	}

	public string ReadString(Stream stream, int count)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(nameof(stream));
		}
		byte[] bytes = this.ReadBytes(stream, count);
		return this.encoding.GetString(bytes, 0, bytes.Length);
	}

	public uint ReadUInt32(Stream stream, int count, bool bigEndian)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(nameof(stream));
		}
		byte[] array = this.ReadBytes(stream, count);
		// Reverses only when big-endian is asked on a little-endian machine; count must be at
		// least 4, and with more bytes only the first four after any reversal are used.
		if (bigEndian && BitConverter.IsLittleEndian)
		{
			Array.Reverse(array);
		}
		return BitConverter.ToUInt32(array, 0);
	}

	public int ReadInt32(Stream stream, int count, bool bigEndian)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(nameof(stream));
		}
		byte[] array = this.ReadBytes(stream, count);
		if (bigEndian && BitConverter.IsLittleEndian)
		{
			Array.Reverse(array);
		}
		return BitConverter.ToInt32(array, 0);
	}

	public ushort ReadUInt16(Stream stream, int count, bool bigEndian)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(nameof(stream));
		}
		byte[] array = this.ReadBytes(stream, count);
		// Reverses whenever the requested order differs from the machine's: bigEndian true on a
		// little-endian machine turns bytes 0x01, 0x02 into 0x0102.
		if (bigEndian == BitConverter.IsLittleEndian)
		{
			Array.Reverse(array);
		}
		return BitConverter.ToUInt16(array, 0);
	}

	public void WriteBytes(Stream stream, byte[] bytes)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(nameof(stream));
		}
		stream.Write(bytes, 0, bytes.Length);
	}

	public void WriteUInt16(Stream stream, ushort value, bool bigEndian)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(nameof(stream));
		}
		byte[] bytes = BitConverter.GetBytes(value);
		if (bigEndian == BitConverter.IsLittleEndian)
		{
			Array.Reverse(bytes);
		}
		this.WriteBytes(stream, bytes);
	}

	public void InsertBytes(Stream stream, long offset, byte[] bytes)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(nameof(stream));
		}
		if (bytes == null)
		{
			throw new ArgumentNullException(nameof(bytes));
		}
		// Reads the tail from offset to the end, rewinds, then writes the new bytes followed by
		// the tail. Stream ABCDE with offset 2 and bytes XY becomes ABXYCDE, and the position ends
		// at the new end.
		stream.Seek(offset, SeekOrigin.Begin);
		byte[] array = this.ReadBytes(stream, (int)(stream.Length - offset));
		stream.Seek(offset, SeekOrigin.Begin);
		this.WriteBytes(stream, bytes);
		this.WriteBytes(stream, array);
	}

	public void WriteString(Stream stream, string text)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(nameof(stream));
		}
		// Only the encoded bytes are written, with no length prefix or terminator, so the reader
		// must know the byte count.
		byte[] bytes = this.encoding.GetBytes(text);
		this.WriteBytes(stream, bytes);
	}

	public Stream CopyWithoutRange(Stream stream, long offset, int length)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(nameof(stream));
		}
		// The returned stream is left positioned at its end, so callers must seek to 0 before
		// reading it.
		Stream result = new MemoryStream();
		stream.Seek(0L, SeekOrigin.Begin);
		while (stream.Position < stream.Length)
		{
			// A byte is dropped when its position is at least offset and below offset + length.
			// For example, offset 2 and length 3 drop the bytes at positions 2, 3 and 4.
			bool flag = stream.Position >= offset && stream.Position < offset + length;
			byte value = (byte)stream.ReadByte();
			if (!flag)
			{
				result.WriteByte(value);
			}
		}
		return result;
	}

	public bool BytesEqual(byte[] first, byte[] second)
	{
		if (first == null)
		{
			throw new ArgumentNullException(nameof(first));
		}
		if (second == null)
		{
			throw new ArgumentNullException(nameof(second));
		}
		if (first.Length != second.Length)
		{
			return false;
		}
		// Stops at the first differing byte; two empty arrays compare equal.
		for (int i = 0; i < first.Length; i++)
		{
			if (first[i] != second[i])
			{
				return false;
			}
		}
		return true;
	}
}
