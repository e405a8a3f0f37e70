/*
 * Lays out and then paints the labels of a 3D chart area in two passes. LayoutLabels starts from
 * the area bounds and works on one local Rectangle. It takes space from that rectangle in turn for
 * the title, the legend, axis titles, the series, value and category axis labels, and the data
 * table, and stores positions on the area's objects as it goes. Each adjustment either grows or
 * shrinks the rectangle, depending on the test `!chartArea.addl().bebw() && chartArea.addn()`. In
 * the shrinking mode, ChartLayoutHelper.ArrangeSeries is called again after each step. The
 * geometry helpers read corner points from ErrorBarRenderer.ComputeBarCorners and pick among them
 * by the addg() value. DrawLabels reads the title rectangles, the table rectangle ztw and the
 * addh().apxj flag that LayoutLabels stored, so layout has to run before drawing.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

/// <summary>
/// Has no instance fields. Every member is static, and the three int fields serve as spacing
/// constants in the same units as the layout rectangles.
/// </summary>
internal struct LabelLayout2
{
    /// <summary>
    /// Y coordinate given to the chart title rectangle when a title is shown.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static int TitleTop = 10;

    /// <summary>
    /// Gap left between the bottom of the chart title and the top of the remaining layout
    /// rectangle.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static int TitleSpacing = 8;

    /// <summary>
    /// Inset applied to all four sides of the plot rectangle after axis layout, and extra margin
    /// used in several height checks for axis titles and the data table.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static int Padding = 3;

    /// <summary>
    /// Computes the final plot rectangle and the positions of every label element, storing them on
    /// the chart area. Each block measures one element and compares the space it needs with the
    /// space the current rectangle leaves. It then corrects the rectangle by the shortfall: the
    /// rectangle grows when `!addl().bebw() &amp;&amp; addn()` holds and shrinks otherwise. Later
    /// blocks depend on corner points that earlier ArrangeSeries calls produced, so the order of
    /// the blocks matters. The method ends by setting adbl.
    /// </summary>
    internal static void LayoutLabels(ChartArea chartArea)
    {
        // The same canvas is passed to every measurement call below, so text sizes come from one
        // context.
        Canvas context2D = chartArea.rnj();
        SeriesCollection chartGroup = chartArea.addj();
        // Returns before anything is changed when there are no series or the largest point count
        // is zero. In that case adbl is not set at the end either.
        if (chartArea.addj().Count == 0 || AxisLabelLayout.MaxPointCount(chartArea.addj().aeyu()) == 0)
        {
            return;
        }
        // Sets the aeyh and aeyi flags on the series collection when the matching addk() list
        // holds entries.
        if (chartArea.addk().GetFirst().Count > 0)
        {
            chartArea.addj().aeyh = true;
        }
        if (chartArea.addk().GetLast().Count > 0)
        {
            chartArea.addj().aeyi = true;
        }
        // SplitByLevel runs on both lists before GetLeafNodes. Leaf extraction therefore works on
        // the split result, and swapping these pairs would change what aeyn and aeyo end up
        // holding.
        chartArea.addj().aeyn(AxisLabelLayout.SplitByLevel(chartArea.addj().GetFirst()));
        chartArea.addj().aeyo(AxisLabelLayout.SplitByLevel(chartArea.addj().GetLast()));
        chartArea.addj().aeyn(AxisLabelLayout.GetLeafNodes(chartArea.addj().GetFirst()));
        chartArea.addj().aeyo(AxisLabelLayout.GetLeafNodes(chartArea.addj().GetLast()));
        // PrepareLayout reports problems as a message. Any non-empty message aborts layout with
        // ArgumentException after the series updates above have already been applied.
        string text = AxisLabelLayout.PrepareLayout(chartArea);
        if (text != string.Empty)
        {
            throw new ArgumentException(text);
        }
        // Chart-type adjustments (pie settings, colour balancing, depth gap for stacked areas) run
        // before the log-scale step and before anything is measured, so the measurements see the
        // adjusted settings.
        ApplyPie3DSettings(chartArea);
        AxisLabelLayout.BalanceAllColors(chartArea);
        ApplyDepthGap(chartArea);
        ChartGeometry.ApplyLogScale((AxisSettings)chartArea.adcl(), (AxisSettings)chartArea.addo(), (IPageCollection)chartArea.addj(), (IPageModel)chartArea.addj().aeyn(0));
        // isBarBased selects the horizontal-bar branches throughout layout and drawing. It is
        // computed once here and passed down to the helpers.
        bool isBarBased = AxisLabelLayout.IsSpecialKey(chartArea.addw());
        bool hasFlatTop = ChartLayoutHelper.HasFlatTop(chartArea);
        Series firstSeries = (Series)chartArea.addj().aeyv()[0];
        // For bar-based types, adcw() and addg() are both clamped to 0..44. With addg() at most
        // 44, rotationIndex below is 44 / 45 = 0, so bar charts take only the index-0 cases.
        if (isBarBased)
        {
            if (chartArea.adcw() < 0)
            {
                chartArea.adcw(0);
            }
            if (chartArea.adcw() > 44)
            {
                chartArea.adcw(44);
            }
            if (chartArea.addg() < 0)
            {
                chartArea.addg(0);
            }
            if (chartArea.addg() > 44)
            {
                chartArea.addg(44);
            }
        }
        // Without a flat top, the series axis title text is emptied and aawz(false) is applied to
        // that axis, so the later series-axis title blocks have no text to place.
        if (!hasFlatTop)
        {
            chartArea.adds().bxsa().aixk(string.Empty);
            chartArea.adds().aawz(false);
        }
        // Starts from adew() inset by the four margins of adaq.buum after agid has been called
        // with the value axis. Example: adew() = (0,0,400,300) with aghq 10, aghr 15, agho 20 and
        // aghp 5 gives the rectangle (10,20,375,275).
        chartArea.adaq.buum.agid(chartArea.addo());
        Rectangle rectangle = new Rectangle(chartArea.adaq.buum.aghq + chartArea.adew().X, chartArea.adaq.buum.agho + chartArea.adew().Y, chartArea.adew().Width - chartArea.adaq.buum.aghq - chartArea.adaq.buum.aghr, chartArea.adew().Height - chartArea.adaq.buum.agho - chartArea.adaq.buum.aghp);
        // The chart title is measured against 80% of the current rectangle, centred horizontally
        // across adew() and placed at TitleTop. The rectangle then loses the title height plus
        // TitleSpacing from its top; a 30-high title moves Y down by 38 and reduces Height by 38.
        if (chartArea.addu().aixt())
        {
            SizeF desiredSize = new SizeF((float)rectangle.Width * 0.8f, (float)rectangle.Height * 0.8f);
            Size titleSize = chartArea.addu().yzo(desiredSize);
            chartArea.addu().yzo().auwq.X = (chartArea.adew().Width - titleSize.Width) / 2;
            chartArea.addu().yzo().auwq.Y = TitleTop;
            chartArea.addu().yzo().auwq.Size = titleSize;
            rectangle.Y += titleSize.Height + TitleSpacing;
            rectangle.Height -= titleSize.Height + TitleSpacing;
        }
        // The result is stored on addh().apxj so that DrawLabels picks the same legend branch that
        // layout used.
        bool isSpecialXValues = ChartLayout2.axto(chartArea);
        chartArea.addh().apxj = isSpecialXValues;
        AxisLabelLayout.ApplyPalette(chartArea);
        // When addd() is true a legend is built and laid out, and the axto overload reduces the
        // rectangle by reference. Pie types, or a true apxj, build a per-point legend from the
        // first series; other types build one entry per series.
        if (chartArea.addd())
        {
            if (chartArea.addw() == ChartType2.Pie3DExploded || chartArea.addw() == ChartType2.Pie3D || isSpecialXValues)
            {
                Series legendSeries = (Series)chartArea.addj().aeyv()[0];
                AxisLabelLayout.BuildSeriesLabels(chartArea, legendSeries);
                ChartLayout2.axto(context2D, chartArea.addh(), legendSeries, ref rectangle);
            }
            else
            {
                AxisLabelLayout.BuildLegendEntries(chartArea, isBarBased, false);
                ChartLayout2.axto(context2D, chartArea.addh(), ref rectangle);
            }
        }
        // plotBounds records the rectangle after the title and legend. The fixed-layout margin
        // checks near the end measure distances from its edges, unless it is replaced further
        // down.
        Rectangle plotBounds = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        // Series are arranged once here so the corner points read by the axis-title layout exist.
        // arrangedBounds keeps this rectangle for those title calls.
        ChartLayoutHelper.ArrangeSeries(chartArea, rectangle, isBarBased);
        Rectangle arrangedBounds = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        // An axis title is laid out only when its text flag aixt() and the axis flag aaxp() are
        // both true. Category comes before value, and each call may narrow the rectangle.
        if (chartArea.adcl().bxsa().aixt() && chartArea.adcl().aaxp())
        {
            LayoutAxisTitle(context2D, chartArea.adcl(), arrangedBounds, ref rectangle, isBarBased);
        }
        if (chartArea.addo().bxsa().aixt() && chartArea.addo().aaxp())
        {
            LayoutAxisTitle(context2D, chartArea.addo(), arrangedBounds, ref rectangle, isBarBased);
        }
        // innerBounds is taken before the pie inset and is later passed to the category label
        // measurement.
        Rectangle innerBounds = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        PieChartRenderer.InsetBounds(chartArea, ref rectangle, firstSeries);
        // The current rectangle is written to addl().auwq before the bebw() test, because the
        // replacement branch below reads addl() getters.
        chartArea.addl().auwq = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        // When bebw() is false, the rectangle is replaced by the addl() position getters. First,
        // each sum of a position and its extent is capped at 4000 through akvo or akvr; for
        // example, akvy 3500 with akwa 800 sums to 4300, so akvo(3200) is called.
        if (!chartArea.addl().bebw())
        {
            if (chartArea.addl().akvy() + chartArea.addl().akwa() > 4000)
            {
                chartArea.addl().akvo(4000 - chartArea.addl().akwa());
            }
            if (chartArea.addl().akvz() + chartArea.addl().akwb() > 4000)
            {
                chartArea.addl().akvr(4000 - chartArea.addl().akwb());
            }
            rectangle.X = chartArea.addl().becf();
            rectangle.Y = chartArea.addl().becg();
            rectangle.Width = chartArea.addl().becd();
            rectangle.Height = chartArea.addl().bece();
            // The replacement rectangle is clipped to cdem and cden. For example, X 100 with Width
            // 600 against cdem 650 becomes Width 550.
            if (rectangle.Right > chartArea.cdem)
            {
                rectangle.Width = chartArea.cdem - rectangle.X;
            }
            if (rectangle.Bottom > chartArea.cden)
            {
                rectangle.Height = chartArea.cden - rectangle.Y;
            }
            // plotBounds follows the replaced rectangle, so the margin checks compare against it
            // and not against the legend-reduced one.
            plotBounds = ExportHelper.CopyRectangle(rectangle);
        }
        // Stored a second time so that auwq matches the rectangle after any replacement and
        // clipping.
        chartArea.addl().auwq = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        double valueMax;
        double valueMin;
        // valueMin and valueMax stay in use up to the end of the method, where the value axis
        // labels may be rebuilt with the same range.
        bool hasValueRange = AxisLabelLayout.ComputeAxisRange(chartGroup.aeyu(), out valueMax, out valueMin, chartArea.addo());
        // The four value-axis label flags are read before LayoutValueAxis runs. The rebuild near
        // the end of the method sets them back to these values before rendering again.
        bool labelsAuto = chartArea.addo().aayj();
        bool labelsRotated = chartArea.addo().aayk();
        bool labelsCrossing = chartArea.addo().aayh();
        bool labelsVisible = chartArea.addo().aayi();
        // Value axis labels are laid out before category labels, and both use the rectangle as it
        // stands now. The sizes measured later depend on these label lists.
        AxisLabelLayout.LayoutValueAxis(context2D, chartArea.addo(), valueMin, valueMax, hasValueRange, chartArea.addo().aaur, chartArea.addw(), rectangle, isBarBased, chartGroup);
        AxisLabelLayout.LayoutAxisLabels(context2D, chartArea.adcl(), chartArea.adcl().aaur, rectangle, chartArea.addw(), chartGroup, isBarBased);
        // With a flat top, the series axis gets one label per series.
        if (hasFlatTop)
        {
            BuildSeriesAxisLabels(chartArea);
        }
        // A non-empty rectangle is inset by Padding on each side and the series are rearranged.
        // For example, (10,20,375,275) becomes (13,23,369,269).
        if (!ExportHelper.IsEmptyRect(rectangle))
        {
            rectangle.X += Padding;
            rectangle.Y += Padding;
            rectangle.Width -= 2 * Padding;
            rectangle.Height -= 2 * Padding;
            ChartLayoutHelper.ArrangeSeries(chartArea, rectangle, isBarBased);
        }
        AxisGridPainter.UpdateAxisLines(chartArea);
        // The series axis title is placed only with a flat top, visible title text and aaxp()
        // true. It needs the axis lines updated just above.
        if (hasFlatTop && chartArea.adds().bxsa().aixt() && chartArea.adds().aaxp())
        {
            LayoutSeriesAxisTitle(context2D, chartArea.adds(), ref rectangle);
        }
        // Passed as false here, so the helpers that test !wantRotation subtract the value-axis
        // title width from the space they measure.
        bool wantRotation = false;
        // Integer division buckets addg() into steps of 45: 0..44 gives 0, 100 gives 2, and 360
        // gives 8. The switches below group the indices as 0,3,4,7,8 versus 1,2,5,6.
        int rotationIndex = chartArea.addg() / 45;
        // The data table is sized when addc() is true. zuc receives the header size, then the row
        // height computed for the current rectangle. ztw.Height is set to their sum.
        if (!ExportHelper.IsEmptyRect(rectangle) && chartArea.addc())
        {
            AxisLabelLayout.AddSeriesItems(chartArea);
            Size tableHeaderSize = GridRenderer2.MeasureGrid(context2D, chartArea.adcr());
            chartArea.adcr().zuc(tableHeaderSize);
            int tableRowsHeight = GridRenderer2.CalculateHeight(context2D, chartArea.adcr(), rectangle);
            chartArea.adcr().zuc(tableRowsHeight);
            int tableHeight = tableHeaderSize.Height + tableRowsHeight;
            chartArea.adcr().ztw.Height = tableHeight;
            GetLabelCorners(chartArea);
            // When adcw() is not positive, or for bar charts, the table sits below the rectangle
            // and starts after the header column. In grow mode the table is placed at the current
            // bottom and the rectangle then grows to include it. In shrink mode the rectangle is
            // shortened first so that the table's Y falls inside the old bottom. Example: bottom
            // 300 and table height 40 give a table Y of 260.
            if (chartArea.adcw() <= 0 || isBarBased)
            {
                if (!chartArea.addl().bebw() && chartArea.addn())
                {
                    chartArea.adcr().ztw.X = rectangle.X + tableHeaderSize.Width;
                    chartArea.adcr().ztw.Y = rectangle.Bottom;
                    chartArea.adcr().ztw.Width = rectangle.Width - tableHeaderSize.Width;
                    rectangle.Height += tableHeight;
                }
                else
                {
                    rectangle.Height -= tableHeight;
                    chartArea.adcr().ztw.X = rectangle.X + tableHeaderSize.Width;
                    chartArea.adcr().ztw.Y = rectangle.Bottom;
                    chartArea.adcr().ztw.Width = rectangle.Width - tableHeaderSize.Width;
                }
            }
            else
            {
                // With positive adcw() on non-bar charts, indices 0,3,4,7,8 only resize the
                // rectangle by the table height plus Padding and move X by the header width. The
                // table's own position is set at the end of the method. Indices 1,2,5,6 place the
                // table at the bottom, as in the flat case.
                switch (rotationIndex)
                {
                    case 0:
                    case 3:
                    case 4:
                    case 7:
                    case 8:
                        if (!chartArea.addl().bebw() && chartArea.addn())
                        {
                            rectangle.Height += tableHeight + Padding;
                            rectangle.X -= tableHeaderSize.Width;
                            rectangle.Width += tableHeaderSize.Width;
                        }
                        else
                        {
                            rectangle.Height -= tableHeight + Padding;
                            rectangle.X += tableHeaderSize.Width;
                            rectangle.Width -= tableHeaderSize.Width;
                        }
                        break;
                    case 1:
                    case 2:
                    case 5:
                    case 6:
                        if (!chartArea.addl().bebw() && chartArea.addn())
                        {
                            chartArea.adcr().ztw.X = rectangle.X + tableHeaderSize.Width;
                            chartArea.adcr().ztw.Y = rectangle.Bottom;
                            chartArea.adcr().ztw.Width = rectangle.Width - tableHeaderSize.Width;
                            rectangle.Height += tableHeight;
                        }
                        else
                        {
                            rectangle.Height -= tableHeight;
                            chartArea.adcr().ztw.X = rectangle.X + tableHeaderSize.Width;
                            chartArea.adcr().ztw.Y = rectangle.Bottom;
                            chartArea.adcr().ztw.Width = rectangle.Width - tableHeaderSize.Width;
                        }
                        break;
                }
            }
            // In shrink mode the series are rearranged to the reduced rectangle. In grow mode the
            // arrangement happens once, after the expansion probes.
            if (chartArea.addl().bebw() || !chartArea.addn())
            {
                ChartLayoutHelper.ArrangeSeries(chartArea, rectangle, isBarBased);
            }
        }
        // pointCount divides the vertical span of the category corners into per-point steps
        // further down.
        int pointCount = chartArea.addj().aeys();
        Size seriesLabelSize = AxisGridPainter.MeasureLabels(context2D, chartArea.adds(), rectangle);
        // The tick length is scaled from a 4000-unit space to the area height with integer
        // arithmetic. Example: cbvh() 40 and height 300 give 12000 / 4000 = 3.
        int seriesTickLength = chartArea.adds().bxrz().cbvh() * chartArea.adew().Height / 4000;
        // Makes room for the series axis labels on non-bar charts whose series axis has labels
        // (aayb() not None) and aaxp() true.
        if (!ExportHelper.IsEmptyRect(rectangle) && chartArea.adds().aayb() != AxisKind2.None && chartArea.adds().aaxp() && !isBarBased)
        {
            Size seriesTitleSize = new Size(0, 0);
            if (chartArea.adds().aaxp())
            {
                seriesTitleSize = chartArea.adds().bxsa().yzo().auwq.Size;
            }
            if (!isBarBased)
            {
                // lowerIndex selects the edge point with the larger Y, which is the one lower on
                // screen. stepHeight is the vertical span of the edge divided by the number of
                // series axis labels.
                PointF[] edge = GetLabelEdge(chartArea);
                int lowerIndex = 0;
                if (edge[0].Y < edge[1].Y)
                {
                    lowerIndex = 1;
                }
                float stepHeight = Math.Abs((edge[1].Y - edge[0].Y) / chartArea.adds().aaur.Count);
                int requiredHeight = seriesLabelSize.Height + seriesTickLength;
                // Series label space is checked only when adcw() is positive.
                if (chartArea.adcw() > 0)
                {
                    // On a horizontal edge, the space between the edge and the bottom, minus the
                    // title height, has to hold the labels plus ticks. Example: bottom 300, title
                    // 20 and edge Y 270 leave 10; a required 25 gives a correction of 15.
                    if (edge[0].Y == edge[1].Y)
                    {
                        if (rectangle.Bottom - seriesTitleSize.Height - (int)edge[0].Y < requiredHeight)
                        {
                            if (!chartArea.addl().bebw() && chartArea.addn())
                            {
                                rectangle.Height += requiredHeight - (rectangle.Bottom - seriesTitleSize.Height - (int)edge[0].Y);
                            }
                            else
                            {
                                rectangle.Height -= requiredHeight - (rectangle.Bottom - seriesTitleSize.Height - (int)edge[0].Y);
                            }
                        }
                    }
                    else
                    {
                        // On a slanted edge the needed width is the title width plus the label
                        // block's extent at the rotation. The tick length is added to the label
                        // width when the category axis (adcl) has labels.
                        Size labelExtent = seriesLabelSize;
                        if (chartArea.adcl().aayb() != AxisKind2.None)
                        {
                            labelExtent.Width += seriesTickLength;
                        }
                        int requiredWidth = seriesTitleSize.Width + GetRotatedExtent(chartArea, labelExtent);
                        // Indices 0,4,8 check the room to the right of the edge's midpoint X, and
                        // 3,7 check the room to the left. Other indices skip the horizontal check.
                        switch (rotationIndex)
                        {
                            case 0:
                            case 4:
                            case 8:
                                // The cast to int comes before the halving, so the truncated sum
                                // is divided by integer division. Example: edge X values 100.6 and
                                // 201.2 sum to 301.8, truncate to 301, and halve to 150.
                                if (rectangle.Right - (int)Math.Abs(edge[0].X + edge[1].X) / 2 < requiredWidth)
                                {
                                    int overflow = requiredWidth - (rectangle.Right - (int)Math.Abs(edge[0].X + edge[1].X) / 2);
                                    if (!chartArea.addl().bebw() && chartArea.addn())
                                    {
                                        rectangle.Width += overflow;
                                    }
                                    else
                                    {
                                        rectangle.Width -= overflow;
                                    }
                                }
                                break;
                            case 3:
                            case 7:
                                if ((int)Math.Abs(edge[0].X + edge[1].X) / 2 - rectangle.X < requiredWidth)
                                {
                                    int overflow = requiredWidth - ((int)Math.Abs(edge[0].X + edge[1].X) / 2 - rectangle.X);
                                    if (!chartArea.addl().bebw() && chartArea.addn())
                                    {
                                        rectangle.X -= overflow;
                                        rectangle.Width += overflow;
                                    }
                                    else
                                    {
                                        rectangle.X += overflow;
                                        rectangle.Width -= overflow;
                                    }
                                }
                                break;
                        }
                        // depthOffset converts one label step into a vertical drop using adcw() as
                        // degrees. Example: stepHeight 20 and adcw() 30 give 20 × 0.5 = 10.
                        float depthOffset = stepHeight * (float)Math.Sin((double)chartArea.adcw() * 3.1415926535897931 / 180.0);
                        // The room below the lower edge point, plus depthOffset, must hold one
                        // label height. The rectangle height is corrected by the shortfall.
                        if ((int)((float)rectangle.Bottom - edge[lowerIndex].Y + depthOffset) < seriesLabelSize.Height)
                        {
                            if (!chartArea.addl().bebw() && chartArea.addn())
                            {
                                rectangle.Height += seriesLabelSize.Height - (int)((float)rectangle.Bottom - edge[lowerIndex].Y + depthOffset);
                            }
                            else
                            {
                                rectangle.Height -= seriesLabelSize.Height - (int)((float)rectangle.Bottom - edge[lowerIndex].Y + depthOffset);
                            }
                        }
                    }
                }
            }
            // In shrink mode the series are rearranged here with a false bar flag, whatever
            // isBarBased holds.
            if (chartArea.addl().bebw() || !chartArea.addn())
            {
                ChartLayoutHelper.ArrangeSeries(chartArea, rectangle, false);
            }
        }
        // In grow mode the rectangle is probed for value-axis and then category-axis space.
        // outerRect holds the starting rectangle, which the probes restore when they do not
        // overflow. If either probe reports that the chart bounds were reached, bebx(true) is
        // called and the series are arranged once to the clamped rectangle.
        if (!chartArea.addl().bebw() && chartArea.addn())
        {
            Rectangle outerRect = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            bool testprocess = false;
            testprocess = TryExpandForValueAxis(chartArea, ref rectangle, outerRect, chartGroup, isBarBased, wantRotation, rotationIndex, testprocess);
            if (!testprocess)
            {
                Size categoryMeasure = AxisGridPainter.MeasureLabels(chartArea.rnj(), chartArea.adcl(), rectangle, innerBounds, pointCount, isBarBased, chartGroup.aeyn(0));
                // Tick length as the rounded sum of three axis values; adding 0.5 before
                // truncating rounds non-negative sums to the nearest integer. Each entry in aeyp()
                // adds one more multiple. Example: 7.3 + 0.5 truncates to 7, and an aeyp() of
                // length 2 gives 21.
                int widthn = (int)(chartArea.adcl().bxrz().bcst() + chartArea.adcl().aayt() + chartArea.adcl().aayu() + 0.5);
                if (chartArea.addj().aeyp() != null)
                {
                    widthn += widthn * chartArea.addj().aeyp().Length;
                }
                testprocess = TryExpandForCategoryAxis(chartArea, ref rectangle, outerRect, chartGroup, isBarBased, wantRotation, rotationIndex, pointCount, testprocess, categoryMeasure, widthn);
            }
            if (testprocess)
            {
                chartArea.addl().bebx(true);
                ChartLayoutHelper.ArrangeSeries(chartArea, rectangle, isBarBased);
            }
        }
        // Measured once here and reused later by PositionAxisTitle for the value-axis title.
        Size valueLabelSize = AxisGridPainter.MeasureAxisLabels(context2D, chartArea.addo(), chartGroup.aeyn(0), isBarBased);
        // Makes room for the value axis labels when the axis has labels and aaxp() is true. The
        // dock state is updated first, because the label position below depends on it.
        if (!ExportHelper.IsEmptyRect(rectangle) && chartArea.addo().aayb() != AxisKind2.None && chartArea.addo().aaxp())
        {
            AxisLabelLayout.UpdateDockState(chartArea.addo(), chartArea.adcl(), chartGroup, chartArea);
            if (!isBarBased)
            {
                // If the label point lies left of acgm(), the room is measured from the
                // rectangle's left edge minus the value title width. The need is reduced by the
                // table header width when a table is shown. The rectangle then moves its left edge
                // by the full label width, not only by the shortfall.
                PointF labelPosition = GetLabelPosition(chartArea);
                if (labelPosition.X < chartArea.addx().acgm())
                {
                    int availableWidth = (int)(labelPosition.X - rectangle.X);
                    if (!wantRotation)
                    {
                        availableWidth -= chartArea.addo().bxsa().yzo().auwq.Size.Width;
                    }
                    int neededWidth = valueLabelSize.Width;
                    if (chartArea.addc())
                    {
                        neededWidth -= chartArea.adcr().zus().Width;
                    }
                    if (availableWidth < neededWidth)
                    {
                        if (!chartArea.addl().bebw() && chartArea.addn())
                        {
                            rectangle.X -= neededWidth;
                            rectangle.Width += neededWidth;
                        }
                        else
                        {
                            rectangle.X += neededWidth;
                            rectangle.Width -= neededWidth;
                        }
                    }
                }
                else if ((int)((float)rectangle.Right - labelPosition.X) < valueLabelSize.Width)
                {
                    if (!chartArea.addl().bebw() && chartArea.addn())
                    {
                        rectangle.Width += valueLabelSize.Width;
                    }
                    else
                    {
                        rectangle.Width -= valueLabelSize.Width;
                    }
                }
                // With adcw() at zero or above, only indices 1,2,5,6 check that half a label
                // height fits below the label point. With negative adcw(), the top is checked
                // against half a label height. The bottom then changes by half a label height in
                // every case.
                if (chartArea.adcw() >= 0)
                {
                    if ((rotationIndex == 1 || rotationIndex == 2 || rotationIndex == 5 || rotationIndex == 6) && (float)rectangle.Bottom - labelPosition.Y < (float)(valueLabelSize.Height / 2))
                    {
                        if (!chartArea.addl().bebw() && chartArea.addn())
                        {
                            rectangle.Height += valueLabelSize.Height / 2;
                        }
                        else
                        {
                            rectangle.Height -= valueLabelSize.Height / 2;
                        }
                    }
                }
                else
                {
                    if (labelPosition.Y - chartArea.addx().acgl() - rectangle.Y < valueLabelSize.Height / 2)
                    {
                        if (!chartArea.addl().bebw() && chartArea.addn())
                        {
                            rectangle.Y -= valueLabelSize.Height / 2;
                        }
                        else
                        {
                            rectangle.Y += valueLabelSize.Height / 2;
                        }
                    }
                    if (!chartArea.addl().bebw() && chartArea.addn())
                    {
                        rectangle.Height += valueLabelSize.Height / 2;
                    }
                    else
                    {
                        rectangle.Height -= valueLabelSize.Height / 2;
                    }
                }
            }
            else
            {
                // For bar charts the corners follow GetLabelCorners order. aauu 1 checks the space
                // below corner 0. aauu 2 checks the space above corner 2 less acgl(), moving the
                // top edge by the shortfall. Other aauu values change nothing.
                PointF[] valueCorners = GetLabelCorners(chartArea);
                int valueLabelHeight = valueLabelSize.Height;
                if (chartArea.addo().aauu == 1)
                {
                    if (rectangle.Bottom - (int)valueCorners[0].Y < valueLabelHeight)
                    {
                        if (!chartArea.addl().bebw() && chartArea.addn())
                        {
                            rectangle.Height += valueLabelHeight - (rectangle.Bottom - (int)valueCorners[0].Y);
                        }
                        else
                        {
                            rectangle.Height -= valueLabelHeight - (rectangle.Bottom - (int)valueCorners[0].Y);
                        }
                    }
                }
                else if (chartArea.addo().aauu == 2)
                {
                    float axisOffset = chartArea.addx().acgl();
                    if ((int)(valueCorners[2].Y - axisOffset) - rectangle.Top < valueLabelHeight)
                    {
                        int shift = valueLabelHeight - ((int)(valueCorners[2].Y - axisOffset) - rectangle.Top);
                        if (!chartArea.addl().bebw() && chartArea.addn())
                        {
                            rectangle.Y -= shift;
                            rectangle.Height += shift;
                        }
                        else
                        {
                            rectangle.Y += shift;
                            rectangle.Height -= shift;
                        }
                    }
                }
            }
            if (chartArea.addl().bebw() || !chartArea.addn())
            {
                ChartLayoutHelper.ArrangeSeries(chartArea, rectangle, isBarBased);
            }
        }
        // categoryBounds keeps the rectangle's position but takes its width from the horizontal
        // span of corners 0 and 1, so the category labels are measured against the axis length.
        PointF[] bottomAxisOutPoints = GetLabelCorners(chartArea);
        Rectangle categoryBounds = ExportHelper.CopyRectangle(rectangle);
        categoryBounds.Width = (int)Math.Abs(bottomAxisOutPoints[0].X - bottomAxisOutPoints[1].X);
        Size categoryLabelSize = AxisGridPainter.MeasureLabels(context2D, chartArea.adcl(), categoryBounds, innerBounds, pointCount, isBarBased, chartGroup.aeyn(0));
        // Same rounding and aeyp() scaling as widthn above. The value is kept for positioning the
        // axis title later.
        int tickLength = (int)(chartArea.adcl().bxrz().bcst() + chartArea.adcl().aayt() + chartArea.adcl().aayu() + 0.5);
        if (chartArea.addj().aeyp() != null)
        {
            tickLength += tickLength * chartArea.addj().aeyp().Length;
        }
        // Makes room for the category axis labels when that axis has labels and aaxp() is true.
        // The dock state is updated first with the axes in the reverse roles from the value-axis
        // block.
        if (!ExportHelper.IsEmptyRect(rectangle) && chartArea.adcl().aayb() != AxisKind2.None && chartArea.adcl().aaxp())
        {
            AxisLabelLayout.UpdateDockState(chartArea.adcl(), chartArea.addo(), chartGroup, chartArea);
            Size categoryTitleSize = new Size(0, 0);
            if (chartArea.adcl().bxsa().aixt())
            {
                categoryTitleSize = chartArea.adcl().bxsa().yzo().auwq.Size;
            }
            if (!isBarBased)
            {
                PointF[] corners = bottomAxisOutPoints;
                int cornerIndex = 0;
                if (corners[0].Y < corners[1].Y)
                {
                    cornerIndex = 1;
                }
                // cornerStep is the vertical span of the corners divided by pointCount, giving one
                // category step.
                float cornerStep = Math.Abs((corners[1].Y - corners[0].Y) / pointCount);
                int neededHeight = categoryLabelSize.Height + tickLength;
                // Unlike the series axis, which needs adcw() above zero, this branch also runs at
                // adcw() == 0.
                if (chartArea.adcw() >= 0)
                {
                    if (corners[0].Y == corners[1].Y)
                    {
                        // The test includes the table height and Padding, and the correction below
                        // uses the same measure. The rectangle therefore changes by the amount the
                        // test measured.
                        if (rectangle.Bottom - categoryTitleSize.Height - (int)corners[0].Y - chartArea.adcr().ztw.Height < neededHeight + Padding)
                        {
                            // Example: bottom 400, title 20, corner Y 330 and table 30 leave 20. A
                            // needed height of 25 plus Padding 3 gives an overflow of 8.
                            int overflow = neededHeight + Padding - (rectangle.Bottom - categoryTitleSize.Height - (int)corners[0].Y - chartArea.adcr().ztw.Height);
                            if (!chartArea.addl().bebw() && chartArea.addn())
                            {
                                rectangle.Height += overflow;
                            }
                            else
                            {
                                rectangle.Height -= overflow;
                            }
                        }
                    }
                    else
                    {
                        Size categoryExtent = categoryLabelSize;
                        if (chartArea.adcl().aayb() != AxisKind2.None)
                        {
                            categoryExtent.Width += tickLength;
                        }
                        int neededWidth = categoryTitleSize.Width + GetRotatedExtent(chartArea, categoryExtent);
                        // The category axis uses indices 2,6 for room on the right and 1,5 for
                        // room on the left, the opposite groups from the series-axis check.
                        switch (rotationIndex)
                        {
                            case 2:
                            case 6:
                                if (rectangle.Right - (int)Math.Abs(corners[0].X + corners[1].X) / 2 < neededWidth)
                                {
                                    int overflow = neededWidth - (rectangle.Right - (int)Math.Abs(corners[0].X + corners[1].X) / 2);
                                    if (!chartArea.addl().bebw() && chartArea.addn())
                                    {
                                        rectangle.Width += overflow;
                                    }
                                    else
                                    {
                                        rectangle.Width -= overflow;
                                    }
                                }
                                break;
                            case 1:
                            case 5:
                                if ((int)Math.Abs(corners[0].X + corners[1].X) / 2 - rectangle.X < neededWidth)
                                {
                                    int overflow = neededWidth - ((int)Math.Abs(corners[0].X + corners[1].X) / 2 - rectangle.X);
                                    if (!chartArea.addl().bebw() && chartArea.addn())
                                    {
                                        rectangle.X -= overflow;
                                        rectangle.Width += overflow;
                                    }
                                    else
                                    {
                                        rectangle.X += overflow;
                                        rectangle.Width -= overflow;
                                    }
                                }
                                break;
                        }
                        // Same depth conversion as for the series axis, but using the per-point
                        // cornerStep.
                        float cornerDepth = cornerStep * (float)Math.Sin((double)chartArea.adcw() * 3.1415926535897931 / 180.0);
                        if ((int)((float)rectangle.Bottom - corners[cornerIndex].Y + cornerDepth) < categoryLabelSize.Height)
                        {
                            if (!chartArea.addl().bebw() && chartArea.addn())
                            {
                                rectangle.Height += categoryLabelSize.Height - (int)((float)rectangle.Bottom - corners[cornerIndex].Y + cornerDepth);
                            }
                            else
                            {
                                rectangle.Height -= categoryLabelSize.Height - (int)((float)rectangle.Bottom - corners[cornerIndex].Y + cornerDepth);
                            }
                        }
                    }
                }
            }
            else
            {
                // For bar charts, the labels sit left of the anchor, so the room from the
                // rectangle's left edge to the anchor must hold the label width plus ticks. In
                // grow mode the rectangle extends left. If that puts it outside 0..cdem, the
                // extension is taken back, bebx(true) is called, and the rectangle is moved and
                // narrowed by anchorWidth.
                PointF anchor = GetLabelAnchor(chartArea);
                int anchorWidth = categoryLabelSize.Width + tickLength;
                if ((int)(anchor.X - (float)rectangle.X) < anchorWidth)
                {
                    if (!chartArea.addl().bebw() && chartArea.addn())
                    {
                        rectangle.X -= anchorWidth;
                        rectangle.Width += anchorWidth;
                        if (rectangle.X < 0 || rectangle.Right > chartArea.cdem)
                        {
                            rectangle.X += anchorWidth;
                            rectangle.Width -= anchorWidth;
                            chartArea.addl().bebx(true);
                            rectangle.X += anchorWidth;
                            rectangle.Width -= anchorWidth;
                        }
                    }
                    else
                    {
                        rectangle.X += anchorWidth;
                        rectangle.Width -= anchorWidth;
                    }
                }
            }
            if (chartArea.addl().bebw() || !chartArea.addn())
            {
                ChartLayoutHelper.ArrangeSeries(chartArea, rectangle, isBarBased);
            }
        }
        // fixedLayout is true in shrink mode. It decides whether the margin checks below move the
        // rectangle or widen the area through adbf and adbh.
        bool fixedLayout = false;
        if (chartArea.addl().bebw() || !chartArea.addn())
        {
            fixedLayout = true;
        }
        // After the value labels are laid out, the axis margins aauz and aava are enforced on bar
        // charts. In fixed layout the rectangle moves in from plotBounds; for example, rectangle X
        // 50, plotBounds X 45 and margin 12 give a shift of 7 and X 57. Otherwise adbf moves left
        // and adbh grows by the shortfall.
        if (!ExportHelper.IsEmptyRect(rectangle) && chartArea.addo().aaxp() && chartArea.addo().aayb() != AxisKind2.None)
        {
            AxisGridPainter.LayoutAxisLabels(context2D, chartArea.addo(), firstSeries, isBarBased);
            float leftMargin = chartArea.addo().aauz;
            float rightMargin = chartArea.addo().aava;
            if (isBarBased)
            {
                if (fixedLayout)
                {
                    if (rectangle.X - plotBounds.X < leftMargin)
                    {
                        int shift = (int)(leftMargin - (rectangle.X - plotBounds.X));
                        rectangle.X += shift;
                        rectangle.Width -= shift;
                    }
                    if (plotBounds.Right - rectangle.Right < rightMargin)
                    {
                        int shift = (int)(rightMargin - (plotBounds.Right - rectangle.Right));
                        rectangle.Width -= shift;
                    }
                }
                else
                {
                    if (rectangle.X - chartArea.adbf < leftMargin)
                    {
                        int shift = (int)(leftMargin - (rectangle.X - chartArea.adbf));
                        chartArea.adbf -= shift;
                        chartArea.adbh += shift;
                    }
                    if (chartArea.adbf + chartArea.adbh - rectangle.Right < rightMargin)
                    {
                        int shift = (int)(rightMargin - (chartArea.adbf + chartArea.adbh - rectangle.Right));
                        chartArea.adbh += shift;
                    }
                }
            }
            if (chartArea.addl().bebw() || !chartArea.addn())
            {
                ChartLayoutHelper.ArrangeSeries(chartArea, rectangle, isBarBased);
            }
        }
        // Same margin handling for the category axis, but only on non-bar charts and only when a
        // margin is above zero.
        if (!ExportHelper.IsEmptyRect(rectangle) && chartArea.adcl().aaxp() && chartArea.adcl().aayb() != AxisKind2.None && (chartArea.adcl().aauz > 0f || chartArea.adcl().aava > 0f))
        {
            float leftMargin = chartArea.adcl().aauz;
            float rightMargin = chartArea.adcl().aava;
            if (!isBarBased)
            {
                if (fixedLayout)
                {
                    if (rectangle.X - plotBounds.X < leftMargin)
                    {
                        int shift = (int)(leftMargin - (rectangle.X - plotBounds.X));
                        rectangle.X += shift;
                        rectangle.Width -= shift;
                    }
                    if (plotBounds.Right - rectangle.Right < rightMargin)
                    {
                        int shift = (int)(rightMargin - (plotBounds.Right - rectangle.Right));
                        rectangle.Width -= shift;
                    }
                }
                else
                {
                    if (rectangle.X - chartArea.adbf < leftMargin)
                    {
                        int shift = (int)(leftMargin - (rectangle.X - chartArea.adbf));
                        chartArea.adbf -= shift;
                        chartArea.adbh += shift;
                    }
                    if (chartArea.adbf + chartArea.adbh - rectangle.Right < rightMargin)
                    {
                        int shift = (int)(rightMargin - (chartArea.adbf + chartArea.adbh - rectangle.Right));
                        chartArea.adbh += shift;
                    }
                }
            }
            if (chartArea.addl().bebw() || !chartArea.addn())
            {
                ChartLayoutHelper.ArrangeSeries(chartArea, rectangle, isBarBased);
            }
        }
        // On a horizontal series edge the series labels are measured again against the final
        // rectangle.
        PointF[] temppoint = GetLabelEdge(chartArea);
        if (temppoint[0].Y == temppoint[1].Y)
        {
            AxisGridPainter.MeasureLabels(context2D, chartArea.adds(), rectangle);
        }
        // The table height is recalculated for the final rectangle. Nothing changes unless it
        // exceeds zut(). item is the new height minus zut() as read after the zuc call, and
        // ztw.Height and the rectangle absorb it.
        if (!ExportHelper.IsEmptyRect(rectangle) && chartArea.addc())
        {
            int newTableHeight = GridRenderer2.CalculateHeight(context2D, chartArea.adcr(), rectangle);
            if (newTableHeight > chartArea.adcr().zut())
            {
                chartArea.adcr().zuc(newTableHeight);
                int item = newTableHeight - chartArea.adcr().zut();
                chartArea.adcr().ztw.Height += item;
                GetLabelCorners(chartArea);
                if (chartArea.adcw() <= 0 || isBarBased)
                {
                    if (!chartArea.addl().bebw() && chartArea.addn())
                    {
                        chartArea.adcr().ztw.Y += item;
                        rectangle.Height += item;
                    }
                    else
                    {
                        rectangle.Height -= item;
                        chartArea.adcr().ztw.Y -= item;
                    }
                }
                else
                {
                    // For indices 0,3,4,7,8 the rectangle changes by item plus Padding, and the
                    // category axis labels and both tick modes are set to None.
                    switch (rotationIndex)
                    {
                        case 0:
                        case 3:
                        case 4:
                        case 7:
                        case 8:
                            if (!chartArea.addl().bebw() && chartArea.addn())
                            {
                                rectangle.Height += item + Padding;
                            }
                            else
                            {
                                rectangle.Height -= item + Padding;
                            }
                            chartArea.adcl().aaww(AxisKind2.None);
                            chartArea.adcl().aaww(TickMode.None);
                            chartArea.adcl().aawv(TickMode.None);
                            break;
                        case 1:
                        case 2:
                        case 5:
                        case 6:
                            if (!chartArea.addl().bebw() && chartArea.addn())
                            {
                                chartArea.adcr().ztw.Y += item;
                                rectangle.Height += item;
                            }
                            else
                            {
                                rectangle.Height -= item;
                                chartArea.adcr().ztw.Y -= item;
                            }
                            break;
                    }
                }
                if (chartArea.addl().bebw() || !chartArea.addn())
                {
                    ChartLayoutHelper.ArrangeSeries(chartArea, rectangle, isBarBased);
                }
            }
        }
        // If automatic labelling is on, more than three value labels exist, and their measured
        // extent exceeds the rounded-up space (acgj() for bar charts, acgl() otherwise, ignored
        // when 0), the labels are cleared. The four flags captured earlier are restored and the
        // labels are rendered again over the same range.
        if (chartArea.addo().aaxp())
        {
            int labelExtentMeasured = AxisLabelLayout.MeasureLabelExtent(context2D, chartArea.addo(), isBarBased, chartArea.addj().aeyn(0), rectangle);
            int availableExtent = 0;
            if (isBarBased)
            {
                availableExtent = ExportHelper.CeilingToInt((double)chartArea.addx().acgj());
            }
            else
            {
                availableExtent = ExportHelper.CeilingToInt((double)chartArea.addx().acgl());
            }
            if (labelsAuto && chartArea.addo().aaur.Count > 3 && labelExtentMeasured > availableExtent && availableExtent != 0)
            {
                chartArea.addo().aaur.Clear();
                chartArea.addo().aaxq(labelsAuto);
                chartArea.addo().aaye(labelsRotated);
                chartArea.addo().aaxo(labelsCrossing);
                chartArea.addo().aaxp(labelsVisible);
                AxisLabelLayout.RenderSeries(context2D, chartArea.addo(), valueMin, valueMax, hasValueRange, chartArea.addo().aaur, chartArea.addj(), rectangle, isBarBased);
            }
        }
        // In grow mode on non-pie charts, the local rectangle and addl().auwq swap values. auwq
        // takes the grown rectangle, and the titles below are positioned from the rectangle stored
        // earlier.
        if (!chartArea.addl().bebw() && chartArea.addn() && chartArea.addw() != ChartType2.Pie3D && chartArea.addw() != ChartType2.Pie3DExploded)
        {
            Rectangle swapped = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            rectangle = new Rectangle(chartArea.addl().auwq.X, chartArea.addl().auwq.Y, chartArea.addl().auwq.Width, chartArea.addl().auwq.Height);
            chartArea.addl().auwq = new Rectangle(swapped.X, swapped.Y, swapped.Width, swapped.Height);
        }
        if (chartArea.adcl().bxsa().aixt() && chartArea.adcl().aaxp())
        {
            // Titles are positioned with the label sizes measured above. tickLength is added to
            // the category label width inside PositionAxisTitle.
            PositionAxisTitle(chartArea.adcl(), rectangle, isBarBased, valueLabelSize, categoryLabelSize, tickLength);
        }
        if (chartArea.addo().bxsa().aixt() && chartArea.addo().aaxp())
        {
            PositionAxisTitle(chartArea.addo(), rectangle, isBarBased, valueLabelSize, categoryLabelSize, tickLength);
        }
        // The series axis title is positioned the same way, using the series edge. On a flat edge
        // only X changes, and only when adcw() is not negative. On a slanted edge, indices 0,4,8
        // put it right of the labels and 3,7 left of them.
        if (chartArea.adds().bxsa().aixt() && chartArea.adds().aaxp())
        {
            Size seriesTitleExtent = seriesLabelSize;
            if (chartArea.adds().aayb() != AxisKind2.None)
            {
                seriesTitleExtent.Width += seriesTickLength;
            }
            PointF[] titleEdge = GetLabelEdge(chartArea);
            if (titleEdge[0].Y == titleEdge[1].Y)
            {
                if (chartArea.adcw() >= 0)
                {
                    chartArea.adds().bxsa().yzo().auwq.X = (int)((titleEdge[0].X + titleEdge[1].X) / 2f - (float)(chartArea.adds().bxsa().yzo().auwq.Width / 2));
                }
            }
            else
            {
                switch (rotationIndex)
                {
                    case 0:
                    case 4:
                    case 8:
                        chartArea.adds().bxsa().yzo().auwq.X = (int)((float)Math.Abs(titleEdge[0].X + titleEdge[1].X) / 2f + (float)GetRotatedExtent(chartArea, seriesTitleExtent));
                        break;
                    case 3:
                    case 7:
                        chartArea.adds().bxsa().yzo().auwq.X = (int)((float)Math.Abs(titleEdge[0].X + titleEdge[1].X) / 2f - (float)chartArea.adds().bxsa().yzo().auwq.Width - (float)GetRotatedExtent(chartArea, seriesTitleExtent));
                        break;
                }
                chartArea.adds().bxsa().yzo().auwq.Y = (int)((float)Math.Abs(titleEdge[0].Y + titleEdge[1].Y) / 2f);
            }
        }
        // For positive adcw() on indices 0,3,4,7,8 the table is placed here, since the earlier
        // branch only resized the rectangle. X comes from the leftmost of corners 0 and 1. Y is
        // that corner plus aauw and aghp, plus half of aauw when aeyp() is non-empty. The width is
        // the span of the two corners.
        if (chartArea.addc() && !isBarBased)
        {
            PointF[] tableCorners = GetLabelCorners(chartArea);
            if (chartArea.adcw() > 0 && (rotationIndex == 0 || rotationIndex == 3 || rotationIndex == 4 || rotationIndex == 7 || rotationIndex == 8))
            {
                int startIndex = tableCorners[0].X < tableCorners[1].X ? 0 : 1;
                chartArea.adcr().ztw.X = (int)tableCorners[startIndex].X;
                chartArea.adcr().ztw.Y = (int)tableCorners[startIndex].Y;
                chartArea.adcr().ztw.Y += (int)chartArea.adcl().aauw + chartArea.adaq.buum.aghp;
                if (chartArea.addj().aeyp() != null && chartArea.addj().aeyp().Length != 0)
                {
                    chartArea.adcr().ztw.Y += (int)chartArea.adcl().aauw / 2;
                }
                chartArea.adcr().ztw.Width = (int)Math.Abs(tableCorners[1].X - tableCorners[0].X);
            }
        }
        // Marks layout as finished. It is set only when the method returns normally after all
        // steps.
        chartArea.adbl = true;
    }

    /// <summary>
    /// Paints everything LayoutLabels placed, in this order: box faces, data labels, axis labels,
    /// axis titles, chart title, data table and legend. It uses the same empty-chart early return
    /// as layout. Data labels are skipped when addl().becc() is true.
    /// </summary>
    internal static void DrawLabels(ChartArea chartArea)
    {
        Canvas context2D = chartArea.rnj();
        GraphicsState graphicsState = null;
        chartArea.addj();
        if (chartArea.addj().Count == 0 || AxisLabelLayout.MaxPointCount(chartArea.addj().aeyu()) == 0)
        {
            return;
        }
        bool isBarBased = AxisLabelLayout.IsSpecialKey(chartArea.addw());
        bool skipSeries = chartArea.addl().becc();
        int serIndexFormat = chartArea.addj().aeys();
        // Two offsets are computed from the value axis and the addx() extents. barOffset feeds the
        // bar-cluster routine and valueOffset feeds the column, line and area routines.
        float barOffset = AxisLabelLayout.ComputeOffset(chartArea.addo(), chartArea.addx().acgh(), chartArea.addx().acgj(), isBarBased, chartArea.addj());
        double gapBetweenBarChartY = chartArea.addo().aaxi();
        float valueOffset = AxisLabelLayout.ComputeOffset(chartArea.addo(), chartArea.addx().acgi() - chartArea.addx().acgl(), chartArea.addx().acgl(), isBarBased, chartArea.addj());
        AxisLabelLayout.ComputeSliderPosition(chartArea.adcl(), chartArea.addx().acgi() - chartArea.addx().acgl(), chartArea.addx().acgl(), isBarBased, chartArea.addj());
        AxisLabelLayout.ComputeSliderPosition(chartArea.adcl(), chartArea.addx().acgh(), chartArea.addx().acgj(), isBarBased, chartArea.addj());
        // auxe runs before bebl is read, and display is passed to the category-axis drawing below.
        chartArea.addl().auxe();
        Rectangle display = chartArea.addl().bebl;
        ChartLayoutHelper.DrawBoxFaces(context2D, chartArea, isBarBased);
        // Each list collects label items for one placement routine. A chart type fills at most one
        // list, and all six routines are then called, including those whose lists stay empty.
        ArrayList aboveLabels = new ArrayList();
        ArrayList pointLabels = new ArrayList();
        ArrayList boxLabels = new ArrayList();
        ArrayList leaderLabels = new ArrayList();
        ArrayList rightLabels = new ArrayList();
        ArrayList centeredLabels = new ArrayList();
        Series firstSeries = (Series)chartArea.addj().aeyv()[0];
        if (!skipSeries)
        {
            // Chart types map to label builders in groups of four, apart from Line3D, the pie
            // types and the three area types. Pie charts are drawn directly and add nothing to a
            // list.
            switch (chartArea.addw())
            {
                case ChartType2.Column3DClustered:
                case ChartType2.ConicalColumn3D:
                case ChartType2.CylindricalColumn3D:
                case ChartType2.PyramidColumn3D:
                    aboveLabels.AddRange(ArcRenderer.LayoutCategorySegments(context2D, chartArea, valueOffset, gapBetweenBarChartY, serIndexFormat));
                    break;
                case ChartType2.Column3DStacked:
                case ChartType2.Cone:
                case ChartType2.Cylinder:
                case ChartType2.Pyramid:
                    aboveLabels.AddRange(ArcRenderer.LayoutPoints(context2D, chartArea, valueOffset, gapBetweenBarChartY, serIndexFormat));
                    break;
                case ChartType2.Column3D100PercentStacked:
                case ChartType2.ConeStacked:
                case ChartType2.CylinderStacked:
                case ChartType2.PyramidStacked:
                    pointLabels.AddRange(ArcRenderer.LayoutPolar(context2D, chartArea, gapBetweenBarChartY, serIndexFormat));
                    break;
                case ChartType2.Column3D:
                case ChartType2.Cone100PercentStacked:
                case ChartType2.Cylinder100PercentStacked:
                case ChartType2.Pyramid100PercentStacked:
                    pointLabels.AddRange(ArcRenderer.LayoutBarSegments(context2D, chartArea, gapBetweenBarChartY, serIndexFormat));
                    break;
                case ChartType2.Bar3DClustered:
                case ChartType2.ConicalBar:
                case ChartType2.CylindricalBar:
                case ChartType2.PyramidBar:
                    boxLabels.AddRange(SeriesRenderer2.CollectLineMarkers(context2D, chartArea, barOffset, gapBetweenBarChartY, serIndexFormat));
                    break;
                case ChartType2.Bar3DStacked:
                case ChartType2.ConicalBarStacked:
                case ChartType2.CylindricalBarStacked:
                case ChartType2.PyramidBarStacked:
                    leaderLabels.AddRange(SeriesRenderer2.CollectPointLabels(context2D, chartArea, gapBetweenBarChartY, serIndexFormat));
                    break;
                case ChartType2.Bar3D100PercentStacked:
                case ChartType2.ConicalBar100PercentStacked:
                case ChartType2.CylindricalBar100PercentStacked:
                case ChartType2.PyramidBar100PercentStacked:
                    leaderLabels.AddRange(SeriesRenderer2.aqlm(context2D, chartArea, gapBetweenBarChartY, serIndexFormat));
                    break;
                case ChartType2.Line3D:
                    rightLabels.AddRange(ArcRenderer.LayoutLineMarkers(context2D, chartArea, valueOffset, gapBetweenBarChartY, serIndexFormat));
                    break;
                case ChartType2.Pie3D:
                case ChartType2.Pie3DExploded:
                    PieChartRenderer.DrawPie(context2D, chartArea);
                    break;
                case ChartType2.Area3D:
                    centeredLabels.AddRange(ChartSeriesPainter.BuildColumnSegments(context2D, chartArea, valueOffset, gapBetweenBarChartY, serIndexFormat));
                    break;
                case ChartType2.Area3DStacked:
                    centeredLabels.AddRange(ChartSeriesPainter.BuildClusteredSegments(context2D, chartArea, valueOffset, gapBetweenBarChartY, serIndexFormat, false));
                    break;
                case ChartType2.Area3D100PercentStacked:
                    {
                        ArrayList value = ChartSeriesPainter.BuildClusteredSegments(context2D, chartArea, valueOffset, gapBetweenBarChartY, serIndexFormat, true);
                        centeredLabels.AddRange(value);
                        break;
                    }
            }
        }
        ArcRenderer.PositionLabelsAboveOrBelow(context2D, chartArea, aboveLabels);
        ArcRenderer.PositionLabelsAtPoint(context2D, chartArea, pointLabels);
        SeriesRenderer2.DrawLabelBoxes(context2D, chartArea, boxLabels);
        SeriesRenderer2.DrawLeaderLines(context2D, chartArea, leaderLabels);
        ArcRenderer.PositionLabelsRight(context2D, chartArea, rightLabels);
        ArcRenderer.PositionLabelsCentered(context2D, chartArea, centeredLabels);
        graphicsState = null;
        bool flag = false;
        // Text anti-aliasing is switched on temporarily when both bcgw() checks hold and the
        // canvas is not already anti-aliased. The previous state is saved with lpx() and restored
        // only when flag shows that it was changed.
        if (chartArea.adcp().auww().bcgw() && chartArea.addl().auww().bcgw() && chartArea.rnj().lqi() != TextRenderingHint.AntiAlias)
        {
            graphicsState = chartArea.rnj().lpx();
            flag = true;
            chartArea.rnj().lpn(TextRenderingHint.AntiAlias, false);
        }
        // Bar charts draw value labels with DrawValueLabels and category labels with
        // DrawAxisLabels. Other charts use the tick-label and category-axis painters.
        if (chartArea.addo().aaxp())
        {
            if (isBarBased)
            {
                AxisGridPainter.DrawValueLabels(context2D, chartArea.addo());
            }
            else
            {
                AxisGridPainter.DrawTickLabels(context2D, chartArea.addo());
            }
        }
        if (chartArea.adcl().aaxp())
        {
            if (isBarBased)
            {
                AxisGridPainter.DrawAxisLabels(context2D, chartArea.adcl(), serIndexFormat, display);
            }
            else
            {
                AxisGridPainter.DrawCategoryAxis(context2D, chartArea.adcl(), serIndexFormat, display, isBarBased);
            }
        }
        if (chartArea.adds().aaxp())
        {
            AxisGridPainter.bacn(context2D, chartArea.adds());
        }
        if (chartArea.adcp().auww().bcgw() && chartArea.addl().auww().bcgw() && flag)
        {
            chartArea.rnj().lpn(graphicsState);
        }
        // Titles are drawn value, category, then series. Each call also depends on addl().becc()
        // inside DrawAxisTitle.
        if (chartArea.addo().bxsa().aixt() && chartArea.addo().aaxp())
        {
            DrawAxisTitle(chartArea, context2D, chartArea.addo());
        }
        if (chartArea.adcl().bxsa().aixt() && chartArea.adcl().aaxp())
        {
            DrawAxisTitle(chartArea, context2D, chartArea.adcl());
        }
        if (chartArea.adds().bxsa().aixt() && chartArea.adds().aaxp())
        {
            DrawAxisTitle(chartArea, context2D, chartArea.adds());
        }
        if (chartArea.addu().aixt())
        {
            chartArea.addu().yzq();
        }
        if (chartArea.addc())
        {
            // The table is drawn at the ztw rectangle computed during layout.
            GridRenderer2.DrawGrid(context2D, chartArea.adcr(), chartArea.adcr().ztw.X, chartArea.adcr().ztw.Y, chartArea.adcr().ztw.Width, isBarBased, false);
        }
        // The legend repeats the anti-aliasing save and restore, using the legend's own apxo()
        // setting. It picks the per-point or per-series form through the apxj value stored during
        // layout.
        if (chartArea.addd())
        {
            graphicsState = null;
            flag = false;
            if (chartArea.adcp().auww().bcgw() && chartArea.addh().apxo().auww().bcgw() && chartArea.rnj().lqi() != TextRenderingHint.AntiAlias)
            {
                graphicsState = chartArea.rnj().lpx();
                flag = true;
                chartArea.rnj().lpn(TextRenderingHint.AntiAlias, false);
            }
            if (chartArea.addw() == ChartType2.Pie3DExploded || chartArea.addw() == ChartType2.Pie3D || chartArea.addh().apxj)
            {
                ChartLayout2.axto(context2D, chartArea.addh(), firstSeries);
            }
            else
            {
                ChartLayout2.axto(context2D, chartArea.addh(), isBarBased, firstSeries, false);
            }
            if (chartArea.adcp().auww().bcgw() && chartArea.addh().apxo().auww().bcgw() && flag)
            {
                chartArea.rnj().lpn(graphicsState);
            }
        }
    }

    /// <summary>
    /// For Pie3D and Pie3DExploded, series with knw() true are locked. Both axes lose their titles,
    /// their aawz setting and the two fill styles. adcw() is clamped to 1..90. LayoutLabels calls
    /// this only after checking that at least one series exists, so the loop body runs at least
    /// once.
    /// </summary>
    private static void ApplyPie3DSettings(ChartArea chartArea)
    {
        ChartType2 chartType = chartArea.addw();
        if (chartType == ChartType2.Pie3D || chartType == ChartType2.Pie3DExploded)
        {
            foreach (Series item in chartArea.addj())
            {
                if (item.knw())
                {
                    item.SetLocked(true);
                }
                // These axis settings are applied inside the loop, so they run once per series
                // with the same values each time.
                chartArea.adck(false);
                chartArea.adcl().aawz(false);
                chartArea.adcl().bxsa().aixk(string.Empty);
                chartArea.addo().aawz(false);
                chartArea.addo().bxsa().aixk(string.Empty);
                chartArea.adcl().bxrx().aede(FillStyle4.None);
                chartArea.adcl().bxry().aede(FillStyle4.None);
                chartArea.addo().bxrx().aede(FillStyle4.None);
                chartArea.addo().bxry().aede(FillStyle4.None);
            }
            if (chartArea.adcw() < 1)
            {
                chartArea.adcw(1);
            }
            if (chartArea.adcw() > 90)
            {
                chartArea.adcw(90);
            }
        }
    }

    /// <summary>
    /// Returns a new four-point array in which the last two corners from ComputeBarCorners swap
    /// places. Callers index [0], [1] and [2] in this order. ComputeBarCorners must return at least
    /// four points.
    /// </summary>
    internal static PointF[] GetLabelCorners(ChartArea chartArea)
    {
        PointF[] axisOutPoints = ErrorBarRenderer.ComputeBarCorners(chartArea);
        PointF[] array = new PointF[4];
        ExportHelper.ClearPoints(array);
        array[0] = axisOutPoints[0];
        array[1] = axisOutPoints[1];
        array[2] = axisOutPoints[3];
        array[3] = axisOutPoints[2];
        return array;
    }

    /// <summary>
    /// Returns two of the four corners: indices 1 and 2 when addg() is below 180, otherwise 0 and
    /// 3.
    /// </summary>
    internal static PointF[] GetLabelEdge(ChartArea chartArea)
    {
        PointF[] axisOutPoints = ErrorBarRenderer.ComputeBarCorners(chartArea);
        PointF[] array = new PointF[2];
        ExportHelper.ClearPoints(array);
        if (chartArea.addg() < 180)
        {
            array[0] = axisOutPoints[1];
            array[1] = axisOutPoints[2];
        }
        else
        {
            array[0] = axisOutPoints[0];
            array[1] = axisOutPoints[3];
        }
        return array;
    }

    /// <summary>
    /// Returns corner 0 when addg() is below 180, otherwise corner 3.
    /// </summary>
    internal static PointF GetLabelAnchor(ChartArea chartArea)
    {
        PointF[] axisOutPoints = ErrorBarRenderer.ComputeBarCorners(chartArea);
        PointF result;
        if (chartArea.addg() < 180)
        {
            result = axisOutPoints[0];
        }
        else
        {
            result = axisOutPoints[3];
        }
        return result;
    }

    /// <summary>
    /// Chooses a corner from addg(), the aaxk() scale mode and aaxo(). Maximum mode swaps corners 0
    /// and 3 compared with the other modes. The chosen X is then replaced by the slider position
    /// from ComputeSliderPosition. In Custom mode for a non-primary call, the method returns corner
    /// 2 (addg() below 180) or corner 1 early, without that X adjustment.
    /// </summary>
    internal static PointF GetAnchorPoint(ValueAxis axis, bool isPrimary)
    {
        ChartArea chartArea = axis.bxru();
        _ = AxisLabelLayout.IsSpecialKey(chartArea.addw());
        SeriesCollection chartGroup = chartArea.addj();
        PointF[] axisOutPoints = ErrorBarRenderer.ComputeBarCorners(chartArea);
        PointF result;
        if (chartArea.addg() < 180)
        {
            if (axis.aaxk() != ScaleMode.Maximum)
            {
                if (!axis.aaxo())
                {
                    result = axisOutPoints[0];
                }
                else
                {
                    result = axisOutPoints[3];
                    if (!isPrimary && axis.aaxk() == ScaleMode.Custom)
                    {
                        return axisOutPoints[2];
                    }
                }
            }
            else if (!axis.aaxo())
            {
                result = axisOutPoints[3];
            }
            else
            {
                result = axisOutPoints[0];
                if (!isPrimary && axis.aaxk() == ScaleMode.Custom)
                {
                    return axisOutPoints[2];
                }
            }
        }
        else if (axis.aaxk() != ScaleMode.Maximum)
        {
            if (!axis.aaxo())
            {
                result = axisOutPoints[3];
            }
            else
            {
                result = axisOutPoints[0];
                if (axis.aaxk() == ScaleMode.Custom)
                {
                    result = axisOutPoints[0];
                }
                if (!isPrimary && axis.aaxk() == ScaleMode.Custom)
                {
                    return axisOutPoints[1];
                }
            }
        }
        else if (!axis.aaxo())
        {
            result = axisOutPoints[0];
        }
        else
        {
            result = axisOutPoints[3];
            if (axis.aaxk() == ScaleMode.Custom)
            {
                result = axisOutPoints[0];
            }
            if (!isPrimary && axis.aaxk() == ScaleMode.Custom)
            {
                return axisOutPoints[1];
            }
        }
        float num = AxisLabelLayout.ComputeSliderPosition(chartArea.adcl(), result.X, chartArea.addx().acgj(), false, chartGroup);
        result.X = num;
        return result;
    }

    /// <summary>
    /// With the value axis set to NextToAxis, the position comes from the category axis anchor as
    /// primary. Otherwise, below 180 it is corner 0 for aauu 1 and corner 2 for others; at 180 or
    /// above it is corner 1 for aauu 2 and corner 3 for others.
    /// </summary>
    internal static PointF GetLabelPosition(ChartArea chartArea)
    {
        ValueAxis categoryAxis = chartArea.adcl();
        ValueAxis valueAxis = chartArea.addo();
        if (valueAxis.aayb() == AxisKind2.NextToAxis)
        {
            return GetAnchorPoint(categoryAxis, true);
        }
        PointF[] axisOutPoints = ErrorBarRenderer.ComputeBarCorners(chartArea);
        PointF result;
        if (chartArea.addg() < 180)
        {
            if (valueAxis.aauu == 1)
            {
                result = axisOutPoints[0];
            }
            else
            {
                result = axisOutPoints[2];
            }
        }
        else if (valueAxis.aauu == 2)
        {
            result = axisOutPoints[1];
        }
        else
        {
            result = axisOutPoints[3];
        }
        return result;
    }

    /// <summary>
    /// Draws the axis title only when addl().becc() is false, the same flag that suppresses data
    /// labels.
    /// </summary>
    private static void DrawAxisTitle(ChartArea chartArea, Canvas context2D, ValueAxis axis)
    {
        if (!chartArea.addl().becc())
        {
            axis.bxsa().yzq();
        }
    }

    /// <summary>
    /// Width taken by a label block at the chart's rotation. The angle is addg() modulo 90, folded
    /// to at most 45 (70 becomes 20, 100 becomes 10). Indices 0,3,4,7,8 use width as the main
    /// extent and height as the cross extent; other indices swap them. Example: size 60×12 at
    /// addg() 30 gives 60 + 12 × sin 30° = 66.
    /// </summary>
    private static int GetRotatedExtent(ChartArea chartArea, Size labelSize)
    {
        int angle = chartArea.addg() % 90;
        if (angle >= 90 - angle)
        {
            angle = 90 - angle;
        }
        int quadrant = chartArea.addg() / 45;
        int mainExtent = 0;
        int crossExtent = 0;
        switch (quadrant)
        {
            default:
                mainExtent = labelSize.Height;
                crossExtent = labelSize.Width;
                break;
            case 0:
            case 3:
            case 4:
            case 7:
            case 8:
                mainExtent = labelSize.Width;
                crossExtent = labelSize.Height;
                break;
        }
        int width = (int)(crossExtent * Math.Sin((double)angle * 3.1415926535897931 / 180.0));
        return mainExtent + width;
    }

    /// <summary>
    /// Makes room for a category or value title during early layout and arranges the series again.
    /// A value axis flips the bar flag, so the title goes to the side for a category axis on bar
    /// charts or a value axis on others, and otherwise to the bottom. The rectangle only shrinks
    /// here. With negative adcw() on the bottom path no size is taken.
    /// </summary>
    private static void LayoutAxisTitle(Canvas context2D, ValueAxis axis, Rectangle arrangedBounds, ref Rectangle rect, bool isBarBased)
    {
        bool originalBarBased = isBarBased;
        Size size = Size.Empty;
        ChartArea chartArea = axis.bxru();
        if (axis.aaxf() == AxisKind.Value)
        {
            isBarBased = !isBarBased;
        }
        // Side title: measured at 80% of the rectangle. Left of acgm(), the rectangle moves right
        // by the title width if the anchor is within that width of arrangedBounds. On the right,
        // the title is placed against the right edge, centred vertically, and the rectangle
        // narrows.
        if (isBarBased)
        {
            SizeF desiredSize = new SizeF((float)rect.Width * 0.8f, (float)rect.Height * 0.8f);
            size = axis.bxsa().yzo(desiredSize);
            axis.bxsa().yzo().auwq.Size = size;
            PointF item = GetLabelAnchor(chartArea);
            if (item.X < chartArea.addx().acgm())
            {
                if ((int)(item.X - (float)arrangedBounds.X) < size.Width)
                {
                    rect.X += size.Width;
                    rect.Width -= size.Width;
                }
            }
            else if ((int)((float)rect.Right - item.X) < size.Width)
            {
                axis.bxsa().yzo().auwq.X = rect.Right - size.Width;
                axis.bxsa().yzo().auwq.Y = rect.Y + (rect.Height - size.Height) / 2;
                rect.Width -= size.Width;
            }
            ChartLayoutHelper.ArrangeSeries(chartArea, rect, isBarBased);
            return;
        }
        PointF[] corners = GetLabelCorners(chartArea);
        // At adcw() == 0 the title is measured at 80% width and 70% height and placed Padding
        // above the bottom. The rectangle shortens if the space below corner 0 cannot hold the
        // title plus Padding.
        if (chartArea.adcw() == 0)
        {
            size = axis.bxsa().yzo(new SizeF((float)rect.Width * 0.8f, (float)rect.Height * 0.7f));
            axis.bxsa().yzo().auwq.Size = size;
            axis.bxsa().yzo().auwq.Y = rect.Bottom - size.Height - Padding;
            int space = rect.Bottom - (int)corners[0].Y;
            if (space < size.Height + Padding)
            {
                rect.Height -= size.Height + Padding - space;
            }
        }
        else if (chartArea.adcw() > 0)
        {
            if (corners[0].Y == corners[1].Y)
            {
                size = axis.bxsa().yzo(new SizeF((float)rect.Width * 0.8f, (float)rect.Height * 0.7f));
                axis.bxsa().yzo().auwq.Size = size;
                // On a flat edge, bar charts place the title Padding above the current bottom.
                // Other charts use arrangedBounds.Bottom less four Paddings.
                if (originalBarBased)
                {
                    axis.bxsa().yzo().auwq.Y = rect.Bottom - size.Height - Padding;
                }
                else
                {
                    axis.bxsa().yzo().auwq.Y = arrangedBounds.Bottom - size.Height - Padding * 4;
                }
                int space = rect.Bottom - (int)corners[0].Y;
                if (space < size.Height + Padding)
                {
                    rect.Height -= size.Height + Padding - space;
                }
            }
            else
            {
                // On a slanted edge the title is measured at 30% of the rectangle. Indices 2,6
                // check room right of the corner midpoint and 1,5 check room left. The height is
                // checked against the corners' mean Y.
                size = axis.bxsa().yzo(new SizeF((float)rect.Width * 0.3f, (float)rect.Height * 0.3f));
                axis.bxsa().yzo().auwq.Size = size;
                int quadrant = chartArea.addg() / 45;
                switch (quadrant)
                {
                    case 2:
                    case 6:
                        if (rect.Right - (int)Math.Abs(corners[0].X + corners[1].X) / 2 < size.Width)
                        {
                            int overflow = size.Width - (rect.Right - (int)Math.Abs(corners[0].X + corners[1].X) / 2);
                            rect.Width -= overflow;
                        }
                        break;
                    case 1:
                    case 5:
                        if ((int)Math.Abs(corners[0].X + corners[1].X) / 2 - rect.X < size.Width)
                        {
                            int overflow = size.Width - ((int)Math.Abs(corners[0].X + corners[1].X) / 2 - rect.X);
                            rect.X += overflow;
                            rect.Width -= overflow;
                        }
                        break;
                }
                if (rect.Bottom - (int)Math.Abs(corners[0].Y + corners[1].Y) / 2 < size.Height)
                {
                    rect.Height -= size.Height + Padding - (rect.Bottom - (int)Math.Abs(corners[0].Y + corners[1].Y) / 2);
                }
            }
        }
        ChartLayoutHelper.ArrangeSeries(chartArea, rect, isBarBased);
    }

    /// <summary>
    /// Makes room for the series axis title, growing or shrinking by the same mode test as
    /// LayoutLabels. An empty rectangle returns at once. A negative adcw() clears the title text,
    /// so nothing is placed for it later.
    /// </summary>
    private static void LayoutSeriesAxisTitle(Canvas context2D, ValueAxis axis, ref Rectangle rect)
    {
        if (ExportHelper.IsEmptyRect(rect))
        {
            return;
        }
        Size size = Size.Empty;
        ChartArea chartArea = axis.bxru();
        PointF[] axisOutPoints = GetLabelEdge(chartArea);
        // The flat and zero-tilt cases share the same sizing. The rectangle changes by the
        // shortfall between the space below edge point 0 and the title height plus Padding.
        if (chartArea.adcw() == 0)
        {
            size = axis.bxsa().yzo(new SizeF((float)rect.Width * 0.8f, (float)rect.Height * 0.7f));
            axis.bxsa().yzo().auwq.Size = size;
            axis.bxsa().yzo().auwq.Y = rect.Bottom - size.Height - Padding;
            int space = rect.Bottom - (int)axisOutPoints[0].Y;
            if (!chartArea.addl().bebw() && chartArea.addn())
            {
                if (space < size.Height + Padding)
                {
                    rect.Height += size.Height + Padding - space;
                }
            }
            else if (space < size.Height + Padding)
            {
                rect.Height -= size.Height + Padding - space;
            }
        }
        else if (chartArea.adcw() > 0)
        {
            if (axisOutPoints[0].Y == axisOutPoints[1].Y)
            {
                size = axis.bxsa().yzo(new SizeF((float)rect.Width * 0.8f, (float)rect.Height * 0.7f));
                axis.bxsa().yzo().auwq.Size = size;
                axis.bxsa().yzo().auwq.Y = rect.Bottom - size.Height - Padding;
                if (!chartArea.addl().bebw() && chartArea.addn())
                {
                    int num2 = rect.Bottom - (int)axisOutPoints[0].Y;
                    if (num2 < size.Height + Padding)
                    {
                        rect.Height += size.Height + Padding - num2;
                    }
                }
                else
                {
                    int num3 = rect.Bottom - (int)axisOutPoints[0].Y;
                    if (num3 < size.Height + Padding)
                    {
                        rect.Height -= size.Height + Padding - num3;
                    }
                }
            }
            else
            {
                size = axis.bxsa().yzo(new SizeF((float)rect.Width * 0.3f, (float)rect.Height * 0.3f));
                axis.bxsa().yzo().auwq.Size = size;
                // Slanted edges use the series-axis index groups: 0,4,8 check the right side and
                // 3,7 the left.
                int quadrant = chartArea.addg() / 45;
                switch (quadrant)
                {
                    case 0:
                    case 4:
                    case 8:
                        if (rect.Right - (int)Math.Abs(axisOutPoints[0].X + axisOutPoints[1].X) / 2 < size.Width)
                        {
                            int num5 = size.Width - (rect.Right - (int)Math.Abs(axisOutPoints[0].X + axisOutPoints[1].X) / 2);
                            if (!chartArea.addl().bebw() && chartArea.addn())
                            {
                                rect.Width += num5;
                            }
                            else
                            {
                                rect.Width -= num5;
                            }
                        }
                        break;
                    case 3:
                    case 7:
                        if ((int)Math.Abs(axisOutPoints[0].X + axisOutPoints[1].X) / 2 - rect.X < size.Width)
                        {
                            int num6 = size.Width - ((int)Math.Abs(axisOutPoints[0].X + axisOutPoints[1].X) / 2 - rect.X);
                            if (!chartArea.addl().bebw() && chartArea.addn())
                            {
                                rect.X -= num6;
                                rect.Width += num6;
                            }
                            else
                            {
                                rect.X += num6;
                                rect.Width -= num6;
                            }
                        }
                        break;
                }
                if (rect.Bottom - (int)Math.Abs(axisOutPoints[0].Y + axisOutPoints[1].Y) / 2 < size.Height)
                {
                    if (!chartArea.addl().bebw() && chartArea.addn())
                    {
                        rect.Height += size.Height + Padding - (rect.Bottom - (int)Math.Abs(axisOutPoints[0].Y + axisOutPoints[1].Y) / 2);
                    }
                    else
                    {
                        rect.Height -= size.Height + Padding - (rect.Bottom - (int)Math.Abs(axisOutPoints[0].Y + axisOutPoints[1].Y) / 2);
                    }
                }
            }
            // The series are rearranged only in shrink mode, and only in the positive-adcw()
            // branch.
            if (chartArea.addl().bebw() || !chartArea.addn())
            {
                ChartLayoutHelper.ArrangeSeries(chartArea, rect, false);
            }
        }
        else
        {
            axis.bxsa().aixk(string.Empty);
        }
    }

    /// <summary>
    /// Places a title next to labels that are already measured. Value axes use the value label size
    /// and flip the bar flag, as LayoutAxisTitle does. Category axes use the category label size
    /// plus tickLength when labels are shown.
    /// </summary>
    private static void PositionAxisTitle(ValueAxis axis, Rectangle rect, bool isBarBased, Size valueLabelSize, Size categoryLabelSize, int tickLength)
    {
        bool flag = isBarBased;
        Size size = Size.Empty;
        ChartArea chartArea = axis.bxru();
        if (axis.aaxf() == AxisKind.Value)
        {
            size = valueLabelSize;
            flag = !isBarBased;
        }
        else
        {
            size = categoryLabelSize;
            if (axis.aayb() != AxisKind2.None)
            {
                size.Width += tickLength;
            }
        }
        // Side placement: left of acgm(), the title sits before the labels, or directly before the
        // anchor when the axis has no labels. On the right, it is placed only if the title fits
        // before the rectangle's right edge. Y centres the title on the anchor less half of
        // acgl().
        if (flag)
        {
            Size titleSize = axis.bxsa().yzo().auwq.Size;
            PointF item = GetLabelAnchor(chartArea);
            if (item.X < chartArea.addx().acgm())
            {
                axis.bxsa().yzo().auwq.X = ((axis.aayb() != AxisKind2.None) ? ((int)(item.X - (float)size.Width - (float)titleSize.Width)) : ((int)(item.X - (float)titleSize.Width)));
                axis.bxsa().yzo().auwq.Y = (int)(item.Y - chartArea.addx().acgl() / 2f - (float)(titleSize.Height / 2));
            }
            else if ((int)((float)rect.Right - item.X) >= titleSize.Width)
            {
                axis.bxsa().yzo().auwq.X = ((axis.aayb() != AxisKind2.None) ? ((int)(item.X + (float)size.Width)) : ((int)item.X));
                axis.bxsa().yzo().auwq.Y = (int)(item.Y - chartArea.addx().acgl() / 2f - (float)(titleSize.Height / 2));
            }
        }
        else
        {
            // Bottom placement: a flat edge centres X on the corners when adcw() is not negative.
            // A slanted edge puts the title left of the labels for addg() in 45..89 or 225..269
            // and right otherwise, at the corners' mean Y.
            PointF[] array = GetLabelCorners(chartArea);
            if (array[0].Y == array[1].Y)
            {
                if (chartArea.adcw() >= 0)
                {
                    axis.bxsa().yzo().auwq.X = (int)((array[0].X + array[1].X) / 2f - (float)(axis.bxsa().yzo().auwq.Width / 2));
                }
            }
            else
            {
                if ((chartArea.addg() >= 45 && chartArea.addg() < 90) || (chartArea.addg() >= 225 && chartArea.addg() < 270))
                {
                    axis.bxsa().yzo().auwq.X = (int)((float)Math.Abs(array[0].X + array[1].X) / 2f - (float)axis.bxsa().yzo().auwq.Width - (float)GetRotatedExtent(chartArea, size));
                }
                else
                {
                    axis.bxsa().yzo().auwq.X = (int)((float)Math.Abs(array[0].X + array[1].X) / 2f + (float)GetRotatedExtent(chartArea, size));
                }
                axis.bxsa().yzo().auwq.Y = (int)((float)Math.Abs(array[0].Y + array[1].Y) / 2f);
            }
        }
    }

    /// <summary>
    /// Appends each series' knf() value to the series axis label list in series order. Then it sets
    /// the axis values from the series count; three series give aawy(3.0).
    /// </summary>
    private static void BuildSeriesAxisLabels(ChartArea chartArea)
    {
        ValueAxis seriesAxis = chartArea.adds();
        ArrayList labels = chartArea.adds().aaur;
        IList seriesList = chartArea.addj().aeyv();
        for (int i = 0; i < seriesList.Count; i++)
        {
            Series series = (Series)seriesList[i];
            labels.Add(series.knf());
        }
        seriesAxis.aaxb(0.0);
        seriesAxis.aawy((double)seriesList.Count);
        seriesAxis.aawx((double)seriesAxis.aayf());
        seriesAxis.aawz(seriesAxis.aaxu() / 2.0);
    }

    /// <summary>
    /// Stacked and 100% stacked 3D area charts get adcv(20). Other types keep their value.
    /// </summary>
    private static void ApplyDepthGap(ChartArea chartArea)
    {
        if (chartArea.addw() == ChartType2.Area3DStacked || chartArea.addw() == ChartType2.Area3D100PercentStacked)
        {
            chartArea.adcv(20);
        }
    }

    /// <summary>
    /// Grow-mode probe for value-axis label space. Each expansion that crosses the chart bounds (0,
    /// cdem, cden) is clamped and returns true. An expansion that stays inside is undone by
    /// restoring outerRect unless testprocess is true. Example: X 20 expanded by 30 gives −10,
    /// which is clamped to 0 with width outerRect.Width + outerRect.X.
    /// </summary>
    private static bool TryExpandForValueAxis(ChartArea chartArea, ref Rectangle rect, Rectangle outerRect, SeriesCollection chartGroup, bool isBarBased, bool wantrotation, int rotationindex, bool testprocess)
    {
        Size desiredSize = AxisGridPainter.MeasureAxisLabels(chartArea.rnj(), chartArea.addo(), chartGroup.aeyn(0), isBarBased);
        int num = 0;
        if (!ExportHelper.IsEmptyRect(rect))
        {
            if (chartArea.addo().aayb() != AxisKind2.None && chartArea.addo().aaxp())
            {
                AxisLabelLayout.UpdateDockState(chartArea.addo(), chartArea.adcl(), chartGroup, chartArea);
                if (!isBarBased)
                {
                    // Here the label point comes from GetLabelAnchor, while LayoutLabels uses
                    // GetLabelPosition for the same check, so the two can test different corners.
                    PointF item = GetLabelAnchor(chartArea);
                    if (item.X < chartArea.addx().acgm())
                    {
                        int num2 = (int)(item.X - rect.X);
                        if (!wantrotation)
                        {
                            Size size = chartArea.addo().bxsa().yzo().auwq.Size;
                            num2 -= size.Width;
                        }
                        num = desiredSize.Width;
                        if (chartArea.addc())
                        {
                            Size size2 = chartArea.adcr().zus();
                            num -= size2.Width;
                        }
                        // The grow-mode test is part of each condition, so in shrink mode this
                        // method changes nothing and returns false.
                        if (num2 < num && !chartArea.addl().bebw() && chartArea.addn())
                        {
                            rect.X -= num;
                            rect.Width += num;
                            if (rect.X < 0)
                            {
                                rect.X = 0;
                                rect.Width = outerRect.Width + outerRect.X;
                                return true;
                            }
                            if (!testprocess)
                            {
                                rect = outerRect;
                            }
                        }
                    }
                    else if ((int)((float)rect.Right - item.X) < desiredSize.Width && !chartArea.addl().bebw() && chartArea.addn())
                    {
                        rect.Width += desiredSize.Width;
                        if (rect.Right > chartArea.cdem)
                        {
                            rect.Width = chartArea.cdem - rect.X;
                            return true;
                        }
                        if (!testprocess)
                        {
                            rect = outerRect;
                        }
                    }
                    if (chartArea.adcw() >= 0)
                    {
                        if ((rotationindex == 1 || rotationindex == 2 || rotationindex == 5 || rotationindex == 6) && (float)rect.Bottom - item.Y < (float)(desiredSize.Height / 2) && !chartArea.addl().bebw() && chartArea.addn())
                        {
                            rect.Height += desiredSize.Height / 2;
                            if (rect.Bottom > chartArea.cden)
                            {
                                rect.Height = chartArea.cden - rect.Y;
                                return true;
                            }
                            if (!testprocess)
                            {
                                rect = outerRect;
                            }
                        }
                    }
                    else
                    {
                        if (item.Y - chartArea.addx().acgl() - rect.Y < desiredSize.Height / 2 && !chartArea.addl().bebw() && chartArea.addn())
                        {
                            rect.Y -= desiredSize.Height / 2;
                            if (rect.Y < 0)
                            {
                                rect.Y = 0;
                                rect.Height = outerRect.Height + outerRect.Y;
                                return true;
                            }
                            if (!testprocess)
                            {
                                rect = outerRect;
                            }
                        }
                        if (!chartArea.addl().bebw() && chartArea.addn())
                        {
                            rect.Height += desiredSize.Height / 2;
                            if (rect.Bottom > chartArea.cden)
                            {
                                rect.Height = chartArea.cden - rect.Y;
                                return true;
                            }
                            if (!testprocess)
                            {
                                rect = outerRect;
                            }
                        }
                    }
                }
                else
                {
                    // Bar-based branch: aauu 1 can extend the bottom and aauu 2 the top, each
                    // clamped to the chart bounds.
                    PointF[] axisOutPoints = GetLabelCorners(chartArea);
                    int num5 = desiredSize.Height;
                    if (chartArea.addo().aauu == 1)
                    {
                        if (rect.Bottom - (int)axisOutPoints[0].Y < num5 && !chartArea.addl().bebw() && chartArea.addn())
                        {
                            rect.Height += num5 - (rect.Bottom - (int)axisOutPoints[0].Y);
                            if (rect.Bottom > chartArea.cden)
                            {
                                rect.Height = chartArea.cden - rect.Y;
                                return true;
                            }
                            if (!testprocess)
                            {
                                rect = outerRect;
                            }
                        }
                    }
                    else if (chartArea.addo().aauu == 2)
                    {
                        float num6 = chartArea.addx().acgl();
                        if ((int)(axisOutPoints[2].Y - num6) - rect.Top < num5)
                        {
                            int num7 = num5 - ((int)(axisOutPoints[2].Y - num6) - rect.Top);
                            if (!chartArea.addl().bebw() && chartArea.addn())
                            {
                                rect.Y -= num7;
                                rect.Height += num7;
                                if (rect.Y < 0)
                                {
                                    rect.Y = 0;
                                    rect.Height = outerRect.Height + outerRect.Y;
                                    return true;
                                }
                                if (!testprocess)
                                {
                                    rect = outerRect;
                                }
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Grow-mode probe for category-axis label space, with the same clamp-and-return-true or
    /// restore-outerRect rule as the value probe. anotherrotationindex is the point count passed by
    /// LayoutLabels and divides the vertical corner span. desiresize and widthn are the label size
    /// and tick length measured by the caller.
    /// </summary>
    private static bool TryExpandForCategoryAxis(ChartArea chartArea, ref Rectangle rect, Rectangle outerRect, SeriesCollection chartGroup, bool isBarBased, bool wantrotation, int rotationindex, int anotherrotationindex, bool testprocess, Size desiresize, int widthn)
    {
        if (chartArea.adcl().aayb() != AxisKind2.None && chartArea.adcl().aaxp())
        {
            Size size = new Size(0, 0);
            if (chartArea.adcl().bxsa().aixt())
            {
                size = chartArea.adcl().bxsa().yzo().auwq.Size;
            }
            if (!isBarBased)
            {
                PointF[] value = GetLabelCorners(chartArea);
                int num = 0;
                if (value[0].Y < value[1].Y)
                {
                    num = 1;
                }
                float num2 = Math.Abs((value[1].Y - value[0].Y) / (float)anotherrotationindex);
                int num3 = desiresize.Height + widthn;
                if (chartArea.adcw() >= 0)
                {
                    if (value[0].Y == value[1].Y)
                    {
                        if (rect.Bottom - size.Height - (int)value[0].Y < num3 && !chartArea.addl().bebw() && chartArea.addn())
                        {
                            rect.Height += num3 - (rect.Bottom - size.Height - (int)value[0].Y);
                            if (rect.Bottom > chartArea.cden)
                            {
                                rect.Height = chartArea.cden - rect.Y;
                                return true;
                            }
                            if (!testprocess)
                            {
                                rect = outerRect;
                            }
                        }
                    }
                    else
                    {
                        Size sizetemp6 = desiresize;
                        if (chartArea.adcl().aayb() != AxisKind2.None)
                        {
                            sizetemp6.Width += widthn;
                        }
                        // Uses the category index groups: 2,6 for the right side and 1,5 for the
                        // left.
                        int num4 = size.Width + GetRotatedExtent(chartArea, sizetemp6);
                        switch (rotationindex)
                        {
                            case 2:
                            case 6:
                                if (rect.Right - (int)Math.Abs(value[0].X + value[1].X) / 2 < num4)
                                {
                                    int num5 = num4 - (rect.Right - (int)Math.Abs(value[0].X + value[1].X) / 2);
                                    if (!chartArea.addl().bebw() && chartArea.addn())
                                    {
                                        rect.Width += num5;
                                        if (rect.Right > chartArea.cdem)
                                        {
                                            rect.Width = chartArea.cdem - rect.X;
                                            return true;
                                        }
                                        if (!testprocess)
                                        {
                                            rect = outerRect;
                                        }
                                    }
                                }
                                break;
                            case 1:
                            case 5:
                                if ((int)Math.Abs(value[0].X + value[1].X) / 2 - rect.X < num4)
                                {
                                    int num6 = num4 - ((int)Math.Abs(value[0].X + value[1].X) / 2 - rect.X);
                                    if (!chartArea.addl().bebw() && chartArea.addn())
                                    {
                                        rect.X -= num6;
                                        rect.Width += num6;
                                        if (rect.X < 0)
                                        {
                                            rect.X = 0;
                                            rect.Width = outerRect.Width + outerRect.X;
                                            return true;
                                        }
                                        if (!testprocess)
                                        {
                                            rect = outerRect;
                                        }
                                    }
                                }
                                break;
                        }
                        float num7 = num2 * (float)Math.Sin((double)chartArea.adcw() * 3.1415926535897931 / 180.0);
                        if ((int)((float)rect.Bottom - value[num].Y + num7) < desiresize.Height && !chartArea.addl().bebw() && chartArea.addn())
                        {
                            rect.Height += desiresize.Height - (int)((float)rect.Bottom - value[num].Y + num7);
                            if (rect.Bottom > chartArea.cden)
                            {
                                rect.Height = chartArea.cden - rect.Y;
                                return true;
                            }
                            if (!testprocess)
                            {
                                rect = outerRect;
                            }
                        }
                    }
                }
            }
            else
            {
                // For bar charts the rectangle extends left by label width plus ticks. If X goes
                // below 0, it is clamped and the value probe runs again with testprocess true so
                // its expansions stay. The method then returns true whatever that probe returns.
                PointF item = GetLabelAnchor(chartArea);
                int num8 = desiresize.Width + widthn;
                if ((int)(item.X - (float)rect.X) < num8 && !chartArea.addl().bebw() && chartArea.addn())
                {
                    rect.X -= num8;
                    rect.Width += num8;
                    if (rect.X < 0)
                    {
                        rect.X = 0;
                        rect.Width = outerRect.Width + outerRect.X;
                        TryExpandForValueAxis(chartArea, ref rect, outerRect, chartGroup, isBarBased, wantrotation, rotationindex, true);
                        return true;
                    }
                    if (!testprocess)
                    {
                        rect = outerRect;
                    }
                }
            }
        }
        return false;
    }
}
