/*
 * Encodes a record of kind 4176 that lists row segments as (start, value) pairs. Cells are sorted,
 * and gaps before a cell are filled with tableLen. A final pair starting at pos always closes the
 * list.
 */
using System;
using System.Collections;

internal sealed class SegmentEncoder : PayloadRecord
{
	internal SegmentEncoder()
	{
		base.SetKind(4176);
	}

	internal int EncodeSegments(int pos, int tableLen, ArrayList gapList)
	{
		gapList.Sort(new SegmentComparer());
		ArrayList arrayList = new ArrayList();
		gapList.Sort(new SegmentComparer());
		int num = 0;
		foreach (LayoutCell cell in gapList)
		{
			// A cell that starts before the current end overlaps the previous one. If it also ends
			// by then it is skipped; otherwise only a tableLen segment from the current end is
			// added.
			if (cell.GetRow() < num)
			{
				if (cell.GetRow() + cell.GetColumn() <= num)
				{
					continue;
				}
				RangeSegment value = default(RangeSegment);
				value.Start = num;
				value.Value = tableLen;
				arrayList.Add(value);
			}
			else
			{
				if (cell.GetRow() > num)
				{
					RangeSegment value2 = default(RangeSegment);
					value2.Start = num;
					value2.Value = tableLen;
					arrayList.Add(value2);
				}
				RangeSegment value3 = default(RangeSegment);
				value3.Start = cell.GetRow();
				// Cells without a presenter map to tableLen; all others use their formatter's
				// index.
				if (cell.GetPresenter() == null)
				{
					value3.Value = tableLen;
				}
				else
				{
					value3.Value = cell.GetFormatter().GetIndex();
				}
				arrayList.Add(value3);
			}
			// The cell's end (row plus column) becomes the point where the next gap starts.
			num = cell.GetRow() + cell.GetColumn();
		}
		if (num < pos)
		{
			RangeSegment value4 = default(RangeSegment);
			value4.Start = num;
			value4.Value = tableLen;
			arrayList.Add(value4);
		}
		RangeSegment value5 = default(RangeSegment);
		value5.Start = pos;
		value5.Value = tableLen;
		arrayList.Add(value5);
		int count = arrayList.Count;
		// Two segments means one entry plus the closing pair, so no payload is built and the first
		// value is returned. Otherwise the payload is 2 + 4 bytes per segment (3 segments give
		// 14), and -1 is returned.
		if (count == 2)
		{
			return ((RangeSegment)arrayList[0]).Value;
		}
		base.SetSize((short)(2 + 4 * count));
		this.payload = new byte[(int)base.GetSize()];
		Array.Copy(BitConverter.GetBytes((short)count), 0, this.payload, 0, 2);
		int num2 = 2;
		foreach (RangeSegment value6 in arrayList)
		{
			Array.Copy(BitConverter.GetBytes((short)value6.Start), 0, this.payload, num2, 2);
			Array.Copy(BitConverter.GetBytes((short)value6.Value), 0, this.payload, num2 + 2, 2);
			num2 += 4;
		}
		return -1;
	}
}
