/*
 * Holds the settings of a timeline view (names, captions, visibility flags, period levels, scroll
 * position, style and sizes) and turns them into a RenderModel for drawing. Sizes are stored in
 * points and exposed in pixels through UnitConverter3, and each size setter also pushes the pixel
 * value to the ViewBinding2 document. The Style field holds a TimelineStyleType, a style name
 * string or a resolved SheetBinding, and GetStyle lazily turns the first two into a SheetBinding
 * from the owner workbook's style cache. BuildRenderModel resolves the style and formats the
 * selection text, then lays out the scroll area: it counts the full range's periods at Level,
 * works out how many fixed-width items fit, and fills one ArticleInfo per visible period starting
 * at ScrollPosition.
 */
using System;

internal sealed class TimelineItem
{
    /// <summary>
    /// Starts as a pooled default text; CopyFrom overwrites it with the other item's name.
    /// </summary>
    internal string Name = StringPool.Lookup(-187911894);

    internal string Description;

    internal string Label;

    internal string Title;

    internal bool ShowHeader = true;

    internal bool ShowSelectionLabel = true;

    internal bool ShowTimeLevel = true;

    internal bool ShowHorizontalScrollbar = true;

    /// <summary>
    /// Level sets the period unit for counting, item widths and item labels, while SelectionLevel
    /// only controls how FormatSelection writes the selected range.
    /// </summary>
    internal Granularity Level;

    internal Granularity SelectionLevel;

    /// <summary>
    /// First period drawn by AddItems, and the end point used to count the scroll thumb's offset
    /// from the start of the full range.
    /// </summary>
    internal System.DateTime ScrollPosition;

    /// <summary>
    /// Holds a TimelineStyleType, a style name string, a SheetBinding or null; GetStyle replaces
    /// every form but a SheetBinding with the resolved binding, so the runtime type changes after
    /// its first call.
    /// </summary>
    internal object Style;

    internal string Caption;

    /// <summary>
    /// Source gives the owner workbook and worksheet used for style lookup, model copying and
    /// document creation.
    /// </summary>
    [TrackedAttribute]internal EntryCollection6 Source;

    /// <summary>
    /// Model supplies Properties.Selection and Properties.FullRange, which BuildRenderModel and
    /// LayoutScrollArea read without null checks.
    /// </summary>
    [TrackedAttribute]internal ReportModel Model;

    internal ViewBinding2 Document;

    /// <summary>
    /// Rows, Columns, Padding and Spacing are stored in points; the public getters and setters work
    /// in pixels at the DPI UnitConverter3 reports.
    /// </summary>
    internal int Rows;

    internal int Columns;

    internal int Padding;

    internal int Spacing;

    internal TimelineItem(EntryCollection6 source, ViewBinding2 document)
    {
        // Initialize runs first, so Style starts as TimelineStyleLight1 before Source or the
        // caller-supplied document is assigned.
        Initialize();
        Source = source;
        Document = document;
    }

    internal TimelineItem(EntryCollection6 source)
    {
        Initialize();
        // Source has to be set before the document is built, because the ViewBinding2 takes its
        // drawing layer from Source.GetOwnerGroup(); passing this links the document back to the
        // item.
        Source = source; Document = new ViewBinding2(Source.GetOwnerGroup().GetDrawingLayer(),this);
    }

