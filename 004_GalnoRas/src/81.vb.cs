/*
 * Reads one block of an indexed binary store. Load parses a header that holds an entry count and a
 * table of entries, SeekElement jumps to one entry and reads how many items it holds, and MoveNext
 * walks those items. Each item is a value followed by a length-prefixed payload. After every
 * successful MoveNext the caller must call CopyElement or SkipElement exactly once before the next
 * MoveNext, and pendingLength enforces this. Values and counts use 1 to 4 little-endian bytes,
 * chosen by the store's maximum value.
 */
using System;

internal sealed class ElementStreamReader
{
	public int Count;

	public int[] Ids;

	public int CurrentId;

	public int ElementCount;

	public int CurrentValue;

	private readonly bool checkAscii;

	private int[] offsets;

	private int maxValue;

	private byte[] data;

	private int position;

	private int elementIndex;

	/// <summary>
	/// Byte span of the current item's payload still to be consumed; zero means none is pending.
	/// </summary>
	private int pendingLength;

	public ElementStreamReader(bool checkAscii)
	{
		this.checkAscii = checkAscii;
	}

	public void Reset()
	{
		Ids = null;
		offsets = null;
		data = null;
	}

	public void Load(CacheEntryStore buffer, int offset)
	{
		maxValue = buffer.GetMaxValue();
		data = buffer.ReadBodyBlock(offset);
		int num = buffer.GetHeadSize(offset);
		long num2 = data[num];
		// The first byte's low 3 bits give the header width minus one, and the remaining bits hold
		// the count. For example, bytes 0x29 0x01 give width 2 and value 0x0129 = 297, which
		// shifts right by 3 to a count of 37.
		int num3 = ((int)num2 & 7) + 1;
		for (int i = 1; i < num3; i++)
		{
			num2 |= data[num + i] << 8 * i;
		}
		Count = (int)(num2 >>= 3);
		int num4 = num + num3;
		// Each table entry is 6 bytes: a big-endian 2-byte id and a 4-byte offset measured from
		// the end of the table. With 37 entries, the item area starts 222 bytes after the table
		// start.
		int num5 = num4 + Count * 6;
		Ids = new int[Count];
		offsets = new int[Count];
		for (int j = 0; j < Count; j++)
		{
			int num6 = num4 + j * 6;
			int num7 = (data[num6] << 8) | data[num6 + 1];
			Ids[j] = num7;
			int num8 = (data[num6 + 2] << 24) | (data[num6 + 3] << 16) | (data[num6 + 4] << 8) | data[num6 + 5];
			offsets[j] = num5 + num8;
		}
	}

	public void SeekElement(int index)
	{
		CurrentId = Ids[index];
		position = offsets[index];
		int num = data[position];
		position++;
		// Width follows maxValue: below 255 it is one byte, below 65535 two, below 16777215 three,
		// and otherwise four.
		if (maxValue >= 255)
		{
			num |= data[position] << 8;
			position++;
			if (maxValue >= 65535)
			{
				num |= data[position] << 16;
				position++;
				if (maxValue >= 16777215)
				{
					num |= data[position] << 24;
					position++;
				}
			}
		}
		ElementCount = num;
		elementIndex = 0;
	}

	public bool MoveNext()
	{
		if (pendingLength != 0)
		{
			throw new InvalidOperationException("Element positions are not read.");
		}
		if (elementIndex >= ElementCount)
		{
			return false;
		}
		int num = data[position];
		position++;
		if (maxValue >= 255)
		{
			num = (num & 0xFF) | (data[position] << 8);
			position++;
			if (maxValue >= 65535)
			{
				num = (num & 0xFFFF) | (data[position] << 16);
				position++;
				if (maxValue >= 16777215)
				{
					num = (num & 0xFFFFFF) | (data[position] << 24);
					position++;
				}
			}
		}
		CurrentValue = num;
		// The measured length includes the payload's own length header, since position is left
		// pointing at that header.
		pendingLength = ReadElementLength();
		elementIndex++;
		return true;
	}

	public int CopyElement(StreamBuffer2 buffer, int offset)
	{
		if (pendingLength == 0)
		{
			throw new InvalidOperationException("Element positions are already read.");
		}
		int num = offset;
		byte[] array = buffer.Data;
		int num2 = array.Length;
		if (num + pendingLength > num2)
		{
			// Grows the buffer to the larger of one and a half times its size or the exact need.
			// For example, a Data length of 100, offset 90 and pending 20 gives 150.
			int num3 = num2 * 3 / 2;
			if (num3 < num + pendingLength)
			{
				num3 = num + pendingLength;
			}
			byte[] array2 = new byte[num3];
			Array.Copy(array, array2, num);
			array = array2;
			buffer.Data = array2;
		}
		Buffer.BlockCopy(data, position, array, num, pendingLength);
		position += pendingLength;
		num += pendingLength;
		pendingLength = 0;
		return num;
	}

	public void SkipElement()
	{
		if (pendingLength == 0)
		{
			throw new InvalidOperationException("Element positions are already read.");
		}
		position += pendingLength;
		pendingLength = 0;
	}

	private int ReadElementLength()
	{
		int num = position;
		long num2 = data[num];
		int num3 = ((int)num2 & 7) + 1;
		for (int i = 1; i < num3; i++)
		{
			num2 |= data[num + i] << 8 * i;
		}
		num2 >>= 3;
		num += num3;
		// In this mode the header counts characters rather than bytes. Each character takes bytes
		// until one with the high bit clear, so the byte length has to be found by scanning.
		if (checkAscii)
		{
			for (int j = 0; j < num2; j++)
			{
				int value;
				do
				{
					value = (sbyte)data[num];
					num++;
				}
				while (value < 0);
			}
		}
		else
		{
			num += (int)num2;
		}
		return num - position;
	}
}
