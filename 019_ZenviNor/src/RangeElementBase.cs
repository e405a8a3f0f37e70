/*
 * AssignRange sets the end position to start plus length and rejects a zero length before reading
 * the body. ValidateItemBounds rejects any pair whose first value exceeds count minus one.
 */
using System.Collections.Generic;

internal abstract class RangeElementBase : DwfRecordBase
{
	internal void AssignRange(long start, long length, BinaryStreamReader3 reader)
	{
		if (length == 0L)
		{
			throw new DwfFormatException(ResourceStrings2.GetString(-923713602));
		}
		EndPosition = (uint)(start + length);
		ReadBody(reader);
	}

	internal static void ValidateItemBounds(List<UShortPair> items, int count)
	{
		foreach (UShortPair item in items)
		{
			if (item.GetFirst() > count - 1)
			{
				throw new DwfFormatException(ResourceStrings2.GetString(-923711314));
			}
		}
	}
}
