/*
 * Keeps stream data in one byte array: either an array it allocates and grows itself, or a
 * caller's array, possibly limited to a sub-range starting at origin. Positions and lengths are
 * stored as absolute array indices, and Length, Position and Seek turn them into values relative
 * to origin. A write past the current end extends length and zero-fills any gap. When the stream
 * is expandable, such a write also grows the array through EnsureCapacity and SetCapacity. Most
 * members check isOpen first, so after Dispose they throw.
 */
using System;
using System.IO;

internal sealed class ByteArrayStream : StreamBase, System.IDisposable
{
	/// <summary>
	/// Backing array. It holds bytes from index 0 even when origin is above zero, and SetCapacity
	/// replaces it whenever the capacity changes.
	/// </summary>
	byte[] buffer;

	/// <summary>
	/// Absolute index where the visible stream starts. It is zero except after the sub-range
	/// constructor.
	/// </summary>
	int origin;

	/// <summary>
	/// position, length and capacity are absolute indices into buffer, not offsets from origin.
	/// length marks the end of the data and capacity the end of the usable space.
	/// </summary>
	int position;

	int length;

	int capacity;

	/// <summary>
	/// Only the capacity constructors set this. Wrapping a caller's array leaves it false, so
	/// SetCapacity throws instead of replacing that array.
	/// </summary>
	bool expandable;

	bool writable;

	bool isOpen;

	bool disposed;

	public ByteArrayStream() : this(0)
	{
	}

	public ByteArrayStream(int capacity)
	{
		if (capacity < 0)
			throw new System.ArgumentOutOfRangeException();

		this.buffer = new byte[capacity];
		this.capacity = capacity;
		this.expandable = true;
		this.writable = true;
		this.origin = 0;
		this.isOpen = true;
	}

	public ByteArrayStream(byte[] buffer) : this(buffer, true)
	{
	}

	public ByteArrayStream(byte[] buffer, bool writable)
	{
		if (buffer == null)
			throw new System.ArgumentNullException();

		this.buffer = buffer;
		this.length = this.capacity = buffer.Length;
		this.writable = writable;
		this.origin = 0;
		this.isOpen = true;
	}

	public ByteArrayStream(byte[] buffer, int index, int count) : this(buffer, index, count, true)
	{
	}

	public ByteArrayStream(byte[] buffer, int index, int count, bool writable)
	{
		if (buffer == null)
			throw new System.ArgumentNullException();
		if (index < 0)
			throw new System.ArgumentOutOfRangeException();
		if (count < 0)
			throw new System.ArgumentOutOfRangeException();
		if (buffer.Length - index < count)
			throw new System.ArgumentException();

		this.buffer = buffer;
		// Position starts at index, so Position reads 0 at the start of the sub-range. With index
		// 4 and count 10, length becomes 14 and Length reports 10.
		this.origin = this.position = index;
		this.length = this.capacity = index + count;
		this.writable = writable;
		this.expandable = false;
		this.isOpen = true;
	}

	public override bool CanRead
	{
		get { return this.isOpen; }
	}

	public override bool CanSeek
	{
		get { return this.isOpen; }
	}

	public override bool CanWrite
	{
		get { return this.writable; }
	}

	protected override void Dispose(bool disposing)
	{
		// A second Dispose call returns here. The flags are cleared only when disposing is true.
		if (this.disposed)
			return;

		if (disposing)
		{
			this.isOpen = false;
			this.writable = false;
			this.expandable = false;
		}

		this.disposed = true;
	}

	// returns a bool saying whether we allocated a new array.
	private bool EnsureCapacity(int value)
	{
		if (value < 0)
			throw new IOException();
		if (value > this.capacity)
		{
			int num = value;
			if (num < 256)
				num = 256;
			if (num < this.capacity * 2)
				num = this.capacity * 2;
			this.SetCapacity(num);
			return true;
		}
		return false;
	}

	public override void Flush()
	{
	}

	/// <summary>
	/// Returns the backing array itself, including any bytes before origin and after length.
	/// GetRange gives the absolute bounds of the data within it.
	/// </summary>
	internal byte[] GetBuffer()
	{
		return this.buffer;
	}

	internal void GetRange(out int start, out int end)
	{
		if (!this.isOpen)
		{
			throw new Exception();
		}

		start = this.origin;
		end = this.length;
	}

	internal int GetPositionIndex()
	{
		if (!this.isOpen)
		{
			throw new Exception();
		}

		return this.position;
	}

