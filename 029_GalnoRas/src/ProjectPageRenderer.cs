/*
 * Prepares a project document for viewing: it chooses a page size and timescale, counts pages, and
 * measures each page by rendering it. Load must run once the document is loaded. It stores the
 * project-management options, enables note printing when asked, fixes the view date range, and
 * then picks the page size and timescale. CountPages and RenderPage read the chosen size,
 * timescale and dates, and CreateViewInfo renders every page to collect its dimensions. The choice
 * works from a width budget: the task table takes its field widths, each day costs 3 units, and
 * each third of a month or each month costs 4.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PribeVik;
using PribeVik.Saving;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using ImageSaveOptions = PribeVik.Saving.ImageSaveOptions;
using LoadOptions = GalnoRas.Viewer.Options.LoadOptions;
using MemoryStream = System.IO.MemoryStream;
using Page = GalnoRas.Viewer.Results.Page;
using PageSize = PribeVik.Visualization.PageSize;
using Timescale = PribeVik.Visualization.Timescale;
using TimeUnit = GalnoRas.Viewer.Options.TimeUnit;
using ViewerPageSize = GalnoRas.Viewer.Options.PageSize;

/// <summary>
/// Represents viewer's ProjectManagement view implementation.
/// </summary>
internal sealed class ProjectPageRenderer : DocumentViewerBase<Project>
{
    /// <summary>
    /// Cached page count. Zero means not yet computed, so a document that reports zero pages is
    /// queried again on every call.
    /// </summary>
    private int pageCount;

    private ProjectManagementOptions projectManagementViewOptions;
    private ImageSaveOptions imageSaveOptions;
    private PageSize pageSize;
    private Timescale timeUnit;

    private bool renderNotes;

    private DateTime startDate;
    private DateTime endDate;

    public ProjectPageRenderer(ILogger logger)
        : base(logger)
    {
    }

    private ProjectManagementOptions ProjectManagementViewOptions
    {
        get => this.projectManagementViewOptions;
        set => this.projectManagementViewOptions = value;
    }

    /// <summary>
    /// Gets the project’s scheduled start date.
    /// </summary>
    /// <returns>Start date.</returns>
    public DateTime GetProjectStart()
    {
        // The time of day is dropped, so every range check compares whole days.
        return this.Payload.Get<DateTime>(Prj.StartDate).Date;
    }

    /// <summary>
    /// Gets the project’s scheduled finish date.
    /// </summary>
    /// <returns>Finish date.</returns>
    public DateTime GetProjectFinish()
    {
        return this.Payload.Get<DateTime>(Prj.FinishDate).Date;
    }

    private bool RenderNotes
    {
        get => this.renderNotes;
        set => this.renderNotes = value;
    }

    protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken)
    {
        object[] arguments = new object[] { this, loadOptions, viewOptions, cancellationToken };
        // No loading code runs in this method. The renderer, both option objects and the token are
        // passed as arguments to the host's Invoke together with its resource stream.
        ResourceHost.GetHost().Invoke(ResourceHost.GetResourceStream(), "", arguments);
    }

    protected override int CountPages()
    {
        if (this.pageCount == 0)
        {
            // Depends on the page size, timescale and dates set by Load, so Load must run first.
            // The value is cached, and later changes are not picked up.
            this.pageCount = this.Payload.GetPageCount(this.pageSize, this.timeUnit, this.GetStartDate(), this.GetFinishDate());
        }

        return this.pageCount;
    }

    internal PageSize GetPageSize()
    {
        return this.pageSize;
    }

    public Timescale GetTimescale()
    {
        return this.timeUnit;
    }

    public DateTime GetStartDate()
    {
        return this.startDate;
    }

    public DateTime GetFinishDate()
    {
        return this.endDate;
    }

    internal Dimensions2 RenderPage(int pageNo)
    {
        // The options are built once, from the fields at first use; only the page list changes per
        // call. The size, timescale and dates must therefore be final before the first render.
        if (this.imageSaveOptions == null)
        {
            this.imageSaveOptions = new ImageSaveOptions(SaveFileFormat.Gif)
            {
                RenderToSinglePage = true,
                PageSize = this.pageSize,
                Timescale = this.timeUnit,
                ReduceFooterGap = true,
                StartDate = this.GetStartDate(),
                EndDate = this.GetFinishDate()
            };
        }

        this.imageSaveOptions.Pages = new List<int> { pageNo };

        using (MemoryStream imgStream = new MemoryStream())
        {
            this.Payload.Save(imgStream, this.imageSaveOptions);
            // Save leaves the position at the end, so the stream is rewound for ImageSizeReader to
            // read from the start.
            imgStream.Seek(0, System.IO.SeekOrigin.Begin);

            return ImageSizeReader.ReadSize(imgStream);
        }
    }

    public override void Load(BaseViewOptions viewOptions)
    {
        // The options are stored first because the steps below read them. The order is notes, then
        // dates, then page size.
        this.ProjectManagementViewOptions = viewOptions.ProjectManagementOptions;

        this.RenderNotes = viewOptions.RenderNotes;

        this.SetViewProperties();
        this.InitializeDates();
        this.SetPageSize();
    }

    /// <summary>
    /// Counts ten-day thirds of months from project start to finish, inclusive, using days 1-10,
    /// 11-20 and 21 onward. Example: start on day 15 of month 3 and finish on day 5 of month 5 in
    /// one year. That gives 1 whole month (3 thirds), plus 2 thirds for the start month and 1 for
    /// the finish month, 6 in all.
    /// </summary>
    private int GetTotalThirdsOfMonths()
    {
        if (this.GetProjectStart() > this.GetProjectFinish())
        {
            throw new InvalidOperationException("Project's Start Date can't be greater than Finish Date.");
        }

        int total = 0;
        DateTime date = this.GetProjectStart();

        // Each whole year in between adds 36 thirds and moves the date forward a year. The loop
        // stops once the date is in the finish year or the year before it.
        while (date.Year + 1 < this.GetProjectFinish().Year)
        {
            total += 12 * 3;
            date = date.AddYears(1);
        }

        int monthsDiff = 0;
        if (date.Year < this.GetProjectFinish().Year)
        {
            // Counts the months after the start month in its year plus the months before the
            // finish month.
            monthsDiff += (12 - date.Month);
            monthsDiff += this.GetProjectFinish().Month - 1;
        } else { 
            // Counts the whole months strictly between. When both dates fall in one month this is
            // -1, and the resulting -3 cancels the month being counted twice. For example, day 5
            // to day 25 gives -3 + 3 + 3 = 3.
            monthsDiff += this.GetProjectFinish().Month - date.Month - 1;
        }
        total += monthsDiff * 3;

        // The start month counts from the start's third to the end of that month.
        if (date.Day > 20) total += 1;
        else if (date.Day > 10) total += 2;
        else total += 3;

        // The finish month counts up to and including the finish's third.
        if (this.GetProjectFinish().Day > 20) total += 3;
        else if (this.GetProjectFinish().Day > 10) total += 2;
        else total += 1;

        return total;
    }

    /// <summary>
    /// Counts calendar months inclusive of both ends. For example, month 11 to month 2 of the next
    /// year gives 12 + (2 - 11 + 1) = 4.
    /// </summary>
    private int GetTotalMonths()
    {
        if (this.GetProjectStart() > this.GetProjectFinish())
        {
            throw new InvalidOperationException("Project's Start Date can't be greater than Finish Date.");
        }

        int yearMonths = (this.GetProjectFinish().Year - this.GetProjectStart().Year) * 12;
        int months = this.GetProjectFinish().Month - this.GetProjectStart().Month + 1;

        return yearMonths + months;
    }

    private void SetViewProperties()
    {
        // This only ever sets PrintNotes to true; it never resets it.
        if (this.RenderNotes)
        {
            foreach (View view in this.Payload.Views)
            {
                view.PageInfo.PageViewSettings.PrintNotes = true;
            }
        }
    }

    private void SetPageSize()
    {
        // When both options are given they are used as is. TimeUnit converts to Timescale by
        // numeric value.
        if (this.projectManagementViewOptions.PageSize != ViewerPageSize.Unspecified && this.projectManagementViewOptions.TimeUnit != TimeUnit.Unspecified)
        {
            this.pageSize = this.GetViewerPageSize(this.projectManagementViewOptions.PageSize);
            this.timeUnit = (Timescale)this.projectManagementViewOptions.TimeUnit;
            return;
        }

        int tableSize = this.GetTableWidth();
        if (this.projectManagementViewOptions.PageSize != ViewerPageSize.Unspecified)
        {
            this.pageSize = this.GetViewerPageSize(this.projectManagementViewOptions.PageSize);
            // With only the page size given, the timescale is fitted to that page.
            this.timeUnit = this.CalculateTimeUnit(tableSize, this.pageSize);
            return;
        }

        if (this.projectManagementViewOptions.TimeUnit != TimeUnit.Unspecified)
        {
            timeUnit = (Timescale)this.projectManagementViewOptions.TimeUnit;
        }
        else
        {
            // With no page size given, the timescale is either taken from the options or fitted to
            // A0, the widest page. The smallest page that holds the table plus that timescale is
            // then chosen.
            timeUnit = this.CalculateTimeUnit(tableSize);
        }
        this.pageSize = this.CalculatePageSize(tableSize);
    }

    private PageSize GetViewerPageSize(ViewerPageSize size)
    {
        if (size == ViewerPageSize.Unspecified)
        {
            throw new GalnoRasViewerException("Can't get auto size.");
        }
        // Maps by numeric value minus one, so each viewer size must stay one above its matching
        // PageSize value.
        return (PageSize)((int)size - 1);
    }

    private int GetTableWidth()
    {
        // A width of 112 is assumed when the project has no tables.
        int tableWidth = 112;

        if (this.Payload.Tables.Count > 0)
        {
            tableWidth = 0;

            // Only the last table in Tables is measured; its width is the sum of its field widths.
            foreach (TableField tableField in this.Payload.Tables.ToList()[this.Payload.Tables.Count - 1].TableFields)
            {
                tableWidth += tableField.Width;
            }
        }

        return tableWidth;
    }

    /// <summary>
    /// Example for A0 with the default table width: diff = 540 - 112 = 428. Days is chosen when the
    /// project is under 142 days (428 / 3), ThirdsOfMonths when it is under 107 thirds (428 / 4),
    /// and Months otherwise. A table wider than the page makes diff negative, which yields Months
    /// when start is not after finish.
    /// </summary>
    private Timescale CalculateTimeUnit(int requiredWidth, PageSize pageSize = PageSize.A0)
    {
        // Uses the project's own dates, not the view range.
        TimeSpan totalDays = this.GetProjectFinish() - this.GetProjectStart();
        int diff = GetPageSize(pageSize) - requiredWidth;
        int smallAprox = 4;
        int monthPagesDaysLimit = diff / 3;
        if (totalDays.TotalDays < monthPagesDaysLimit)
        {
            return Timescale.Days;
        }

        int pagesWithMonths = diff / smallAprox;
        if (GetTotalThirdsOfMonths() < pagesWithMonths)
        {
            return Timescale.ThirdsOfMonths;
        }

        return Timescale.Months;
    }

    private PageSize CalculatePageSize(int requiredWidth)
    {
        if (timeUnit == Timescale.Days)
        {
            TimeSpan totalDays = this.GetProjectFinish() - this.GetProjectStart();
            // Uses 3 units per day plus the table. For example, 30 days with a 112-wide table
            // gives 202, which fits A3.
            int result = (int)totalDays.TotalDays * 3 + requiredWidth;
            return GetNeededViewerSize(result);
        }
        else if (timeUnit == Timescale.ThirdsOfMonths)
        {
            int widthWithThirds = GetTotalThirdsOfMonths() * 4 + requiredWidth;
            return GetNeededViewerSize(widthWithThirds);
        }
        else if (timeUnit == Timescale.Months)
        {
            int widthWithMonths = GetTotalMonths() * 4 + requiredWidth;
            return GetNeededViewerSize(widthWithMonths);
        }

        // Reached only when timeUnit holds some other value.
        throw new System.InvalidOperationException("Time unit can't be Auto.");
    }

    private PageSize GetNeededViewerSize(int width)
    {
        // The thresholds are GetPageSize's widths in ascending order, so the smallest page wider
        // than the need is picked. A need equal to a width goes to the next size up, and anything
        // from 435 upward gets A0, even past its 540 width.
        if (width < 127)
        {
            return PageSize.Letter;
        }

        if (width < 145)
        {
            return PageSize.A4;
        }

        if (width < 210)
        {
            return PageSize.A3;
        }

        if (width < 219)
        {
            return PageSize.Ledger;
        }

        if (width < 312)
        {
            return PageSize.A2;
        }

        if (width < 435)
        {
            return PageSize.A1;
        }

        return PageSize.A0;
    }

    private int GetPageSize(PageSize pageSize)
    {
        // Width units available on each page size. Any other size throws.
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
                throw new InvalidOperationException(string.Format("Cant get ViewerPageSize from {0}", pageSize));
        }
    }

    private void InitializeDates()
    {
        if (this.Payload == null)
        {
            throw new InvalidOperationException("Document must be loaded.");
        }

        // DateTime.MinValue means not set, so the project's own start or finish is used instead.
        if (this.ProjectManagementViewOptions.StartDate != DateTime.MinValue)
        {
            this.startDate = this.GetStartDate(this.ProjectManagementViewOptions.StartDate);
        } else {
            this.startDate = this.GetProjectStart();
        }

        if (this.ProjectManagementViewOptions.EndDate != DateTime.MinValue)
        {
            this.endDate = this.GetEndDate(this.ProjectManagementViewOptions.EndDate);
        } else {
            this.endDate = this.GetProjectFinish();
        }
    }

    private DateTime GetStartDate(DateTime startDate)
    {
        // The value must lie within the project's range and must not be after a set end date. The
        // option value itself is returned.
        if (startDate > GetProjectFinish() || startDate < GetProjectStart())
        {
            throw new InvalidOperationException("StartDate can't be less that Project's StartDate or greater that FinishDate.");
        }

        if (this.ProjectManagementViewOptions.EndDate != DateTime.MinValue && 
            this.ProjectManagementViewOptions.StartDate > this.ProjectManagementViewOptions.EndDate) {
            throw new InvalidOperationException("Start Date must be less or equal to End Date.");
        }

        return this.ProjectManagementViewOptions.StartDate;
    }

    private DateTime GetEndDate(DateTime finishDate)
    {
        if (finishDate > GetProjectFinish() || finishDate < GetProjectStart())
        {
            throw new InvalidOperationException("EndDate can't be greater that Project's FinishDate or less that StartDate.");
        }

        if (this.ProjectManagementViewOptions.StartDate != DateTime.MinValue && 
            this.ProjectManagementViewOptions.StartDate > this.ProjectManagementViewOptions.EndDate) {
            throw new InvalidOperationException("Start Date must be less or equal to End Date.");
        }

        return this.ProjectManagementViewOptions.EndDate;
    }

    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        // The view info carries the project's own start and finish, not the possibly narrowed view
        // range.
        List<Page> pages = this.CreatePages(cancellationToken);

        // return result
        return new ProjectManagementViewInfo(this.FileType, pages, this.GetProjectStart(), this.GetProjectFinish());
    }

    private List<Page> CreatePages(CancellationToken cancellationToken)
    {
        // Each page is fully rendered as a GIF only to read its size, so building the list costs
        // one render per page.
        List<Page> result = new List<Page>();

        // iterate over all the pages
        for (int pageNumber = 1; pageNumber <= this.PageCount; pageNumber++)
        {
            // checks if the task is cancelled
            CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, this.Logger);

            // render page
            Dimensions2 pageData = this.RenderPage(pageNumber);

            // init and add new page
            var page = new Page(pageNumber, true, (int)pageData.Width, (int)pageData.Height);

            result.Add(page);
        }

        return result;
    }
}
