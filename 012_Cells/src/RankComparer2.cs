using System;
using System.Collections;

/// <summary>
/// Orders FileEntry objects by a numeric index, in ascending order. An index of -1 means not yet
/// known: it is then parsed from the trailing number of the name and cached on the entry.
/// </summary>
internal sealed class RankComparer2 : IComparer
{
	int IComparer.Compare(object x, object y)
	{
		FileEntry fileEntry = (FileEntry)x;
		FileEntry fileEntry2 = (FileEntry)y;
		int num;
		if ((num = fileEntry.Index) == -1)
		{
			num = ColorCodec.ParseTrailingNumber(fileEntry.Name);
			// The cached index is written back to the entry, so later comparisons skip the parse.
			// Sorting therefore changes the entries themselves.
			fileEntry.Index = num;
		}
		int num2;
		if ((num2 = fileEntry2.Index) == -1)
		{
			num2 = ColorCodec.ParseTrailingNumber(fileEntry2.Name);
			fileEntry2.Index = num2;
		}
		// Plain comparisons are used rather than subtraction, which rules out int overflow on
		// extreme indices.
		if (num > num2)
		{
			return 1;
		}
		if (num2 > num)
		{
			return -1;
		}
		return 0;
	}
}
