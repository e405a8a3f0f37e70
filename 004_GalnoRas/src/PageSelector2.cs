/*
 * Turns page-selection settings into a sorted, duplicate-free list of page indexes, either zero-
 * or one-based; SelectPagesFromNullable feeds a single optional zero-based index into the array
 * version.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Watermark.Watermarks;

internal static class PageSelector2
{
	public static List<int> SelectPagesFromNullable(bool allByDefault, PagesSetup pagesSetup, int pageCount, int? pageIndex)
	{
		int[] pageIndexes = null;

		if (pageIndex.HasValue)
		{
			pageIndexes = new int[1]
			{
				pageIndex.Value
			};
		}

		return SelectPagesFromArray(allByDefault, pagesSetup, pageCount, pageIndexes, oneBased: false);
	}

	public static List<int> SelectPagesFromArray(bool allByDefault, PagesSetup pagesSetup, int pageCount, int[] pageIndexes, bool oneBased)
	{
		int num = 1;
		int num2 = pageCount;

		if (!oneBased)
		{
			num = 0;
			num2 = pageCount - 1;
		}

		List<int> list = new List<int>();

		// All pages are chosen when defaults apply without a setup, when AllPages is set, or when
		// nothing at all was given and defaults are off.
		if ((allByDefault && !pagesSetup.Specified) || pagesSetup.AllPages || (!allByDefault && !pagesSetup.Specified && pageIndexes == null))
		{
			for (int i = num; i <= num2; i++)
			{
				list.Add(i);
			}
		}
		else if (pagesSetup.Specified)
		{
			if (pagesSetup.FirstPage)
			{
				list.Add(num);
			}

			if (pagesSetup.LastPage)
			{
				list.Add(num2);
			}

			if (pagesSetup.OddPages || pagesSetup.EvenPages)
			{
				for (int num3 = num; num3 <= num2; num3++)
				{
					// Parity is tested on the index in the current base, so zero-based index 0
					// counts as even.
					bool flag = (num3 & 1) == 0;

					if ((flag && pagesSetup.EvenPages) || (!flag && pagesSetup.OddPages))
					{
						if (!list.Contains(num3))
						{
							list.Add(num3);
						}
					}
				}
			}

			if (pagesSetup.Pages != null)
			{
				foreach (int num4 in pagesSetup.Pages)
				{
					// Pages entries are always one-based and shifted down for zero-based output;
					// values outside 1..pageCount are skipped.
					if (num4 > 0 && num4 <= pageCount)
					{
						int num5 = num4;

						if (!oneBased)
						{
							num5--;
						}

						if (!list.Contains(num5))
						{
							list.Add(num5);
						}
					}
				}
			}

			// PageNumber is added unshifted if it lies in 0..pageCount.
			if (pagesSetup.PageNumber.HasValue && pagesSetup.PageNumber >= 0 && pagesSetup.PageNumber <= pageCount && !list.Contains(pagesSetup.PageNumber.GetValueOrDefault()))
			{
				list.Add(pagesSetup.PageNumber.GetValueOrDefault());
			}
		}
		else if (pageIndexes != null)
		{
			int[] array = pageIndexes;

			foreach (int num6 in array)
			{
				if (num6 >= num && num6 <= num2 && !list.Contains(num6))
				{
					list.Add(num6);
				}
			}
		}

		// Example: zero-based, pageCount 4, FirstPage and LastPage give [0, 3].
		list = RemoveDuplicates(list);
		list.Sort();

		return list;
	}

	private static List<int> RemoveDuplicates(List<int> pages)
	{
		return pages.Distinct().ToList();
	}
}
