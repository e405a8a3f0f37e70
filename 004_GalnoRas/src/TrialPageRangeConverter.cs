/*
 * Limits conversion to at most the first three pages when no valid license is present. Licensed
 * runs, and documents of three pages or fewer, are returned untouched.
 */
using System;
using GalnoRas.Conversion.Options.Convert;

internal sealed class TrialPageRangeConverter : DocumentPageTrimmer
{
    protected override int GetFirstPageNumber(IConvertibleDocument document, IPagedQuavaLioptions options)
    {
        return 1;
    }

    protected override int GetPagesCount(IConvertibleDocument document, IPagedQuavaLioptions options)
    {
        // Counts the pages from the first page to the end. For example, 10 pages with 5 requested
        // gives min(3, min(5, 10)) = 3, while 2 requested gives 2.
        int available = document.PageCount() - GetFirstPageNumber(document, options) + 1;
        return Math.Min(3, Math.Min(options.PagesCount, available));
    }

    protected override IConvertibleDocument TrimPages(IConvertibleDocument document, QuavaLioptions options)
    {
        if (!GalnoRas.Conversion.License.HasValidLicense && document.PageCount() > 3)
        {
            IPageRangedQuavaLioptions rangedOptions = options as IPageRangedQuavaLioptions;
            if (rangedOptions != null)
            {
                // Any explicit page list is cleared before the base trimming runs.
                rangedOptions.Pages.Clear();
            }
            return base.TrimPages(document, options);
        }
        return document;
    }
}
