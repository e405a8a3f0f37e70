/*
 * Counts the leading and trailing items that two sequences share, adding each matched pair to
 * list[0] (from minus) and list[1] (from plus). When both items are IStringCollection they are
 * compared by content key through ComparableRunContainer, and otherwise by style key. Matching
 * stops at the first mismatch.
 */
using System;
using System.Collections.Generic;

internal sealed class SequenceDiffer
{
	private static int CountCommonPrefix<T>(System.Collections.Generic.IList<T> minus, System.Collections.Generic.IList<T> plus, System.Collections.Generic.IList<System.Collections.Generic.List<T>> list) where T : IStyledChange
	{
		int count = 0;
		for (int i = 0; i < minus.Count; i++)
		{
			// Stops once plus runs out, so the prefix is never longer than the shorter list.
			if (i > plus.Count - 1)
			{
				break;
			}
			// When only one side is IStringCollection, the pair falls through to the style-key
			// comparison.
			if (((object)minus[i] is IStringCollection) && ((object)plus[i] is IStringCollection))
			{
				if (((ComparableRunContainer)(object)minus[i]).GetContentKey() == ((ComparableRunContainer)(object)plus[i]).GetContentKey())
				{
					list[0].Add(minus[i]);
					list[1].Add(plus[i]);
					count++;
				}
				else
				{
					break;
				}
			}
			else if (minus[i].GetStyleKey() == plus[i].GetStyleKey())
			{
				list[0].Add(minus[i]);
				list[1].Add(plus[i]);
				count++;
			}
			else
			{
				break;
			}
		}
		return count;
	}

	private static int CountCommonSuffix<T>(System.Collections.Generic.IList<T> minus, System.Collections.Generic.IList<T> plus, System.Collections.Generic.IList<System.Collections.Generic.List<T>> list, int i1) where T : IStyledChange
	{
		int count = 0;
		// i1 is the prefix length, and when it covers all of minus no suffix is counted. The walk
		// stays at or above index i1 on both sides, so prefix and suffix never overlap. With minus
		// of 5, plus of 6 and i1 = 2, it compares minus[4]/plus[5], minus[3]/plus[4] and
		// minus[2]/plus[3], adding matches last-first.
		if (i1 != minus.Count)
		{
			var tupleNumbers = plus.Count - 1;
			var tupleNumbers1 = minus.Count - 1;
			for (int k = tupleNumbers; k >= i1 && tupleNumbers1 >= i1; k--, tupleNumbers1--)
			{
				if (((object)minus[tupleNumbers1] is IStringCollection) && ((object)plus[k] is IStringCollection))
				{
					if (((ComparableRunContainer)(object)minus[tupleNumbers1]).GetContentKey() == ((ComparableRunContainer)(object)plus[k]).GetContentKey())
					{
						list[0].Add(minus[tupleNumbers1]);
						list[1].Add(plus[k]);
						count++;
					}
					else
					{
						break;
					}
				}
				else if (minus[tupleNumbers1].GetStyleKey() == plus[k].GetStyleKey())
				{
					list[0].Add(minus[tupleNumbers1]);
					list[1].Add(plus[k]);
					count++;
				}
				else
				{
					break;
				}
			}
		}
		return count;
	}
}
