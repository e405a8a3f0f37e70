/*
 * Growable byte array with a separate used count, used both as a list and as a stack: bytes are
 * appended, inserted, removed or popped in place. Every growth or shrink allocates a new array and
 * copies the used prefix into it. The array-taking constructors and Assign adopt the caller's
 * array as storage, so writes land in that array until the next reallocation.
 */
using System;

internal sealed class ByteBuffer3
{
	private byte[] buffer;

	private int count;

	public ByteBuffer3(int capacity)
	{
		// Zero or negative capacities fall back to a two-byte array.
		buffer = new byte[(capacity > 0) ? capacity : 2];
		count = 0;
	}

	public ByteBuffer3()
	{
		buffer = new byte[8];
		count = 0;
	}

	public ByteBuffer3(byte[] data, int length)
	{
		count = length;
		buffer = data;
	}

	public ByteBuffer3(byte[] data)
	{
		count = data.Length;
		buffer = data;
	}

	public int GetLength()
	{
		return count;
	}

	public void WriteByte(byte value)
	{
		if (count >= buffer.Length)
		{
			// Doubles a full array; the four-byte case is reached only with an empty array, where
			// doubling would stay at zero.
			byte[] array = new byte[(count != 0) ? buffer.Length << 1 : 4];
			Array.Copy(buffer, 0, array, 0, buffer.Length);
			buffer = array;
		}
		buffer[count++] = value;
	}

	public void WriteBytes(byte[] data)
	{
		if (count + data.Length > buffer.Length)
		{
			// New size is count plus the larger of 1.5 times the incoming length and the current
			// count; count 10 with 4 new bytes gives 10 + max(6, 10) = 20.
			byte[] array = new byte[count + Math.Max(data.Length + (data.Length >> 1), count)];
			Array.Copy(buffer, 0, array, 0, count);
			buffer = array;
		}
		Array.Copy(data, 0, buffer, count, data.Length);
		count += data.Length;
	}

	public void WriteRange(byte[] data, int offset, int length)
	{
		if (count + length > buffer.Length)
		{
			byte[] array = new byte[count + Math.Max(length + (length >> 1), count)];
			Array.Copy(buffer, 0, array, 0, count);
			buffer = array;
		}
		Array.Copy(data, offset, buffer, count, length);
		count += length;
	}

	public void WriteBuffer(ByteBuffer3 other)
	{
		WriteRange(other.buffer, 0, other.GetLength());
	}

	public int GetCapacity()
	{
		return buffer.Length;
	}

	public byte this[int index] => buffer[index];

	/// <summary>
	/// Removes and returns the last byte; an empty buffer throws FormulaException.
	/// </summary>
	internal byte Pop()
	{
		if (count == 0)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187699956));
		}
		byte result = buffer[count - 1];
		count--;
		// Shrinks once under a quarter full, to count plus a quarter: capacity 40 with 9 left
		// gives 36 < 40, so a new array of 9 + 2 = 11.
		if (count > 0 && count << 2 < buffer.Length)
		{
			byte[] array = new byte[count + (count >> 2)];
			Array.Copy(buffer, 0, array, 0, count);
			buffer = array;
		}
		return result;
	}

	internal void Append(byte value)
	{
		EnsureCapacity(1);
		buffer[count++] = value;
	}

	internal void Clear()
	{
		count = 0;
		buffer = new byte[8];
	}

	internal void ClearWithCapacity(int capacity)
	{
		count = 0;
		buffer = new byte[capacity];
	}

	internal void Reset()
	{
		count = 0;
	}

	/// <summary>
	/// Doubles the needed size, not the current size: count 7, extra 1 on a 7-byte array gives 16
	/// bytes.
	/// </summary>
	internal void EnsureCapacity(int extra)
	{
		int num = count + extra;
		if (num > buffer.Length)
		{
			byte[] array = new byte[num << 1];
			Array.Copy(buffer, 0, array, 0, count);
			buffer = array;
		}
	}

	/// <summary>
	/// Shifts the bytes after the span left over it; no bounds are checked, so index + length must
	/// stay within count.
	/// </summary>
	internal void RemoveRange(int index, int length)
	{
		int num = index + length;
		if (num < count)
		{
			Array.Copy(buffer, num, buffer, index, count - num);
		}
		count -= length;
	}

	internal void RemoveAt(int index)
	{
		RemoveRange(index, 1);
	}

	internal void InsertByte(int index, byte value)
	{
		EnsureCapacity(1);
		if (index < count)
		{
			Array.Copy(buffer, index, buffer, index + 1, count - index);
		}
		buffer[index] = value;
		count++;
	}

	internal void InsertRange(int index, byte[] data, int offset, int length)
	{
		EnsureCapacity(length);
		if (index < count)
		{
			Array.Copy(buffer, index, buffer, index + length, count - index);
		}
		Array.Copy(data, offset, buffer, index, length);
		count += length;
	}

	/// <summary>
	/// Without copy, the internal array is returned only when it is exactly full, and the caller
	/// then shares it; otherwise a trimmed copy is made.
	/// </summary>
	internal byte[] ToArray(bool copy)
	{
		if (!copy && buffer.Length == count)
		{
			return buffer;
		}
		byte[] array = new byte[count];
		Array.Copy(buffer, array, count);
		return array;
	}

	internal byte[] GetBuffer()
	{
		return buffer;
	}

	internal void Assign(byte[] data, int length)
	{
		count = length;
		buffer = data;
	}

	/// <summary>
	/// Negative arguments are codes: a threshold below -1 means (-threshold - 1) percent of
	/// capacity, -1 means half of it, and a negative reserve means half. The threshold is raised to
	/// the reserve. When free space is below the threshold the call returns false; otherwise the
	/// array becomes exactly count + reserve bytes, which may shrink it. Capacity 100, count 60,
	/// threshold -26, reserve 10 gives threshold 25, free space 40 and new capacity 70.
	/// </summary>
	internal bool TryReserve(int threshold, int reserve)
	{
		if (threshold < -1)
		{
			threshold = (int)((float)(buffer.Length * (-threshold - 1)) / 100f);
		}
		else if (threshold < 0)
		{
			threshold = buffer.Length / 2;
		}
		if (reserve < 0)
		{
			reserve = buffer.Length / 2;
		}
		if (reserve > threshold)
		{
			threshold = reserve;
		}
		if (buffer.Length - count < threshold)
		{
			return false;
		}
		byte[] array = new byte[count + reserve];
		Array.Copy(buffer, 0, array, 0, count);
		buffer = array;
		return true;
	}

	internal void Sort()
	{
		Array.Sort(buffer, 0, count);
	}

	internal bool Contains(int value)
	{
		for (int i = 0; i < GetLength(); i++)
		{
			if (buffer[i] == value)
			{
				return true;
			}
		}
		return false;
	}

	internal bool ContainsAny(IntList values)
	{
		for (int i = 0; i < values.GetCount(); i++)
		{
			if (Contains(values[i]))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Keeps the same capacity but copies only the used bytes.
	/// </summary>
	internal ByteBuffer3 Duplicate()
	{
		ByteBuffer3 obj = new ByteBuffer3();
		obj.count = count;
		obj.buffer = new byte[buffer.Length];
		Array.Copy(buffer, 0, obj.buffer, 0, count);
		return obj;
	}
}