    /// <summary>
    /// Copies another item's settings, which may belong to another workbook, then gives this item a
    /// style and model that live in its own Source's workbook.
    /// </summary>
    internal void CopyFrom(TimelineItem other, CopyContext context)
    {
        Name = other.Name;
        Description = other.Description;
        Label = other.GetLabel();
        Title = other.Title;
        ShowHeader = other.ShowHeader;
        ShowSelectionLabel = other.ShowSelectionLabel;
        ShowTimeLevel = other.ShowTimeLevel;
        ShowHorizontalScrollbar = other.ShowHorizontalScrollbar;
        Level = other.Level;
        SelectionLevel = other.SelectionLevel;
        ScrollPosition = other.ScrollPosition;
        Style = other.Style;
        Caption = other.Caption;
        Rows = other.Rows;
        Columns = other.Columns;
        Padding = other.Padding;
        Spacing = other.Spacing;
        // Only a custom style needs work; any other style keeps the value copied a few lines
        // above. Calling other.GetStyleName and other.GetStyle can resolve other's Style field in
        // place.
        if (EnumCodec.ParseStyleType(other.GetStyleName()) == TimelineStyleType.Custom)
        {
            Workbook3 sourceBook = other.Source.GetOwnerNode();
            Workbook3 targetBook = Source.GetOwnerNode();
            if (sourceBook.GetTableStyles().Find(other.GetStyle().GetName()) != null && (targetBook.GetTableStyles().Count == 0 || targetBook.GetTableStyles().Find(other.GetStyle().GetName()) == null))
            {
                // The target workbook gets its own binding, with the same name, in its table
                // styles; it is bound to the source style through context and registered in the
                // target's style cache. When the target already has that name, Style stays as
                // copied from other.
                Style = new SheetBinding(targetBook.GetTableStyles(), other.GetStyle().GetName(), targetBook.GetStyleCache());
                ((SheetBinding)Style).Bind(other.GetStyle(), context);
                targetBook.GetStyleCache().AddStyle((SheetBinding)Style);
            }
        }
        else
        {
            Style = other.Style;
        }
        // The model is copied through the target workbook's factory, with the source worksheet
        // passed along, and this item is then added to the new model's metadata; Model must be
        // assigned before that call.
        Model = Source.GetOwnerNode().GetModelFactory().CopyModel(other.Model, other.Source.GetOwnerGroup(), context);
        Model.GetMetadata().AppendItem(this);
    }

    void Initialize()
    {
        Style = TimelineStyleType.TimelineStyleLight1;
    }

    /// <summary>
    /// Resolves Style to a SheetBinding and stores the result back into Style, so later calls
    /// return the cached binding directly.
    /// </summary>
    internal SheetBinding GetStyle()
    {
        if (Style is SheetBinding)
        {
            return (SheetBinding)Style;
        }

        if (Style == null)
        {
            // A null style falls back to the built-in TimelineStyleLight1.
            Style = Source.GetOwnerNode().GetStyleCache().GetBuiltInStyle(TimelineStyleType.TimelineStyleLight1);
        }
        else if (Style is string)
        {
            SheetBinding found = Source.GetOwnerNode().GetStyleCache().FindStyle((string)Style);
            // An unknown name is reduced to the text before its first space and parsed; a name
            // with no space after index zero counts as Custom, and Custom falls back to
            // TimelineStyleLight1. For example, an unlisted "Corporate" ends as
            // TimelineStyleLight1, and for an unlisted "X Y" only "X" is parsed.
            if (found == null)
            {
                string styleName = (string)Style;
                int spaceIndex = styleName.IndexOf(' ');
                TimelineStyleType styleType;
                if (spaceIndex > 0)
                {
                    styleName = styleName.Substring(0, spaceIndex);
                    styleType = EnumCodec.ParseStyleType(styleName);
                }
                else
                {
                    styleType = TimelineStyleType.Custom;
                }

                if (styleType == TimelineStyleType.Custom)
                {
                    styleType = TimelineStyleType.TimelineStyleLight1;
                }

                Style = Source.GetOwnerNode().GetStyleCache().GetBuiltInStyle(styleType);
            }
            else
            {
                Style = found;
            }
        }

        // Reached by an enum set through Initialize, SetStyleKind or SetStyleName; the null and
        // string branches have already replaced Style.
        if (Style is TimelineStyleType)
        {
            Style = Source.GetOwnerNode().GetStyleCache().GetBuiltInStyle((TimelineStyleType)Style);
        }

        return (SheetBinding)Style;
    }

