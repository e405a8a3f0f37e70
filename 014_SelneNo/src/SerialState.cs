/*
 * Holds a flat record of flags, small numbers and nine byte arrays, and moves it to and from a
 * Dictionary<int, short> keyed by a base index plus a running position. Save and Load walk the
 * fields in one fixed order, and each advances the shared ref position by one slot per value. A
 * record written at some base and position can therefore be read back from the same base and
 * position. Reset clears the values in place between uses and keeps the arrays.
 */
using System.Collections.Generic;

internal sealed class SerialState
{
	public bool IsActive;

	public sbyte Shift;

	public byte Mode;

	/// <summary>
	/// Each byte array is stored as a length slot followed by one slot per byte; Save explains the
	/// marker used when the array is null.
	/// </summary>
	public byte[] sliceData;

	public byte[] extraData;

	public byte[] indexData;

	public byte Tier;

	public byte Stride;

	public short Gap;

	public bool IsLocked;

	public bool IsReadOnly;

	public byte Span;

	public byte Rank;

	public short Limit;

	public byte Level;

	public byte Depth;

	public byte Slot;

	public short Width;

	public byte Channel;

	public byte Region;

	public byte Phase;

	public bool IsHidden;

	public byte[] valueData;

	public byte[] keyData;

	public byte[] tagData;

	public byte[] maskData;

	public byte[] headerData;

	public byte[] pageData;

	public short Revision;

	public bool IsDirty;

	/// <summary>
	/// Zeroes every scalar and overwrites each non-null array with zeros, keeping its length; a
	/// null array stays null. Load only replaces an array when its count slot is positive, so an
	/// array cleared here outlasts a later Load whose count is zero or the null marker, still
	/// zero-filled at its old length.
	/// </summary>
	public void Reset()
	{
		IsActive = false;
		Width = 0;
		IsDirty = false;
		Level = (byte)0;
		Revision = (short)0;
		Phase = (byte)0;
		if (pageData != null)
		{
			int num = 0;
			while (true)
			{
				if (num < pageData.Length)
				{
					pageData[num] = 0;
					num = checked(num + 1);
					continue;
				}
				break;
			}
		}
		if (headerData != null)
		{
			int num2 = 0;
			while (true)
			{
				if (num2 < headerData.Length)
				{
					headerData[num2] = 0;
					num2 = checked(num2 + 1);
					continue;
				}
				break;
			}
		}
		IsLocked = false;
		Channel = (byte)0;
		if (keyData != null)
		{
			int num3 = 0;
			while (true)
			{
				if (num3 < keyData.Length)
				{
					keyData[num3] = 0;
					num3 = checked(num3 + 1);
					continue;
				}
				break;
			}
		}
		if (valueData != null)
		{
			int num4 = 0;
			while (true)
			{
				if (num4 < valueData.Length)
				{
					valueData[num4] = 0;
					num4 = checked(num4 + 1);
					continue;
				}
				break;
			}
		}
		Region = (byte)0;
		if (maskData != null)
		{
			int num5 = 0;
			while (true)
			{
				if (num5 < maskData.Length)
				{
					maskData[num5] = 0;
					num5 = checked(num5 + 1);
					continue;
				}
				break;
			}
		}
		if (tagData != null)
		{
			int num6 = 0;
			while (true)
			{
				if (num6 < tagData.Length)
				{
					tagData[num6] = 0;
					num6 = checked(num6 + 1);
					continue;
				}
				break;
			}
		}
		Slot = (byte)0;
		Shift = (sbyte)0;
		if (indexData != null)
		{
			int num7 = 0;
			while (true)
			{
				if (num7 < indexData.Length)
				{
					indexData[num7] = 0;
					num7 = checked(num7 + 1);
					continue;
				}
				break;
			}
		}
		if (sliceData != null)
		{
			int num8 = 0;
			while (true)
			{
				if (num8 < sliceData.Length)
				{
					sliceData[num8] = 0;
					num8 = checked(num8 + 1);
					continue;
				}
				break;
			}
		}
		if (extraData != null)
		{
			int num9 = 0;
			while (true)
			{
				if (num9 < extraData.Length)
				{
					extraData[num9] = 0;
					num9 = checked(num9 + 1);
					continue;
				}
				break;
			}
		}
		Mode = (byte)0;
		Depth = (byte)0;
		Stride = (byte)0;
		Tier = (byte)0;
		Gap = (short)0;
		Rank = (byte)0;
		Span = (byte)0;
		Limit = (short)0;
		IsHidden = false;
		IsReadOnly = false;
	}

