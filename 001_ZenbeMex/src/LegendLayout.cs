/*
 * Lays out a chart data table as nested shape groups. The top block has one row per level of the
 * horizontal axis's legend entries, and below it sits one row per legend section. Each row has a
 * header cell and one equal-width cell per entry whose kind is not None. Layout runs in two
 * passes: LayoutLegend measures sections and stores the column width and heights, then BuildGroup
 * uses those stored values to emit shapes, borders and the final translation. So LayoutLegend must
 * run before BuildGroup. Sizes are in EMU, with points and pixels converted through UnitConverter.
 */
using ZenbeMex.Drawing.Charts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Layout for the chart data table.
/// </summary>
internal sealed partial class LegendLayout
{
    private readonly ChartGroup mExtended;
    /// <summary>
    /// Supplies the position, size, padding, docking space and the text and line styles used for
    /// every cell.
    /// </summary>
    private readonly ChartContext4 mLegendOptions;
    private readonly RectangleF mBounds;
    /// <summary>
    /// Holds the minimalDisplay argument; when true, width and vertical placement come from the
    /// arguments passed to BuildGroup instead of the values measured by LayoutLegend.
    /// </summary>
    private readonly bool mExpanded;
    private readonly ZenbeMex.Drawing.Charts.ChartAxis mHorizAxis;
    /// <summary>
    /// Height of the data table font; a quarter of it is the padding unit returned by
    /// CalculateEmmHeight.
    /// </summary>
    private readonly float mEntryWidth;
    /// <summary>
    /// Divisor for the column width; entries of kind None get no column.
    /// </summary>
    private readonly int mNumShownEntries;
    private readonly List<LegendSection> mLegendDisplays = new List<LegendSection>();
    private readonly List<LegendSection> mSeriesDisplays = new List<LegendSection>();
    /// <summary>
    /// Sum of the series block, one gap, and each legend row plus its gap; CalculateBottom uses it
    /// to place the group.
    /// </summary>
    private float mAccumulatedHeight;
    /// <summary>
    /// Width of the left header cell; data cells start at this x offset.
    /// </summary>
    private float mHeaderWidth;
    /// <summary>
    /// Column width cached by LayoutLegend for BuildGroup when mExpanded is false.
    /// </summary>
    private float mColumnWidth;
    /// <summary>
    /// Height of the stacked series sections, with gaps only between them.
    /// </summary>
    private float mSeriesHeight;

    internal LegendLayout(ChartGroup extended, ChartAxis horizAxis, ChartContext4 legendOptions,
        RectangleF bounds, bool minimalDisplay)
    {
        mExtended = extended;
        mLegendOptions = legendOptions;
        mBounds = bounds;
        mExpanded = minimalDisplay;
        mHorizAxis = horizAxis;
        // Font height and shown-entry count must be set before Initialize, since later sizing
        // divides by and scales from them.
        mEntryWidth = AxisLayoutHelper.GetFontHeight(GetTable().GetFont(), mLegendOptions);
        mNumShownEntries = GetNumShownEntries(horizAxis.GetLegendEntries().GetEntries());
        Initialize();
    }

    internal void LayoutLegend(bool showAxesLabels, float legendWidth, float effectiveLegendWidth)
    {
        bool vertLegend = mLegendOptions.GetPosition() == LegendPosition.Left;
        // Counts as true when axis labels are hidden, which sends CalculateLeftEdge into its
        // computed-edge branch.
        bool hasTicFont = mHorizAxis.HasTickFont() || !showAxesLabels;
        float extendedBorderWidth = 0;
        float extendedLegendWidth = 0;

        if (!mExpanded)
        {
            extendedBorderWidth = showAxesLabels || vertLegend
                ? effectiveLegendWidth
                : 76200f;
            extendedLegendWidth = CalculateLeftEdge(hasTicFont, showAxesLabels, legendWidth);
        }

        // Series rows must be laid out before legend rows, because legend rows start below
        // CalculateColumnHeaderHeight, which depends on mSeriesHeight.
        mColumnWidth = CalculateColumnWidth(extendedBorderWidth, extendedLegendWidth);
        var actualLegendWidth = mColumnWidth;

        LayoutSeriesLines(actualLegendWidth);
        LayoutLegendLines(actualLegendWidth);
    }