	/// <summary>
	/// Moves forward by at most the bytes left before length and returns the distance moved. With
	/// length 10, position 7 and count 5 it moves 3. A negative count, or a position already past
	/// length, returns 0 without moving.
	/// </summary>
	public int AdvancePosition(int count)
	{
		if (!this.isOpen)
		{
			throw new Exception();
		}

		int num = this.length - this.position;
		if (num > count)
			num = count;
		if (num < 0)
			num = 0;
		this.position += num;
		return num;
	}

	public int GetAvailableCapacity()
	{
		if (!this.isOpen)
		{
			throw new Exception();
		}

		// Counted from origin, so this is the room the sub-range can use rather than the array
		// size.
		return this.capacity - this.origin;
	}

	public void SetCapacity(int value)
	{
		if (!this.isOpen)
		{
			throw new Exception();
		}

		if (value != this.capacity)
		{
			if (!this.expandable)
			{
				throw new Exception();
			}

			// Capacity may not drop below the end of the data. The copy keeps bytes 0 through
			// length, which includes any prefix before origin.
			if (value < this.length)
				throw new System.ArgumentOutOfRangeException();
			
			if (value > 0)
			{
				byte[] isArray = new byte[value];
				if (this.length > 0)
					System.Buffer.BlockCopy(this.buffer, 0, isArray, 0, this.length);
				this.buffer = isArray;
			}
			else
			{
				// A zero capacity leaves no array. A later EnsureCapacity allocates a fresh one,
				// and nothing is copied because length is then 0.
				this.buffer = null;
			}
			this.capacity = value;
		}
	}

	public override long Length
	{
		get
		{
			if (!this.isOpen)
			{
				throw new Exception();
			}

			return this.length - this.origin;
		}
	}

	public override long Position
	{
		get
		{
			if (!this.isOpen)
			{
				throw new Exception();
			}

			return this.position - this.origin;
		}
		set
		{
			if (!this.isOpen)
			{
				throw new Exception();
			}

			if (value < 0L)
				throw new System.ArgumentOutOfRangeException();
			if (value > 2147483647L)
				throw new System.ArgumentOutOfRangeException();

			// A position beyond length is accepted. Reads there return 0, and the next write
			// zero-fills the gap.
			this.position = this.origin + (int)value;
		}
	}

	public override int Read(byte[] array, int offset, int count)
	{
		if (!this.isOpen)
		{
			throw new Exception();
		}

		if (array == null)
			throw new System.ArgumentNullException();
		if (offset < 0)
			throw new System.ArgumentOutOfRangeException();
		if (count < 0)
			throw new System.ArgumentOutOfRangeException();
		if (array.Length - offset < count)
			throw new System.ArgumentException();

		int e = this.length - this.position;
		if (e > count)
			e = count;
		if (e <= 0)
			return 0;
		
		// Up to eight bytes are copied in a loop from the last byte down; longer runs use
		// Buffer.BlockCopy.
		if (e <= 8)
		{
			int index = e;
			while (--index >= 0)
				array[offset + index] = this.buffer[this.position + index];
		}
		else
		{
			System.Buffer.BlockCopy(this.buffer, this.position, array, offset, e);
		}
		
		this.position += e;
		return e;
	}

	public override int ReadByte()
	{
		if (!this.isOpen)
		{
			throw new Exception();
		}

		if (this.position >= this.length)
			return -1;
		return (int)this.buffer[this.position++];
	}		

	public override long Seek(long offset, int origin)
	{
		if (!this.isOpen)
		{
			throw new Exception();
		}

		if (offset > 2147483647L)
			throw new System.ArgumentOutOfRangeException();

		// origin follows SeekOrigin numbering: 0 counts from the start of the sub-range, 1 from
		// the current position and 2 from the end of the data. Each case refuses a target before
		// origin but allows one past length.
		switch (origin)
		{
			case 0:
				{
					if (offset < 0L)
					{
						throw new IOException();
					}

					this.position = this.origin + (int)offset;
					break;
				}
			case 1:
				{
					// For example, position 20, origin 10 and offset -15 give target 5, which lies
					// before origin, so the seek fails.
					if (offset + (long)this.position < (long)this.origin)
					{
						throw new IOException();
					}

					this.position += (int)offset;
					break;
				}
			case 2:
				{
					if ((long)this.length + offset < (long)this.origin)
					{
						throw new IOException();
					}

					this.position = this.length + (int)offset;
					break;
				}
			default:
				throw new System.ArgumentException();
		}
		return (long)(this.position - this.origin);
	}