    internal TimelineStyleType GetStyleKind()
    {
        // A string is parsed on every call and not cached. A SheetBinding always reports Custom,
        // including one that GetStyle built from a built-in kind. Unboxing a null Style throws
        // NullReferenceException.
        if (this.Style is string)
        {
            return EnumCodec.ParseStyleType((string)this.Style);
        }
        else if (this.Style is SheetBinding)
        {
            return TimelineStyleType.Custom;
        }

        return (TimelineStyleType)Style;
    }

    internal void SetStyleKind(TimelineStyleType value)
    {
        Style = value;
    }

    internal string GetStyleName()
    {
        // Returns whichever name the current form carries without resolving Style, so a stored
        // string comes back exactly as it was set.
        if (Style == null)
        {
            return null;
        }
        else if (Style is string)
        {
            return (string)Style;
        }
        else if (Style is TimelineStyleType)
        {
            return EnumCodec.GetName((TimelineStyleType)Style);
        }

        return ((SheetBinding)Style).GetName();
    }

    internal void SetStyleName(string value)
    {
        // Names that parse to a built-in kind are stored as the enum; anything that parses to
        // Custom is kept as the raw string, which GetStyle later looks up by name.
        TimelineStyleType styleType = EnumCodec.ParseStyleType(value);
        if (styleType != TimelineStyleType.Custom)
        {
            Style = styleType;
            return;
        }
        
        Style = value;
    }

    public string GetTitle()
    {
        return this.Title;
    }

    public void SetTitle(string value)
    {
        this.Title = value;
    }

    internal ViewBinding2 GetDocument()
    {
        return this.Document;
    }

    public string GetText()
    {
        // The text lives only in the document; the item keeps no copy, so both accessors need a
        // non-null Document.
        return GetDocument().GetText();
    }

    public void SetText(string value) { GetDocument().SetText(value); }

    internal string GetLabel()
    {
        return this.Label;
    }

    internal void SetLabel(string value)
    {
        this.Label = value;
    }

    internal Worksheet3 GetHost()
    {
        return this.Source.GetOwnerGroup();
    }

    public int GetPadding()
    {
        // Converted on each read, so the pixel value follows the current DPI even though the
        // stored points stay fixed.
        return UnitConverter3.ToPixels(this.Padding, UnitConverter3.GetDpi());
    }

    public void SetPadding(int value)
    {
        // Stores the converted points but hands the caller's pixel value to the document, so the
        // document never sees the point figure.
        this.Padding = UnitConverter3.ToPoints(value, UnitConverter3.GetDpi());
        this.GetDocument().SetPadding(value);
    }

    public int GetSpacing()
    {
        return UnitConverter3.ToPixels(this.Spacing, UnitConverter3.GetDpi());
    }

    public void SetSpacing(int value)
    {
        this.Spacing = UnitConverter3.ToPoints(value, UnitConverter3.GetDpi());
        this.GetDocument().SetSpacing(value);
    }

    public int GetRows()
    {
        // Same pattern as Padding: points are stored, pixels at the current DPI are returned.
        return UnitConverter3.ToPixels(this.Rows, UnitConverter3.GetDpi());
    }

    public void SetRows(int value)
    {
        this.Rows = UnitConverter3.ToPoints(value, UnitConverter3.GetDpi());
        // The document receives the pixel value, the field the point value.
        this.GetDocument().SetRows(value);
    }

    public int GetColumns()
    {
        return UnitConverter3.ToPixels(this.Columns, UnitConverter3.GetDpi());
    }

    public void SetColumns(int value)
    {
        this.Columns = UnitConverter3.ToPoints(value, UnitConverter3.GetDpi());
        // As with the other sizes, the document gets the pixel argument and the field keeps the
        // point equivalent.
        this.GetDocument().SetColumns(value);
    }

