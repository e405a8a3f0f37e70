/*
 * Decodes a range of small values stored at a record's data offset, several per 16-bit word, and
 * serves them by index.
 */
using System;
using System.Collections.Generic;

internal sealed class BitPackedRange : DwfRecordBase
{
	private int minIndex;

	private int maxIndex;

	private List<sbyte> values = new List<sbyte>();

	internal BitPackedRange(long dataOffset)
		: base(dataOffset)
	{
	}

	public int GetMinIndex()
	{
		return minIndex;
	}

	public int GetMaxIndex()
	{
		return maxIndex;
	}

	public sbyte GetValue(int index)
	{
		// Indices outside the bounds read as zero, as does every index of an empty record, whose
		// bounds stay 0..0.
		if (index < minIndex || index > maxIndex)
		{
			return 0;
		}
		if (values.Count == 0)
		{
			return 0;
		}
		return values[index - GetMinIndex()];
	}

	internal override void ReadBody(BinaryStreamReader3 reader)
	{
		reader.SetPosition(DataOffset);
		ushort num = reader.ReadUInt16();
		ushort num2 = reader.ReadUInt16();
		int num3 = reader.ReadUInt16();
		// A width code of 32768 marks an empty record; nothing more is read.
		if (num3 == 32768)
		{
			return;
		}
		minIndex = num;
		maxIndex = num2;
		if (maxIndex < minIndex)
		{
			throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923716938), minIndex, maxIndex));
		}
		if (num3 < 1 || num3 > 3)
		{
			throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923716995), num3));
		}
		// Codes 1, 2 and 3 give 2, 4 and 8 bits per value, hence 8, 4 and 2 values per word.
		int num4 = (int)Math.Pow(2.0, num3);
		int num5 = maxIndex - minIndex + 1;
		int num6 = 16 / num4;
		// Bounds 10..14 with code 2 need 5 values: the first word yields 4, the second only the
		// last 1.
		while (values.Count < num5)
		{
			ushort bits = reader.ReadUInt16();
			if (num5 > values.Count + num6)
			{
				for (int i = 0; i < num6; i++)
				{
					int num8 = i * num4;
					values.Add(MathHelpers.ExtractBits(bits, num8, num4));
				}
				continue;
			}
			int num9 = num5 - values.Count;
			for (int j = 0; j < num9; j++)
			{
				int num8 = j * num4;
				values.Add(MathHelpers.ExtractBits(bits, num8, num4));
			}
		}
	}
}
