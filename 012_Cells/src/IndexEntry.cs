/*
 * Keeps a block of cells in one growable byte array: bytes 0–3 hold the used length minus 4, bytes
 * 4–7 the int given to the constructor, bytes 8–9 a 16-bit counter, and cells start at offset 10.
 * Each cell opens with a header byte whose low three bits give its kind (1 double, 2 string, 3
 * coded value in the high nibble, 4 bool in the high nibble, anything else empty). Header bit 8
 * says a 2-byte key follows; without it the key is one more than the previous cell's. Readers walk
 * cells from offset 10 by these sizes, and WriteCell finds a slot, resizes the gap with ResizeGap,
 * then writes header and payload.
 */
using System;
using System.Text;

internal sealed class IndexEntry
{
	internal byte[] data;

	internal IndexEntry(int rightChild)
	{
		// Setting data[0] to 6 makes GetTotalLength report 10, exactly the header, so a new entry
		// holds no cells.
		data = new byte[80];
		data[0] = 6;
		Array.Copy(BitConverter.GetBytes(rightChild), 0, data, 4, 4);
	}

	internal void CopyFrom(IndexEntry other)
	{
		// Replaces the buffer with a separate copy of the same length, so later writes to either
		// entry do not affect the other.
		data = new byte[other.data.Length];
		Array.Copy(other.data, data, data.Length);
	}

	internal int GetRightChild()
	{
		int result = BitConverter.ToInt32(data, 4);
		return result;
	}

	internal int GetCellCount()
	{
		int result = BitConverter.ToUInt16(data, 8);
		return result;
	}

	internal void SetCellCount(int count)
	{
		Array.Copy(BitConverter.GetBytes(count), 0, data, 8, 2);
	}

	/// <summary>
	/// Bumps the same little-endian 16-bit value GetCellCount reads, carrying by hand from byte 8
	/// into byte 9; for example 0x00FF becomes 0x0100.
	/// </summary>
	internal void IncrementFragmentCount()
	{
		if (data[8] == byte.MaxValue)
		{
			data[8] = 0;
			data[9]++;
		}
		else
		{
			data[8]++;
		}
	}

	internal int GetTotalLength()
	{
		// The stored value excludes the first 4 bytes, so an empty entry storing 6 reports 10.
		int result = BitConverter.ToInt32(data, 0) + 4;
		return result;
	}

	internal void SetTotalLength(int length)
	{
		Array.Copy(BitConverter.GetBytes(length - 4), 0, data, 0, 4);
	}

	internal bool HasCells()
	{
		bool result = GetTotalLength() > 10;
		return result;
	}

	/// <summary>
	/// Gives 0 both for an entry with no cells and for a first cell without an explicit key.
	/// </summary>
	internal int ReadFirstKey()
	{
		if (!HasCells())
		{
			return 0;
		}
		int offset = 10;
		if ((data[offset] & 8) != 0)
		{
			return BitConverter.ToInt16(data, offset + 1);
		}
		return 0;
	}

	internal object ReadValueAt(int key, int offset)
	{
		int headerSize = 1;
		if ((data[offset] & 8) != 0)
		{
			headerSize += 2;
		}
		object result = null;
		switch (data[offset] & 7)
		{
		case 1:
			result = BitConverter.ToDouble(data, offset + headerSize);
			break;
		case 2:
			result = StringCodec.afhn(data, offset + headerSize);
			break;
		case 3:
			result = DecodeTypeCode((byte)((data[offset] & 0xF0) >> 4));
			break;
		case 4:
			result = (data[offset] & 0xF0) != 0;
			break;
		}
		return result;
	}