    internal RenderModel BuildRenderModel()
    {
        // Model width comes from the Rows pixel value and height from the Columns pixel value;
        // LayoutScrollArea runs last because it reads model.Width and appends the items.
        RenderModel model = new RenderModel();
        model.Width = GetRows();
        model.Height = GetColumns();
        model.BorderWidth = 1.5f;
        SheetBinding style = GetStyle();
        model.WholeStyle = style[Context3.WholeTimeline];
        model.Title = this.GetTitle();
        model.HeaderStyle = style[Context3.Header];
        // The selection text depends on SelectionLevel, while the level text and every item below
        // use Level.
        model.SelectionText = FormatSelection(this.Model.Properties.Selection);
        model.SelectionLabelStyle = style.GetValue(ItemKind2.SelectionLabel);
        model.LevelText = EnumCodec.GetName(this.Level);
        model.TimeLevelStyle = style.GetValue(ItemKind2.TimeLevel);
        this.LayoutScrollArea(model, style);
        return model;
    }

    private void LayoutScrollArea(RenderModel model, SheetBinding style)
    {
        // Every horizontal piece shares one track, the usable width less two 15-pixel scroll
        // buttons; thumb and selection sizes and offsets are that track scaled by period counts
        // over total.
        Section3 selection = this.Model.Properties.Selection;
        Section3 range = this.Model.Properties.FullRange;
        // If total is zero, which Day level gives when the range spans less than a day, the float
        // divisions below produce infinity or NaN instead of throwing.
        int total = CountPeriods(range.StartDate, range.EndDate, this.Level);
        int width = (int)model.Width - 12;
        int itemCount = 0;
        int remainder = 0;
        // Worked example: model width 300 at Month level leaves 288; 288 / 49 is 5 with 43 left,
        // so 6 items with remainder 43, and the track is 288 − 30 = 258.
        this.GetItemCount(width, out itemCount, out remainder);
        float trackWidth = 0;
        model.ScrollButtonWidth = 15;
        model.ScrollBarHeight = 8;
        model.ScrollBarMargin = 5;
        trackWidth = width - model.ScrollButtonWidth * 2;
        // The bar shows only when some periods do not fit and ShowHorizontalScrollbar is set; with
        // 24 months and 6 items the thumb is 258 × 6 / 24 = 64.5 wide.
        if (itemCount < total && this.ShowHorizontalScrollbar)
        {
            model.ShowScrollBar = true;
            model.ScrollThumbWidth = trackWidth * itemCount / total;
            model.ScrollThumbHeight = 15;
            // CountPeriods counts both ends at Year, Quarter and Month level, so a ScrollPosition
            // inside the range's first period still gives an offset of one period.
            int offset = CountPeriods(range.StartDate, this.ScrollPosition, this.Level);
            model.ScrollThumbOffset = trackWidth * offset / total;
        }
        else
        {
            model.ShowScrollBar = false;
        }

        // Without a selection the whole track is marked as selected, with zero offset.
        int selected = total;
        if (selection != null)
        {
            selected = CountPeriods(selection.StartDate, selection.EndDate, this.Level);
        }

        model.SelectionHeight = 7f;
        model.SelectionWidth = trackWidth * selected / total;
        int before = 0;
        if (selection != null)
        {
            before = CountPeriods(range.StartDate, selection.StartDate, this.Level);
        }

        model.SelectionOffset = trackWidth * before / total;
        // Capping at total stops AddItems from creating items for periods past the range;
        // remainder is still the one from GetItemCount.
        if (itemCount > total)
        {
            itemCount = total;
        }

        this.AddItems(model, style, selection, itemCount, remainder);
    }