    private void LayoutSeriesLines(float actualLegendWidth)
    {
        // Starts at 1 so that one series row is laid out even when there are no entries or no
        // entry has levels.
        int levelCount = 1;
        foreach (DataPoint entry in GetEntries())
        {
            levelCount = Math.Max(levelCount, entry.GetLevelCount());
        }

        for (int level = 0; level < levelCount; level++)
        {
            // Collects the level-th point of every entry, so one series row shows a single level
            // across all columns.
            DataPoint[] levelEntries = new DataPoint[GetEntries().Length];
            for (int i = 0; i < levelEntries.Length; i++)
            {
                levelEntries[i] = GetEntries()[i].GetLevel(level);
            }

            LegendSection seriesDisplay = LegendSection.Create(this, level);
            seriesDisplay.Layout(actualLegendWidth, levelEntries, mHorizAxis.ReverseOrder);
            mSeriesHeight += seriesDisplay.GetHeight() + 2 * CalculateEmmHeight();
            mSeriesDisplays.Add(seriesDisplay);
        }

        // Removes the trailing gap; e.g. heights 100 and 120 with padding 10 give 100+20+120+20-20
        // = 240.
        mSeriesHeight -= 2 * CalculateEmmHeight();
        // Adds the series block plus one gap, so legend rows start below it.
        mAccumulatedHeight += CalculateColumnHeaderHeight();
    }

    private void LayoutLegendLines(float actualLegendWidth)
    {
        foreach (LegendSection legendDisplay in mLegendDisplays)
        {
            legendDisplay.Layout(actualLegendWidth, GetEntries(), mHorizAxis.ReverseOrder);
            mAccumulatedHeight += legendDisplay.GetHeight() + 2 * CalculateEmmHeight();
        }
    }

    internal ShapeGroup BuildGroup(float extendedBorderWidth, float extendedLegendWidth, float legendOffset,
        bool vertLegend, float legendHeight)
    {
        // The cached width is only valid after LayoutLegend has run with mExpanded false.
        float actualLegendWidth = mExpanded
            ? CalculateColumnWidth(extendedBorderWidth, extendedLegendWidth)
            : mColumnWidth;

        ShapeGroup group = new ShapeGroup(null);
        LayoutSeriesDisplay(actualLegendWidth, group);
        LayoutLegendDisplay(actualLegendWidth, group);

        float top = CalculateBottom(vertLegend, legendOffset, legendHeight);
        // Shifts left by the header width, so the data columns rather than the header cell line up
        // with extendedBorderWidth.
        float left = vertLegend || mExpanded ? extendedBorderWidth - GetContentTop() : 76200f;

        group.SetTransform(new TransformMatrix());
        group.GetTransform().Translate(left, top, MatrixOrder.Prepend);
        return group;
    }

    /// <summary>
    /// Returns the group's top as bounds height minus an offset; when mExpanded is true and the
    /// legend is not vertical, the offset is negative, so the group goes below the bounds height by
    /// the legend height plus one point.
    /// </summary>
    private float CalculateBottom(bool vertLegend, float legendOffset, float legendHeight)
    {
        RectangleF bounds = mBounds;
        float height = bounds.Height;
        float bottom = 0;
        float bottomShift = UnitConverter.PointsToEmu(1d);

        if (mExpanded)
        {
            bottom = vertLegend
                ? legendOffset
                : -(legendHeight + bottomShift);
        }
        else
        {
            bottom = GetAccumulatedHeight();
            // The one-point shift is subtracted here and added back on the next line unless the
            // legend is vertical. A horizontal legend therefore ends up at accumulated height +
            // 76200, and a vertical one with a tick font at 76200 minus one point.
            bottom += vertLegend && !mHorizAxis.HasTickFont() ? 0 : 76200f - bottomShift;
            bottom += vertLegend ? 0 : bottomShift;
        }

        return height - bottom;
    }

    private float CalculateLeftEdge(bool hasTicFont, bool showAxesLabels, float effectiveLegendWidth)
    {
        float left = UnitConverter.PixelsToEmu(10) + (showAxesLabels ? 0 : 76200f);

        // With no tick font or a left legend, the caller's legend width is used unchanged as the
        // right-side reservation.
        if (!hasTicFont || mLegendOptions.GetPosition() == LegendPosition.Left)
        {
            return effectiveLegendWidth;
        }

        // Otherwise the reservation is measured from the bounds' right edge minus the legend's
        // size, with the right padding and a 10-pixel margin added.
        return mBounds.Right - mLegendOptions.GetSize().Width + mLegendOptions.GetRightPadding()
            + left;
    }

    private void LayoutSeriesDisplay(float actualLegendWidth, ShapeGroup parent)
    {
        float top = 0;
        ShapeGroup borders = new ShapeGroup(null);
        foreach (LegendSection seriesDisplay in mSeriesDisplays)
        {
            // Each series row is stacked with the same height-plus-gap step that LayoutSeriesLines
            // used to sum mSeriesHeight.
            ShapeGroup content = seriesDisplay.BuildContent(actualLegendWidth, mHeaderWidth);
            content.SetTransform(new TransformMatrix());
            content.GetTransform().Translate(0, top, MatrixOrder.Prepend);
            parent.AddChild(content);

            top += seriesDisplay.GetHeight() + 2 * CalculateEmmHeight();
        }

        // Series cells are drawn as row 0 spanning the whole series block, so they take the
        // outline top border.
        CalculateDataTable(actualLegendWidth, mSeriesHeight, 0, borders);
        parent.AddChild(borders);
    }