	internal int SearchCell(CellValue2 cell, int offset, short key, bool skipEmpty, bool previous)
	{
		// A negative offset starts at the first cell with key -1, so an implicit first key becomes
		// 0; otherwise key belongs to the cell at offset and is decremented so the loop's
		// increment recovers it.
		if (offset < 0)
		{
			offset = 10;
			key = -1;
		}
		else
		{
			key--;
		}
		int end = GetTotalLength();
		short lastKey = -1;
		int lastOffset = -1;
		while (offset < end)
		{
			int next = offset + 1;
			if ((data[offset] & 8) != 0)
			{
				key = BitConverter.ToInt16(data, offset + 1);
				if (previous && key > cell.aktq)
				{
					cell.aktq = lastKey;
					return lastOffset;
				}
				next += 2;
			}
			else
			{
				key++;
			}
			// Passing the target ends the search: in previous mode the last smaller cell is
			// returned with its key, otherwise the larger key is stored in aktq and its offset
			// returned. For example, with keys 0, 1 and explicit 5 and a target of 3, this gives 5
			// normally or 1 in previous mode.
			if (key > cell.aktq)
			{
				if (previous)
				{
					cell.aktq = lastKey;
					return lastOffset;
				}
				cell.aktq = key;
				return offset;
			}
			switch (data[offset] & 7)
			{
			case 1:
				if (key == cell.aktq)
				{
					return offset;
				}
				if (previous)
				{
					lastOffset = offset;
					lastKey = key;
				}
				next += 8;
				break;
			case 2:
				if (key == cell.aktq)
				{
					return offset;
				}
				if (previous)
				{
					lastOffset = offset;
					lastKey = key;
				}
				int length = BitConverter.ToUInt16(data, next);
				// An empty string still occupies the 2-byte count plus the flag byte; otherwise
				// the flag decides one or two bytes per character.
				if (length == 0)
				{
					next += 3;
					break;
				}
				next += 2;
				if (data[next] == 0)
				{
					next++;
					next += length;
				}
				else
				{
					next++;
					next += length << 1;
				}
				break;
			case 3:
			case 4:
				if (key == cell.aktq)
				{
					return offset;
				}
				if (previous)
				{
					lastOffset = offset;
					lastKey = key;
				}
				break;
			default:
				// With skipEmpty, empty-kind cells are neither matched nor remembered as a
				// previous candidate.
				if (!skipEmpty)
				{
					if (key == cell.aktq)
					{
						return offset;
					}
					if (previous)
					{
						lastKey = key;
						lastOffset = offset;
					}
				}
				break;
			}
			offset = next;
		}
		if (previous)
		{
			cell.aktq = lastKey;
			return lastOffset;
		}
		// Without a match and not in previous mode, aktq becomes one past the last key seen and -1
		// is returned.
		key++;
		cell.aktq = key;
		return -1;
	}

	/// <summary>
	/// Updates aktq from the explicit key or by incrementing it, and returns the offset just past
	/// the cell so callers can step to the next one.
	/// </summary>
	internal int DecodeCell(int offset, CellValue2 cell)
	{
		if ((data[offset] & 8) != 0)
		{
			cell.aktq = BitConverter.ToInt16(data, offset + 1);
			return ReadCellValue(offset, offset + 3, cell);
		}
		cell.aktq++;
		return ReadCellValue(offset, offset + 1, cell);
	}

	private int ReadCellValue(int offset, int position, CellValue2 cell)
	{
		switch (data[offset] & 7)
		{
		case 4:
			cell.akts = ValueKind11.Bool;
			cell.aktt = (data[offset] & 0xF0) != 0;
			return position;
		case 3:
			cell.akts = ValueKind11.Error;
			cell.aktt = ValueConverter.ByteToObject(DecodeTypeCode((byte)((data[offset] & 0xF0) >> 4)));
			return position;
		case 1:
			cell.akts = ValueKind11.Double;
			cell.aktt = BitConverter.ToDouble(data, position);
			return position + 8;
		case 2:
		{
			cell.akts = ValueKind11.String;
			int length = BitConverter.ToUInt16(data, position);
			position += 2;
			if (length == 0)
			{
				position++;
				cell.aktt = string.Empty;
			}
			else if (data[position] == 0)
			{
				// One-byte text is widened to UTF-16 by placing each byte in the low byte of its
				// pair; for example 0x41 becomes 41 00.
				byte[] array = new byte[length * 2];
				position++;
				for (int i = 0; i < length; i++)
				{
					array[i * 2] = data[position + i];
				}
				cell.aktt = Encoding.Unicode.GetString(array, 0, length * 2);
				position += length;
			}
			else
			{
				position++;
				cell.aktt = Encoding.Unicode.GetString(data, position, length * 2);
				position += length * 2;
			}
			return position;
		}
		default:
			cell.akts = ValueKind11.Null;
			cell.aktt = null;
			return position;
		}
	}