	public override void SetLength(long value)
	{
		if (!this.writable)
		{
			throw new Exception();
		}

		if (value > 2147483647L)
			throw new System.ArgumentOutOfRangeException();
		// value is relative to origin, so the absolute end, origin + value, must still fit in an
		// int.
		if (value < 0L || value > (long)(int.MaxValue - this.origin))
			throw new System.ArgumentOutOfRangeException();

		int num = this.origin + (int)value;
		// A freshly allocated array is already zero. When the old array is kept, stale bytes left
		// by an earlier truncation can sit between length and the new end, so they are cleared.
		if (!this.EnsureCapacity(num))
		{
			if (num > this.length)
			{
				System.Array.Clear(this.buffer, this.length, num - this.length);
			}
		}

		this.length = num;
		
		// Shrinking pulls the position back to the new end.
		if (this.position > num)
		{
			this.position = num;
		}
	}

	public byte[] ToArray()
	{
		// Copies only the bytes between origin and length, whatever the position.
		byte[] isArray = new byte[this.length - this.origin];
		System.Buffer.BlockCopy(this.buffer, this.origin, isArray, 0, this.length - this.origin);
		
		return isArray;
	}

	public override void Write(byte[] array, int offset, int count)
	{
		if (!this.isOpen)
		{
			throw new Exception();
		}

		if (!this.writable)
		{
			throw new Exception();
		}

		if (array == null)
			throw new System.ArgumentNullException();
		if (offset < 0)
			throw new System.ArgumentOutOfRangeException();
		if (count < 0)
			throw new System.ArgumentOutOfRangeException();
		if (array.Length - offset < count)
			throw new System.ArgumentException();

		// A negative sum means position + count overflowed int.
		int position = this.position + count;
		if (position < 0)
			throw new IOException();
		if (position > this.length)
		{
			// A gap between the old length and the position exists only after seeking past the
			// end, and it must read as zeros. If EnsureCapacity allocated, the new array is
			// already zero and the clear is skipped. The clear also covers the range about to be
			// written, which the copy below overwrites.
			bool flag = this.position > this.length;
			if (position > this.capacity)
				if (this.EnsureCapacity(position))
					flag = false;
			if (flag)
				System.Array.Clear(this.buffer, this.length, position - this.length);
			this.length = position;
		}
		
		if (count <= 8)
		{
			int index = count;
			while (--index >= 0)
				this.buffer[this.position + index] = array[offset + index];
		}
		else
		{
			System.Buffer.BlockCopy(array, offset, this.buffer, this.position, count);
		}

		this.position = position;
	}

	public override void WriteByte(byte value)
	{
		if (!this.isOpen)
		{
			throw new Exception();
		}

		if (!this.writable)
		{
			throw new Exception();
		}

		if (this.position >= this.length)
		{
			int position = this.position + 1;
			// Same gap rule as Write, except only the bytes before the write position are cleared;
			// the byte itself is stored below.
			bool flag = this.position > this.length;
			if (position >= this.capacity)
				if (this.EnsureCapacity(position))
					flag = false;
			if (flag)
				System.Array.Clear(this.buffer, this.length, this.position - this.length);
			this.length = position;
		}
		this.buffer[this.position++] = value;
	}

	public void WriteTo(System.IO.Stream stream)
	{
		if (!this.isOpen)
		{
			throw new Exception();
		}

		if (stream == null)
			throw new System.ArgumentNullException();

		// Writes Length bytes starting at origin and leaves the position unchanged.
		stream.Write(this.buffer, this.origin, this.length - this.origin);
	}		

	internal int ReadInt32()
	{
		if (!this.isOpen)
		{
			throw new Exception();
		}

		int num;
		// The position advances by four before the bounds check. If fewer than four bytes
		// remained, it is set to length and the read throws.
		this.position = num = this.position + 4;
		int index = num;
		if (index > this.length)
		{
			this.position = this.length;
			throw new Exception();
		}

		// Assembles a little-endian value: bytes 01 02 03 04 give 0x04030201.
		return (int)this.buffer[index - 4] | ((int)this.buffer[index - 2] << 16) | ((int)this.buffer[index - 3] << 8) | ((int)this.buffer[index - 1] << 24);
	}
}
