/*
 * Provides a byte store whose subclasses supply the storage through SetByte, SetBytes, GetByte and
 * GetBytes. The public methods clamp reads to length and writes to capacity. A write raises length
 * to one past the highest index written. The copy and stream methods move data in chunks of the
 * static bufferSize through a temporary array, and Dump renders the contents as hex text.
 */
using System;
using System.IO;
using System.Text;

internal abstract class ByteBufferBase
{
	/// <summary>
	/// This is the chunk size for every copy and stream read, set once to 8192 by the static
	/// constructor.
	/// </summary>
	private static int bufferSize;

	private int capacity;

	/// <summary>
	/// This holds the number of valid bytes; SetLength keeps it at or below capacity, and writes
	/// raise it.
	/// </summary>
	private int length;

	private bool autoGrow;

	static ByteBufferBase()
	{
		ByteBufferBase.bufferSize = 8192;
	}

	protected ByteBufferBase(int length, int capacity, bool autoGrow)
	{
		this.capacity = capacity;
		// Capacity must be assigned before SetLength, which clamps against it; otherwise a
		// positive length would clamp to the unset capacity of 0.
		this.SetLength(length);
		this.autoGrow = autoGrow;
	}

	protected ByteBufferBase(int length, int capacity) : this(length, capacity, false)
	{
	}

	protected abstract void SetByte(int index, byte value);

	protected abstract int SetBytes(int index, byte[] buffer, int offset, int count);

	protected abstract int GetByte(int index);

	protected abstract int GetBytes(int index, byte[] buffer, int offset, int count);

	public abstract void Flush();

	public int ReadByte(int index)
	{
		if (index < 0 || index >= this.length)
		{
			return -1;
		}
		// Masking keeps the result in 0 to 255, so -1 only ever means the index is out of range.
		return this.GetByte(index) & 255;
	}

	public int ReadBytes(int index, byte[] buffer)
	{
		return this.ReadBytes(index, buffer, 0, (int)buffer.Length);
	}

	public int ReadBytes(int index, byte[] buffer, int offset, int count)
	{
		if (index < 0 || index >= this.length)
		{
			return 0;
		}
		// Reads stop at length; for example, with length 10, index 8 and count 5 read 2 bytes.
		int available = Math.Min(count, this.length - index);
		return this.GetBytes(index, buffer, offset, available);
	}

	public int GetLength()
	{
		return this.length;
	}

	public int GetCapacity()
	{
		return this.capacity;
	}

	public bool IsAutoGrow()
	{
		return this.autoGrow;
	}

	public int SetLength(int value)
	{
		// For example, setting 50 on a capacity of 32 leaves a length of 32.
		this.length = Math.Min(value, this.capacity);
		return this.length;
	}

	public void WriteByte(int index, byte value)
	{
		if (index < 0 || index >= this.GetCapacity())
		{
			throw new IndexOutOfRangeException(StringTable.GetString(1522876877));
		}
		this.SetByte(index, value);
		// Writing past the current length extends it, while a write inside it leaves it unchanged.
		this.length = Math.Max(this.length, index + 1);
	}

	public int WriteBytes(int index, byte[] buffer)
	{
		return this.WriteBytes(index, buffer, 0, (int)buffer.Length);
	}

	public int WriteBytes(int index, byte[] buffer, int offset, int count)
	{
		if (index < 0 || index >= this.GetCapacity())
		{
			throw new IndexOutOfRangeException(StringTable.GetString(1522876877));
		}
		// Writes are clipped to capacity, so the returned count can be smaller than count.
		int available = Math.Min(count, this.GetCapacity() - index);
		int written = this.SetBytes(index, buffer, offset, available);
		this.length = Math.Max(this.length, index + written);
		return written;
	}

	public int CopyTo(ByteBufferBase target)
	{
		return this.CopyTo(target, 0, this.GetLength());
	}

	public int CopyTo(ByteBufferBase target, int sourceIndex, int count)
	{
		return this.CopyTo(0, target, sourceIndex, count);
	}

