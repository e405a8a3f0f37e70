/*
 * Turns page-selection settings into a sorted list of distinct 1-based page numbers for a document
 * with a given page count. ResolvePages picks one of three modes: every page, a single page
 * number, or a PagesSetup mix of first, last, odd, even and explicit pages. It then passes the
 * result through Distinct and sorts it ascending.
 */
using GalnoRas.Signature.Options;
using System;
using System.Collections.Generic;

internal static class PageNumberResolver
{
    /// <summary>
    /// Keeps the first occurrence of each value in its original order. Each item gets a linear
    /// search, so the cost grows with the square of the list length.
    /// </summary>
    internal static List<int> Distinct(List<int> a)
    {
        List<int> nums = new List<int>();
        foreach (int num in a)
        {
            if (nums.Contains(num))
            {
                continue;
            }
            nums.Add(num);
        }
        return nums;
    }

    internal static List<int> ResolvePages(bool allPages, PagesSetup pagesSetup, Nullable<int> pageNumber, int pageCount)
    {
        List<int> nums = new List<int>();
        if (allPages)
        {
            // A page count of zero or less leaves the list empty.
            for (int i = 1; i <= pageCount; i++)
            {
                nums.Add(i);
            }
        }
        else if (pagesSetup == null || !pagesSetup.IsSpecified())
        {
            // Without a specified setup, only the single pageNumber is used; a null number, zero,
            // a negative value or one beyond pageCount yields an empty list.
            if (pageNumber.HasValue)
            {
                if (pageNumber.Value <= 0)
                {
                    return nums;
                }
                if (pageNumber.Value > pageCount)
                {
                    return nums;
                }
                nums.Add(pageNumber.Value);
            }
        }
        else
        {
            if (pagesSetup.FirstPage)
            {
                nums.Add(1);
            }
            if (pagesSetup.LastPage)
            {
                nums.Add(pageCount);
            }
            if (pagesSetup.OddPages || pagesSetup.EvenPages)
            {
                for (int j = 1; j <= pageCount; j++)
                {
                    // flag is true for even page numbers, tested through the lowest bit.
                    bool flag = (j & 1) == 0;
                    if ((flag && pagesSetup.EvenPages || !flag && pagesSetup.OddPages) && !nums.Contains(j))
                    {
                        nums.Add(j);
                    }
                }
            }
            if (pagesSetup.PageNumbers != null)
            {
                foreach (int number in pagesSetup.PageNumbers)
                {
                    // Out-of-range numbers and numbers already chosen are skipped.
                    if (number <= 0 || number > pageCount || nums.Contains(number))
                    {
                        continue;
                    }
                    nums.Add(number);
                }
            }
        }
        // Needed because FirstPage and LastPage can add the same page: with pageCount 1 both add
        // 1. Example with pageCount 5, FirstPage, EvenPages and PageNumbers {4, 7, 3}: the list
        // grows to 1, 2, 4. Then 7 and 4 are skipped and 3 is added, giving 1, 2, 4, 3, which the
        // sort turns into 1, 2, 3, 4.
        nums = PageNumberResolver.Distinct(nums);
        nums.Sort();
        return nums;
    }
}
