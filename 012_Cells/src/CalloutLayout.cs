/*
 * Lays out and then draws a chart whose pieces all hang off one ChartContext: chart title, legend,
 * plot rectangle, three axes with their titles, and an optional data table. RenderLayout first
 * runs LayoutLabels, which starts from the canvas minus fixed margins and reserves room for each
 * piece in turn, handing each narrowed rectangle to BarRenderer3D.LayoutBarInRect before the next
 * measurement. RenderLayout then picks the series pass by chart type and paints labels, titles,
 * table and legend. GetBoxCorners, GetLeaderEndpoints and GetAnchorPoint rebuild one projected box
 * from the addg() angle and adcw() tilt, and the placement steps read its corners.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

/// <summary>
/// Holds no instance data; every member is static, and the three spacing fields below are the only
/// values shared between layout steps. The context object passed to each method carries all other
/// state.
/// </summary>
internal struct CalloutLayout
{
    /// <summary>
    /// Inset applied on all four sides of the first plot rectangle, and also the Y position given
    /// to the chart title. With cdjb 600 the starting plot width is 600 - 2 * 10 = 580.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static int OuterMargin = 10;

    /// <summary>
    /// Vertical space left between the chart title and the plot area. It is also copied into the
    /// margin that the secondary and category axis label checks subtract from baseArea's edges.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static int TitleGap = 8;

    /// <summary>
    /// The plot rectangle is inset by this on every side before the first bar layout, so width and
    /// height each lose 4. It also sets the gap kept under axis titles and the extra height taken
    /// by a rotated data table.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static int InnerPadding = 2;

    /// <summary>
    /// Computes positions and sizes only; nothing is drawn. Each reserving step follows one rule:
    /// when !chart.axnr().bebw() &amp;&amp; chart.addn() holds, plotArea grows to make room;
    /// otherwise it shrinks, and only in that shrinking case is BarRenderer3D.LayoutBarInRect run
    /// again on the new rectangle. The steps run in a fixed order (clamping, title, legend,
    /// padding, axnr region, axis scale, axis titles, data table, secondary labels, value labels,
    /// category labels, tick retry, title placement), and each later step measures against the
    /// rectangle left by the earlier ones.
    /// </summary>
    internal static void LayoutLabels(ChartContext chart)
    {
        Canvas canvas = chart.rnj();
        SeriesCollection3 seriesList = chart.axnq();
        // With no series, or no points in any series, the method returns before touching any
        // layout value. RenderLayout repeats this same test, so such a chart is neither laid out
        // nor drawn.
        if (chart.axnq().Count == 0 || AxisScaleHelper.GetMaxPointCount(chart.axnq().azfs()) == 0)
            return;

        // These two flags are only ever set to true here, never reset, so a value set by an
        // earlier call stays in place.
        if (chart.addk().pqd().Count > 0)
            chart.axnq().azff = true;
        if (chart.addk().pqe().Count > 0)
            chart.axnq().azfg = true;
        chart.axnq().azfl(AxisScaleHelper.GroupItemsByLevel(chart.axnq().pqd()));
        chart.axnq().azfm(AxisScaleHelper.GroupItemsByLevel(chart.axnq().pqe()));
        chart.axnq().azfl(AxisScaleHelper.GetLeafItems(chart.axnq().pqd()));
        chart.axnq().azfm(AxisScaleHelper.GetLeafItems(chart.axnq().pqe()));

        // A result other than the empty string stops layout with an ArgumentException carrying
        // that text. By then the flag and list steps above have already changed the context.
        string titleError = AxisScaleHelper.ResolveTitle(chart);
        if (titleError != string.Empty)
            throw new ArgumentException(titleError);

        // Runs before AdjustAllSections and before the special-kind clamp below. For Pie and
        // Doughnut it turns off the axes and forces adcw() into 1..90.
        PrepareRoundChart(chart);
        AxisScaleHelper.AdjustAllSections(chart);
        ApplyStackedLineSpacing(chart);
        SectionBorders.banj(chart.axnk(), chart.axns(), chart.axnq(), chart.axnq().azfl(0));

        // Both flags are worked out once and reused through the rest of the method. For special
        // kinds the tilt adcw() and the angle addg() are clamped to 0..44, so every later addg() /
        // 45 yields 0 and each rotation switch takes its case 0 branch.
        bool isSpecial = AxisScaleHelper.IsSpecialKind(chart.addw());
        bool isOutlined = BarRenderer3D.IsOutlinedKind(chart);
        if (isSpecial)
        {
            if (chart.adcw() < 0)
                chart.adcw(0);
            if (chart.adcw() > 44)
                chart.adcw(44);
            if (chart.addg() < 0)
                chart.addg(0);
            if (chart.addg() > 44)
                chart.addg(44);
        }
        // When the chart is not of the outlined kind, the axnu() axis is given empty title text
        // and aawz(false). The third axis then takes no part in the title fitting and label steps
        // further down.
        if (!isOutlined)
        {
            chart.axnu().bnuq().aixk(string.Empty);
            chart.axnu().aawz(false);
        }

        // A chart with cdjb 600 and cdjc 400 starts at (10, 10, 580, 380). Only the height is
        // clamped at zero, for a cdjc below 20; a negative width is left as it is.
        int gap = TitleGap;
        Rectangle plotArea = new Rectangle(OuterMargin, OuterMargin, chart.cdjb - OuterMargin * 2, chart.cdjc - OuterMargin * 2);
        if (plotArea.Height < 0)
            plotArea.Height = 0;

        // The title is measured inside 80% of the current plot size and centred horizontally on
        // the full width: with cdjb 600 and a title width of 200, X = 200. A title height of 30
        // moves the plot top from 10 to 48 and cuts the height from 380 to 342.
        if (chart.axnv().aixt())
        {
            SizeF maxTitleSize = new SizeF(plotArea.Width * 0.8f, plotArea.Height * 0.8f);
            Size titleSize = ElementRenderer.MeasureText(canvas, chart.axnv(), maxTitleSize);
            chart.axnv().atkt().akvj.X = (chart.cdjb - titleSize.Width) / 2;
            chart.axnv().atkt().akvj.Y = OuterMargin;
            chart.axnv().atkt().akvj.Size = titleSize;
            plotArea.Y += titleSize.Height + gap;
            plotArea.Height -= titleSize.Height + gap;
        }

        // The decision is stored in axnp().afbi so that RenderLayout, drawing later, picks the
        // same legend style without recomputing it.
        bool useItemLegend = BorderStyleFactory.IsCheckableBlock(chart);

        chart.axnp().afbi = useItemLegend;

        AxisScaleHelper.StyleRows(chart);

        //根据轴进行初始化一些参数
        if (chart.addd())
        {
            // Pie, Doughnut and item-style legends are built from the first series. Both Place
            // calls take plotArea by ref and leave it reduced by the room the legend takes.
            if ((chart.addw() == ChartType2.Doughnut || chart.addw() == ChartType2.Pie) | useItemLegend)
            {
                // The cast expects azft() to hold at least one element, and that element must be a
                // ChartSeries3.
                ChartSeries3 firstSeries = (ChartSeries3)chart.axnq().azft()[0];
                AxisScaleHelper.BuildSeriesLabels(chart, firstSeries);
                BorderStyleFactory.PlaceContent(canvas, chart.axnp(), firstSeries, ref plotArea);
            }
            else
            {
                AxisScaleHelper.BuildCategoryItems(chart);
                BorderStyleFactory.PlaceContentWithScroll(canvas, chart.axnp(), ref plotArea);
            }
        }

        // ApplyPadding also works through ref, so every later step sees the padded rectangle.
        ChartLayout3.ApplyPadding(chart, ref plotArea);

        //计算轴的标签区域
        chart.axnr().akvj = new Rectangle(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height);

        //初始化数据标题区域
        if (!chart.axnr().bebw())
        {
            // When bebw() is false, the axnr() region's own bounds replace the plot rectangle
            // computed so far. That rectangle is then inset by 5 at the left and top, and its
            // right and bottom are clipped to 5 inside cdjb and cdjc.
            chart.axnj(true, chart.axnr().bebs().X, chart.axnr().bebs().Y, chart.axnr().bebs().Width, chart.axnr().bebs().Height);
            // 数据标题超出边界的时候进行调整
            if (chart.axnr().akvy() + chart.axnr().akwa() > 4000)
                chart.axnr().akvo(4000 - chart.axnr().akwa());
            if (chart.axnr().akvz() + chart.axnr().akwb() > 4000)
                chart.axnr().akvr(4000 - chart.axnr().akwb());

            plotArea.X = chart.axnr().becf();
            plotArea.Y = chart.axnr().becg();
            plotArea.Width = chart.axnr().becd();
            plotArea.Height = chart.axnr().bece();

            // Example: becf 0 and becd 600 on a chart with cdjb 600. X becomes 5 and Right becomes
            // 605, which is past 595, so the width is cut to 600 - 5 - 5 = 590.
            plotArea.X += 5;
            plotArea.Y += 5;
            if (plotArea.Right + 5 > chart.cdjb)
            {
                plotArea.Width = chart.cdjb - 5 - plotArea.X;
            }
            if (plotArea.Bottom + 5 > chart.cdjc)
                plotArea.Height = chart.cdjc - 5 - plotArea.Y;

            // Round charts are inset again before axnj receives the region. Its width is scaled by
            // 1 - 10 / cdjb: a width of 400 on a chart with cdjb 500 gives RoundToInt(400 * 0.98)
            // = 392. The X and Y passed are 5 left of and 5 above the plot.
            if (chart.addw() == ChartType2.Pie ||
                chart.addw() == ChartType2.Doughnut)
            {
                ChartLayout3.InsetRect(ref plotArea, chart, 0);
                int inset = 5;
                chart.axnj(false,
                   plotArea.X - inset,
                   plotArea.Y - inset,
                   ExportHelper.RoundToInt(plotArea.Width * (1f - 2f * inset / chart.cdjb)),
                   ExportHelper.RoundToInt(plotArea.Height * (1f - 2f * inset / chart.cdjc)));
            }

            chart.axnr().akvj = new Rectangle(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height);
        }
        else
        {
            // When bebw() is true, the axnr() bounds are ignored. axnj receives the same 5-pixel
            // offset and scaled size, built from the plot rectangle produced by the legend and
            // padding steps.
            int inset = 5;
            chart.axnj(false, plotArea.X - inset, plotArea.Y - inset, ExportHelper.RoundToInt(plotArea.Width * (1f - 2f * inset / chart.cdjb)), ExportHelper.RoundToInt(plotArea.Height * (1f - 2f * inset / chart.cdjc)));
        }
        // The float overload of axnj takes a copy of the final rectangle of this stage.
        chart.axnj(
            new RectangleF(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height)
            );

        chart.axnr().akvj = new Rectangle(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height);
        double firstBound, secondBound;
        // GetValueRange fills both bounds and reports whether any values were found. Every later
        // call (LayoutAxis here, ApplyAxisRange and the retry LayoutAxis) passes secondBound
        // before firstBound, so keep that order when editing any of them.
        bool hasValues = AxisScaleHelper.GetValueRange(
            seriesList.azfs(),
            out firstBound, out secondBound, chart.axns()
            );
        // The four axns() flags are captured before the first LayoutAxis call. Later the tick
        // retry writes them back through aaxq, aaye, aaxo and aaxp (in that pairing) before laying
        // the axis out again, and ApplyAxisRange receives them directly.
        bool savedScaleFlag = chart.axns().aayj();
        bool savedMinorFlag = chart.axns().aayk();
        bool savedMaxFlag = chart.axns().aayh();
        bool savedMinFlag = chart.axns().aayi();

        AxisScaleHelper.LayoutAxis(canvas, chart.axns(), secondBound, firstBound, hasValues, chart.axns().aaur, chart.addw(),
            plotArea, isSpecial, seriesList.azfl(0));

        AxisScaleHelper.BuildAxisLabels(canvas, chart.axnk(), chart.axnk().aaur, plotArea, chart.addw(),
            seriesList,
            isSpecial);

        // Only the outlined kind gets series names appended to the axnu() tag list. The same
        // isOutlined test later gates the secondary title fit and the secondary label step.
        if (isOutlined)
            BuildSeriesAxisLabels(chart);

        // Example: a 580 by 342 plot at (10, 48) becomes 576 by 338 at (12, 50) before the first
        // bar layout.
        plotArea.X += InnerPadding;
        plotArea.Y += InnerPadding;

        plotArea.Width -= 2 * InnerPadding;
        plotArea.Height -= 2 * InnerPadding;

        BarRenderer3D.LayoutBarInRect(chart, plotArea, isSpecial);

        #region 计算左端标题大小并调整绘图区
        // The axis titles are fitted next, while the plot is still at its largest.
        AxisPainter.ResetAxisVisibility(chart);

        // A fixed copy of the plot before the titles are fitted. FitAxisTitle measures the room
        // left of the anchor against this frame while plotArea itself keeps shrinking.
        Rectangle outerArea = new Rectangle(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height);

        // Each title is fitted only when the plot is non-empty, the title has text and the axis
        // reports aaxp(). They run in the order axnk, axns, then axnu, and each may shrink the
        // plot seen by the next.
        if (!ExportHelper.IsEmptyRect(plotArea) && chart.axnk().bnuq().aixt() && chart.axnk().aaxp())
            FitAxisTitle(canvas, chart.axnk(), outerArea, ref plotArea, isSpecial);
        if (!ExportHelper.IsEmptyRect(plotArea) && chart.axns().bnuq().aixt() && chart.axns().aaxp())
            FitAxisTitle(canvas, chart.axns(), outerArea, ref plotArea, isSpecial);

        if (!ExportHelper.IsEmptyRect(plotArea) && isOutlined && chart.axnu().bnuq().aixt() && chart.axnu().aaxp())
            FitSecondaryAxisTitle(canvas, chart.axnu(), ref plotArea);

        #endregion
        #region 计算轴的标题并且调整绘图区
        // Sector of the addg() angle in 45-degree steps: 100 gives 2 and 200 gives 4. Values up to
        // 360 give 0..8. The switches below group 0, 3, 4, 7 and 8 apart from 1, 2, 5 and 6.
        var secondNumberAxisTitleRotation = (int)chart.addg() / 45;

        // The data table height is the header height from MeasureGrid plus a grid height computed
        // for the current plot. The total is stored in auez.Height before the table is placed.
        if (!ExportHelper.IsEmptyRect(plotArea) && chart.addc())
        {
            AxisScaleHelper.BuildSeriesItems(chart);
            var gridSize = GridPainter.MeasureGrid(canvas, chart.axnn());
            chart.axnn().auff(gridSize);
            int gridHeight = GridPainter.ComputeGridHeight(
                canvas, chart.axnn(), plotArea);
            chart.axnn().auff(gridHeight);
            int tableHeight = gridSize.Height + gridHeight;
            chart.axnn().auez.Height = tableHeight;

            GetBoxCorners(chart);

            // Untilted or special charts put the table directly under the plot, starting
            // gridSize.Width right of the plot's left edge with the width reduced to match. When
            // growing, the table sits at the old bottom and the plot then extends over it. When
            // shrinking, the plot is cut first so the table fills the freed band.
            if (chart.adcw() <= 0 | isSpecial)
            {
                if (!chart.axnr().bebw() && chart.addn())
                {
                    chart.axnn().auez.X = plotArea.X + gridSize.Width;
                    chart.axnn().auez.Y = plotArea.Bottom;
                    chart.axnn().auez.Width = plotArea.Width - gridSize.Width;
                    //下移绘图区
                    plotArea.Height += tableHeight;
                }
                else
                {
                    //上移绘图区
                    plotArea.Height -= tableHeight;
                    chart.axnn().auez.X = plotArea.X + gridSize.Width;
                    chart.axnn().auez.Y = plotArea.Bottom;
                    chart.axnn().auez.Width = plotArea.Width - gridSize.Width;
                }
            }
            else
            {
                // For sectors 0, 3, 4, 7 and 8 on a tilted chart, the plot changes by the table
                // height plus InnerPadding and its left edge moves by the header width. The table
                // rectangle is not set here; the last block of this method sets it from the box
                // corners. axnk() is also given AxisKind2.None and no tick marks.
                switch (secondNumberAxisTitleRotation)
                {
                    case 0:
                    case 3:
                    case 4:
                    case 7:
                    case 8:
                        if (!chart.axnr().bebw() && chart.addn())
                        {
                            //下移绘图区
                            plotArea.Height += tableHeight + InnerPadding;
                            //右移绘图区
                            plotArea.X -= gridSize.Width;
                            plotArea.Width += gridSize.Width;
                        }
                        else
                        {
                            //上移绘图区
                            plotArea.Height -= tableHeight + InnerPadding;
                            plotArea.X += gridSize.Width;
                            plotArea.Width -= gridSize.Width;
                        }
                        chart.axnk().aaww(AxisKind2.None);
                        chart.axnk().aaww(TickMode.None);
                        chart.axnk().aawv(TickMode.None);
                        break;
                    case 1:
                    case 2:
                    case 5:
                    case 6:
                        if (!chart.axnr().bebw() && chart.addn())
                        {
                            chart.axnn().auez.X = plotArea.X + gridSize.Width;
                            chart.axnn().auez.Y = plotArea.Bottom;
                            chart.axnn().auez.Width = plotArea.Width - gridSize.Width;
                            //下移绘图区
                            plotArea.Height += tableHeight;
                        }
                        else
                        {
                            //上移绘图区
                            plotArea.Height -= tableHeight;
                            chart.axnn().auez.X = plotArea.X + gridSize.Width;
                            chart.axnn().auez.Y = plotArea.Bottom;
                            chart.axnn().auez.Width = plotArea.Width - gridSize.Width;
                        }
                        break;
                }
            }

            // Same condition as every other step: the bar layout is refreshed only when the plot
            // was reduced.
            if (chart.axnr().bebw() || !chart.addn())
                BarRenderer3D.LayoutBarInRect(chart, plotArea, isSpecial);
        }

        #endregion

        #region 计算次坐标显示区域
        // A snapshot of the plot after the data table step. The secondary and category label
        // overflow checks both measure against it, and it is never updated, so the two checks
        // share one reference frame.
        Rectangle baseArea = new Rectangle(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height);
        int categoryCount = chart.axnq().azfq();

        // Both secondary values are read even when the block below is skipped, because the
        // secondary title placement near the end of the method uses them.
        Size secondaryLabelSize = AxisPainter.MeasureLabels2(canvas, chart.axnu(),
            plotArea, seriesList.Count, false, seriesList.azfl(0));

        int secondaryLabelOffset = chart.axnu().bnup().oml();

        // Secondary labels are handled only for outlined charts whose axnu() is visible and has a
        // kind other than None.
        if (!ExportHelper.IsEmptyRect(plotArea) && chart.axnu().aayb() != AxisKind2.None && chart.axnu().aaxp() && isOutlined)
        {
            Rectangle labelBounds = AxisPainter.GetLabelsBounds(
                canvas, chart.axnu(), categoryCount, isSpecial);
            // An empty or zero-sized bounds means there are no labels to fit. Otherwise each edge
            // is tested against baseArea less the TitleGap margin. Example: baseArea.Right 590 and
            // labels reaching 600 give an overflow of 600 - 582 = 18, which is added to or taken
            // from the width.
            if (!labelBounds.IsEmpty && labelBounds.Width > 0 && labelBounds.Height > 0)
            {
                int margin = gap;

                if (labelBounds.Right > baseArea.Right - margin)
                {
                    if (!chart.axnr().bebw() && chart.addn())
                    {
                        plotArea.Width += labelBounds.Right - (baseArea.Right - margin);
                    }
                    else
                    {
                        plotArea.Width -= labelBounds.Right - (baseArea.Right - margin);
                    }
                }
                if (labelBounds.Bottom > baseArea.Bottom - margin)
                {
                    if (!chart.axnr().bebw() && chart.addn())
                    {
                        plotArea.Height += labelBounds.Bottom - (baseArea.Bottom - margin);
                    }
                    else
                    {
                        plotArea.Height -= labelBounds.Bottom - (baseArea.Bottom - margin);
                    }
                }

                //调整绘图区的坐标
                if (labelBounds.X < baseArea.X + margin)
                {
                    // Labels sticking out on the left move the plot's left edge by the overflow
                    // and change its width by the same amount, so the right edge stays put.
                    int shift = baseArea.X + margin - labelBounds.X;
                    if (!chart.axnr().bebw() && chart.addn())
                    {
                        plotArea.X -= shift;
                        plotArea.Width += shift;
                    }
                    else
                    {
                        plotArea.X += shift;
                        plotArea.Width -= shift;
                    }
                }

                // In this block an overflow at the top always pushes the plot down and shortens
                // it, whatever the grow/shrink condition says. The category axis block further
                // down follows the condition instead.
                if (labelBounds.Y < baseArea.Y + margin)
                {
                    int shift = baseArea.Y + margin - labelBounds.Y;
                    plotArea.Y += shift;
                    plotArea.Height -= shift;
                }
            }
            // The bar layout here is passed false rather than isSpecial, as in
            // FitSecondaryAxisTitle.
            if (chart.axnr().bebw() || !chart.addn())
                BarRenderer3D.LayoutBarInRect(chart, plotArea, false);
        }
        #endregion

        #region 计算左边值轴显示范围并复位绘图区
        // Measured unconditionally because PlaceAxisTitle uses valueLabelSize for horizontal-kind
        // titles later on.
        Size valueLabelSize = AxisPainter.MeasureLabels(
            canvas, chart.axns(), seriesList.azfl(0), isSpecial);

        if (!ExportHelper.IsEmptyRect(plotArea) && chart.axns().aayb() != AxisKind2.None && chart.axns().aaxp())
        {
            if (!isSpecial)
            {
                // The anchor is one corner of the projected box, and awla() is the centre X the
                // corner helpers start from. An anchor left of centre means the value labels sit
                // on the left. Example: anchor X 120, plot X 40 and an axns() title 30 wide leave
                // 50 pixels, so 60-pixel labels move the plot's left edge by 60.
                PointF anchor = GetAnchorPoint(chart);
                if (anchor.X < chart.axnw().awla())
                {
                    int available = (int)(anchor.X - plotArea.X);
                    available -= chart.axns().bnuq().atkt().akvj.Width;
                    if (available < valueLabelSize.Width)
                    {
                        if (!chart.axnr().bebw() && chart.addn())
                        {
                            plotArea.X -= valueLabelSize.Width;
                            plotArea.Width += valueLabelSize.Width;
                        }
                        else
                        {
                            plotArea.X += valueLabelSize.Width;
                            plotArea.Width -= valueLabelSize.Width;
                        }
                    }
                }
                else if ((int)(plotArea.Right - anchor.X) < valueLabelSize.Width)
                {
                    // With the anchor right of centre, the labels need room between the anchor and
                    // the plot's right edge. Only the width changes, so the left edge stays where
                    // it is.
                    if (!chart.axnr().bebw() && chart.addn())
                    {
                        plotArea.Width += valueLabelSize.Width;
                    }
                    else
                    {
                        plotArea.Width -= valueLabelSize.Width;
                    }
                }

                RectangleF drawBounds;
                // With zero or positive tilt the check is whether half a label height fits below
                // the anchor within the axof() bounds. With negative tilt it is whether it fits
                // above the point awkz() higher than the anchor. Only the bottom or top edge
                // moves, accordingly.
                if (chart.adcw() >= 0)
                {
                    drawBounds = chart.axof();
                    if (drawBounds.Bottom - anchor.Y < valueLabelSize.Height / 2)
                    {
                        if (!chart.axnr().bebw() && chart.addn())
                        {
                            plotArea.Height += valueLabelSize.Height / 2;
                        }
                        else
                        {
                            plotArea.Height -= valueLabelSize.Height / 2;
                        }
                    }
                }
                else
                {
                    float top = anchor.Y - chart.axnw().awkz();
                    drawBounds = chart.axof();
                    if (top - drawBounds.Y < valueLabelSize.Height / 2)
                    {
                        if (!chart.axnr().bebw() && chart.addn())
                        {
                            plotArea.Y -= valueLabelSize.Height / 2;
                            plotArea.Height += valueLabelSize.Height / 2;
                        }
                        else
                        {
                            plotArea.Y += valueLabelSize.Height / 2;
                            plotArea.Height -= valueLabelSize.Height / 2;
                        }
                    }
                }
            }
            else
            {
                // Special charts compare the room between the plot bottom and the Y of box corner
                // 0 with a full label height. Example: bottom 400, corner Y 385 and labels 24 high
                // move the height by 24 - 15 = 9.
                PointF[] corners = GetBoxCorners(chart);
                int labelHeight = valueLabelSize.Height;
                if (plotArea.Bottom - (int)corners[0].Y < labelHeight)
                {
                    if (!chart.axnr().bebw() && chart.addn())
                    {
                        plotArea.Height += labelHeight - (plotArea.Bottom - (int)corners[0].Y);
                    }
                    else
                    {
                        plotArea.Height -= labelHeight - (plotArea.Bottom - (int)corners[0].Y);
                    }
                }
            }
            if (chart.axnr().bebw() || !chart.addn())
                BarRenderer3D.LayoutBarInRect(chart, plotArea, isSpecial);
        }
        #endregion

        #region 重新计算左边值轴的显示范围
        // Special charts whose scale flag was set before layout, and whose axns() does not report
        // aaxl(), get their range applied again now that the plot has its new size.
        if (isSpecial && savedScaleFlag && !chart.axns().aaxl())
        {
            AxisScaleHelper.ApplyAxisRange(chart.axns(), secondBound, firstBound, chart.addw(), chart.axnw().awkx(),
                isSpecial, seriesList.azfl(0),
                savedMaxFlag, savedMinFlag, savedScaleFlag
                );

            AxisPainter.MeasureLabels(
                canvas, chart.axns(), seriesList.azfl(0), isSpecial);
        }
        #endregion

        #region 计算下边次值轴标签大小并调整绘图区大小
        Size categoryLabelSize = AxisPainter.MeasureLabels2(canvas, chart.axnk(),
            plotArea, categoryCount, isSpecial, seriesList.azfl(0));

        // labelOffset ends up as the base offset times one plus the azfn() length. An offset of 4
        // with two entries gives 4 + 4 * 2 = 12.
        int labelOffset = chart.axnk().bnup().oml();

        if (chart.axnq().azfn() != null)
        {
            labelOffset += labelOffset * chart.axnq().azfn().Length;
        }

        // Same four-sided overflow test as the secondary labels, against the same baseArea and
        // margin. Unlike that block, a top overflow here also follows the grow/shrink condition.
        if (!ExportHelper.IsEmptyRect(plotArea) && chart.axnk().aayb() != AxisKind2.None && chart.axnk().aaxp())
        {
            if (!isSpecial)
            {
                var labelBounds = AxisPainter.GetLabelsBounds(
                    canvas, chart.axnk(), categoryCount, isSpecial);
                if (!labelBounds.IsEmpty && labelBounds.Width > 0 && labelBounds.Height > 0)
                {
                    int margin = gap;

                    if (labelBounds.Right > baseArea.Right - margin)
                    {
                        if (!chart.axnr().bebw() && chart.addn())
                        {
                            plotArea.Width += labelBounds.Right - (baseArea.Right - margin);
                        }
                        else
                        {
                            plotArea.Width -= labelBounds.Right - (baseArea.Right - margin);
                        }
                    }

                    if (labelBounds.Bottom > baseArea.Bottom - margin)
                    {
                        if (!chart.axnr().bebw() && chart.addn())
                        {
                            plotArea.Height += labelBounds.Bottom - (baseArea.Bottom - margin);
                        }
                        else
                        {
                            plotArea.Height -= labelBounds.Bottom - (baseArea.Bottom - margin);
                        }
                    }

                    //调整绘图区的坐标
                    if (labelBounds.X < baseArea.X + margin)
                    {
                        int shift = baseArea.X + margin - labelBounds.X;
                        if (!chart.axnr().bebw() && chart.addn())
                        {
                            plotArea.X -= shift;
                            plotArea.Width += shift;
                        }
                        else
                        {
                            plotArea.X += shift;
                            plotArea.Width -= shift;
                        }
                    }

                    if (labelBounds.Y < baseArea.Y + margin)
                    {
                        int shift = baseArea.Y + margin - labelBounds.Y;
                        if (!chart.axnr().bebw() && chart.addn())
                        {
                            plotArea.Y -= shift;
                            plotArea.Height += shift;
                        }
                        else
                        {
                            plotArea.Y += shift;
                            plotArea.Height -= shift;
                        }
                    }
                }
            }
            else
            {
                // Special charts check only the left side. They need the label width plus
                // labelOffset between baseArea's left edge and the anchor: a width of 50 with
                // offset 12 needs 62, so an anchor 40 pixels in moves the left edge by 62.
                PointF anchor = GetAnchorPoint(chart);
                int needed = categoryLabelSize.Width + labelOffset;
                if ((int)(anchor.X - baseArea.X) < needed)
                {
                    if (!chart.axnr().bebw() && chart.addn())
                    {
                        plotArea.X -= needed;
                        plotArea.Width += needed;
                    }
                    else
                    {
                        plotArea.X += needed;
                        plotArea.Width -= needed;
                    }
                }
            }
            if (chart.axnr().bebw() || !chart.addn())
                BarRenderer3D.LayoutBarInRect(chart, plotArea, isSpecial);
        }
        #endregion

        #region 重新计算横坐标显示大小
        // The grid height is worked out again for the narrowed plot. The table is made taller only
        // when the new value exceeds the stored aufp(); a smaller result never shrinks it.
        if (!ExportHelper.IsEmptyRect(plotArea) && chart.addc())
        {
            int newGridHeight = GridPainter.ComputeGridHeight(canvas, chart.axnn(), plotArea);
            if (newGridHeight > chart.axnn().aufp())
            {
                chart.axnn().auff(newGridHeight);
                int extra = newGridHeight - chart.axnn().aufp();
                chart.axnn().auez.Height += extra;

                GetBoxCorners(chart);

                // When growing, the table moves down together with the plot bottom. When
                // shrinking, both move up by the same amount, so the table stays directly under
                // the plot.
                if (chart.adcw() <= 0 | isSpecial)
                {
                    if (!chart.axnr().bebw() && chart.addn())
                    {
                        chart.axnn().auez.Y += extra;
                        plotArea.Height += extra;
                    }
                    else
                    {
                        plotArea.Height -= extra;
                        chart.axnn().auez.Y -= extra;
                    }
                }
                else
                {
                    // Sector groups match the first table step. Sectors 0, 3, 4, 7 and 8 change
                    // only the plot height, plus InnerPadding, and again give axnk() no kind and
                    // no ticks.
                    switch (secondNumberAxisTitleRotation)
                    {
                        case 0:
                        case 3:
                        case 4:
                        case 7:
                        case 8:
                            if (!chart.axnr().bebw() && chart.addn())
                            {
                                plotArea.Height += extra + InnerPadding;
                            }
                            else
                            {
                                plotArea.Height -= extra + InnerPadding;
                            }
                            chart.axnk().aaww(AxisKind2.None);
                            chart.axnk().aaww(TickMode.None);
                            chart.axnk().aawv(TickMode.None);
                            break;
                        case 1:
                        case 2:
                        case 5:
                        case 6:
                            if (!chart.axnr().bebw() && chart.addn())
                            {
                                chart.axnn().auez.Y += extra;
                                plotArea.Height += extra;
                            }
                            else
                            {
                                plotArea.Height -= extra;
                                chart.axnn().auez.Y -= extra;
                            }
                            break;
                    }
                }

                if (chart.axnr().bebw() || !chart.addn())
                    BarRenderer3D.LayoutBarInRect(chart, plotArea, isSpecial);
            }
        }
        #endregion

        #region 计算指标轴的坐标区域
        // Tick density check. The longest label extent is compared with the box size from awkx()
        // (special) or awkz() (otherwise). Example: 6 ticks, extent 120 and limit 100 clear the
        // tick list, restore the saved flags and lay the axis out again. A limit of 0, or 3 or
        // fewer ticks, skips the retry.
        if (!ExportHelper.IsEmptyRect(plotArea) && chart.axns().aaxp())
        {
            int labelExtent = AxisScaleHelper.MeasureLabelExtent(canvas, chart.axns(), isSpecial, chart.axnq().azfl(0), plotArea);
            int limit = 0;

            if (isSpecial)
            {
                limit = ExportHelper.CeilingToInt(chart.axnw().awkx());
            }
            else
            {
                limit = ExportHelper.CeilingToInt(chart.axnw().awkz());
            }
            if (savedScaleFlag && chart.axns().aaur.Count > 3 && labelExtent > limit &&
              limit != 0)
            {
                chart.axns().aaur.Clear();
                chart.axns().aaxq(savedScaleFlag);
                chart.axns().aaye(savedMinorFlag);
                chart.axns().aaxo(savedMaxFlag);
                chart.axns().aaxp(savedMinFlag);

                // The retry passes the first series' bwyz() where the first LayoutAxis call passed
                // chart.addw(), and uses the final plotArea.
                AxisScaleHelper.LayoutAxis(canvas, chart.axns(), secondBound, firstBound, hasValues, chart.axns().aaur, chart.axnq().azfl(0).bwyz(),
                    plotArea, isSpecial, chart.axnq().azfl(0));
            }
        }
        #endregion

        #region     计算左端标题的精确位置
        // Title positions are set only now, once the plot has its final size. The label sizes
        // measured earlier let each title sit beyond its labels.
        if (!ExportHelper.IsEmptyRect(plotArea) && chart.axnk().bnuq().aixt() && chart.axnk().aaxp())
            PlaceAxisTitle(chart.axnk(), plotArea, isSpecial, valueLabelSize, categoryLabelSize, labelOffset);

        if (!ExportHelper.IsEmptyRect(plotArea) && chart.axns().bnuq().aixt() && chart.axns().aaxp())
        {
            PlaceAxisTitle(chart.axns(), plotArea, isSpecial, valueLabelSize, categoryLabelSize, labelOffset);
        }
        #endregion

        //计算次轴标题的开始位置
        if (!ExportHelper.IsEmptyRect(plotArea) && chart.axnu().bnuq().aixt() && chart.axnu().aaxp())
        {
            // The secondary title clears its labels' width, plus the offset when the axis has a
            // kind. If the endpoints share a Y, the title is centred between them for zero or
            // positive tilt. Otherwise sectors 0, 4 and 8 place it right of the midpoint by the
            // projected label width, sectors 3 and 7 place it to the left by its own width plus
            // that, and Y goes to the endpoints' mid-Y.
            Size labelSize = secondaryLabelSize;
            if (chart.axnu().aayb() != AxisKind2.None)
                labelSize.Width += secondaryLabelOffset;
            var endpoints = GetLeaderEndpoints(chart);
            if (endpoints[0].Y == endpoints[1].Y)
            {
                if (chart.adcw() >= 0)
                    chart.axnu().bnuq().atkt().akvj.X =
                        (int)((endpoints[0].X + endpoints[1].X) / 2f - chart.axnu().bnuq().atkt().akvj.Width / 2);
            }
            else
            {
                switch (secondNumberAxisTitleRotation)
                {
                    case 0:
                    case 4:
                    case 8:
                        chart.axnu().bnuq().atkt().akvj.X = (int)(Math.Abs(endpoints[0].X + endpoints[1].X) / 2f + GetProjectedWidth(chart, labelSize));
                        break;
                    case 3:
                    case 7:
                        chart.axnu().bnuq().atkt().akvj.X =
                            (int)(Math.Abs(endpoints[0].X + endpoints[1].X) / 2f - chart.axnu().bnuq().atkt().akvj.Width - GetProjectedWidth(chart, labelSize));
                        break;
                }

                chart.axnu().bnuq().atkt().akvj.Y = (int)(Math.Abs(endpoints[0].Y + endpoints[1].Y) / 2f);
            }
        }

        #region 根据横坐标旋转情况调整绘图区域
        // For positively tilted non-special charts in sectors 0, 3, 4, 7 and 8, the table is
        // pinned to the box's front edge. It starts at whichever of corners 0 and 1 is further
        // left, with width |corners[1].X - corners[0].X|. Example: corners at X 300 and 100 give X
        // 100, width 200.
        if (!ExportHelper.IsEmptyRect(plotArea) && chart.addc() && !isSpecial)
        {
            PointF[] corners = GetBoxCorners(chart);
            if (chart.adcw() > 0)
            {
                switch (secondNumberAxisTitleRotation)
                {
                    case 0:
                    case 3:
                    case 4:
                    case 7:
                    case 8:
                        {
                            int index = corners[0].X < corners[1].X ? 0 : 1;
                            chart.axnn().auez.X = (int)corners[index].X;
                            chart.axnn().auez.Y = (int)corners[index].Y;
                            chart.axnn().auez.Width = (int)Math.Abs(corners[1].X - corners[0].X);
                        }
                        break;
                }
            }
        }
        #endregion

    }

    /// <summary>
    /// Full pass: layout first, then drawing in a fixed order, so later items paint over earlier
    /// ones: bars and series, axis labels, axis titles, chart title, data table, then legend. An
    /// ArgumentException from LayoutLabels stops the whole method before anything is drawn.
    /// </summary>
    internal static void RenderLayout(ChartContext chart)
    {
        LayoutLabels(chart);

        Canvas canvas = chart.rnj();

        int categoryCount;
        bool isSpecial;
        double axisBase;

        GraphicsState savedState = null;
        bool stateSaved;
        float valueScale;
        SeriesCollection3 seriesList = chart.axnq();

        // Needed because LayoutLabels returns silently on an empty chart; this repeat of its test
        // stops drawing too.
        if (chart.axnq().Count == 0 || AxisScaleHelper.GetMaxPointCount(chart.axnq().azfs()) == 0)
            return;

        isSpecial = AxisScaleHelper.IsSpecialKind(chart.addw());
        chart.axnr().becc();
        categoryCount = chart.axnq().azfq();

        ChartSeries3 firstSeries;
        Rectangle labelArea;

        // categoryScale feeds only the bar-family cases of the switch below, and valueScale feeds
        // the column, scatter and line cases. Both come from the value axis axns() with different
        // axnw() measures.
        float categoryScale = AxisScaleHelper.ComputeFloatValue(chart.axns(), chart.axnw().awkv(), chart.axnw().awkx(), isSpecial);
        axisBase = chart.axns().aaxi();

        valueScale = AxisScaleHelper.ComputeFloatValue(chart.axns(), chart.axnw().awkw() - chart.axnw().awkz(), chart.axnw().awkz(), isSpecial);
        AxisScaleHelper.ComputeFloatValueInRange(chart.axnk(), chart.axnw().awkw() - chart.axnw().awkz(), chart.axnw().awkz(), isSpecial,
            chart.axnq());
        AxisScaleHelper.ComputeFloatValueInRange(chart.axnk(), chart.axnw().awkv(), chart.axnw().awkx(), isSpecial,
             chart.axnq());

        // The first series decides how the axnr() region is handled here, and it is used again as
        // the source for the legend at the end.
        firstSeries = (ChartSeries3)chart.axnq().azft()[0];

        if (firstSeries.bwzn())
        {
            chart.axnr().akvv();
        }
        else
        {
            ChartRenderer.aasc(canvas, chart.axnr());
        }
        // Read after the branch above so that it sees whatever either branch left in bebl.
        labelArea = chart.axnr().bebl;

        // Every series label and every point label receives the same bebl width and height, so all
        // of them share the region's size before the series passes run.
        for (int seriesIndex = 0; seriesIndex < seriesList.Count; seriesIndex++)
        {
            LabelBox seriesLabel = seriesList.azfl(seriesIndex).bwye();

            seriesLabel.ajcz().bebp(chart.axnr().bebl.Width);
            seriesLabel.ajcz().bebq(chart.axnr().bebl.Height);

            for (int pointIndex = 0; pointIndex < seriesList[seriesIndex].knm().Count; pointIndex++)
            {
                LabelBox pointLabel = seriesList.azfl(seriesIndex).bwyn().afqb(pointIndex).bxpd();

                pointLabel.ajcz().bebp(chart.axnr().bebl.Width);
                pointLabel.ajcz().bebq(chart.axnr().bebl.Height);
            }
        }
        // The 3D bar frame is drawn before the switch, so the series pass paints on top of it.
        BarRenderer3D.DrawBar3D(canvas, chart, isSpecial);

        if (!chart.axnr().becc())
        {
            // Chart types without a case here get no series pass. Pie and Doughnut go to
            // ChartLayout3.DrawChart.
            switch (chart.addw())
            {
                case ChartType2.Column3D:
                case ChartType2.Cylinder3D:
                case ChartType2.Cone3D:
                case ChartType2.Pyramid3D:
                    ChartSeriesLayout.LayoutCategoryLabels(canvas, chart, valueScale, axisBase, categoryCount);
                    break;
                case ChartType2.Column:
                case ChartType2.Cylinder:
                case ChartType2.Cone:
                case ChartType2.Pyramid:
                    ChartSeriesLayout.DrawLineSeries(canvas, chart, valueScale, axisBase, categoryCount);
                    break;
                case ChartType2.ColumnStacked:
                case ChartType2.CylinderStacked:
                case ChartType2.ConeStacked:
                case ChartType2.PyramidStacked:
                    ChartSeriesLayout.DrawPointSeries(canvas, chart, axisBase, categoryCount);
                    break;
                case ChartType2.ColumnPercentStacked:
                case ChartType2.CylinderPercentStacked:
                case ChartType2.ConePercentStacked:
                case ChartType2.PyramidPercentStacked:
                    ChartSeriesLayout.LayoutStackedLabels(canvas, chart, axisBase, categoryCount);
                    break;
                case ChartType2.Bar:
                case ChartType2.BarCylinder:
                case ChartType2.BarCone:
                case ChartType2.BarPyramid:
                    SeriesLayout.PlaceLineSeriesPoints(canvas, chart, categoryScale, axisBase, categoryCount);
                    break;
                case ChartType2.BarStacked:
                case ChartType2.BarCylinderStacked:
                case ChartType2.BarConeStacked:
                case ChartType2.BarPyramidStacked:
                    SeriesLayout.afsn(canvas, chart, axisBase, categoryCount);
                    break;
                case ChartType2.BarPercentStacked:
                case ChartType2.BarCylinderPercentStacked:
                case ChartType2.BarConePercentStacked:
                case ChartType2.BarPyramidPercentStacked:
                    SeriesLayout.PlaceRadialPoints(canvas, chart, axisBase, categoryCount);
                    break;
                case ChartType2.Scatter:
                    ChartSeriesLayout.LayoutGroupedLabels(canvas, chart, valueScale, axisBase, categoryCount);
                    break;
                case ChartType2.Pie:
                case ChartType2.Doughnut:
                    ChartLayout3.DrawChart(canvas, chart);
                    break;
                case ChartType2.Line:
                    SeriesRenderer.DrawLineChart(canvas, chart, valueScale, axisBase, categoryCount);
                    break;
                case ChartType2.LineStacked:
                    SeriesRenderer.DrawPercentChart(canvas, chart, valueScale, axisBase, categoryCount, false);
                    break;
                case ChartType2.LinePercentStacked:
                    SeriesRenderer.DrawPercentChart(canvas, chart, valueScale, axisBase, categoryCount, true);
                    break;
            }
        }

        savedState = null;
        stateSaved = false;

        // Text anti-aliasing is switched on only when both bcgw() tests pass and the canvas is not
        // already using AntiAlias. The current GraphicsState is saved first so that it can be
        // restored once the axis labels are drawn.
        if (chart.axnm().akvq().bcgw() && chart.axnr().akvq().bcgw())
        {
            if (chart.rnj().lqi() !=
                TextRenderingHint.AntiAlias)
            {
                savedState = chart.rnj().lpx();
                stateSaved = true;
                chart.rnj().lpn(
                    TextRenderingHint.AntiAlias, false);

            }
        }
        #region 绘制横轴
        // Special charts draw value-axis labels with DrawDataValueLabels, others with
        // DrawValueLabels; the category axis below is split the same way.
        if (chart.axns().aaxp())
        {
            if (isSpecial)
                AxisPainter.DrawDataValueLabels(canvas, chart.axns());
            else
                AxisPainter.DrawValueLabels(canvas, chart.axns());
        }
        #endregion

        #region 绘制次轴（标尺）
        if (chart.axnk().aaxp())
        {
            if (isSpecial)
                AxisPainter.DrawAxisLabels(canvas, chart.axnk(),
                    categoryCount, labelArea);
            else
                AxisPainter.DrawCategoryAxis(canvas, chart.axnk(),
                    categoryCount, labelArea, isSpecial);
        }
        #endregion

        if (chart.axnu().aaxp())
        {
            AxisPainter.lkf(canvas, chart.axnu());
        }

        // Restores only a state this method saved. If no switch happened, the canvas is left
        // untouched.
        if (chart.axnm().akvq().bcgw() && chart.axnr().akvq().bcgw())
        {
            if (stateSaved)
                chart.rnj().lpn(savedState);
        }

        // Titles come after the labels in the order axns, axnk, axnu, then the chart title. Each
        // is drawn only when it has text and its axis reports aaxp().
        if (chart.axns().bnuq().aixt() && chart.axns().aaxp())
            DrawAxisTitle(chart, canvas, chart.axns());

        if (chart.axnk().bnuq().aixt() && chart.axnk().aaxp())
            DrawAxisTitle(chart, canvas, chart.axnk());

        if (chart.axnu().bnuq().aixt() && chart.axnu().aaxp())
            DrawAxisTitle(chart, canvas, chart.axnu());

        if (chart.axnv().aixt())
        {
            ElementRenderer.DrawCell(chart,
                chart.axnv());
        }

        // The data table gets its own save-and-restore bracket for anti-aliasing. It is drawn at
        // the auez position and width fixed during layout.
        if (chart.addc())
        {
            savedState = null;
            stateSaved = false;


            if (chart.axnm().akvq().bcgw() && chart.axnr().akvq().bcgw())
            {
                if (chart.rnj().lqi() !=
                    TextRenderingHint.AntiAlias)
                {
                    savedState = chart.rnj().lpx();
                    stateSaved = true;
                    chart.rnj().lpn(
                        TextRenderingHint.AntiAlias, false);

                }
            }

            GridPainter.DrawGrid(
                canvas, chart.axnn(),
                chart.axnn().auez.X, chart.axnn().auez.Y, chart.axnn().auez.Width, isSpecial
                , false);

            if (chart.axnm().akvq().bcgw() && chart.axnr().akvq().bcgw())
            {
                if (stateSaved)
                    chart.rnj().lpn(savedState);
            }
        }

        if (chart.addd())
        {
            savedState = null;
            stateSaved = false;

            // The legend's bracket tests axnp().afbm() where the other two test axnr(), so the
            // legend's setting decides on its own.
            if (chart.axnm().akvq().bcgw() && chart.axnp().afbm().akvq().bcgw())
            {
                if (chart.rnj().lqi() !=
                    TextRenderingHint.AntiAlias)
                {
                    savedState = chart.rnj().lpx();
                    stateSaved = true;
                    chart.rnj().lpn(
                        TextRenderingHint.AntiAlias, false);

                }
            }

            // Uses the afbi flag stored during layout, so the legend is drawn in the same style it
            // was measured in.
            if (chart.addw() == ChartType2.Doughnut || chart.addw() == ChartType2.Pie || chart.axnp().afbi)
            {
                BorderStyleFactory.DrawTextRows(canvas, chart.axnp(), firstSeries);
            }
            else
            {
                BorderStyleFactory.DrawItems(canvas, chart.axnp(), isSpecial, false, firstSeries);
            }
            if (chart.axnm().akvq().bcgw() && chart.axnp().afbm().akvq().bcgw())
            {
                if (stateSaved)
                    chart.rnj().lpn(savedState);
            }

        }
    }

    /// <summary>
    /// Only Pie and Doughnut are changed. Series whose bwyp() is true get knv(true), and both axes
    /// are turned off. The tilt is forced into 1..90: a tilt of 0 becomes 1 and 120 becomes 90.
    /// </summary>
    private static void PrepareRoundChart(ChartContext chart)
    {
        ChartSeries3 series;
        if (chart.addw() == ChartType2.Pie || chart.addw() == ChartType2.Doughnut)
        {
            foreach (ChartSeries3 item in chart.axnq())
            {
                series = item;
                if (!series.bwyp())
                    continue;
                series.knv(true);
            }


            // Both axes receive aawz(false), empty title text and FillStyle4.None on their bnun()
            // and bnuo() fills.
            chart.adck(false);
            chart.axnk().aawz(false);
            chart.axnk().bnuq().aixk(string.Empty);
            chart.axns().aawz(false);
            chart.axns().bnuq().aixk(string.Empty);

            chart.axnk().bnun().aede(FillStyle4.None);
            chart.axnk().bnuo().aede(FillStyle4.None);

            chart.axns().bnun().aede(FillStyle4.None);
            chart.axns().bnuo().aede(FillStyle4.None);
            if (chart.adcw() < 1)
                chart.adcw(1);
            if (chart.adcw() > 90)
                chart.adcw(90);

        }
    }

    #region 计算刻度，标题，横坐标，坐标轴终点的坐标
    /// <summary>
    /// Builds the four corners of the projected plot box and returns them reordered so that entries
    /// 0 and 1 form one edge. Example at addg 30, awkx 200, awky 100, tilt 20: depth = 100 * sin 30
    /// = 50 and tilt offset = 100 * sin 20 ≈ 34.2. Corners 0..3 then have X = cx-125, cx+75,
    /// cx+125, cx-75 and Y = cy+17.1, cy+17.1, cy-17.1, cy-17.1, and the result is 0, 1, 3, 2.
    /// </summary>
    internal static PointF[] GetBoxCorners(ChartContext chart)
    {
        PointF center = new PointF(chart.axnw().awla(), chart.axnw().awkw());

        // Folds the angle into 0..45 within each quarter turn: 60 becomes 30 and 135 gives 45 %
        // ... that is, 135 % 90 = 45, which folds to 45. The sector comes from the unfolded angle,
        // so 60 falls in sector 1.
        int axis = chart.addg() % 90;
        if (axis >= 45)
        {
            axis = 90 - axis;
        }
        int pos = (int)chart.addg() / 45;
        float chartWidth, chartHeight;
        // Sectors 1, 2, 5 and 6 swap the two axnw() extents, so the box's width and depth trade
        // places there.
        switch (pos)
        {
            case 0:
            case 3:
            case 4:
            case 7:
            case 8:
                chartWidth = chart.axnw().awkx();
                chartHeight = chart.axnw().awky();
                break;
            default:
                chartWidth = chart.axnw().awky();
                chartHeight = chart.axnw().awkx();
                break;
        }
        // Both offsets are the box depth scaled by a sine in degrees. At a tilt of 0 the tilt
        // offset is 0 and the front and back edges share one Y.
        float depthOffset = chartHeight * (float)Math.Sin((double)axis * Math.PI / 180.0);
        float tiltOffset = chartHeight * (float)Math.Sin((double)chart.adcw() * Math.PI / 180.0);
        var corners = new PointF[4];
        var result = new PointF[4];
        ExportHelper.ClearPoints(corners);
        ExportHelper.ClearPoints(result);
        // Each sector mirrors or rotates the same shape. Sectors 0, 1, 6, 7 and 8 return corners
        // 0, 1, 3, 2, and sectors 2 to 5 return 3, 2, 0, 1. In sectors 0, 3, 4, 7 and 8 the first
        // two entries always share a Y; in 1, 2, 5 and 6 they differ by the tilt offset. A sector
        // outside 0..8 leaves both arrays as ClearPoints left them.
        switch (pos)
        {
            case 0:
            case 8:
                corners[0].X = center.X - (chartWidth + depthOffset) / 2.0f;
                corners[1].X = corners[0].X + chartWidth;
                corners[2].X = corners[1].X + depthOffset;
                corners[3].X = corners[0].X + depthOffset;

                corners[0].Y = center.Y + tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y - tiltOffset;
                corners[3].Y = corners[2].Y;

                result[0] = corners[0];
                result[1] = corners[1];
                result[2] = corners[3];
                result[3] = corners[2];

                break;
            case 1:
                corners[0].X = center.X - (chartWidth + depthOffset) / 2.0f;
                corners[1].X = corners[0].X + depthOffset;
                corners[2].X = corners[1].X + chartWidth;
                corners[3].X = corners[0].X + chartWidth;

                corners[0].Y = center.Y - tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y + tiltOffset;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;

                result[0] = corners[0];
                result[1] = corners[1];
                result[2] = corners[3];
                result[3] = corners[2];

                break;
            case 2:
                corners[1].X = center.X - (chartWidth + depthOffset) / 2.0f;
                corners[0].X = corners[1].X + depthOffset;
                corners[2].X = corners[1].X + chartWidth;
                corners[3].X = corners[0].X + chartWidth;

                corners[0].Y = center.Y - tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y + tiltOffset;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;

                result[0] = corners[3];
                result[1] = corners[2];
                result[2] = corners[0];
                result[3] = corners[1];

                break;
            case 3:
                corners[1].X = center.X - (chartWidth + depthOffset) / 2.0f;
                corners[0].X = corners[1].X + chartWidth;
                corners[2].X = corners[1].X + depthOffset;
                corners[3].X = corners[2].X + chartWidth;

                corners[0].Y = center.Y - tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y + tiltOffset;
                corners[3].Y = corners[2].Y;

                result[0] = corners[3];
                result[1] = corners[2];
                result[2] = corners[0];
                result[3] = corners[1];

                break;
            case 4:
                corners[0].X = center.X + (chartWidth + depthOffset) / 2.0f;
                corners[1].X = corners[0].X - chartWidth;
                corners[2].X = corners[1].X - depthOffset;
                corners[3].X = corners[2].X + chartWidth;

                corners[0].Y = center.Y - tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y + tiltOffset;
                corners[3].Y = corners[2].Y;

                result[0] = corners[3];
                result[1] = corners[2];
                result[2] = corners[0];
                result[3] = corners[1];

                break;
            case 5:
                corners[0].X = center.X + (chartWidth + depthOffset) / 2.0f;
                corners[1].X = corners[0].X - depthOffset;
                corners[2].X = corners[1].X - chartWidth;
                corners[3].X = corners[0].X - chartWidth;

                corners[0].Y = center.Y + tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y - tiltOffset;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;

                result[0] = corners[3];
                result[1] = corners[2];
                result[2] = corners[0];
                result[3] = corners[1];

                break;
            case 6:
                corners[1].X = center.X + (chartWidth + depthOffset) / 2.0f;
                corners[0].X = corners[1].X - depthOffset;
                corners[2].X = corners[1].X - chartWidth;
                corners[3].X = corners[0].X - chartWidth;

                corners[0].Y = center.Y + tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y - tiltOffset;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;

                result[0] = corners[0];
                result[1] = corners[1];
                result[2] = corners[3];
                result[3] = corners[2];

                break;
            case 7:
                corners[1].X = center.X + (chartWidth + depthOffset) / 2.0f;
                corners[0].X = corners[1].X - chartWidth;
                corners[2].X = corners[1].X - depthOffset;
                corners[3].X = corners[2].X - chartWidth;

                corners[0].Y = center.Y + tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y - tiltOffset;
                corners[3].Y = corners[2].Y;

                result[0] = corners[0];
                result[1] = corners[1];
                result[2] = corners[3];
                result[3] = corners[2];

                break;
        }
        return result;
    }


    /// <summary>
    /// Same box as GetBoxCorners, but it returns only the side edge used for the secondary axis:
    /// corners 1 and 2 for sectors 0 to 3 and 8, corners 0 and 3 for sectors 4 to 7. In sectors 1,
    /// 2, 5 and 6 the two points always share a Y. In the others they differ by the tilt offset,
    /// which is what the callers' equal-Y tests detect.
    /// </summary>
    internal static PointF[] GetLeaderEndpoints(ChartContext chart)
    {
        PointF center = new PointF(chart.axnw().awla(), chart.axnw().awkw());

        int axis = chart.addg() % 90;
        if (axis >= 45)
        {
            axis = 90 - axis;
        }
        int pos = (int)chart.addg() / 45;
        float chartWidth, chartHeight;
        switch (pos)
        {
            case 0:
            case 3:
            case 4:
            case 7:
            case 8:
                chartWidth = chart.axnw().awkx();
                chartHeight = chart.axnw().awky();
                break;
            default:
                chartWidth = chart.axnw().awky();
                chartHeight = chart.axnw().awkx();
                break;
        }
        float depthOffset = chartHeight * (float)Math.Sin((double)axis * Math.PI / 180.0);
        float tiltOffset = chartHeight * (float)Math.Sin((double)chart.adcw() * Math.PI / 180.0);
        var corners = new PointF[4];
        var endpoints = new PointF[2];
        ExportHelper.ClearPoints(corners);
        ExportHelper.ClearPoints(endpoints);
        switch (pos)
        {
            case 0:
            case 8:
                corners[0].X = center.X - (chartWidth + depthOffset) / 2.0f;
                corners[1].X = corners[0].X + chartWidth;
                corners[2].X = corners[1].X + depthOffset;
                corners[3].X = corners[0].X + depthOffset;

                corners[0].Y = center.Y + tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y - tiltOffset;
                corners[3].Y = corners[2].Y;

                endpoints[0] = corners[1];
                endpoints[1] = corners[2];
                break;
            case 1:
                corners[0].X = center.X - (chartWidth + depthOffset) / 2.0f;
                corners[1].X = corners[0].X + depthOffset;
                corners[2].X = corners[1].X + chartWidth;
                corners[3].X = corners[0].X + chartWidth;

                corners[0].Y = center.Y - tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y + tiltOffset;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;

                endpoints[0] = corners[1];
                endpoints[1] = corners[2];
                break;
            case 2:
                corners[1].X = center.X - (chartWidth + depthOffset) / 2.0f;
                corners[0].X = corners[1].X + depthOffset;
                corners[2].X = corners[1].X + chartWidth;
                corners[3].X = corners[0].X + chartWidth;

                corners[0].Y = center.Y - tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y + tiltOffset;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;

                endpoints[0] = corners[1];
                endpoints[1] = corners[2];

                break;
            case 3:
                corners[1].X = center.X - (chartWidth + depthOffset) / 2.0f;
                corners[0].X = corners[1].X + chartWidth;
                corners[2].X = corners[1].X + depthOffset;
                corners[3].X = corners[2].X + chartWidth;

                corners[0].Y = center.Y - tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y + tiltOffset;
                corners[3].Y = corners[2].Y;

                endpoints[0] = corners[1];
                endpoints[1] = corners[2];

                break;
            case 4:
                corners[0].X = center.X + (chartWidth + depthOffset) / 2.0f;
                corners[1].X = corners[0].X - chartWidth;
                corners[2].X = corners[1].X - depthOffset;
                corners[3].X = corners[2].X + chartWidth;

                corners[0].Y = center.Y - tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y + tiltOffset;
                corners[3].Y = corners[2].Y;

                endpoints[0] = corners[0];
                endpoints[1] = corners[3];

                break;
            case 5:
                corners[0].X = center.X + (chartWidth + depthOffset) / 2.0f;
                corners[1].X = corners[0].X - depthOffset;
                corners[2].X = corners[1].X - chartWidth;
                corners[3].X = corners[0].X - chartWidth;

                corners[0].Y = center.Y + tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y - tiltOffset;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;

                endpoints[0] = corners[0];
                endpoints[1] = corners[3];

                break;
            case 6:
                corners[1].X = center.X + (chartWidth + depthOffset) / 2.0f;
                corners[0].X = corners[1].X - depthOffset;
                corners[2].X = corners[1].X - chartWidth;
                corners[3].X = corners[0].X - chartWidth;

                corners[0].Y = center.Y + tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y - tiltOffset;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;

                endpoints[0] = corners[0];
                endpoints[1] = corners[3];

                break;
            case 7:
                corners[1].X = center.X + (chartWidth + depthOffset) / 2.0f;
                corners[0].X = corners[1].X - chartWidth;
                corners[2].X = corners[1].X - depthOffset;
                corners[3].X = corners[2].X - chartWidth;

                corners[0].Y = center.Y + tiltOffset / 2.0f;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y - tiltOffset;
                corners[3].Y = corners[2].Y;

                endpoints[0] = corners[0];
                endpoints[1] = corners[3];

                break;
        }
        return endpoints;
    }

    /// <summary>
    /// Same box again, returning a single corner that the value axis labels and titles are measured
    /// from: corner 0 for sectors 0, 5 and 8, 1 for 2 and 7, 2 for 1 and 4, 3 for 3 and 6. A sector
    /// outside 0..8 returns PointF.Empty.
    /// </summary>
    internal static PointF GetAnchorPoint(ChartContext chart)
    {
        PointF center = new PointF(chart.axnw().awla(), chart.axnw().awkw());

        int axis = chart.addg() % 90;
        if (axis >= 45)
        {
            axis = 90 - axis;
        }
        int pos = (int)chart.addg() / 45;
        float chartWidth, chartHeight;
        switch (pos)
        {
            case 0:
            case 3:
            case 4:
            case 7:
            case 8:
                chartWidth = chart.axnw().awkx();
                chartHeight = chart.axnw().awky();
                break;
            default:
                chartWidth = chart.axnw().awky();
                chartHeight = chart.axnw().awkx();
                break;
        }
        float intervalX = chartHeight * (float)Math.Sin((double)axis * Math.PI / 180.0);
        float intervalY = chartHeight * (float)Math.Sin((double)chart.adcw() * Math.PI / 180.0);
        var corners = new PointF[4];
        var anchor = PointF.Empty;
        ExportHelper.ClearPoints(corners);
        switch (pos)
        {
            case 0:
            case 8:
                corners[0].X = center.X - (chartWidth + intervalX) / 2.0f;
                corners[1].X = corners[0].X + chartWidth;
                corners[2].X = corners[1].X + intervalX;
                corners[3].X = corners[0].X + intervalX;

                corners[0].Y = center.Y + intervalY / 2.0f;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y - intervalY;
                corners[3].Y = corners[2].Y;
                anchor = corners[0];
                break;
            case 1:
                corners[0].X = center.X - (chartWidth + intervalX) / 2.0f;
                corners[1].X = corners[0].X + intervalX;
                corners[2].X = corners[1].X + chartWidth;
                corners[3].X = corners[0].X + chartWidth;

                corners[0].Y = center.Y - intervalY / 2.0f;
                corners[1].Y = corners[0].Y + intervalY;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;
                anchor = corners[2];
                break;
            case 2:
                corners[1].X = center.X - (chartWidth + intervalX) / 2.0f;
                corners[0].X = corners[1].X + intervalX;
                corners[2].X = corners[1].X + chartWidth;
                corners[3].X = corners[0].X + chartWidth;

                corners[0].Y = center.Y - intervalY / 2.0f;
                corners[1].Y = corners[0].Y + intervalY;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;
                anchor = corners[1];
                break;
            case 3:
                corners[1].X = center.X - (chartWidth + intervalX) / 2.0f;
                corners[0].X = corners[1].X + chartWidth;
                corners[2].X = corners[1].X + intervalX;
                corners[3].X = corners[2].X + chartWidth;

                corners[0].Y = center.Y - intervalY / 2.0f;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y + intervalY;
                corners[3].Y = corners[2].Y;
                anchor = corners[3];
                break;
            case 4:
                corners[0].X = center.X + (chartWidth + intervalX) / 2.0f;
                corners[1].X = corners[0].X - chartWidth;
                corners[2].X = corners[1].X - intervalX;
                corners[3].X = corners[2].X + chartWidth;

                corners[0].Y = center.Y - intervalY / 2.0f;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y + intervalY;
                corners[3].Y = corners[2].Y;
                anchor = corners[2];
                break;
            case 5:
                corners[0].X = center.X + (chartWidth + intervalX) / 2.0f;
                corners[1].X = corners[0].X - intervalX;
                corners[2].X = corners[1].X - chartWidth;
                corners[3].X = corners[0].X - chartWidth;

                corners[0].Y = center.Y + intervalY / 2.0f;
                corners[1].Y = corners[0].Y - intervalY;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;
                anchor = corners[0];
                break;
            case 6:
                corners[1].X = center.X + (chartWidth + intervalX) / 2.0f;
                corners[0].X = corners[1].X - intervalX;
                corners[2].X = corners[1].X - chartWidth;
                corners[3].X = corners[0].X - chartWidth;

                corners[0].Y = center.Y + intervalY / 2.0f;
                corners[1].Y = corners[0].Y - intervalY;
                corners[2].Y = corners[1].Y;
                corners[3].Y = corners[0].Y;
                anchor = corners[3];
                break;
            case 7:
                corners[1].X = center.X + (chartWidth + intervalX) / 2.0f;
                corners[0].X = corners[1].X - chartWidth;
                corners[2].X = corners[1].X - intervalX;
                corners[3].X = corners[2].X - chartWidth;

                corners[0].Y = center.Y + intervalY / 2.0f;
                corners[1].Y = corners[0].Y;
                corners[2].Y = corners[1].Y - intervalY;
                corners[3].Y = corners[2].Y;
                anchor = corners[1];
                break;
        }
        return anchor;
    }
    #endregion

    #region 计算外小标签等的真正位置
    /// <summary>
    /// Drawing is skipped when the owning chart's axnr().becc() is true; otherwise the title
    /// element is drawn as a cell.
    /// </summary>
    private static void DrawAxisTitle(ChartContext chart, Canvas canvas, Axis2 axis)
    {
        if (axis.bnuk().axnr().becc())
        {
            return;
        }
        ElementRenderer.DrawCell(chart,
            axis.bnuq());
    }

    /// <summary>
    /// Width a label block takes once projected at the chart angle: the width plus the height times
    /// the sine of the folded angle, truncated to int. Example: size 60 by 20 at addg 30 gives 60 +
    /// (int)(20 * 0.5) = 70. Sectors 1, 2, 5 and 6 swap width and height first.
    /// </summary>
    private static int GetProjectedWidth(ChartContext chart, Size size)
    {
        int axis = chart.addg() % 90;
        if (axis >= 45)
        {
            axis = 90 - axis;
        }
        int pos = (int)chart.addg() / 45;
        int chartWidth, chartHeight;
        switch (pos)
        {
            case 0:
            case 3:
            case 4:
            case 7:
            case 8:
                chartWidth = size.Width;
                chartHeight = size.Height;
                break;
            default:
                chartWidth = size.Height;
                chartHeight = size.Width;
                break;
        }
        int depthOffset = (int)(chartHeight * Math.Sin((double)axis * Math.PI / 180.0));
        int total = chartWidth + depthOffset;
        return total;
    }

    /// <summary>
    /// A Horizontal axis flips the special flag, so its title is fitted the way the other axis's
    /// title would be. The original value is kept because one branch still needs it.
    /// </summary>
    private static void FitAxisTitle(Canvas canvas, Axis2 axis, Rectangle outerArea, ref Rectangle plotArea, bool isSpecial)
    {
        bool originalSpecial = isSpecial;
        //标题的真正大小
        Size titleSize = Size.Empty;

        var chart = axis.bnuk();
        //标题横向
        if (axis.aaxf() == AxisKind.Horizontal)
        {
            isSpecial = !isSpecial;

        }

        // Side placement: the title is measured within 80% of the plot. The plot loses the title
        // width from the side where the anchor lies.
        if (isSpecial)
        {
            SizeF maxSize = new SizeF(plotArea.Width * 0.8f, plotArea.Height * 0.8f);

            titleSize = ElementRenderer.MeasureText(
                chart.rnj(), axis.bnuq(), maxSize);
            axis.bnuq().atkt().akvj.Size = titleSize;

            var anchor = GetAnchorPoint(chart);

            // On the left the plot only shrinks, and the title's X and Y are left for
            // PlaceAxisTitle. On the right the title is placed here, vertically centred against
            // the plot's right edge.
            if (anchor.X < chart.axnw().awla())
            {
                if ((int)(anchor.X - outerArea.X) < titleSize.Width)
                {
                    plotArea.X += titleSize.Width;

                    plotArea.Width -= titleSize.Width;
                }
            }
            else
            {
                if ((int)(plotArea.Right - anchor.X) < titleSize.Width)
                {
                    axis.bnuq().atkt().akvj.X = plotArea.Right - titleSize.Width;
                    axis.bnuq().atkt().akvj.Y = plotArea.Y + (plotArea.Height - titleSize.Height) / 2;

                    plotArea.Width -= titleSize.Width;

                }
            }


            BarRenderer3D.LayoutBarInRect(chart, plotArea, isSpecial);
        }
        else
        {
            PointF[] corners = GetBoxCorners(chart);

            // Untilted: the title goes InnerPadding above the plot bottom. Example: bottom 400,
            // corner 0 at Y 380 and a title 30 high need 32 pixels but only 20 exist, so the
            // height is cut by 12.
            if (chart.adcw() == 0)
            {
                SizeF maxSize = new SizeF(plotArea.Width * 0.8f, plotArea.Height * 0.7f);
                titleSize = ElementRenderer.MeasureText(
                    canvas, axis.bnuq(), maxSize);
                axis.bnuq().atkt().akvj.Size = titleSize;
                axis.bnuq().atkt().akvj.Y = plotArea.Bottom - titleSize.Height - InnerPadding;
                int space = plotArea.Bottom - (int)corners[0].Y;

                if (space < titleSize.Height + InnerPadding)
                {
                    plotArea.Height -= titleSize.Height + InnerPadding - space;
                }
            }
            else if (chart.adcw() > 0)
            {
                // Level front edge: the Y is taken from the plot bottom when the caller's original
                // flag was special, otherwise from outerArea's bottom less four times
                // InnerPadding. The height check is the same as the untilted case.
                if (corners[0].Y == corners[1].Y)
                {
                    SizeF maxSize = new SizeF(plotArea.Width * 0.8f, plotArea.Height * 0.7f);
                    titleSize = ElementRenderer.MeasureText(
                        canvas, axis.bnuq(), maxSize);
                    axis.bnuq().atkt().akvj.Size = titleSize;

                    int space = 0;
                    if (originalSpecial)
                    {
                        axis.bnuq().atkt().akvj.Y = plotArea.Bottom - titleSize.Height - InnerPadding;
                    }
                    else
                    {
                        axis.bnuq().atkt().akvj.Y = outerArea.Bottom - titleSize.Height - InnerPadding * 4;
                    }
                    space = plotArea.Bottom - (int)corners[0].Y;

                    if (space < titleSize.Height + InnerPadding)
                    {
                        plotArea.Height -= titleSize.Height + InnerPadding - space;
                    }


                }
                else
                {
                    // A slanted edge gets a smaller measuring limit of 30% of the plot. Sectors 2
                    // and 6 trim room on the right of the edge midpoint, sectors 1 and 5 on the
                    // left, and any sector then checks room below the midpoint.
                    SizeF maxSize = new SizeF(plotArea.Width * 0.3f, plotArea.Height * 0.3f);
                    titleSize = ElementRenderer.MeasureText(
                        canvas, axis.bnuq(), maxSize);
                    axis.bnuq().atkt().akvj.Size = titleSize;

                    var sector = chart.addg() / 45;

                    switch (sector)
                    {
                        case 2:
                        case 6:
                            if (plotArea.Right - (int)Math.Abs(corners[0].X + corners[1].X) / 2 < titleSize.Width)
                            {
                                int overflow = titleSize.Width - (plotArea.Right - (int)Math.Abs(corners[0].X + corners[1].X) / 2);

                                plotArea.Width -= overflow;
                            }
                            break;
                        case 1:
                        case 5:
                            if ((int)Math.Abs(corners[0].X + corners[1].X) / 2 - plotArea.X < titleSize.Width)
                            {
                                int overflow = titleSize.Width - ((int)Math.Abs(corners[0].X + corners[1].X) / 2 - plotArea.X);

                                plotArea.X += overflow;
                                plotArea.Width -= overflow;
                            }
                            break;
                    }

                    if (plotArea.Bottom - (int)Math.Abs(corners[0].Y + corners[1].Y) / 2 < titleSize.Height)
                    {
                        plotArea.Height -= titleSize.Height + InnerPadding - (plotArea.Bottom - (int)Math.Abs(corners[0].Y + corners[1].Y) / 2);
                    }
                }
                BarRenderer3D.LayoutBarInRect(chart, plotArea, isSpecial);
            }
            else
            {
                axis.bnuq().aixk(string.Empty);
            }
        }
    }

    /// <summary>
    /// Same pattern as FitAxisTitle, measured from the side edge returned by GetLeaderEndpoints
    /// instead of the box's front edge. Here the slanted sectors are 0, 4 and 8 (room on the right)
    /// and 3 and 7 (room on the left), matching where those endpoints differ in Y.
    /// </summary>
    private static void FitSecondaryAxisTitle(Canvas canvas, Axis2 axis, ref Rectangle plotArea)
    {
        //标题的真正大小
        Size titleSize = Size.Empty;

        var chart = axis.bnuk();

        var endpoints = GetLeaderEndpoints(chart);

        if (chart.adcw() == 0)
        {
            SizeF maxSize = new SizeF(plotArea.Width * 0.8f, plotArea.Height * 0.7f);
            titleSize = ElementRenderer.MeasureText(
                canvas, axis.bnuq(), maxSize);
            axis.bnuq().atkt().akvj.Size = titleSize;
            axis.bnuq().atkt().akvj.Y = plotArea.Bottom - titleSize.Height - InnerPadding;
            int space = plotArea.Bottom - (int)endpoints[0].Y;

            if (space < titleSize.Height + InnerPadding)
            {
                plotArea.Height -= titleSize.Height + InnerPadding - space;
            }
        }
        else if (chart.adcw() > 0)
        {
            if (endpoints[0].Y == endpoints[1].Y)
            {
                SizeF maxSize = new SizeF(plotArea.Width * 0.8f, plotArea.Height * 0.7f);
                titleSize = ElementRenderer.MeasureText(
                    canvas, axis.bnuq(), maxSize);
                axis.bnuq().atkt().akvj.Size = titleSize;

                int space = 0;

                axis.bnuq().atkt().akvj.Y = plotArea.Bottom - titleSize.Height - InnerPadding;

                space = plotArea.Bottom - (int)endpoints[0].Y;

                if (space < titleSize.Height + InnerPadding)
                {
                    plotArea.Height -= titleSize.Height + InnerPadding - space;
                }
            }
            else
            {
                SizeF maxSize = new SizeF(plotArea.Width * 0.3f, plotArea.Height * 0.3f);
                titleSize = ElementRenderer.MeasureText(
                    canvas, axis.bnuq(), maxSize);
                axis.bnuq().atkt().akvj.Size = titleSize;

                var sector = chart.addg() / 45;

                switch (sector)
                {
                    case 0:
                    case 4:
                    case 8:
                        if (plotArea.Right - (int)Math.Abs(endpoints[0].X + endpoints[1].X) / 2 < titleSize.Width)
                        {
                            int overflow = titleSize.Width - (plotArea.Right - (int)Math.Abs(endpoints[0].X + endpoints[1].X) / 2);

                            plotArea.Width -= overflow;
                        }
                        break;
                    case 3:
                    case 7:
                        if ((int)Math.Abs(endpoints[0].X + endpoints[1].X) / 2 - plotArea.X < titleSize.Width)
                        {
                            int overflow = titleSize.Width - ((int)Math.Abs(endpoints[0].X + endpoints[1].X) / 2 - plotArea.X);

                            plotArea.X += overflow;
                            plotArea.Width -= overflow;
                        }
                        break;
                }

                if (plotArea.Bottom - (int)Math.Abs(endpoints[0].Y + endpoints[1].Y) / 2 < titleSize.Height)
                {
                    plotArea.Height -= titleSize.Height + InnerPadding - (plotArea.Bottom - (int)Math.Abs(endpoints[0].Y + endpoints[1].Y) / 2);
                }
            }

            // Runs for any zero or positive tilt and always passes false as the special flag.
            BarRenderer3D.LayoutBarInRect(chart, plotArea, false);
        }
        else
        {
            axis.bnuq().aixk(string.Empty);
        }
    }

    //计算标题的真正大小
    private static void PlaceAxisTitle(
        Axis2 axis,
        Rectangle plotArea,
        bool isSpecial, Size valueLabelSize, Size categoryLabelSize, int labelOffset)
    {
        //标题的真正大小
        Size labelSize = Size.Empty;

        // PlaceAxisTitle only positions a title whose size FitAxisTitle already stored; nothing is
        // measured here. A horizontal-kind axis uses the value label size and flips the special
        // flag. Other axes use the category label size plus labelOffset when they have a kind.
        var chart = axis.bnuk();

        //标题横向
        if (axis.aaxf() == AxisKind.Horizontal)
        {
            labelSize = valueLabelSize;
            isSpecial = !isSpecial;
        }
        else
        {
            labelSize = categoryLabelSize;
            if (axis.aayb() != AxisKind2.None)
                labelSize.Width += labelOffset;
        }

        if (isSpecial)
        {
            Size titleSize = axis.bnuq().atkt().akvj.Size;
            var anchor = GetAnchorPoint(chart);

            // Left of centre: X sits left of the anchor by the title width, plus the label width
            // when the axis has a kind. Y centres the title about half of awkz() above the anchor.
            if (anchor.X < chart.axnw().awla())
            {
                axis.bnuq().atkt().akvj.X =
                    axis.aayb() == AxisKind2.None ?
                    (int)(anchor.X - titleSize.Width) :
                    (int)(anchor.X - labelSize.Width - titleSize.Width);

                axis.bnuq().atkt().akvj.Y = (int)
                    (anchor.Y - chart.axnw().awkz() / 2f - titleSize.Height / 2);

            }
            else
            {
                // On the right the title is placed only when it fits between the anchor and the
                // plot's right edge. Otherwise it keeps the position FitAxisTitle gave it.
                if ((int)(plotArea.Right - anchor.X) >= titleSize.Width)
                {
                    axis.bnuq().atkt().akvj.X =
                        axis.aayb() == AxisKind2.None ?
                        (int)anchor.X : (int)(anchor.X + labelSize.Width);

                    axis.bnuq().atkt().akvj.Y = (int)
                        (anchor.Y - chart.axnw().awkz() / 2f - titleSize.Height / 2);
                }
            }
        }
        else
        {
            PointF[] corners = GetBoxCorners(chart);
            // A level front edge centres the title on the edge's midpoint, and only for zero or
            // positive tilt. A slanted edge puts the title beside the midpoint, offset by the
            // projected label width.
            if (corners[0].Y == corners[1].Y)
            {
                if (chart.adcw() >= 0)
                    axis.bnuq().atkt().akvj.X =
                        (int)((corners[0].X + corners[1].X) / 2f - axis.bnuq().atkt().akvj.Width / 2);
            }
            else // 添加标题时坐标位置调整测试点
            {
                // Angles 45..89 and 225..269 put the title left of the edge midpoint. Example at
                // addg 60: title 80 wide, projected labels 70 and a midpoint at 300 give X = 300 -
                // 80 - 70 = 150. Every other angle puts it right of the midpoint at 300 + 70 =
                // 370.
                if (chart.addg() >= 45 && chart.addg() < 90 || chart.addg() >= 225 && chart.addg() < 270)
                {
                    axis.bnuq().atkt().akvj.X =
                   (int)(Math.Abs(corners[0].X + corners[1].X) / 2f - axis.bnuq().atkt().akvj.Width - GetProjectedWidth(chart, labelSize));
                }
                else
                {
                    axis.bnuq().atkt().akvj.X =
                   (int)(Math.Abs(corners[0].X + corners[1].X) / 2f + GetProjectedWidth(chart, labelSize));
                }

                axis.bnuq().atkt().akvj.Y =
                    (int)(Math.Abs(corners[0].Y + corners[1].Y) / 2f);
            }
        }
    }
    #endregion

    /// <summary>
    /// Appends each series' bwym() to the axnu() tag list in series order. Whatever the list
    /// already held stays in front. The axis range is then set from 0 to the series count, and aawz
    /// receives half of aaxu().
    /// </summary>
    private static void BuildSeriesAxisLabels(ChartContext chart)
    {
        Axis2 secondaryAxis =
            chart.axnu();
        ArrayList tagNames =
            chart.axnu().aaur;

        var seriesItems = chart.axnq().azft();

        for (int i = 0; i < seriesItems.Count; i++)
        {
            ChartSeries3 series = (ChartSeries3)seriesItems[i];

            tagNames.Add(
                series.bwym());
        }
        secondaryAxis.aaxb(0d);
        secondaryAxis.aawy(seriesItems.Count);
        secondaryAxis.aawx(secondaryAxis.aayf());
        secondaryAxis.aawz(secondaryAxis.aaxu() / 2d);
    }

    /// <summary>
    /// Only the stacked and percent-stacked line types get adcv(20). Every other type keeps its
    /// current value.
    /// </summary>
    private static void ApplyStackedLineSpacing(ChartContext chart)
    {
        if (chart.addw() == ChartType2.LineStacked || chart.addw() == ChartType2.LinePercentStacked)
            chart.adcv(20);
    }
}