    private void LayoutLegendDisplay(float actualLegendWidth, ShapeGroup parent)
    {
        // Legend rows begin under the series block plus one gap, matching mAccumulatedHeight.
        float top = CalculateColumnHeaderHeight();
        foreach (LegendSection legendDisplay in mLegendDisplays)
        {
            ShapeGroup content = legendDisplay.BuildContent(actualLegendWidth, mHeaderWidth);
            var legendRect = new RectangleF(0, 0, mHeaderWidth, legendDisplay.GetHeight() + 2 * CalculateEmmHeight());

            // The header cell is passed as column 0 of 1, so it is both first and last column and
            // takes both outline side borders.
            AddDecoratorDisplay(legendRect, legendDisplay.GetIndex(), 0, 1, content);

            // Border lines are added into the row's content group before translation, so they move
            // with the row.
            CalculateDataTable(actualLegendWidth, legendDisplay.GetHeight(), legendDisplay.GetIndex(), content);

            content.SetTransform(new TransformMatrix());
            content.GetTransform().Translate(0, top, MatrixOrder.Prepend);

            parent.AddChild(content);
            top += legendDisplay.GetHeight() + 2 * CalculateEmmHeight();
        }
    }

    internal TextLabel CreateEntryLabel(float actualLegendWidth, DataPoint entry)
    {
        if (entry == null)
        {
            // A null entry yields an empty label instead of throwing.
            return TextLabel.CreateEmpty();
        }

        string seriesName = GetDisplayName(actualLegendWidth, entry);

        // Plain numbers are measured on one line; dates and text are measured wrapped to the
        // column width.
        float textWidth = entry.GetKind() == EntryKind2.Value && !entry.IsDate()
            ? AxisLayoutHelper.MeasureUnwrappedWidth(seriesName, GetTable().GetFont(), mLegendOptions)
            : LabelFactory.MeasureWrappedWidth(seriesName, GetTable().GetFont(), mLegendOptions, actualLegendWidth);

        // The frame is at least the column width minus 2 pixels, and grows to the unwrapped width
        // when a number is longer.
        float maxWidth = Math.Max(actualLegendWidth - UnitConverter.PixelsToEmu(2), textWidth);

        FieldValue label = AxisLayoutHelper.CreateFieldValue(seriesName);
        DocumentPart tf = new DocumentPart(GetTable().GetFont(), GetTable().GetFormat(),
            mLegendOptions.GetStyle().GetTextStyle().GetColor(), mLegendOptions.GetStyle().GetTextStyle().GetOrientation(),
            mLegendOptions.GetStyle().GetAlignment(), maxWidth);

        return TextLabel.Create(label, tf, mLegendOptions, false);
    }

    /// <summary>
    /// The lineHeight argument is used as a width limit; CreateEntryLabel passes the column width.
    /// </summary>
    private string GetDisplayName(float lineHeight, DataPoint entry)
    {
        string seriesName = entry.Text();
        if (entry.GetKind() == EntryKind2.Value)
        {
            // A Value entry must be a FormattedValue, or this cast throws InvalidCastException.
            FormattedValue value = (FormattedValue)(object)entry;
            if (DateFormatter2.IsPercentFormat(value.GetFormat()))
            {
                int i = 9; // i represents the number of percentage decimal places; for the purpose of finding if it fits
                float textWidth = AxisLayoutHelper.MeasureTextWidth(seriesName, GetTable().GetFont(), mLegendOptions);
                // Reformats with 9, 8, … 0 decimals until the text fits. If even 0 decimals is too
                // wide, the loop ends with i at -1 and returns the 0-decimal text.
                while (textWidth > lineHeight && i >= 0)
                {
                    seriesName = NumberFormatter3.FormatPercent(value.RawValue(), i--);
                    textWidth = AxisLayoutHelper.MeasureTextWidth(seriesName, GetTable().GetFont(), mLegendOptions);
                }
            }
        }

        return seriesName;
    }

    /// <summary>
    /// Counts the number of shown series entries in legend part.
    /// </summary>
    /// <param name="seriesEntries">Legend entries object.</param>
    /// <returns>Number of shown series entries.</returns>
    private static int GetNumShownEntries(DataPoint[] seriesEntries)
    {
        int numEntries = 0;
        for (int i = 0; i < seriesEntries.Length; i++)
        {
            if (seriesEntries[i].GetKind() != EntryKind2.None)
            {
                numEntries++;
            }
        }
        return numEntries;
    }

