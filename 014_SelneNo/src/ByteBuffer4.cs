/*
 * Abstract byte store with a fixed capacity and a current length; subclasses supply the raw
 * ReadCore, WriteCore and Flush, while this class checks positions, clips counts and tracks
 * length. Reads stop at length, while writes may reach capacity and raise length to the end of the
 * furthest write. The copy, stream and dump helpers all loop through an 8192-byte chunk using the
 * same Read and Write methods.
 */
using System;
using System.IO;
using System.Text;

internal abstract class ByteBuffer4
{
	private int capacity;

	private int length;

	private bool readOnly;

	/// <summary>
	/// Size of the temporary array that each copy and stream loop allocates; shared by all
	/// instances.
	/// </summary>
	private static int chunkSize = 8192;

	protected ByteBuffer4(int length, int capacity, bool readOnly)
	{
		this.capacity = capacity;
		// Capacity must be set first because SetLength clamps against it: with capacity 100, a
		// requested length of 150 becomes 100.
		SetLength(length);
		this.readOnly = readOnly;
	}

	public int ReadByte(int position)
	{
		if (position < 0 || position >= length)
		{
			// Out-of-range positions return -1 instead of throwing; the mask keeps valid bytes in
			// 0..255.
			return -1;
		}
		return ReadCore(position) & 0xFF;
	}

	public int Read(int position, byte[] buffer)
	{
		return Read(position, buffer, 0, buffer.Length);
	}

	public int Read(int position, byte[] buffer, int offset, int count)
	{
		if (position < 0 || position >= length)
		{
			return 0;
		}
		// Clips the count to the bytes left before length: length 10, position 7, count 5 reads 3.
		int toRead = Math.Min(count, length - position);
		return ReadCore(position, buffer, offset, toRead);
	}

	public int Length()
	{
		return length;
	}

	public int Capacity()
	{
		return capacity;
	}

	public bool IsReadOnly()
	{
		return readOnly;
	}

	public int SetLength(int newLength)
	{
		length = Math.Min(newLength, capacity);
		return length;
	}

	public void WriteByte(int position, byte value)
	{
		// Writes are checked against capacity, not length, and throw for a position outside
		// 0..capacity-1.
		if (position >= Capacity() || position < 0)
		{
			throw new IndexOutOfRangeException(StringDecoder.DecodeString(312483234));
		}
		WriteCore(position, value);
		length = Math.Max(length, position + 1);
	}

	public int Write(int position, byte[] buffer)
	{
		return Write(position, buffer, 0, buffer.Length);
	}

	public int Write(int position, byte[] buffer, int offset, int count)
	{
		if (position >= Capacity() || position < 0)
		{
			throw new IndexOutOfRangeException(StringDecoder.DecodeString(312483234));
		}
		// Bytes past capacity are dropped: capacity 10, position 8, count 5 writes 2, and length
		// becomes at least 10.
		int toWrite = Math.Min(count, Capacity() - position);
		int written = WriteCore(position, buffer, offset, toWrite);
		length = Math.Max(length, position + written);
		return written;
	}

	public int CopyTo(ByteBuffer4 target)
	{
		return CopyTo(target, 0, Length());
	}

	public int CopyTo(ByteBuffer4 target, int sourceOffset, int count)
	{
		return CopyTo(0, target, sourceOffset, count);
	}

	public int CopyTo(int destinationOffset, ByteBuffer4 target, int sourceOffset, int count)
	{
		byte[] buffer = new byte[chunkSize];
		int read = 0;
		int total = 0;
		int toRead = Math.Min(buffer.Length, count);
		// The loop ends when Read returns 0, which happens once the source position reaches
		// Length; total counts bytes read here, not what target.Write reported keeping.
		while ((read = Read(total + sourceOffset, buffer, 0, toRead)) > 0)
		{
			target.Write(total + destinationOffset, buffer, 0, read);
			total += read;
			count -= read;
			toRead = Math.Min(buffer.Length, count);
		}
		return total;
	}

	public int WriteTo(StreamWriter writer)
	{
		return WriteTo(writer, 0, Length());
	}

	public virtual int WriteTo(StreamWriter writer, int offset, int count)
	{
		byte[] buffer = new byte[chunkSize];
		int read = 0;
		int total = 0;
		int toRead = Math.Min(buffer.Length, count);
		while ((read = Read(total + offset, buffer, 0, toRead)) > 0)
		{
			writer.BaseStream.Write(buffer, 0, read);
			total += read;
			// The remaining count is count minus total; the loop stops when Read returns 0.
			toRead = Math.Min(buffer.Length, count - total);
		}
		return total;
	}

	public void ReadFrom(StreamReader reader, int count)
	{
		byte[] buffer = new byte[chunkSize];
		int read = 0;
		int total = 0;
		int toRead = Math.Min(buffer.Length, count);
		// Data is always written from position 0 onward.
		while ((read = reader.BaseStream.Read(buffer, 0, toRead)) > 0)
		{
			// A chunk only partly written because it crosses capacity raises IOException; once
			// total equals capacity, further input makes Write throw IndexOutOfRangeException
			// instead.
			if (Write(total, buffer, 0, read) != read)
			{
				throw new IOException(StringDecoder.DecodeString(312483181));
			}
			total += read;
			count -= read;
			toRead = Math.Min(buffer.Length, count);
		}
	}

	public void ReadFrom(StreamReader reader)
	{
		byte[] buffer = new byte[chunkSize];
		int read = 0;
		int total = 0;
		int toRead = buffer.Length;
		while ((read = reader.BaseStream.Read(buffer, 0, toRead)) > 0)
		{
			if (Write(total, buffer, 0, read) != read)
			{
				throw new IOException(StringDecoder.DecodeString(312483181));
			}
			total += read;
		}
	}

	public string Dump(int offset, int count)
	{
		// -1 means the whole buffer; any count is then capped at Length, and reading starts at
		// offset.
		if (count == -1)
		{
			count = Length();
		}
		count = Math.Min(count, Length());
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringDecoder.DecodeString(312483184) + length.ToString() + StringDecoder.DecodeString(312483078) + Capacity().ToString() + StringDecoder.DecodeString(312692115));
		if (count > 0)
		{
			stringBuilder.Append('\n');
		}
		for (int i = 0; i < count; i++)
		{
			int value = ReadByte(i + offset);
			// Values below 16 get a leading '0' before the formatted value.
			if (value < 16)
			{
				stringBuilder.Append('0');
			}
			stringBuilder.Append(string.Format(StringDecoder.DecodeString(312483101), value));
			stringBuilder.Append(' ');
			// Starts a new line after every 16 bytes, that is after i = 15, 31, 47.
			if (i > 0 && (i + 1) % 16 == 0)
			{
				stringBuilder.Append('\n');
			}
		}
		return stringBuilder.ToString();
	}

	public string Dump()
	{
		// Count 0 produces only the header line with length and capacity.
		return Dump(0, 0);
	}

	protected abstract void WriteCore(int position, byte value);

	protected abstract int WriteCore(int position, byte[] buffer, int offset, int count);

	protected abstract int ReadCore(int position);

	protected abstract int ReadCore(int position, byte[] buffer, int offset, int count);

	public abstract void Flush();
}