	/// <summary>
	/// Reads fields in exactly the order Save writes them, starting at key baseIndex + position,
	/// and leaves position one past the last slot read, so records can be read back to back from
	/// one dictionary. A missing key makes the indexer throw KeyNotFoundException.
	/// </summary>
	public void Load(int baseIndex, ref int position, Dictionary<int, short> values)
	{
		// Inside checked, narrowing a stored short to byte or sbyte throws OverflowException when
		// the value is out of range, for example a stored 300 or -1 for Level, instead of
		// wrapping.
		checked
		{
			// Any positive stored value counts as true; zero and negative values read as false.
			IsActive = values[baseIndex + position++] > 0;
			Width = values[baseIndex + position++];
			IsDirty = values[baseIndex + position++] > 0;
			Level = (byte)values[baseIndex + position++];
			Revision = values[baseIndex + position++];
			Phase = (byte)values[baseIndex + position++];
			// A count of zero or less allocates nothing and keeps the field's current array, so
			// the next slot read belongs to the following field. This covers the -32768 null
			// marker and the 0 that Save writes for an empty array.
			int count = values[baseIndex + position++];
			if (count > 0)
			{
				// The new array replaces any previous one, so its length equals the stored count;
				// with baseIndex 100 and position 0, a count of 3 at key 106 reads bytes from keys
				// 107 to 109.
				pageData = new byte[count];
				for (int i = 0; i < pageData.Length; i++)
				{
					pageData[i] = (byte)values[baseIndex + position++];
				}
			}
			count = values[baseIndex + position++];
			if (count > 0)
			{
				headerData = new byte[count];
				for (int i = 0; i < headerData.Length; i++)
				{
					headerData[i] = (byte)values[baseIndex + position++];
				}
			}
			IsLocked = values[baseIndex + position++] > 0;
			Channel = (byte)values[baseIndex + position++];
			count = values[baseIndex + position++];
			if (count > 0)
			{
				keyData = new byte[count];
				for (int i = 0; i < keyData.Length; i++)
				{
					keyData[i] = (byte)values[baseIndex + position++];
				}
			}
			count = values[baseIndex + position++];
			if (count > 0)
			{
				valueData = new byte[count];
				for (int i = 0; i < valueData.Length; i++)
				{
					valueData[i] = (byte)values[baseIndex + position++];
				}
			}
			Region = (byte)values[baseIndex + position++];
			count = values[baseIndex + position++];
			if (count > 0)
			{
				maskData = new byte[count];
				for (int i = 0; i < maskData.Length; i++)
				{
					maskData[i] = (byte)values[baseIndex + position++];
				}
			}
			count = values[baseIndex + position++];
			if (count > 0)
			{
				tagData = new byte[count];
				for (int i = 0; i < tagData.Length; i++)
				{
					tagData[i] = (byte)values[baseIndex + position++];
				}
			}
			Slot = (byte)values[baseIndex + position++];
			Shift = (sbyte)values[baseIndex + position++];
			count = values[baseIndex + position++];
			if (count > 0)
			{
				indexData = new byte[count];
				for (int i = 0; i < indexData.Length; i++)
				{
					indexData[i] = (byte)values[baseIndex + position++];
				}
			}
			count = values[baseIndex + position++];
			if (count > 0)
			{
				sliceData = new byte[count];
				for (int i = 0; i < sliceData.Length; i++)
				{
					sliceData[i] = (byte)values[baseIndex + position++];
				}
			}
			count = values[baseIndex + position++];
			if (count > 0)
			{
				extraData = new byte[count];
				for (int i = 0; i < extraData.Length; i++)
				{
					extraData[i] = (byte)values[baseIndex + position++];
				}
			}
			Mode = (byte)values[baseIndex + position++];
			Depth = (byte)values[baseIndex + position++];
			Stride = (byte)values[baseIndex + position++];
			Tier = (byte)values[baseIndex + position++];
			Gap = values[baseIndex + position++];
			Rank = (byte)values[baseIndex + position++];
			Span = (byte)values[baseIndex + position++];
			Limit = values[baseIndex + position++];
			IsHidden = values[baseIndex + position++] > 0;
			IsReadOnly = values[baseIndex + position++] > 0;
		}
	}