	/// <summary>
	/// The loop continues until ReadBytes yields nothing, either because count is used up or
	/// because this buffer's length is reached. The value copied counts bytes read from this
	/// buffer, and each chunk goes to the matching offset in target.
	/// </summary>
	public int CopyTo(int targetIndex, ByteBufferBase target, int sourceIndex, int count)
	{
		byte[] numArray = new byte[ByteBufferBase.bufferSize];
		int read = 0;
		int copied = 0;
		int chunk = Math.Min((int)numArray.Length, count);
		while ((read = this.ReadBytes(copied + sourceIndex, numArray, 0, chunk)) > 0)
		{
			target.WriteBytes(copied + targetIndex, numArray, 0, read);
			copied += read;
			count -= read;
			chunk = Math.Min((int)numArray.Length, count);
		}
		return copied;
	}

	public int CopyTo(StreamWriter writer)
	{
		return this.CopyTo(writer, 0, this.GetLength());
	}

	public virtual int CopyTo(StreamWriter writer, int sourceIndex, int count)
	{
		byte[] numArray = new byte[ByteBufferBase.bufferSize];
		int read = 0;
		int copied = 0;
		int chunk = Math.Min((int)numArray.Length, count);
		while ((read = this.ReadBytes(copied + sourceIndex, numArray, 0, chunk)) > 0)
		{
			writer.BaseStream.Write(numArray, 0, read);
			copied += read;
			// Here the remaining amount is computed from copied instead of decrementing count.
			chunk = Math.Min((int)numArray.Length, count - copied);
		}
		return copied;
	}

	public void ReadFrom(StreamReader reader, int count)
	{
		byte[] numArray = new byte[ByteBufferBase.bufferSize];
		int read = 0;
		int total = 0;
		int chunk = Math.Min((int)numArray.Length, count);
		// Chunks are written at a running offset that starts at 0, so the buffer is filled from
		// its beginning.
		while ((read = reader.BaseStream.Read(numArray, 0, chunk)) > 0)
		{
			// A short write means capacity clipped the chunk, and this is raised as an
			// IOException.
			if (this.WriteBytes(total, numArray, 0, read) != read)
			{
				throw new IOException(StringTable.GetString(1522876826));
			}
			total += read;
			count -= read;
			chunk = Math.Min((int)numArray.Length, count);
		}
	}

	public void ReadFrom(StreamReader reader)
	{
		byte[] numArray = new byte[ByteBufferBase.bufferSize];
		int read = 0;
		int total = 0;
		int chunk = (int)numArray.Length;
		while ((read = reader.BaseStream.Read(numArray, 0, chunk)) > 0)
		{
			if (this.WriteBytes(total, numArray, 0, read) != read)
			{
				throw new IOException(StringTable.GetString(1522876826));
			}
			total += read;
		}
	}

	public string Dump(int start, int count)
	{
		// A count of -1 selects the whole length, and any count is then capped at length.
		if (count == -1)
		{
			count = this.GetLength();
		}
		count = Math.Min(count, this.GetLength());
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringTable.GetString(1522876543) + this.length.ToString() + StringTable.GetString(1522876513) + this.GetCapacity().ToString() + StringTable.GetString(1522929931));
		if (count > 0)
		{
			stringBuilder.Append('\n');
		}
		for (int i = 0; i < count; i++)
		{
			int value = this.ReadByte(i + start);
			if (value < 16)
			{
				stringBuilder.Append('0');
			}
			stringBuilder.Append(string.Format(StringTable.GetString(1522876522), value));
			stringBuilder.Append(' ');
			// This starts a new line after every sixteenth byte, such as after i = 15 and i = 31.
			if (i > 0 && (i + 1) % 16 == 0)
			{
				stringBuilder.Append('\n');
			}
		}
		return stringBuilder.ToString();
	}

	public string Dump()
	{
		return this.Dump(0, -1);
	}
}
