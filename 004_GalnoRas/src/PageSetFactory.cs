/*
 * Chooses the pages to save: when the flag is set, all pages from 0 to usage minus one; otherwise
 * one page.
 */
using ZenbeMex.Saving;
using GalnoRas.Viewer.Options;

internal static class PageSetFactory
{
    internal static PageSet CreatePageSet(BaseViewOptions viewOptions, int pageIdx, int firstPageIdx)
    {
        if (viewOptions.GetCustomFlagFour())
        {
            int num = LicenseLoader2.GetUsage(pageIdx);
            PageRange pageRange = new PageRange(0, num - 1);
            return new PageSet(pageRange);
        }

        int page = firstPageIdx - 1;
        // For example, firstPageIdx 3 gives page 2.
        return new PageSet(page);
    }
}