	/// <summary>
	/// Writes every field as one short per slot, starting at key baseIndex + position; the indexer
	/// adds or overwrites keys, so existing entries in that range are replaced. With all nine
	/// arrays null a record takes 30 slots; with baseIndex 100, position 0 and only pageData set to
	/// three bytes, it fills keys 100 to 132 and leaves position at 33.
	/// </summary>
	public void Save(int baseIndex, ref int position, Dictionary<int, short> values)
	{
		checked
		{
			// Booleans are written as 1 or 0, which Load turns back into true and false.
			values[baseIndex + position++] = (short)(IsActive ? 1 : 0);
			values[baseIndex + position++] = Width;
			values[baseIndex + position++] = (short)(IsDirty ? 1 : 0);
			values[baseIndex + position++] = Level;
			values[baseIndex + position++] = Revision;
			values[baseIndex + position++] = Phase;
			if (pageData != null)
			{
				// Inside checked, an array longer than 32767 bytes throws OverflowException on
				// this cast instead of writing a wrapped length.
				values[baseIndex + position++] = (short)pageData.Length;
				for (int i = 0; i < pageData.Length; i++)
				{
					values[baseIndex + position++] = pageData[i];
				}
			}
			else
			{
				// -32768 marks a null array and takes a single slot with no byte slots after it;
				// Load's count > 0 test skips it.
				values[baseIndex + position++] = -32768;
			}
			if (headerData != null)
			{
				values[baseIndex + position++] = (short)headerData.Length;
				for (int i = 0; i < headerData.Length; i++)
				{
					values[baseIndex + position++] = headerData[i];
				}
			}
			else
			{
				values[baseIndex + position++] = -32768;
			}
			values[baseIndex + position++] = (short)(IsLocked ? 1 : 0);
			values[baseIndex + position++] = Channel;
			if (keyData != null)
			{
				values[baseIndex + position++] = (short)keyData.Length;
				for (int i = 0; i < keyData.Length; i++)
				{
					values[baseIndex + position++] = keyData[i];
				}
			}
			else
			{
				values[baseIndex + position++] = -32768;
			}
			if (valueData != null)
			{
				values[baseIndex + position++] = (short)valueData.Length;
				for (int i = 0; i < valueData.Length; i++)
				{
					values[baseIndex + position++] = valueData[i];
				}
			}
			else
			{
				values[baseIndex + position++] = -32768;
			}
			values[baseIndex + position++] = Region;
			if (maskData != null)
			{
				values[baseIndex + position++] = (short)maskData.Length;
				for (int i = 0; i < maskData.Length; i++)
				{
					values[baseIndex + position++] = maskData[i];
				}
			}
			else
			{
				values[baseIndex + position++] = -32768;
			}
			if (tagData != null)
			{
				values[baseIndex + position++] = (short)tagData.Length;
				for (int i = 0; i < tagData.Length; i++)
				{
					values[baseIndex + position++] = tagData[i];
				}
			}
			else
			{
				values[baseIndex + position++] = -32768;
			}
			values[baseIndex + position++] = Slot;
			// The signed Shift is widened to short with its sign kept, so Load's sbyte cast gets
			// the same value back.
			values[baseIndex + position++] = Shift;
			if (indexData != null)
			{
				values[baseIndex + position++] = (short)indexData.Length;
				for (int i = 0; i < indexData.Length; i++)
				{
					values[baseIndex + position++] = indexData[i];
				}
			}
			else
			{
				values[baseIndex + position++] = -32768;
			}
			if (sliceData != null)
			{
				values[baseIndex + position++] = (short)sliceData.Length;
				for (int i = 0; i < sliceData.Length; i++)
				{
					values[baseIndex + position++] = sliceData[i];
				}
			}
			else
			{
				values[baseIndex + position++] = -32768;
			}
			if (extraData != null)
			{
				values[baseIndex + position++] = (short)extraData.Length;
				for (int i = 0; i < extraData.Length; i++)
				{
					values[baseIndex + position++] = extraData[i];
				}
			}
			else
			{
				values[baseIndex + position++] = -32768;
			}
			// These trailing scalars close the record and must stay in step with the end of Load;
			// reordering any field in one method shifts every later slot for the other.
			values[baseIndex + position++] = Mode;
			values[baseIndex + position++] = Depth;
			values[baseIndex + position++] = Stride;
			values[baseIndex + position++] = Tier;
			values[baseIndex + position++] = Gap;
			values[baseIndex + position++] = Rank;
			values[baseIndex + position++] = Span;
			values[baseIndex + position++] = Limit;
			values[baseIndex + position++] = (short)(IsHidden ? 1 : 0);
			values[baseIndex + position++] = (short)(IsReadOnly ? 1 : 0);
		}
	}
}
