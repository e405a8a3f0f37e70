/// <summary>
/// Turns page-selection settings into a sorted list of distinct one-based page numbers for a
/// document. SelectPages collects candidate pages from the settings. DistinctPages then removes
/// repeats before the final sort.
/// </summary>
internal static class PageSelectionHelper {
    /// <summary>
    /// Keeps the first occurrence of each page in input order. Because it uses Contains inside the
    /// loop, the work grows quadratically with the list length.
    /// </summary>
    internal static System.Collections.Generic.List<int> DistinctPages(System.Collections.Generic.List<int> pages) {
        System.Collections.Generic.List<int> result = new System.Collections.Generic.List<int>();
        foreach (int page in pages) {
            if (result.Contains(page)) {
                continue;
            }
            result.Add(page);
        }
        return result;
    }
    internal static System.Collections.Generic.List<int> SelectPages(
        bool allPages, GalnoRas.Signature.Options.PagesSetup pagesSetup, int? pageNumber, int pagesCount) {
        System.Collections.Generic.List<int> result =
            new System.Collections.Generic.List<int>();
        int page;
        // When allPages is true, pagesSetup and pageNumber are ignored entirely.
        if (allPages) {
            for (int number = 1; number <= pagesCount; number++) {
                result.Add(number);
            }
        } else {
            if (pagesSetup != null && pagesSetup.HasPageSelection()) {
                if (pagesSetup.FirstPage) {
                    result.Add(1);
                }
                if (pagesSetup.LastPage) {
                    result.Add(pagesCount);
                }
                // Example: with pagesCount 5 and only OddPages set, pages 1, 3 and 5 are added,
                // and any page already present is skipped.
                if (pagesSetup.OddPages || pagesSetup.EvenPages) {
                    bool isEven;
                    for (page = 1; page <= pagesCount; page++) {
                        isEven = (page & 1) == 0;
                        if ((isEven && pagesSetup.EvenPages || !isEven && pagesSetup.OddPages) &&
                            !result.Contains(page)) {
                            result.Add(page);
                        }
                    }
                }
                if (pagesSetup.PageNumbers != null) {
                    foreach (int selected in pagesSetup.PageNumbers) {
                        // Explicit page numbers outside the range 1 to pagesCount are dropped
                        // without an error.
                        if (selected > 0 && selected <= pagesCount && !result.Contains(selected)) {
                            result.Add(selected);
                        }
                    }
                }
            } else if (pageNumber.HasValue && pageNumber > 0 && pageNumber <= pagesCount && !result.Contains(pageNumber.Value)) {
                result.Add(pageNumber.Value);
            }
        }
        // Sorting puts the pages in ascending order. For example, LastPage with 5 pages, then
        // FirstPage, then PageNumbers {3} gives 1, 3, 5.
        result = DistinctPages(result);
        result.Sort();
        return result;
    }
}
