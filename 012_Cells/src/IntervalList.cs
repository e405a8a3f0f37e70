/*
 * Keeps Range2 spans in position order so that a single position can be cut out into its own span.
 * SplitAt binary-searches for the span holding a, splits it into up to three ordered pieces and
 * returns the one-position piece; when no span holds a, it inserts a new one at its sorted place.
 */
using System.Collections.Generic;
internal sealed class IntervalList : List<Range2>
{
	internal Range2 SplitAt(int a)
	{
		Range2 result = null;
		if (Count == 0)
		{
			result = new Range2(a);
			Add(result);
			return result;
		}
		int num = 0;
		int num2 = Count - 1;
		int num3 = 0;
		int num4;
		while (num <= num2)
		{
			num3 = (num + num2) / 2;
			result = base[num3];
			if (a > result.bhzt)
			{
				num = num3 + 1;
				continue;
			}
			if (a >= result.bhzs)
			{
				// For the span 3..8 and a = 5, this gives a piece 3..4 before it and a piece 6..8
				// after it, both passed through biac with the original span, while the original
				// span becomes 5..5.
				num4 = a - result.bhzs;
				if (num4 > 0)
				{
					Range2 before = new Range2(result.bhzs);
					before.bhzt = before.bhzs + num4 - 1;
					before.biac(result);
					Insert(num3, before);
					num3++;
				}
				num4 = result.bhzt - a;
				if (num4 > 0)
				{
					Range2 after = new Range2(a + 1);
					after.bhzt = after.bhzs + num4 - 1;
					after.biac(result);
					Insert(num3 + 1, after);
					num3++;
				}
				result.bhzs = a;
				result.bhzt = a;
				return result;
			}
			num2 = num3 - 1;
		}
		if (result != null && result.bhzs < a)
		{
			num3++;
		}
		result = new Range2(a);
		Insert(num3, result);
		return result;
	}
}