    private void AddItems(RenderModel model, SheetBinding style, Section3 selection, int count, int remainder)
    {
        // Walks forward from ScrollPosition one period per item, keeping year, quarter, month and
        // day counters and rolling each over at its limit.
        System.DateTime start = ScrollPosition;
        int year = start.Year;
        int month = start.Month;
        int quarter = EnumCodec.GetQuarter(month);
        int day = start.Day;
        for (int index = 0; index < count; index++)
        {
            ArticleInfo item = new ArticleInfo();
            Granularity level = Level;
            switch (level)
            {
                case Granularity.Year:
                    {
                        this.FillYearItem(style, selection, year, item);
                        year++;
                        break;
                    }

                case Granularity.Quarter:
                    {
                        this.FillQuarterItem(style, selection, year, quarter, index, item);
                        // Quarter 4 rolls over to quarter 1 of the next year, for example the item
                        // after quarter 4 of 2021 is quarter 1 of 2022.
                        quarter++;
                        if (quarter > 4)
                        {
                            quarter = 1; year++;
                        }

                        break;
                    }

                case Granularity.Month:
                    {
                        this.FillMonthItem(style, selection, year, month, index, item);
                        month++;
                        if (month > 12)
                        {
                            month = 1; year++;
                        }

                        break;
                    }

                case Granularity.Day:
                    {
                        this.FillDayItem(style, selection, year, month, day, index, item);
                        day++;
                        // Uses the month just drawn: after 31 January the day resets to 1 and the
                        // month becomes February; after 31 December both month and year roll over.
                        int daysInMonth = this.GetDaysInMonth(year, month);
                        if (day > daysInMonth)
                        {
                            day = 1;
                            month++;
                        }

                        if (month > 12)
                        {
                            month = 1;
                            year++;
                        }

                        break;
                    }

                default:
                    {
                        // A Level outside the four handled values throws FormulaException with
                        // InvalidData on the first item.
                        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188241496));
                    }
            }