	public KeyRangeCursor NewCursor()
	{
		// Covers keys 0 through 16383.
		return new KeyRangeCursor(this, 0, 16383);
	}

	public KeyRangeCursor NewCursorRange(int first, int last)
	{
		return new KeyRangeCursor(this, first, last);
	}

	/// <summary>
	/// On an exact match, contiguous reports whether that cell lacks an explicit key; past the last
	/// cell, offset is the used length and contiguous is true only when key directly follows the
	/// last key, e.g. key 2 after keys 0 and 1.
	/// </summary>
	internal bool TryFindSlot(int key, out int offset, out bool contiguous)
	{
		int position = 10;
		int end = GetTotalLength();
		int size = 0;
		int currentKey = -1;
		int previousKey = -1;
		offset = end;
		contiguous = false;
		while (position < end)
		{
			size = ReadCellKeyDelta(position, ref currentKey);
			if (currentKey == key)
			{
				offset = position;
				contiguous = (data[position] & 8) == 0;
				return true;
			}
			if (currentKey > key)
			{
				offset = position;
				contiguous = currentKey - previousKey == 1;
				return false;
			}
			previousKey = currentKey;
			position += size;
		}
		contiguous = key - previousKey == 1;
		return false;
	}

	internal double[] ReadDoubleRange(int first, int last)
	{
		// Slots are indexed by key minus first; missing keys and non-double cells stay 0, and the
		// walk stops at the first key above last.
		double[] array = new double[last - first + 1];
		int position = 10;
		int end = GetTotalLength();
		int size = 0;
		int key = -1;
		while (position < end)
		{
			size = ReadCellKeyDelta(position, ref key);
			if (key > last)
			{
				break;
			}
			if (key >= first)
			{
				object obj = ReadValueAt(key, position);
				if (obj is double)
				{
					array[key - first] = (double)obj;
				}
			}
			position += size;
		}
		return array;
	}

	internal object[] ReadValueRange(int first, int last)
	{
		object[] array = new object[last - first + 1];
		int position = 10;
		int end = GetTotalLength();
		int size = 0;
		int key = -1;
		while (position < end)
		{
			size = ReadCellKeyDelta(position, ref key);
			if (key > last)
			{
				break;
			}
			if (key >= first)
			{
				array[key - first] = ReadValueAt(key, position);
			}
			position += size;
		}
		return array;
	}

	internal void WriteCell(int key, EncodingKind kind, object value)
	{
		bool contiguous;
		int offset;
		int oldSize = 0;
		// An existing cell is rewritten in place with its old size; a new cell bumps the counter
		// in bytes 8–9 instead.
		if (TryFindSlot(key, out offset, out contiguous))
		{
			oldSize = CellSizeAt(offset);
		}
		else
		{
			IncrementFragmentCount();
		}
		int newSize = ComputeCellSize(contiguous, kind, value);
		// The gap is resized before the header is written, because ResizeGap may replace data and
		// shifts the following cells.
		ResizeGap(offset, oldSize, newSize);
		data[offset] = (byte)kind;
		int position = 1;
		if (!contiguous)
		{
			data[offset] |= 8;
			// Only the low two bytes of key are stored.
			Array.Copy(BitConverter.GetBytes(key), 0, data, offset + position, 2);
			position += 2;
		}
		switch (kind)
		{
		case EncodingKind.Bool:
			if ((bool)value)
			{
				// Bool and coded values have no payload: the value sits in the header's high
				// nibble, and &= 15 clears that nibble.
				data[offset] |= 16;
			}
			else
			{
				data[offset] &= 15;
			}
			break;
		case EncodingKind.Error:
			data[offset] &= 15;
			data[offset] |= (byte)(EncodeTypeCode((byte)value) << 4);
			break;
		case EncodingKind.Num:
			Array.Copy(BitConverter.GetBytes((double)value), 0, data, offset + position, 8);
			break;
		case EncodingKind.Str:
		{
			string text = (string)value;
			Array.Copy(BitConverter.GetBytes(text.Length), 0, data, offset + position, 2);
			position += 2;
			byte[] array = StringCodec.afhp(text);
			if (array != null)
			{
				if (array.Length != text.Length)
				{
					// Flag 1 marks two bytes per character, detected when afhp's output length
					// differs from the character count.
					data[offset + position] = 1;
				}
				else
				{
					data[offset + position] = 0;
				}
				Array.Copy(array, 0, data, offset + position + 1, array.Length);
			}
			break;
		}
		}
	}

