using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using PribeVik;
using PribeVik.Saving;
using PribeVik.Visualization;
using PageSize = PribeVik.Visualization.PageSize;
using ViewerPageSize = GalnoRas.Viewer.Options.PageSize;
using ViewerTimeUnit = GalnoRas.Viewer.Options.TimeUnit;
using LoadOptions = GalnoRas.Viewer.Options.LoadOptions;
using Page = GalnoRas.Viewer.Results.Page;

internal sealed class ProjectPageProvider : DocumentLoader7<Project>
{
    /// <summary>
    /// Cached result of CalculatePageCount; zero means "not computed yet", so a document that
    /// reports zero pages is asked again on every call.
    /// </summary>
    private int pageCount;
    private ProjectManagementOptions _ProjectOptions;
    /// <summary>
    /// Built on the first RenderPage call and reused afterwards, so the page size, timescale and
    /// dates it copies are the ones in effect at that first render.
    /// </summary>
    private ImageSaveOptions saveOptions;
    private PageSize selectedPageSize;
    private Timescale selectedTimescale;
    private bool _RenderNotes;

    /// <summary>
    /// Passes this provider, the load and view options and the token to an invoker from
    /// ResourceLoader5 together with its resource stream; the loading work is done by the invoked
    /// code.
    /// </summary>
    protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken)
    {
        object[] arguments = new object[] { this, loadOptions, viewOptions, cancellationToken };
        Invoker invoker = ResourceLoader5.GetInvoker();
        Stream resource = ResourceLoader5.GetResourceStream();
        invoker.Invoke(resource, "d?pPtR@'J+", arguments);
    }

    /// <summary>
    /// Reads selectedPageSize, selectedTimescale and the start and end dates, so ViewDocument must
    /// have set them first or the count is taken with default values.
    /// </summary>
    protected override int CalculatePageCount()
    {
        if (pageCount == 0)
        {
            pageCount = GetDocument().GetPageCount(selectedPageSize, selectedTimescale, GetStartDate(), GetEndDate());
        }
        return pageCount;
    }

    internal PageSize GetPageSize() => selectedPageSize;
    public Timescale GetTimescale() => selectedTimescale;

    public DateTime GetStartDate() => timeBegin;
    private DateTime timeBegin;

    public DateTime GetEndDate() => timeEnd;
    private DateTime timeEnd;

    /// <summary>
    /// Renders a page and returns the size of the rendered image.
    /// </summary>
    /// <param name="pageNumber">The page number to render.</param>
    /// <returns>Returns the size of the rendered page image.</returns>
    internal FrameSize RenderPage(int pageNumber)
    {
        if (saveOptions == null)
        {
            saveOptions = new ImageSaveOptions(SaveFileFormat.Jpeg);
            saveOptions.RenderToSinglePage = true;
            saveOptions.PageSize = selectedPageSize;
            saveOptions.Timescale = selectedTimescale;
            saveOptions.ReduceFooterGap = true;

            saveOptions.StartDate = GetStartDate();
            saveOptions.EndDate = GetEndDate();
        }

        // Only the page list changes between calls, so each Save produces exactly the one
        // requested page.
        saveOptions.Pages = new List<int> { pageNumber };

        using (var stream = new MemoryStream())
        {
            // The whole page is rendered to a JPEG in memory only to measure its width and height.
            GetDocument().Save(stream, saveOptions);
            // Rewinds the stream so the reader starts at the image header rather than at the end
            // of the written data.
            stream.Seek(0, SeekOrigin.Begin);
            return ImageInfoReader.ReadFrameSize(stream);
        }
    }

    /// <summary>
    /// All three steps fill fields that CalculatePageCount and RenderPage read later.
    /// ApplyTimePeriod throws if the document is missing or the requested dates fall outside the
    /// project.
    /// </summary>
    public override void ViewDocument(BaseViewOptions viewOptions)
    {
        projectOptions = viewOptions.ProjectManagementOptions;
        renderNotes = viewOptions.RenderNotes;
        ApplyViewPageSettings();
        ApplyTimePeriod();
        ApplyScaleSettings();
    }

    private void ApplyViewPageSettings()
    {
        // Notes printing is only switched on here; when renderNotes is false the views keep
        // whatever setting they already had.
        if (renderNotes)
        {
            foreach (var view in GetDocument().Views)
            {
                view.PageInfo.PageViewSettings.PrintNotes = true;
            }
        }
    }

    private void ApplyScaleSettings()
    {
        // Four cases. If both values are given, both are used as they are. If only the page size
        // is given, the scale is fitted to that page. If only the unit is given, the page is
        // fitted to that scale. If neither is given, the scale is fitted to A0 and then the page
        // to that scale.
        if (projectOptions.PageSize != ViewerPageSize.Unspecified && projectOptions.TimeUnit != ViewerTimeUnit.Unspecified)
        {
            selectedPageSize = TranslateToPageSize(projectOptions.PageSize);
            // The cast relies on the viewer time units having the same numeric values as
            // Timescale.
            selectedTimescale = (Timescale)projectOptions.TimeUnit;
        }
        else
        {
            var taskWidth = GetTaskWidth();

            if (projectOptions.PageSize != ViewerPageSize.Unspecified)
            {
                selectedPageSize = TranslateToPageSize(projectOptions.PageSize);
                selectedTimescale = GetTimeScale(taskWidth, selectedPageSize);
            }
            else
            {
                if (projectOptions.TimeUnit != ViewerTimeUnit.Unspecified)
                {
                    selectedTimescale = (Timescale)projectOptions.TimeUnit;
                }
                else
                {
                    selectedTimescale = GetTimeScale(taskWidth);
                }

                selectedPageSize = GetPageSize(taskWidth);
            }
        }
    }

    private PageSize TranslateToPageSize(ViewerPageSize pageSize)
    {
        // Unspecified would map to -1 under the shift below, so it is rejected here instead.
        if (pageSize == ViewerPageSize.Unspecified)
        {
            throw new GalnoRasViewerException("Unable to convert Unknown page size into" +
                "PribeVik.Visualization.PageSize enum, please set any other value for the page size.");
        }

        // Viewer page sizes follow the same order as the chart page sizes, shifted by one.
        return (PageSize)((int)pageSize - 1);
    }

    private int GetTaskWidth()
    {
        // 112 is used only when the document has no tables; otherwise the sum of the last table's
        // field widths replaces it.
        var taskWidth = 112; //Default width of task name and ID columns.
        if (GetDocument().Tables.Count > 0)
        {
            taskWidth = 0;
            // Index Count - 1 selects the last table in enumeration order.
            foreach (var field in GetDocument().Tables.ToList()[(GetDocument().Tables.Count - 1)].TableFields)
            {
                taskWidth += field.Width;
            }
        }
        return taskWidth;
    }

    private Timescale GetTimeScale(int taskWidth)
    {
        return GetTimeScale(taskWidth, PageSize.A0); //We use A0 page size as the biggest page size here.
    }

    /// <summary>
    /// Example: A4 width 145, taskWidth 112. monthlyPageWidth is 33, so projects shorter than 11
    /// days get Days. Otherwise the thirds border is 8 (integer division), so fewer than 8 thirds
    /// of a month gives ThirdsOfMonths, and Months otherwise. When taskWidth is at least the page
    /// width, the Days border is zero or negative and Days is not chosen.
    /// </summary>
    private Timescale GetTimeScale(int taskWidth, PageSize pageSize)
    {
        var timeSpan = GetProjectFinishDate() - GetProjectStartDate();
        var pageWidth = GetPageWidth(pageSize);

        var monthlyPageWidth = pageWidth - taskWidth;
        var dailyToMonthlyBorderValue = monthlyPageWidth / 3;

        if (timeSpan.TotalDays < dailyToMonthlyBorderValue)
        {
            return Timescale.Days;
        }

        var scaleToThirdsBorderValue = monthlyPageWidth / 4;

        return CalculateMonthsAmount() < scaleToThirdsBorderValue ? Timescale.ThirdsOfMonths : Timescale.Months;
    }

    private PageSize GetPageSize(int taskWidth)
    {
        // Width units per step are 3 per day, 4 per third of a month, and 4 per month
        // (CalculateYearsAmount returns months). Example: a 30-day span with taskWidth 112 needs
        // 202, which fits A3 (210) but not A4 (145).
        if (selectedTimescale == Timescale.Days)
        {
            var timeSpan = (GetProjectFinishDate() - GetProjectStartDate());
            var chartWidth = (int)timeSpan.TotalDays * 3 + taskWidth;
            return FindSuiteablePageSize(chartWidth);
        }

        if (selectedTimescale == Timescale.ThirdsOfMonths)
        {
            var chartWidth = CalculateMonthsAmount() * 4 + taskWidth;
            return FindSuiteablePageSize(chartWidth);
        }

        if (selectedTimescale == Timescale.Months)
        {
            var chartWidth = CalculateYearsAmount() * 4 + taskWidth;
            return FindSuiteablePageSize(chartWidth);
        }

        // Reached when an explicitly given TimeUnit maps to a scale other than these three.
        throw new InvalidOperationException("Time scale should be set to Days, ThirdsOfMonths or Months.");
    }

    /// <summary>
    /// Sizes are tried in ascending width order (127, 145, 210, 219, 312, 435) with strict
    /// less-than. Anything at 435 or above gets A0, even if it exceeds A0's 540.
    /// </summary>
    private PageSize FindSuiteablePageSize(int chartWidth)
    {
        if (chartWidth < GetPageWidth(PageSize.Letter))
            return PageSize.Letter;
        if (chartWidth < GetPageWidth(PageSize.A4))
            return PageSize.A4;
        if (chartWidth < GetPageWidth(PageSize.A3))
            return PageSize.A3;
        if (chartWidth < GetPageWidth(PageSize.Ledger))
            return PageSize.Ledger;
        if (chartWidth < GetPageWidth(PageSize.A2))
            return PageSize.A2;
        if (chartWidth < GetPageWidth(PageSize.A1))
            return PageSize.A1;
        return PageSize.A0;
    }

    /// <summary>
    /// This method returns page chart width in pixels for each page size.
    /// </summary>
    /// <param name="pageSize">A page size.</param>
    /// <returns>Returns the page width in pixels depending on page size.</returns>
    private int GetPageWidth(PageSize pageSize)
    {
        // These widths share units with taskWidth and the per-unit multipliers in GetPageSize. Any
        // other page size, including one reached through TranslateToPageSize, throws here.
        switch (pageSize)
        {
            case PageSize.A0:
                return 540;
            case PageSize.A1:
                return 435;
            case PageSize.A2:
                return 312;
            case PageSize.A3:
                return 210;
            case PageSize.A4:
                return 145;
            case PageSize.Ledger:
                return 219;
            case PageSize.Letter:
                return 127;
            default:
                throw new InvalidOperationException($"The page size {pageSize} is not supported in GetPageWidth method.");
        }
    }

    /// <summary>
    /// Counts visible thirds of months (10-day blocks). Example: start 15 Mar, finish 5 May of the
    /// same year. The same-year branch gives 5-3-1 = 1 month, which is 3 thirds. Start day 15 adds
    /// 2 and finish day 5 adds 1, for a total of 6.
    /// </summary>
    private int CalculateMonthsAmount()
    {
        if (GetProjectStartDate() > GetProjectFinishDate())
            throw new InvalidOperationException("Project start date should not be bigger than the end date.");

        var difference = 0;

        // Count the full years month amount if we start not at last month in the year and 
        // finish not at first month at the year.
        var date = GetProjectStartDate();
        // Each loop pass adds a full year of 36 thirds. The loop stops once date is in the finish
        // year or the year before it.
        while (date.Year + 1 < GetProjectFinishDate().Year)
        {
            difference += 12 * 3;

            date = date.AddYears(1);
        }

        // Count the sum of additional months at the first and last years.
        var additionalMonths = 0;
        if (date.Year < GetProjectFinishDate().Year)
        {
            additionalMonths += 12 - date.Month;
            additionalMonths += GetProjectFinishDate().Month - 1;
        }
        else
        {
            additionalMonths += GetProjectFinishDate().Month - date.Month - 1;
        }
        difference += additionalMonths * 3;

        // Add days we can see on start date.
        if (date.Day > 20)
        {
            difference += 1;
        }
        else if (date.Day > 10)
        {
            difference += 2;
        }
        else
        {
            difference += 3;
        }

        // Add days we can see on end date.
        if (GetProjectFinishDate().Day > 20)
        {
            difference += 3;
        }
        else if (GetProjectFinishDate().Day > 10)
        {
            difference += 2;
        }
        else
        {
            difference += 1;
        }

        return difference;
    }

    private int CalculateYearsAmount()
    {
        if (GetProjectStartDate() > GetProjectFinishDate())
            throw new InvalidOperationException("Project start date should not be bigger than the end date.");

        // Example: Nov of one year to Feb of the next gives 1 year and 2-11+1 = -8 months, so 12-8
        // = 4 months, counted inclusively.
        var numberOfYears = GetProjectFinishDate().Year - GetProjectStartDate().Year;
        var numberOfMonths = GetProjectFinishDate().Month - GetProjectStartDate().Month + 1;
        return numberOfYears * 12 + numberOfMonths;
    }

    private void ApplyTimePeriod()
    {
        if (GetDocument() == null)
        {
            throw new InvalidOperationException("Please initialize TasksDocument Instance first.");
        }

        // DateTime.MinValue marks an option as not set. In that case the project's own start or
        // finish date is used.
        if (projectOptions.StartDate != DateTime.MinValue)
        {
            timeBegin = ValidatePresentTimeBegin();
        }
        else
        {
            timeBegin = GetProjectStartDate();
        }

        if (projectOptions.EndDate != DateTime.MinValue)
        {
            timeEnd = ValidatePresentTimeEnd();
        }
        else
        {
            timeEnd = GetProjectFinishDate();
        }
    }

    private DateTime ValidatePresentTimeBegin()
    {
        const string errorMessage = "Invalid start date is set for Project rendering options. Please make sure, that the start date is within the project dates.";

        // The date is checked first against the project range, then against the other bound, but
        // only when that bound is set.
        if (projectOptions.StartDate > GetProjectFinishDate() || projectOptions.StartDate < GetProjectStartDate())
            throw new InvalidOperationException(errorMessage);

        else if (projectOptions.EndDate != DateTime.MinValue && projectOptions.StartDate > projectOptions.EndDate)
        {
            throw new InvalidOperationException("Invalid start and end dates are set for Project rendering options. " +
                "Please make sure, that the start date is not bigger than the end date.");
        }

        return projectOptions.StartDate;
    }

    private DateTime ValidatePresentTimeEnd()
    {
        const string errorMessage = "Invalid end date is set for Project rendering options. Please make sure, that the end date is within the project dates.";

        if (projectOptions.EndDate > GetProjectFinishDate() || projectOptions.EndDate < GetProjectStartDate())
            throw new InvalidOperationException(errorMessage);

        else if (projectOptions.StartDate != DateTime.MinValue && projectOptions.StartDate > projectOptions.EndDate)
        {
            throw new InvalidOperationException("Invalid start and end dates are set for Project rendering options. " +
                "Please make sure, that the start date is not bigger than the end date.");
        }

        return projectOptions.EndDate;
    }

    public DateTime GetProjectStartDate()
    {
        // .Date drops the time of day, so spans computed from these values count whole days.
        return GetDocument().Get<DateTime>(Prj.StartDate).Date;
    }
    public DateTime GetProjectFinishDate()
    {
        return GetDocument().Get<DateTime>(Prj.FinishDate).Date;
    }

    private ProjectManagementOptions projectOptions
    {
        get
        {
            return _ProjectOptions;
        }
        set
        {
            _ProjectOptions = value;
        }
    }
    private bool renderNotes
    {
        get
        {
            return _RenderNotes;
        }
        set
        {
            _RenderNotes = value;
        }
    }
    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        var pages = GetPages(cancellationToken);
        return new ProjectManagementViewInfo(FileType(), pages, GetProjectStartDate(), GetProjectFinishDate());
    }

    /// <summary>
    /// Pages are numbered from 1. Cancellation is checked before each page because every page is
    /// fully rendered just to read its size.
    /// </summary>
    private List<Page> GetPages(CancellationToken cancellationToken)
    {
        var pages = new List<Page>();
        for (int i = 1; i <= PageCount(); i++)
        {
            CancellationHelper.ThrowIfCancellationRequested(cancellationToken, GetLogger());
            var imageSize = RenderPage(i);
            // The frame size is truncated to whole integers for the Page record.
            pages.Add(new Page(i, true, (int)imageSize.GetWidth(), (int)imageSize.GetHeight()));
        }

        return pages;
    }
}
