/*
 * Finds the longest run of matching items between two index ranges: FindLongestMatch tries every
 * pair of start positions and asks GetCommonWordCount how far each run extends, while
 * GetPartialWordsList copies a slice of a list.
 */
using System.Collections.Generic;

internal sealed class SequenceHelper
{
	private static LcsSegment FindLongestMatch<T>(IList<T> words1, int start1, int end1, IList<T> words2, int start2, int end2)
	{
		LcsSegment longestMatch = default(LcsSegment);
		for (int i = start1; i < end1; i++)
		{
			for (int j = start2; j < end2; j++)
			{
				if (!(words1[i] is IStringCollection) || !(words2[j] is IStringCollection) || ((IStyledChange)words1[i]).StringForMatching() != ((IStyledChange)words2[j]).StringForMatching())
				{
					continue;
				}
				int commonWordCount = GetCommonWordCount(words1, i, end1, words2, j, end2);
				// The strict comparison keeps the earliest pair on ties, and with empty ranges the
				// default segment is returned.
				if (commonWordCount > longestMatch.GetCount())
				{
					longestMatch = new LcsSegment(i, j, commonWordCount);
				}
			}
		}
		return longestMatch;
	}

	private static int GetCommonWordCount<T>(IList<T> words1, int start1, int end1, IList<T> words2, int start2, int end2)
	{
		int result = 0;
		while (start1 < end1 && start2 < end2)
		{
			// A run stops only when both items are IStringCollection and their matching strings
			// differ, so any other pairing counts as matched.
			if (words1[start1] is IStringCollection && words2[start2] is IStringCollection && ((IStyledChange)words1[start1]).StringForMatching() != ((IStyledChange)words2[start2]).StringForMatching())
			{
				break;
			}
			start1++;
			start2++;
			result++;
		}
		return result;
	}

	private static List<T> GetPartialWordsList<T>(IList<T> list, int start, int end)
	{
		List<T> list2 = new List<T>();
		int num = 0;
		int num2 = 0;
		foreach (T item in list)
		{
			// Here end is a count, not an index: with start 2 and end 3 on six items, items 2, 3
			// and 4 are copied.
			if (num >= start && num2 < end)
			{
				list2.Add(item);
				num2++;
			}
			num++;
		}
		return list2;
	}
}