            // The fill methods set Rank to the same per-level number GetItemCount divides by (52,
            // 33, 49 or 29); the last item takes the leftover instead when it is above 1, for
            // example 43 rather than 49 at Month level.
            if (index == (count - 1) && remainder > 1)
            {
                item.Rank = remainder;
            }
            model.Items.Add(item);
        }
    }

    private void FillDayItem(SheetBinding style, Section3 selection, int year, int month, int day, int index, ArticleInfo item)
    {
        // The group title (month name and year) and its style are set only on the first visible
        // item and on the first day of each month, so each month's header appears once.
        if (index == 0 || day == 1)
        {
            item.Title = EnumCodec.GetName(month) + StringPool.Lookup(-187746057) + year.ToString();
            item.Body = style.GetValue(ItemKind2.PeriodLabel1);
        }

        item.Author = ColorCodec.FormatNumber(day);
        item.Summary = style.GetValue(ItemKind2.PeriodLabel2);
        // Views is 17 for items at every level; only Rank differs per level.
        item.Views = 17;
        item.Rank = 29;
        // With no selection every item is drawn with the selected-block style.
        if (selection == null || IsDaySelected(selection, year, month, day))
        {
            item.Footer = style.GetValue(ItemKind2.SelectedBlock);
        }
        else
        {
            item.Footer = style.GetValue(ItemKind2.UnselectedBlock);
        }
    }

    private void FillMonthItem(SheetBinding style, Section3 selection, int year, int month, int index, ArticleInfo item)
    {
        // The year title goes on the first visible item and on each January.
        if (index == 0 || month == 1)
        {
            item.Title = ColorCodec.FormatNumber(year);
            item.Body = style.GetValue(ItemKind2.PeriodLabel1);
        }

        item.Author = EnumCodec.GetName(month);
        item.Summary = style.GetValue(ItemKind2.PeriodLabel2);
        item.Views = 17;
        item.Rank = 49;
        if (selection == null || IsMonthSelected(selection, year, month))
        {
            item.Footer = style.GetValue(ItemKind2.SelectedBlock);
        }
        else
        {
            item.Footer = style.GetValue(ItemKind2.UnselectedBlock);
        }
    }

    private void FillQuarterItem(SheetBinding style, Section3 selection, int year, int quarter, int index, ArticleInfo item)
    {
        // The year title goes on the first visible item and on each first quarter.
        if (index == 0 || quarter == 1)
        {
            item.Title = ColorCodec.FormatNumber(year);
            item.Body = style.GetValue(ItemKind2.PeriodLabel1);
        }

        item.Author = StringPool.Lookup(-187831539) + quarter.ToString();
        item.Summary = style.GetValue(ItemKind2.PeriodLabel2);
        item.Views = 17;
        item.Rank = 33;
        if (selection == null || IsQuarterSelected(selection, year, quarter))
        {
            item.Footer = style.GetValue(ItemKind2.SelectedBlock);
        }
        else
        {
            item.Footer = style.GetValue(ItemKind2.UnselectedBlock);
        }
    }

    private void FillYearItem(SheetBinding style, Section3 selection, int year, ArticleInfo item)
    {
        // Year items get no group title, only their own year label.
        item.Author = ColorCodec.FormatNumber(year);
        item.Summary = style.GetValue(ItemKind2.PeriodLabel2);
        item.Views = 17;
        item.Rank = 52;
        if (selection == null || IsYearSelected(selection, year))
        {
            item.Footer = style.GetValue(ItemKind2.SelectedBlock);
        }
        else
        {
            item.Footer = style.GetValue(ItemKind2.UnselectedBlock);
        }
    }

    private int CountPeriods(System.DateTime start, System.DateTime end, Granularity level)
    {
        switch (level)
        {
            case Granularity.Year:
                {
                    // Counts both ends: 2020 to 2022 is 3 years.
                    return end.Year - start.Year + 1;
                }

            case Granularity.Quarter:
                {
                    int startQuarter = EnumCodec.GetQuarter(start.Month);
                    int endQuarter = EnumCodec.GetQuarter(end.Month);
                    int quarters = 0;
                    if (end.Year == start.Year)
                    {
                        quarters = (endQuarter - startQuarter) + 1;
                    }
                    else
                    {
                        // Example: quarter 3 of 2020 to quarter 1 of 2022 gives 1 + 5 − 3 + 1 × 4
                        // = 7, that is two quarters, then four, then one.
                        quarters = endQuarter + 5 - startQuarter + ((end.Year - start.Year - 1) * 4);
                    }

                    return quarters;
                }

            case Granularity.Month:
                {
                    int startMonth = start.Month;
                    int endMonth = end.Month;
                    int months = 0;
                    if (end.Year == start.Year)
                    {
                        months = (endMonth - startMonth) + 1;
                    }
                    else
                    {
                        // Example: November 2020 to February 2021 gives 2 + 13 − 11 + 0 = 4
                        // months.
                        months = endMonth + 13 - startMonth + ((end.Year - start.Year - 1) * 12);
                    }

                    return months;
                }

            case Granularity.Day:
                {
                    // Unlike the other levels this counts whole days between the two values,
                    // truncated and excluding one end: 1 January to 31 January gives 30.
                    return (int)end.Subtract(start).TotalDays;
                }

            default:
                {
                    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188241496));
                }
        }
    }

    private int GetDaysInMonth(int year, int month)
    {
        switch (month)
        {
            case 1:
            case 3:
            case 5:
            case 7:
            case 8:
            case 10:
            case 12:
                {
                    return 31;
                }

            case 4:
            case 6:
            case 9:
            case 11:
                {
                    return 30;
                }

            // Any month value outside 1 to 12 shares the February branch and gets 28 or 29 days.
            case 2:
            default:
                {
                    if (System.DateTime.IsLeapYear(year))
                    {
                        return 29;
                    }

                    return 28;
                }
        }
    }

    private bool IsYearSelected(Section3 selection, int year)
    {
        // Both selection years are included.
        if (year >= selection.StartDate.Year)
        {
            return year <= selection.EndDate.Year;
        }

        return false;
    }

    private bool IsQuarterSelected(Section3 selection, int year, int quarter)
    {
        int startYear = selection.StartDate.Year;
        int endYear = selection.EndDate.Year;
        int startQuarter = EnumCodec.GetQuarter(selection.StartDate.Month);
        int endQuarter = EnumCodec.GetQuarter(selection.EndDate.Month);
        // Checks, in order, a year strictly inside the selection, a one-year selection, the
        // selection's first year and its last year; with start quarter 2 in 2020 and end quarter 1
        // in 2022, all of 2021 is selected, 2020 from quarter 2 on and 2022 only quarter 1.
        if ((year > startYear) && (year < endYear))
        {
            return true;
        }

        if ((startYear == endYear) && (year == startYear) && (quarter >= startQuarter && quarter <= endQuarter))
        {
            return true;
        }

        if (year == startYear && year < endYear && quarter >= startQuarter)
        {
            return true;
        }

        if (year == endYear && year > startYear && quarter <= endQuarter)
        {
            return true;
        }

        return false;
    }

    private bool IsMonthSelected(Section3 selection, int year, int month)
    {
        int startYear = selection.StartDate.Year;
        int endYear = selection.EndDate.Year;
        int startMonth = selection.StartDate.Month;
        int endMonth = selection.EndDate.Month;
        // Same four checks as for quarters; a selection from month 3 to month 10 of one year
        // selects only months 3 through 10 of that year.
        if ((year > startYear) && (year < endYear))
        {
            return true;
        }

        if ((startYear == endYear) && (year == startYear) && (month >= startMonth && month <= endMonth))
        {
            return true;
        }

        if (year == startYear && year < endYear && month >= startMonth)
        {
            return true;
        }

        if (year == endYear && year > startYear && month <= endMonth)
        {
            return true;
        }

        return false;
    }

    private bool IsDaySelected(Section3 selection, int year, int month, int day)
    {
        // Building the date throws ArgumentOutOfRangeException for an impossible day, so callers
        // must keep day within the month; both ends compare as full DateTime values, inclusively.
        System.DateTime date = new System.DateTime(year, month, day);
        if (date >= selection.StartDate)
        {
            return date <= selection.EndDate;
        }

        return false;
    }

    private void GetItemCount(int width, out int count, out int remainder)
    {
        // Divides the width by a fixed per-level item width and rounds up, so a partly visible
        // item is still drawn: 100 pixels at Year level is 1 with 48 left, giving 2 items.
        switch (Level)
        {
            case Granularity.Year:
                {
                    count = width / 52;
                    remainder = width % 52;
                    break;
                }

            case Granularity.Quarter:
                {
                    count = width / 33;
                    remainder = width % 33;
                    break;
                }

            case Granularity.Month:
                {
                    count = width / 49;
                    remainder = width % 49;
                    break;
                }

            case Granularity.Day:
                {
                    count = width / 29;
                    remainder = width % 29;
                    break;
                }

            default:
                {
                    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188241496));
                }
        }

        if (remainder > 0)
        {
            count = count + 1;
        }
    }

    private string FormatSelection(Section3 selection)
    {
        // With no selection a pooled text is returned; otherwise the result is assembled according
        // to SelectionLevel.
        if (selection == null)
        {
            return StringPool.Lookup(-188241536);
        }
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        int startYear = selection.StartDate.Year;
        int endYear = selection.EndDate.Year;
        int startMonth = selection.StartDate.Month;
        int endMonth = selection.EndDate.Month;
        int startDay = selection.StartDate.Day;
        int endDay = selection.EndDate.Day;
        int startQuarter = EnumCodec.GetQuarter(startMonth);
        int endQuarter = EnumCodec.GetQuarter(endMonth);
        string startMonthName = EnumCodec.GetName(startMonth);
        string endMonthName = EnumCodec.GetName(endMonth);
        // The same pooled text always sits between the start and end parts, and a quarter is
        // written as a pooled prefix plus its number; a SelectionLevel outside the four cases
        // appends nothing and yields an empty string.
        switch (SelectionLevel)
        {
            case Granularity.Year:
                {
                    builder.Append(startYear);
                    // A one-year selection prints just that year.
                    if (endYear > startYear)
                    {
                        builder.Append(StringPool.Lookup(-188082808));
                        builder.Append(endYear);
                    }

                    break;
                }

            case Granularity.Quarter:
                {
                    // Across years, both quarters are written with their own years; within a year,
                    // one quarter prints once with the year, and two quarters share the year at
                    // the end.
                    if (endYear > startYear)
                    {
                        builder.Append(StringPool.Lookup(-187831539) + startQuarter.ToString());
                        builder.Append(' ');
                        builder.Append(startYear);
                        builder.Append(StringPool.Lookup(-188082808));
                        builder.Append(StringPool.Lookup(-187831539) + endQuarter.ToString());
                        builder.Append(' ');
                        builder.Append(endYear);
                    }
                    else
                    {
                        builder.Append(StringPool.Lookup(-187831539) + EnumCodec.GetQuarter(startMonth).ToString());
                        if (startQuarter == endQuarter)
                        {
                            builder.Append(' ');
                            builder.Append(startYear);
                        }
                        else
                        {
                            builder.Append(StringPool.Lookup(-188082808));
                            builder.Append(StringPool.Lookup(-187831539) + endQuarter.ToString());
                            builder.Append(' ');
                            builder.Append(endYear);
                        }
                    }

                    break;
                }

            case Granularity.Month:
                {
                    // Across years, each month name carries its own year; within a year, a single
                    // month prints once with the year, and two months share the year at the end.
                    if (endYear > startYear)
                    {
                        builder.Append(startMonthName);
                        builder.Append(' ');
                        builder.Append(startYear);
                        builder.Append(StringPool.Lookup(-188082808));
                        builder.Append(endMonthName);
                        builder.Append(' ');
                        builder.Append(endYear);
                    }
                    else
                    {
                        builder.Append(startMonthName);
                        if (startMonth == endMonth)
                        {
                            builder.Append(' ');
                            builder.Append(startYear);
                        }
                        else
                        {
                            builder.Append(StringPool.Lookup(-188082808));
                            builder.Append(endMonthName);
                            builder.Append(' ');
                            builder.Append(endYear);
                        }
                    }

                    break;
                }

            case Granularity.Day:
                {
                    // Across years, both ends are written in full as month, day, another pooled
                    // text and the year.
                    if (endYear > startYear)
                    {
                        builder.Append(startMonthName);
                        builder.Append(' ');
                        builder.Append(startDay);
                        builder.Append(StringPool.Lookup(-187749600));
                        builder.Append(startYear);
                        builder.Append(StringPool.Lookup(-188082808));
                        builder.Append(endMonthName);
                        builder.Append(' ');
                        builder.Append(endDay);
                        builder.Append(StringPool.Lookup(-187749600));
                        builder.Append(endYear);
                    }
                    else
                    {
                        builder.Append(startMonthName);
                        // Within one month the days form a range followed by the year; across
                        // months within one year, each end has its month and day and the year
                        // appears once at the end.
                        if (startMonth == endMonth)
                        {
                            builder.Append(' ');
                            builder.Append(startDay);
                            builder.Append(StringPool.Lookup(-188082808));
                            builder.Append(endDay);
                            builder.Append(' ');
                            builder.Append(startYear);
                        }
                        else
                        {
                            builder.Append(' ');
                            builder.Append(startDay);
                            builder.Append(StringPool.Lookup(-188082808));
                            builder.Append(endMonthName);
                            builder.Append(' ');
                            builder.Append(endDay);
                            builder.Append(StringPool.Lookup(-187749600));
                            builder.Append(endYear);
                        }
                    }

                    break;
                }
        }

        return builder.ToString();
    }
}
