/*
 * Builds record 4199 for an autofilter. It finds the filter-list element that owns these draw
 * options, writes the area's bit count in two bytes, then packs the chosen indexes into a bitmap
 * filled from the last byte backward.
 */
using System;
using System.Collections;
using Aspose.Cells.GridDesktop.Data;

internal sealed class RowBitmapRecord : PayloadRecord
{
	internal RowBitmapRecord(DrawOptions autofilter)
	{
		base.SetKind(4199);
		ElementSpec found = null;
		foreach (ElementSpec element in autofilter.GetSheet().GetFilterList().GetItems())
		{
			if (element.GetDrawOptions() == autofilter)
			{
				found = element;
				break;
			}
		}
		// If no element matches, found stays null and this line throws.
		int bitCount = found.GetArea().GetCount();
		// Uses one byte per eight bits, rounded up, so 10 bits need 2 bytes and a total size of 8.
		int byteCount = (int)Math.Ceiling((double)bitCount / 8.0);
		base.SetSize((short)(6 + byteCount));
		base.payload = new byte[(int)base.GetSize()];
		Array.Copy(BitConverter.GetBytes((ushort)bitCount), 0, base.payload, 0, 2);
		// Indexes are read from the end and map to bit = bitCount - index - 1, and the inner loop
		// stops once a bit belongs to a lower byte. This relies on indexes ascending. For example,
		// with 10 bits, index 9 is bit 0 of the last byte.
		int limit = 8;
		int indexPosition = autofilter.GetIndexes().Length - 1;
		for (int i = 2 + byteCount - 1; i > 1; i--)
		{
			ArrayList arrayList = new ArrayList();
			for (; indexPosition >= 0; indexPosition--)
			{
				int index = autofilter.GetIndexes()[indexPosition];
				int bit = bitCount - index - 1;
				if (bit >= limit)
				{
					break;
				}
				int value = (int)Math.Pow(2.0, (double)(bit % 8));
				arrayList.Add(value);
			}
			int mask = 0;
			for (int j = 0; j < arrayList.Count; j++)
			{
				mask |= (int)arrayList[j];
			}
			// Only the low byte of the mask is written.
			Array.Copy(BitConverter.GetBytes((ushort)mask), 0, base.payload, i, 1);
			limit += 8;
		}
	}
}