	/// <summary>
	/// Returns the cell's full size and advances key as the walk goes; for example, a string of 3
	/// characters with flag 1 and no explicit key takes 1+3+6 = 10 bytes.
	/// </summary>
	internal int ReadCellKeyDelta(int offset, ref int key)
	{
		int size = 1;
		if ((data[offset] & 8) != 0)
		{
			key = BitConverter.ToInt16(data, offset + size);
			size += 2;
		}
		else
		{
			key++;
		}
		switch (data[offset] & 7)
		{
		case 1:
			size += 8;
			break;
		case 2:
		{
			int length = BitConverter.ToUInt16(data, offset + size);
			if (data[offset + size + 2] == 1)
			{
				length *= 2;
			}
			size += 3 + length;
			break;
		}
		}
		return size;
	}

	internal int CellSizeAt(int offset)
	{
		int size = 1;
		if ((data[offset] & 8) != 0)
		{
			size += 2;
		}
		switch (data[offset] & 7)
		{
		case 1:
			size += 8;
			break;
		case 2:
		{
			int length = BitConverter.ToUInt16(data, offset + size);
			if (data[offset + size + 2] == 1)
			{
				length *= 2;
			}
			size += 3 + length;
			break;
		}
		}
		return size;
	}

	internal int ComputeCellSize(bool contiguous, EncodingKind kind, object value)
	{
		int size = 1;
		if (!contiguous)
		{
			size += 2;
		}
		switch (kind)
		{
		case EncodingKind.Str:
		{
			byte[] array = StringCodec.afhp((string)value);
			// The 3 bytes are the character count and the width flag, which are reserved even when
			// afhp gives no bytes.
			size += 3;
			if (array != null)
			{
				size += array.Length;
			}
			break;
		}
		case EncodingKind.Num:
			size += 8;
			break;
		}
		return size;
	}

	internal void ResizeGap(int offset, int oldSize, int newSize)
	{
		// The new length is stored before any copy; a larger need grows the buffer to at least
		// double, e.g. 80 bytes needing 90 become 160.
		int delta = newSize - oldSize;
		if (delta != 0)
		{
			int length = GetTotalLength();
			int newLength = length + delta;
			Array.Copy(BitConverter.GetBytes(newLength - 4), 0, data, 0, 4);
			if (newLength > data.Length)
			{
				if (newLength < data.Length * 2)
				{
					newLength = data.Length * 2;
				}
				byte[] array = new byte[newLength];
				int tail = offset + oldSize;
				Array.Copy(data, 0, array, 0, offset);
				if (tail < length)
				{
					Array.Copy(data, tail, array, offset + newSize, length - tail);
				}
				data = array;
			}
			else if (newLength <= 80 || newLength >= data.Length / 3)
			{
				Array.Copy(data, offset + oldSize, data, offset + newSize, length - (offset + oldSize));
			}
			else
			{
				newLength = data.Length / 2;
				byte[] array2 = new byte[newLength];
				int tail2 = offset + oldSize;
				Array.Copy(data, 0, array2, 0, offset);
				if (tail2 < length)
				{
					Array.Copy(data, tail2, array2, offset + newSize, length - tail2);
				}
				data = array2;
			}
		}
	}

	/// <summary>
	/// Packs seven known codes into 0–6 so they fit the header's 4-bit nibble; any other code maps
	/// to 0.
	/// </summary>
	internal static byte EncodeTypeCode(byte code)
	{
		if (code <= 15)
		{
			switch (code)
			{
			case 0:
				return 0;
			case 7:
				return 1;
			case 15:
				return 2;
			}
		}
		else
		{
			switch (code)
			{
			case 23:
				return 3;
			case 29:
				return 4;
			case 36:
				return 5;
			case 42:
				return 6;
			}
		}
		return 0;
	}

	internal static byte DecodeTypeCode(byte code)
	{
		// Inverse of EncodeTypeCode, with 6 and every unknown nibble mapping to 42.
		switch (code)
		{
		default:
			return 42;
		case 0:
			return 0;
		case 1:
			return 7;
		case 2:
			return 15;
		case 3:
			return 23;
		case 4:
			return 29;
		case 5:
			return 36;
		}
	}
}