    private float CalculateColumnWidth(float extendedBorderWidth, float extendedLegendWidth)
    {
        float tableWidth = mBounds.Width;
        if (!mExpanded)
        {
            // The border reservation is never less than the header width minus the docking space.
            extendedBorderWidth = Math.Max(extendedBorderWidth, GetContentLeft());
        }

        // E.g. width 6000, reservations 1000 + 1000 and 4 shown entries give 1000 per column; with
        // no shown entries, float division yields Infinity or NaN.
        return (tableWidth - (extendedBorderWidth + extendedLegendWidth)) / mNumShownEntries;
    }

    private void CalculateDataTable(float width, float height, int rowIndex, ShapeGroup holder)
    {
        int shownIndex = 0;

        float left = mHeaderWidth;

        // Entries of kind None are skipped and take no space; shownIndex keeps column indices
        // contiguous so border rules see the true first and last columns.
        for (int i = 0; i < GetEntries().Length; i++)
        {
            if (GetEntries()[i].GetKind() != EntryKind2.None)
            {
                RectangleF itemRect = new RectangleF(left, 0, width, height + 2 * CalculateEmmHeight());
                AddDecoratorDisplay(itemRect, rowIndex, shownIndex, mNumShownEntries, holder);
                left += width;
                shownIndex++;
            }
        }
    }

    private void AddDecoratorDisplay(
        RectangleF cellRect,
        int rowIndex,
        int colIndex,
        int numShownSeries,
        ShapeGroup holder)
    {
        bool isFirstRow = rowIndex == 0;
        // The last row is judged against the legend section count, not the row's position in the
        // stack.
        bool isLastRow = rowIndex == mLegendDisplays.Count - 1;

        bool isFirstColumn = colIndex == 0;
        bool isLastColumn = colIndex == numShownSeries - 1;

        // Inner separators are drawn only as the left or top edge of a non-first cell, and right
        // or bottom edges only at the outline. This draws each shared edge once.
        bool drawLeftBorder
            = ((GetTable().HasOutlineBorder && isFirstColumn) || (GetTable().HasVerticalBorder && !isFirstColumn));
        bool drawRightBorder
            = (GetTable().HasOutlineBorder && isLastColumn);
        bool drawTopBorder
            = ((GetTable().HasOutlineBorder && isFirstRow) || (GetTable().HasHorizontalBorder && !isFirstRow));
        bool drawBottomBorder
            = (GetTable().HasOutlineBorder && isLastRow);

        if (drawLeftBorder)
        {
            AddLine(new PointF(cellRect.Left, cellRect.Bottom), new PointF(cellRect.Left, cellRect.Top),
                holder);
        }

        if (drawRightBorder)
        {
            AddLine(new PointF(cellRect.Right, cellRect.Bottom), new PointF(cellRect.Right, cellRect.Top),
                holder);
        }

        if (drawTopBorder)
        {
            AddLine(new PointF(cellRect.Left, cellRect.Top), new PointF(cellRect.Right, cellRect.Top),
                holder);
        }

        if (drawBottomBorder)
        {
            AddLine(new PointF(cellRect.Left, cellRect.Bottom), new PointF(cellRect.Right, cellRect.Bottom),
                holder);
        }
    }

    private void AddLine(PointF p1, PointF ep2, ShapeGroup holder)
    {
        DrawingShape line = DrawingShape.CreateLine(p1, ep2);
        // Every border uses the table format with the legend's line style.
        line.SetLineStyle(AxisLayoutHelper.CreateLineStyle(GetTable().GetFormat(), mLegendOptions.GetStyle().GetLineStyle(), 0));
        holder.AddChild(line);
    }

    internal float GetContentTop()
    {
        // Returns the header cell width, which BuildGroup and GetContentLeft use as a horizontal
        // offset.
        return mHeaderWidth;
    }

    internal float GetContentLeft()
    {
        return GetContentTop() - mLegendOptions.GetRealDockingSpace();
    }

    internal float GetAccumulatedHeight()
    {
        return mAccumulatedHeight;
    }

    private ChartDataTable GetTable()
    {
        return mExtended.GetDataTable();
    }

    private float CalculateEmmHeight()
    {
        // Padding unit; two of them are added to every row height as the inter-row gap.
        return mEntryWidth / 4;
    }

    private float CalculateColumnHeaderHeight()
    {
        return mSeriesHeight + 2 * CalculateEmmHeight();
    }

    private DataPoint[] GetEntries()
    {
        return mHorizAxis.GetLegendEntries().GetEntries();
    }
}
