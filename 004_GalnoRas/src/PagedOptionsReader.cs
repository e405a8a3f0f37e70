using System.Collections.Generic;
using GalnoRas.Conversion.Options.Convert;

internal static class PagedOptionsReader
{
    /// <summary>
    /// Gets the page number.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <returns>System.Int32.</returns>
    public static int GetPageNumber(QuavaLioptions options)
    {
        IPagedQuavaLioptions pagedOptions = options as IPagedQuavaLioptions;
        // Options without paging start at page 1.
        return pagedOptions != null ? pagedOptions.PageNumber : 1;
    }

    /// <summary>
    /// Gets the pages count.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <returns>System.Int32.</returns>
    public static int GetPagesCount(QuavaLioptions options)
    {
        IPagedQuavaLioptions pagedOptions = options as IPagedQuavaLioptions;
        // Options without paging report int.MaxValue, the largest possible count.
        return pagedOptions != null ? pagedOptions.PagesCount : int.MaxValue;
    }

    /// <summary>
    /// Gets the pages.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <returns>List&lt;System.Int32&gt;.</returns>
    public static List<int> GetPageRange(QuavaLioptions options)
    {
        IPageRangedQuavaLioptions pagedOptions = options as IPageRangedQuavaLioptions;
        // Options without page ranges get a fresh empty list on each call.
        return pagedOptions != null ? pagedOptions.Pages : new List<int>();
    }
}
