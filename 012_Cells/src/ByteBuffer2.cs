/*
 * A growable byte queue kept in one array, where the live data is the length bytes starting at
 * offset. Write appends after that data and grows or compacts the array when needed, the read
 * methods consume from the front by moving offset, and Trim shrinks the array. The three-argument
 * constructor wraps caller data as read-only, so Write throws but bytes can still be consumed.
 */
using System;
using System.IO;
using System.Security;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using Aspose.Cells.GridDesktop;

internal sealed class ByteBuffer2
{
	private byte[] buffer;
	private int offset;
	private int length;
	private bool isReadOnly;

	public ByteBuffer2(int capacity)
	{
		// A zero capacity reuses the shared StreamIO.azds array instead of allocating one.
		this.buffer = ((capacity != 0) ? new byte[capacity] : StreamIO.azds);
	}

	public ByteBuffer2(byte[] data, int start, int count)
	{
		this.buffer = data;
		this.offset = start;
		this.length = count;
		this.isReadOnly = true;
	}

	/// <summary>
	/// Copies the highest set bit into every lower bit and adds one: 5 (101) becomes 7 and then 8,
	/// an exact power such as 8 becomes 15 and then 16, and 0 gives 1.
	/// </summary>
	public static int NextPowerOfTwo(int value)
	{
		value |= value >> 1;
		value |= value >> 2;
		value |= value >> 4;
		value |= value >> 8;
		value |= value >> 16;
		return value + 1;
	}

	public void Write(byte[] source, int sourceOffset, int count)
	{
		if (this.isReadOnly)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188381948));
		}
		// If count bytes don't fit after the live data, that data moves to index 0, into a new
		// array when NextPowerOfTwo(length+count) is larger and within the same array otherwise.
		// For example, size 16, offset 10, length 4 and count 5 give 19 > 16 and NextPowerOfTwo(9)
		// = 16, so the 4 bytes slide to the front and the new bytes land at index 4.
		if (this.offset + this.length + count > this.buffer.Length)
		{
			int newSize = ByteBuffer2.NextPowerOfTwo(this.length + count);
			if (newSize > this.buffer.Length)
			{
				byte[] array = new byte[newSize];
				Array.Copy(this.buffer, this.offset, array, 0, this.length);
				this.buffer = array;
			}
			else
			{
				Array.Copy(this.buffer, this.offset, this.buffer, 0, this.length);
			}
			this.offset = 0;
		}
		Array.Copy(source, sourceOffset, this.buffer, this.offset + this.length, count);
		this.length += count;
	}

	public int Length()
	{
		return this.length;
	}

	public void WriteTo(Stream stream, int count)
	{
		if (count > this.length)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188381714) + count + StringPool.Lookup(-188381701) + this.length);
		}
		stream.Write(this.buffer, this.offset, count);
	}

	/// <summary>
	/// position is counted from the front of the live data, and nothing is consumed here.
	/// </summary>
	public void CopyTo(byte[] target, int targetOffset, int count, int position)
	{
		if (target.Length - targetOffset < count)
		{
			throw new ArgumentException(StringPool.Lookup(-188381741) + target.Length.ToString() + StringPool.Lookup(-188381783) + count + StringPool.Lookup(-188397978));
		}
		if (this.length - position < count)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188381814));
		}
		Array.Copy(this.buffer, this.offset + position, target, targetOffset, count);
	}

	/// <summary>
	/// The returned stream shares this array instead of copying it.
	/// </summary>
	public MemoryStream TakeStream(int count)
	{
		if (count > this.length)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188382104) + count + StringPool.Lookup(-188381701) + this.length);
		}
		int start = this.offset;
		this.length -= count;
		this.offset += count;
		return new MemoryStream(this.buffer, start, count, false);
	}

	public void Skip(int count)
	{
		if (count > this.length)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188382139) + count + StringPool.Lookup(-188381701) + this.length);
		}
		this.length -= count;
		this.offset += count;
	}

	public void Read(byte[] target, int targetOffset, int count, int position)
	{
		this.CopyTo(target, targetOffset, count, position);
		// The bytes before position are dropped along with the copied ones.
		this.Skip(position + count);
	}

	public byte[] ReadBytes(int count, int position)
	{
		byte[] array = new byte[count];
		this.Read(array, 0, count, position);
		return array;
	}

	public void Trim()
	{
		if (this.length == 0)
		{
			this.buffer = StreamIO.azds;
			this.offset = 0;
		}
		else
		{
			// For example, length 5 in a 64-byte array moves to an 8-byte array, and the array is
			// never grown here.
			int newSize = ByteBuffer2.NextPowerOfTwo(this.length);
			if (newSize < this.buffer.Length)
			{
				byte[] array = new byte[newSize];
				Array.Copy(this.buffer, this.offset, array, 0, this.length);
				this.buffer = array;
				this.offset = 0;
			}
		}
	}
}
