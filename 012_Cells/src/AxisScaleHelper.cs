internal sealed partial class AxisScaleHelper
{
    /// <summary>
    /// Lays out a whole chart on context in one pass, in a fixed order. It splits the series into
    /// the two axis groups and merges or separates their axis sections. It then reserves space on
    /// the canvas, first for the chart title, then for the content built when addd() is true, then
    /// for the four axis titles. Next it applies manual or automatic plot bounds, space for the
    /// data table, the value ranges and their axis layout, the label and padding adjustments, and
    /// finally the line endpoints of every axis. Each stage changes plotArea by ref, so every later
    /// measurement sees the space that is left.
    /// </summary>
    internal static void RenderChart(ChartContext context)
    {
        // True when the first primary series' bwyz() passes IsSpecialKind. Every primary-axis step
        // below then swaps width and height limits, and the horizontal and vertical line
        // placement, based on this flag.
        bool primaryRotated;
        bool secondaryRotated;
        // The canvas is fetched once at the start and shared by every measure and layout call
        // below.
        Canvas canvas = context.rnj();
        ChartSeries3 firstPrimary;
        System.Drawing.Rectangle plotArea;
        SeriesCollection3 primarySeries;
        SeriesCollection3 secondarySeries;
        ChartSeries3 firstSecondary;
        bool boundsValid;
        float valueStartPad;
        float valueEndPad;
        float categoryStartPad;
        float categoryEndPad;
        // allSeries is the full collection; it is split into primarySeries and secondarySeries
        // below, and later steps still use it for merged labels, ticks and ApplyAxisRange.
        SeriesCollection3 allSeries = context.axnq();
        // Nothing is laid out when there are no series, or when GetMaxPointCount over azfs() is
        // zero, so a chart whose series have no points returns here. axmq is not set on this path.
        if (context.axnq().Count == 0 || GetMaxPointCount(context.axnq().azfs()) == 0)
        {
            return;
        }
        System.Collections.IEnumerator enumerator;
        // A non-empty ResolveTitle result calls kne(false) on every series before any grouping
        // happens.
        if (ResolveTitle(context) != string.Empty)
        {
            enumerator = allSeries.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ((ChartSeries3)enumerator.Current).kne(false);
                }
            }
            finally
            {
                // Standard foreach lowering: the enumerator is disposed in finally only if it
                // implements IDisposable, so an early exception still releases it.
                System.IDisposable disposable = enumerator as System.IDisposable;
                if (!(disposable == null))
                {
                    disposable.Dispose();
                }
            }
        }
        // Both collections are built on the same context. The split sends a series to primary only
        // when bwyy() is AxisGroup.Primary; every other value goes to the secondary group.
        primarySeries = new SeriesCollection3(context);
        secondarySeries = new SeriesCollection3(context);
        enumerator = allSeries.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                ChartSeries3 series = (ChartSeries3)enumerator.Current;
                if (series.bwyy() == AxisGroup.Primary)
                {
                    primarySeries.azfl(series);
                }
                else
                {
                    secondarySeries.azfl(series);
                }
            }
        }
        finally
        {
            System.IDisposable disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        firstPrimary = primarySeries.azfl(0);
        // A placeholder Column series is created so that firstSecondary is never null. Later calls
        // to bwyz(), bwzo() and IsSpecialKind then work even when the chart has no secondary
        // series.
        firstSecondary = new ChartSeries3(context, null, ChartType2.Column);
        if (secondarySeries.Count > 0)
        {
            firstSecondary = (ChartSeries3)secondarySeries[0];
        }
        // ResetItems runs after the split and before the section flags are computed, so the flags
        // are derived from the reset state of both groups.
        ResetItems(context, primarySeries, secondarySeries);
        primaryRotated = IsSpecialKind(firstPrimary.bwyz());
        secondaryRotated = IsSpecialKind(firstSecondary.bwyz());
        // When IsSuppressed holds for axnl() and the two groups' subreports, and both groups have
        // the same rotation, a single merged section is used. Flags are computed from allSeries
        // onto axnk(), aavg and aaxb() are copied to axnl(), and aavh is set on both. aavh later
        // selects merged labels and the label copy onto axnl(). With mixed rotation, or when
        // IsSuppressed is false, each group keeps its own section.
        if (IsSuppressed(context.axnl(), AllSubreports(primarySeries), AllSubreports(secondarySeries)))
        {
            if (primaryRotated == secondaryRotated)
            {
                UpdateSectionFlags(allSeries, context.axnk());
                context.axnl().aavg = context.axnk().aavg;
                context.axnl().aawv(context.axnk().aaxb());
                context.axnl().aavh = true;
                context.axnk().aavh = true;
            }
            else
            {
                UpdateSectionFlags(primarySeries, context.axnk());
                UpdateSectionFlags(secondarySeries, context.axnl());
            }
        }
        else
        {
            UpdateSectionFlags(primarySeries, context.axnk());
            UpdateSectionFlags(secondarySeries, context.axnl());
        }
        // azff and azfg are raised only when the matching addk() lists (pqd and pqe) are
        // non-empty.
        if (context.addk().pqd().Count > 0)
        {
            context.axnq().azff = true;
        }
        if (context.addk().pqe().Count > 0)
        {
            context.axnq().azfg = true;
        }
        // Each of pqd() and pqe() is passed first through GroupItemsByLevel and then through
        // GetLeafItems, and the results go to azfl and azfm in that order.
        context.axnq().azfl(GroupItemsByLevel(context.axnq().pqd()));
        context.axnq().azfm(GroupItemsByLevel(context.axnq().pqe()));
        context.axnq().azfl(GetLeafItems(context.axnq().pqd()));
        context.axnq().azfm(GetLeafItems(context.axnq().pqe()));
        // Only the merged case (aavh on axnl) copies axis settings between adcm() and adco() and
        // swaps the series collections. This happens before AdjustAllSections, so the adjustment
        // sees the swapped state.
        if (context.axnl().aavh)
        {
            CopyAxisSettings(context.adco(), context.adcm());
            SwapSeriesCollections(context);
        }
        AdjustAllSections(context);
        // Pruning and log scaling are applied per group: axnk() and axns() take the primary
        // series, and axnl() and axnt() take the secondary series. The log scaling uses
        // firstPrimary or the placeholder or first secondary series.
        SectionBorders.PruneByRange(context.axnk(), context.axnq().azfl(), primarySeries);
        SectionBorders.PruneByRange(context.axnl(), context.axnq().azfm(), secondarySeries);
        SectionBorders.ApplyLogScaling(context.axnk(), context.axns(), primarySeries, firstPrimary);
        SectionBorders.ApplyLogScaling(context.axnl(), context.axnt(), secondarySeries, firstSecondary);
        SetAxisReversals(context, primaryRotated, secondaryRotated);
        // The IsCheckableBlock result is stored on axnp().afbi. It also widens the single-axis
        // series-label branch below beyond pie and doughnut charts.
        bool checkable = BorderStyleFactory.IsCheckableBlock(context);
        context.axnp().afbi = checkable;
        StyleRows(context);
        // Margins grow with canvas height using integer division. For cdjc = 600, top = 10 + 400 /
        // 200 = 12. For cdjc = 100 the quotient truncates to 0, so top = 10. With cdjb = 800,
        // plotArea starts as (10, 12, 780, 578) and axml as (0, 0, 794, 594).
        int top = 10 + (context.cdjc - 200) / 200;
        plotArea = new System.Drawing.Rectangle(10, top, context.cdjb - 20, context.cdjc - 10 - top);
        context.axml = new System.Drawing.Rectangle(0, 0, context.cdjb - top / 2, context.cdjc - top / 2);
        if (context.axnv().aixt())
        {
            // The title may use up to 80% of the plot width and 50% of its height, so for a 780 ×
            // 578 area the limit is 624 × 289.2. The title is centered horizontally on the full
            // canvas width, not on the plot width.
            System.Drawing.SizeF titleLimit = new System.Drawing.SizeF((float)plotArea.Width * 0.8f, (float)plotArea.Height * 0.5f);
            System.Drawing.Size titleSize = ElementRenderer.MeasureText(canvas, context.axnv(), titleLimit);
            context.axnv().atkt().akvj.X = (context.cdjb - titleSize.Width) / 2;
            context.axnv().atkt().akvj.Y = top;
            context.axnv().atkt().akvj.Size = titleSize;
            // The gap below the title also scales with height. For cdjc = 600 it is 15 + 400 / 40
            // = 25, so a 30-pixel title moves plotArea down by 55 and axml down by 40, because
            // axml uses a fixed 10-pixel gap.
            int titleGap = 15 + (context.cdjc - 200) / 40;
            plotArea.Y += titleSize.Height + titleGap;
            plotArea.Height -= titleSize.Height + titleGap;
            context.axml.Y += titleSize.Height + 10;
            context.axml.Height -= titleSize.Height + 10;
        }
        // When addd() holds, content for axnp() is built and placed, and the placement takes its
        // space out of plotArea by ref. Series labels are used only for a chart with no secondary
        // series whose first primary series is a pie or doughnut, or when the block is checkable.
        // Every other chart gets category items with the scroll variant of placement.
        if (context.addd())
        {
            if (secondarySeries.Count == 0 && ((firstPrimary.bwyz() == ChartType2.Pie || firstPrimary.bwyz() == ChartType2.Doughnut) | checkable))
            {
                ChartSeries3 labelSeries = firstPrimary;
                // For doughnuts, the label source becomes the series with the most entries. The
                // loop skips index 0 and switches whenever a series' knm() count exceeds the
                // current pick's bwyn() count. Counts 3, 7 and 5 at indexes 1 to 3 end on index 2.
                if (firstPrimary.knr() == ChartType2.Doughnut || firstPrimary.knr() == ChartType2.DoughnutExploded)
                {
                    for (int index = 1; index < context.axnq().Count; index++)
                    {
                        if (context.axnq()[index].knm() != null && labelSeries.bwyn() != null && context.axnq()[index].knm().Count > labelSeries.bwyn().Count)
                        {
                            labelSeries = context.axnq().azfl(index);
                        }
                    }
                }
                // A doughnut with more than one primary series and knu() false, or a chart for
                // which HasBothKinds is true, falls back to category items even inside the pie
                // branch.
                if (firstPrimary.bwyz() == ChartType2.Doughnut && !firstPrimary.knu() && primarySeries.Count > 1 || HasBothKinds(context))
                {
                    BuildCategoryItems(context);
                    BorderStyleFactory.PlaceContentWithScroll(canvas, context.axnp(), ref plotArea);
                }
                else
                {
                    BuildSeriesLabels(context, labelSeries);
                    BorderStyleFactory.PlaceContent(canvas, context.axnp(), labelSeries, ref plotArea);
                }
            }
            else
            {
                BuildCategoryItems(context);
                BorderStyleFactory.PlaceContentWithScroll(canvas, context.axnp(), ref plotArea);
            }
        }
        // Each of the four axis titles is measured and then placed by PlaceInRect, which shrinks
        // plotArea by ref. The order is fixed (axnk, axns, axnl, axnt), so each later title is
        // measured against the area left by the earlier ones.
        if (context.axnk().bnuq().aixt())
        {
            ApplyRotation(context.axnk(), primaryRotated);
            System.Drawing.SizeF limit;
            limit = default(System.Drawing.SizeF);
            // A title on a rotated primary category axis gets a tall, narrow limit of 20% width by
            // 90% height. Otherwise it gets a wide, short one of 90% by 20%. On a 700 × 500 area
            // that is 140 × 450 versus 630 × 100.
            if (primaryRotated)
            {
                limit = new System.Drawing.SizeF((float)plotArea.Width * 0.2f, (float)plotArea.Height * 0.9f);
            }
            else
            {
                limit = new System.Drawing.SizeF((float)plotArea.Width * 0.9f, (float)plotArea.Height * 0.2f);
            }
            System.Drawing.Size axisTitleSize = ElementRenderer.MeasureText(canvas, context.axnk().bnuq(), limit);
            // aaut on axnk() is cleared when the paired axis axns() disagrees: its aaxj() is
            // Maximum while aaxo() is false, or aaxj() is not Maximum while aaxo() is true. When
            // both conditions match, aaut is left as it was.
            if (context.axns().aaxj() == ScaleMode.Maximum && !context.axns().aaxo())
            {
                context.axnk().aaut = false;
            }
            else if (context.axns().aaxj() != ScaleMode.Maximum && context.axns().aaxo())
            {
                context.axnk().aaut = false;
            }
            PlaceInRect(context.axnk(), ref plotArea, primaryRotated, axisTitleSize);
        }
        if (context.axns().bnuq().aixt())
        {
            ApplyRotation(context.axns(), primaryRotated);
            System.Drawing.SizeF limit;
            limit = default(System.Drawing.SizeF);
            // The value axis uses the opposite shape test to the category axis. An unrotated chart
            // gets the tall, narrow limit here, because this title sits along the side.
            if (!primaryRotated)
            {
                limit = new System.Drawing.SizeF((float)plotArea.Width * 0.2f, (float)plotArea.Height * 0.9f);
            }
            else
            {
                limit = new System.Drawing.SizeF((float)plotArea.Width * 0.9f, (float)plotArea.Height * 0.2f);
            }
            System.Drawing.Size axisTitleSize = ElementRenderer.MeasureText(canvas, context.axns().bnuq(), limit);
            if (context.axnk().aaxj() == ScaleMode.Maximum && !context.axnk().aaxo())
            {
                context.axns().aaut = false;
            }
            else if (context.axnk().aaxj() != ScaleMode.Maximum && context.axnk().aaxo())
            {
                context.axns().aaut = false;
            }
            PlaceInRect(context.axns(), ref plotArea, primaryRotated, axisTitleSize);
        }
        if (context.axnl().bnuq().aixt() && secondarySeries.Count > 0)
        {
            ApplyRotation(context.axnl(), secondaryRotated);
            System.Drawing.SizeF limit;
            limit = default(System.Drawing.SizeF);
            if (secondaryRotated)
            {
                limit = new System.Drawing.SizeF((float)plotArea.Width * 0.2f, (float)plotArea.Height * 0.9f);
            }
            else
            {
                limit = new System.Drawing.SizeF((float)plotArea.Width * 0.9f, (float)plotArea.Height * 0.2f);
            }
            System.Drawing.Size axisTitleSize = ElementRenderer.MeasureText(canvas, context.axnl().bnuq(), limit);
            // The secondary category title's aaut is set to the inverse of the primary axis
            // sharing its orientation. That axis is axnk() when the two rotations agree and axns()
            // when they differ, so the two titles on one direction take opposite aaut values.
            if (primaryRotated == secondaryRotated)
            {
                context.axnl().aaut = !context.axnk().aaut;
            }
            else
            {
                context.axnl().aaut = !context.axns().aaut;
            }
            PlaceInRect(context.axnl(), ref plotArea, secondaryRotated, axisTitleSize);
        }
        // The secondary value title mirrors the previous block. It uses the wide limit when
        // secondaryRotated is true, and it inverts axns() when the rotations agree and axnk() when
        // they differ.
        if (context.axnt().bnuq().aixt() && secondarySeries.Count > 0)
        {
            ApplyRotation(context.axnt(), secondaryRotated);
            System.Drawing.SizeF limit;
            limit = default(System.Drawing.SizeF);
            if (!secondaryRotated)
            {
                limit = new System.Drawing.SizeF((float)plotArea.Width * 0.2f, (float)plotArea.Height * 0.9f);
            }
            else
            {
                limit = new System.Drawing.SizeF((float)plotArea.Width * 0.9f, (float)plotArea.Height * 0.2f);
            }
            System.Drawing.Size axisTitleSize = ElementRenderer.MeasureText(canvas, context.axnt().bnuq(), limit);
            if (primaryRotated == secondaryRotated)
            {
                context.axnt().aaut = !context.axns().aaut;
            }
            else
            {
                context.axnt().aaut = !context.axnk().aaut;
            }
            PlaceInRect(context.axnt(), ref plotArea, secondaryRotated, axisTitleSize);
        }
        // When bebw() is false, the plot bounds come from bebs() instead of the computed layout.
        // They are sent to axnj with the manual flag true and copied to axmk. The bounds are then
        // clamped, replace plotArea, and every visible axis title is positioned against the new
        // rectangle.
        if (!context.axnr().bebw())
        {
            ChartContext owner = context;
            bool manual = true;
            System.Drawing.Rectangle bounds = context.axnr().bebs();
            int boundsLeft = bounds.X;
            bounds = context.axnr().bebs();
            int boundsTop = bounds.Y;
            bounds = context.axnr().bebs();
            int boundsWidth = bounds.Width;
            bounds = context.axnr().bebs();
            owner.axnj(manual, boundsLeft, boundsTop, boundsWidth, bounds.Height);
            context.axmk = context.axnr().bebs();
            bounds = context.axnr().bebs();
            // A negative Y from bebs() is added to akvz() and passed to akvr, and then akwc(0) is
            // called. The X block does the same with akvy, akvo and akvv.
            if (bounds.Y < 0)
            {
                context.axnr().akvr(context.axnr().akvz() + context.axnr().bebs().Y);
                context.axnr().akwc(0);
            }
            bounds = context.axnr().bebs();
            if (bounds.X < 0)
            {
                context.axnr().akvo(context.axnr().akvy() + context.axnr().bebs().X);
                context.axnr().akvv(0);
            }
            // Clamps so that akvy() + akwa() does not exceed 4000. For akwa = 3500 and akvy = 800
            // the sum is 4300, so akvo receives 500. The next check does the same for akvz and
            // akwb.
            if (context.axnr().akvy() + context.axnr().akwa() > 4000)
            {
                context.axnr().akvo(4000 - context.axnr().akwa());
            }
            if (context.axnr().akvz() + context.axnr().akwb() > 4000)
            {
                context.axnr().akvr(4000 - context.axnr().akwb());
            }
            plotArea.X = context.axnr().becf();
            plotArea.Y = context.axnr().becg();
            plotArea.Width = context.axnr().becd();
            plotArea.Height = context.axnr().bece();
            // When axnz() has items, axlu is set and the shifted X would exceed 10, the X offset
            // and width change from axlu.buum are added to the plot area.
            if (context.axnz().Count > 0 && context.axlu != null && plotArea.X + context.axlu.buum.aghs > 10)
            {
                plotArea.X += context.axlu.buum.aghs;
                plotArea.Width += context.axlu.buum.aght;
            }
            // The plot area is inset 5 pixels from the manual bounds, and 5 more come off the
            // height when CanFloatBelow allows it.
            plotArea.X += 5;
            plotArea.Y += 5;
            if (CanFloatBelow(context, plotArea))
            {
                plotArea.Height -= 5;
            }
            // The 5-pixel margin is kept against the canvas edge. With cdjb = 800, X = 100 and
            // Width = 720, Right + 5 = 825 exceeds 800, so Width becomes 800 − 5 − 100 = 695.
            if (plotArea.Right + 5 > context.cdjb)
            {
                plotArea.Width = context.cdjb - 5 - plotArea.X;
            }
            if (plotArea.Bottom + 5 > context.cdjc)
            {
                plotArea.Height = context.cdjc - 5 - plotArea.Y;
            }
            if (context.axnk().bnuq().aixt())
            {
                PositionAgainstRect(context.axnk(), plotArea, primaryRotated);
            }
            if (context.axnl().bnuq().aixt() && secondarySeries.Count > 0)
            {
                PositionAgainstRect(context.axnl(), plotArea, secondaryRotated);
            }
            if (context.axns().bnuq().aixt())
            {
                PositionAgainstRect(context.axns(), plotArea, primaryRotated);
            }
            if (context.axnt().bnuq().aixt() && secondarySeries.Count > 0)
            {
                PositionAgainstRect(context.axnt(), plotArea, secondaryRotated);
            }
        }
        else
        {
            // In the automatic case the computed area is registered with the manual flag false,
            // offset by −5 on X and Y. These are the same 5 pixels the manual branch adds back.
            context.axnj(false, plotArea.X - 5, plotArea.Y - 5, ExportHelper.RoundToInt(plotArea.Width), ExportHelper.RoundToInt(plotArea.Height));
        }
        // outerArea is a value copy taken before any table, axis-label or padding shrinkage. The
        // padding checks below compare against it to decide how much extra room an axis end needs.
        System.Drawing.Rectangle outerArea = new System.Drawing.Rectangle(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height);
        context.axnr().akvj = new System.Drawing.Rectangle(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height);
        bool hideCategoryLabels = false;
        // belowTable decides whether the table block also positions auez directly under the plot
        // area and takes extra height for it.
        bool belowTable = HasNumericLabels(context.axnk()) || IsDateFormatCode(context.addw());
        if (context.addc())
        {
            BuildSeriesItems(context);
            // When a table is shown on an unrotated chart and both adcm() and adco() have an
            // aaxh() other than None, tick marks on both are set to None and aauu is zeroed on
            // axnk() and axnl(). hideCategoryLabels then skips category label measurement for both
            // groups.
            if (!primaryRotated && !secondaryRotated && context.adcm().aaxh() != AxisKind3.None && context.adco().aaxh() != AxisKind3.None)
            {
                context.axnk().aauu = 0;
                context.adcm().aaww(TickMode.None);
                context.adcm().aawv(TickMode.None);
                context.axnl().aauu = 0;
                context.adco().aaww(TickMode.None);
                context.adco().aawv(TickMode.None);
                hideCategoryLabels = true;
            }
            System.Drawing.Size tableSize = GridPainter.MeasureGrid(canvas, context.axnn());
            context.axnn().auff(tableSize);
            int tableHeight = GridPainter.ComputeGridHeight(canvas, context.axnn(), plotArea);
            context.axnn().auff(tableHeight);
            // The table needs its measured size plus the height computed for the current plot
            // area. For a 40 × 20 size and a computed height of 60, tableTotal is 80.
            int tableTotal = tableSize.Height + tableHeight;
            // Three placements follow. With bebw(), plotArea loses the table width on the left and
            // tableTotal in height, plus 8 more when belowTable. With addn(), the floats axme,
            // axmg and axmh are grown instead and plotArea is left alone. Otherwise plotArea loses
            // tableTotal − 2 in height, plus 16 more when belowTable.
            if (context.axnr().bebw())
            {
                plotArea.X += tableSize.Width;
                plotArea.Width -= tableSize.Width;
                plotArea.Height -= tableTotal;
                if (belowTable)
                {
                    context.axnn().auez.X = plotArea.X;
                    context.axnn().auez.Y = plotArea.Bottom;
                    context.axnn().auez.Width = plotArea.Width;
                    plotArea.Height -= 8;
                }
            }
            else if (context.addn())
            {
                context.axme -= tableSize.Width;
                context.axmg += tableSize.Width;
                context.axmh += tableTotal - 2;
                if (belowTable)
                {
                    context.axnn().auez.Y = plotArea.Bottom + 16;
                }
            }
            else
            {
                plotArea.X += tableSize.Width;
                plotArea.Width -= tableSize.Width;
                plotArea.Height -= tableTotal - 2;
                if (belowTable)
                {
                    context.axnn().auez.X = plotArea.X;
                    context.axnn().auez.Y = plotArea.Bottom;
                    context.axnn().auez.Width = plotArea.Width;
                    plotArea.Height -= 16;
                }
            }
        }
        int primaryPointCount = GetMaxPointCount(primarySeries.azfs());
        int secondaryPointCount = GetMaxPointCount(secondarySeries.azfs());
        boundsValid = false;
        double minValue;
        double maxValue;
        // When the two groups can share an axis, one combined range is computed against
        // GetPrimaryRange. The range is stored in axmo and axmp, axmm marks the shared case, and
        // axmn records which axis object owns the range. The secondary section later reads axmo
        // and axmp instead of computing its own range.
        if (CanShareAxis(context, primarySeries.azfs(), secondarySeries.azfs()))
        {
            Axis2 sharedAxis = GetPrimaryRange(context);
            boundsValid = ComputeSeriesBounds(primarySeries.azfs(), secondarySeries.azfs(), out minValue, out maxValue, sharedAxis);
            context.axmo = minValue;
            context.axmp = maxValue;
            context.axmm = true;
            context.axmn = sharedAxis;
        }
        else
        {
            boundsValid = GetValueRange(primarySeries.azfs(), out minValue, out maxValue, context.axns());
            // A rotated chart whose axnl() has aavi set folds the stacked secondary range into the
            // primary one. For primary 0..50 and secondary −10..30 the result is −10..50. The
            // range is valid only if both parts are valid. Setting aavj makes the secondary
            // section copy its labels from axns() later.
            if (primaryRotated && context.axnl().aavi)
            {
                double secondaryMin;
                double secondaryMax;
                bool secondaryValid = GetStackedRange(secondarySeries.azfs(), out secondaryMin, out secondaryMax, context.axnl());
                if (secondaryMin < minValue)
                {
                    minValue = secondaryMin;
                }
                if (secondaryMax > maxValue)
                {
                    maxValue = secondaryMax;
                }
                if (boundsValid && !secondaryValid)
                {
                    boundsValid = false;
                }
                context.axnl().aavj = true;
            }
        }
        // These values are passed unchanged to ApplyAxisRange near the end. The four auto flags
        // are read before any layout, so the label-crowding relayout can write them back.
        double originalMax = maxValue;
        double originalMin = minValue;
        bool valueAutoMajor = context.axns().aayj();
        bool valueAutoMinor = context.axns().aayk();
        bool valueAutoMin = context.axns().aayh();
        bool valueAutoMax = context.axns().aayi();
        if (context.axmm)
        {
            // The shared range is laid out on whichever axis axmn refers to, chosen by reference
            // identity. When both first series report bwzo(), each axis is laid out again from its
            // own group's range and then passes through BackupScale. CopyScale then copies from
            // GetSecondaryRange onto axmn.
            if ((object)context.axmn == (object)context.axns())
            {
                LayoutAxis(canvas, context.axns(), maxValue, minValue, boundsValid, context.axns().aaur, firstPrimary.bwyz(), plotArea, primaryRotated, primarySeries.azfl(0));
            }
            else
            {
                LayoutAxis(canvas, context.axnt(), maxValue, minValue, boundsValid, context.axnt().aaur, firstSecondary.bwyz(), plotArea, secondaryRotated, secondarySeries.azfl(0));
            }
            if (firstPrimary.bwzo() && firstSecondary.bwzo())
            {
                double rangeMin;
                double rangeMax;
                bool rangeValid = GetValueRange(primarySeries.azfs(), out rangeMin, out rangeMax, context.axns());
                LayoutAxis(canvas, context.axns(), rangeMax, rangeMin, rangeValid, context.axns().aaur, firstPrimary.bwyz(), plotArea, primaryRotated, primarySeries.azfl(0));
                rangeValid = GetValueRange(secondarySeries.azfs(), out rangeMin, out rangeMax, context.axnt());
                LayoutAxis(canvas, context.axnt(), rangeMax, rangeMin, rangeValid, context.axnt().aaur, firstSecondary.bwyz(), plotArea, secondaryRotated, secondarySeries.azfl(0));
                BackupScale(context.axns());
                BackupScale(context.axnt());
            }
            CopyScale(GetSecondaryRange(context), context.axmn);
        }
        else if (firstPrimary.bwyz() != ChartType2.Pie && firstPrimary.bwyz() != ChartType2.Doughnut)
        {
            LayoutAxis(canvas, context.axns(), maxValue, minValue, boundsValid, context.axns().aaur, firstPrimary.bwyz(), plotArea, primaryRotated, primarySeries.azfl(0));
        }
        bool categoryAutoMajor = context.axnk().aayj();
        bool categoryAutoMinor = context.axnk().aayk();
        bool categoryAutoMin = context.axnk().aayh();
        bool categoryAutoMax = context.axnk().aayi();
        new SeriesCollection3(context);
        System.Drawing.Size valueLabelSize;
        // When the sections were merged (aavh), category labels are built from every series.
        // Otherwise they are built from the primary group only.
        if (context.axnk().aavh)
        {
            BuildAxisLabels(canvas, context.axnk(), context.axnk().aaur, plotArea, firstPrimary.bwyz(), allSeries, primaryRotated);
        }
        else
        {
            BuildAxisLabels(canvas, context.axnk(), context.axnk().aaur, plotArea, firstPrimary.bwyz(), primarySeries, primaryRotated);
        }
        valueLabelSize = System.Drawing.Size.Empty;
        // valueLabelSize keeps the first measurement of the value labels. The crowding check later
        // shrinks plotArea only by the difference from this size. If this block is skipped, the
        // size stays Empty and the whole new size counts as the difference.
        if (!ExportHelper.IsEmptyRect(plotArea) && context.axns().aaxp() && !firstPrimary.bwzo())
        {
            UpdateSectionMode(context.axns(), context.axnk(), primarySeries, context);
            System.Drawing.Size measuredLabels = AxisPainter.MeasureLabels(canvas, context.axns(), firstPrimary, primaryRotated);
            valueLabelSize = measuredLabels;
            ApplyAltRotation(context.axns(), primaryRotated);
            System.Drawing.SizeF limit;
            limit = default(System.Drawing.SizeF);
            if (!primaryRotated)
            {
                limit = new System.Drawing.SizeF((float)plotArea.Width * 0.2f, (float)plotArea.Height * 0.9f);
            }
            else
            {
                limit = new System.Drawing.SizeF((float)plotArea.Width * 0.9f, (float)plotArea.Height * 0.2f);
            }
            System.Drawing.Size axisTitleSize = ElementRenderer.MeasureBlock(context, context.axns().bnur(), limit, outerArea);
            ShrinkRectWithBorders(context, canvas, context.axns(), measuredLabels, axisTitleSize, ref plotArea, primaryRotated);
        }
        if (!ExportHelper.IsEmptyRect(plotArea) && !hideCategoryLabels && context.axnk().aaxp() && !firstPrimary.bwzo())
        {
            UpdateSectionMode(context.axnk(), context.axns(), primarySeries, context);
            bool tooSmall = false;
            // The area counts as too small at 15 pixels or less, or at or below the height from
            // aayc().omi(). In that case the labels are measured against an area enlarged by twice
            // that height, and ArrangeSectionBounds is skipped, so plotArea is not shrunk for
            // category labels.
            if (plotArea.Height <= 15 || plotArea.Height <= context.axnk().aayc().omi().Height)
            {
                tooSmall = true;
            }
            System.Drawing.Rectangle labelArea = new System.Drawing.Rectangle(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height);
            if (tooSmall)
            {
                labelArea.Height += 2 * context.axnk().aayc().omi().Height;
            }
            System.Drawing.Size categoryLabelSize = AxisPainter.MeasureLabels(canvas, context.axnk(), labelArea, primaryPointCount, primaryRotated, firstPrimary);
            // The extent rounds the sum half up by adding 0.5 before truncating: 12.3 + 4 + 3
            // gives 19.8, which becomes 19. Each azfn() entry adds one more copy, so two entries
            // make 19 × 3 = 57.
            int categoryExtent = (int)(context.axnk().bnup().oml() + (double)context.axnk().aayt() + (double)context.axnk().aayu() + 0.5);
            if (context.axnq().azfn() != null)
            {
                categoryExtent += categoryExtent * context.axnq().azfn().Length;
            }
            // Scatter and bubble charts add their category title height to the extent that is
            // reserved.
            if (firstPrimary.bwyz() == ChartType2.Scatter || firstPrimary.bwyz() == ChartType2.Bubble)
            {
                ApplyAltRotation(context.axnk(), primaryRotated);
                System.Drawing.SizeF limit;
                limit = default(System.Drawing.SizeF);
                if (primaryRotated)
                {
                    limit = new System.Drawing.SizeF((float)plotArea.Width * 0.2f, (float)plotArea.Height * 0.9f);
                }
                else
                {
                    limit = new System.Drawing.SizeF((float)plotArea.Width * 0.9f, (float)plotArea.Height * 0.2f);
                }
                System.Drawing.Size axisTitleSize = ElementRenderer.MeasureBlock(context, context.axnk().bnur(), limit, outerArea);
                categoryExtent += axisTitleSize.Height;
            }
            if (!tooSmall)
            {
                ArrangeSectionBounds(context, canvas, context.axnk(), categoryLabelSize, categoryExtent, ref plotArea, primaryRotated);
            }
        }
        if (secondarySeries.Count > 0)
        {
            double secondaryMinValue;
            double secondaryMaxValue;
            // In the shared case the secondary axis was already laid out through axmn. Otherwise
            // the secondary range is computed and axnt() is laid out against the plot area as it
            // now stands.
            if (context.axmm)
            {
                secondaryMinValue = context.axmo;
                secondaryMaxValue = context.axmp;
            }
            else
            {
                bool secondaryBoundsValid = GetValueRange(secondarySeries.azfs(), out secondaryMinValue, out secondaryMaxValue, context.axnt());
                LayoutAxis(canvas, context.axnt(), secondaryMaxValue, secondaryMinValue, secondaryBoundsValid, context.axnt().aaur, firstSecondary.bwyz(), plotArea, secondaryRotated, secondarySeries.azfl(0));
            }
            // Merged sections copy the labels and settings from axnk() onto axnl(), and more
            // settings when axnk().aaxh() is None. The aavj case copies from axns() instead. Only
            // the remaining case builds separate secondary labels.
            if (context.axnk().aavh)
            {
                context.axnl().aaur = context.axnk().aaur;
                context.axnl().aawy(context.axnk().aaxw());
                context.axnl().aaxb(context.axnk().aaya());
                context.axnl().aawx(context.axnk().aaxu());
                context.axnl().aawz(context.axnk().aaxy());
                context.axnl().aaww(context.axnk().aaxh());
                if (context.axnk().aaxh() == AxisKind3.None)
                {
                    context.axnl().aaww(context.axnk().aaxg());
                    context.axnl().aawv(context.axnk().aaxv());
                    context.axnl().aawx(context.axnk().aaxz());
                }
            }
            else if (context.axnl().aavj)
            {
                context.axnl().aaur = context.axns().aaur;
                context.axnl().aawy(context.axns().aaxw());
                context.axnl().aaxb(context.axns().aaya());
                context.axnl().aawx(context.axns().aaxu());
                context.axnl().aawz(context.axns().aaxy());
            }
            else
            {
                BuildAxisLabels(canvas, context.axnl(), context.axnl().aaur, plotArea, firstSecondary.bwyz(), secondarySeries, secondaryRotated);
            }
            if (!ExportHelper.IsEmptyRect(plotArea) && context.axnt().aaxp() && !firstSecondary.bwzo())
            {
                UpdateSectionMode(context.axnt(), context.axnl(), secondarySeries, context);
                System.Drawing.Size secondaryLabelSize = AxisPainter.MeasureLabels(canvas, context.axnt(), firstSecondary, secondaryRotated);
                ApplyAltRotation(context.axnt(), secondaryRotated);
                System.Drawing.SizeF limit;
                limit = default(System.Drawing.SizeF);
                if (!secondaryRotated)
                {
                    limit = new System.Drawing.SizeF((float)plotArea.Width * 0.2f, (float)plotArea.Height * 0.9f);
                }
                else
                {
                    limit = new System.Drawing.SizeF((float)plotArea.Width * 0.9f, (float)plotArea.Height * 0.2f);
                }
                System.Drawing.Size axisTitleSize = ElementRenderer.MeasureBlock(context, context.axnt().bnur(), limit, outerArea);
                // A secondary value axis whose aauu equals that of the primary axis on the same
                // orientation is set to 0, unless the value is 3. That axis is axns() when
                // rotations agree and axnk() when they differ.
                if (primaryRotated == secondaryRotated)
                {
                    if (context.axnt().aauu != 3 && context.axnt().aauu == context.axns().aauu)
                    {
                        context.axnt().aauu = 0;
                    }
                }
                else if (context.axnt().aauu != 3 && context.axnt().aauu == context.axnk().aauu)
                {
                    context.axnt().aauu = 0;
                }
                ShrinkRectWithBorders(context, canvas, context.axnt(), secondaryLabelSize, axisTitleSize, ref plotArea, secondaryRotated);
            }
            if (!ExportHelper.IsEmptyRect(plotArea) && !hideCategoryLabels && context.axnl().aaxp() && !firstSecondary.bwzo())
            {
                UpdateSectionMode(context.axnl(), context.axnt(), secondarySeries, context);
                System.Drawing.Size secondaryLabelSize = AxisPainter.MeasureLabels(canvas, context.axnl(), plotArea, secondaryPointCount, secondaryRotated, firstSecondary);
                int secondaryExtent = (int)(context.axnl().bnup().oml() + (double)context.axnl().aayt() + (double)context.axnl().aayu() + 0.5);
                if (firstSecondary.bwyz() == ChartType2.Scatter || firstSecondary.bwyz() == ChartType2.Bubble)
                {
                    ApplyAltRotation(context.axnl(), secondaryRotated);
                    System.Drawing.SizeF limit;
                    limit = default(System.Drawing.SizeF);
                    if (secondaryRotated)
                    {
                        limit = new System.Drawing.SizeF((float)plotArea.Width * 0.2f, (float)plotArea.Height * 0.9f);
                    }
                    else
                    {
                        limit = new System.Drawing.SizeF((float)plotArea.Width * 0.9f, (float)plotArea.Height * 0.2f);
                    }
                    System.Drawing.Size axisTitleSize = ElementRenderer.MeasureBlock(context, context.axnl().bnur(), limit, outerArea);
                    secondaryExtent += axisTitleSize.Height;
                }
                // The secondary category axis gets the same aauu rule, compared against axnk()
                // when rotations agree and against axns() when they differ.
                if (primaryRotated == secondaryRotated)
                {
                    if (context.axnl().aauu != 3 && context.axnl().aauu == context.axnk().aauu)
                    {
                        context.axnl().aauu = 0;
                    }
                }
                else if (context.axnl().aauu != 3 && context.axnl().aauu == context.axns().aauu)
                {
                    context.axnl().aauu = 0;
                }
                ArrangeSectionBounds(context, canvas, context.axnl(), secondaryLabelSize, secondaryExtent, ref plotArea, secondaryRotated);
            }
        }
        // When bebw() is true or addn() is false, padding is taken from plotArea. Otherwise the
        // plot area is left alone and the context floats axme, axmf, axmg and axmh are grown.
        bool useOuterArea = false;
        if (context.axnr().bebw() || !context.addn())
        {
            useOuterArea = true;
        }
        // The value axis's aauz (start pad) and aava (end pad) reserve room for labels that extend
        // past the axis ends. The step is skipped when the area is too small, in the same way as
        // the category check.
        if (!ExportHelper.IsEmptyRect(plotArea) && context.axns().aaxp() && context.axns().aayb() != AxisKind2.None && !firstPrimary.bwzo())
        {
            bool valueTooSmall = false;
            if (plotArea.Height <= 15 || plotArea.Height <= context.axns().aayc().omi().Height)
            {
                valueTooSmall = true;
            }
            if (!valueTooSmall)
            {
                AxisPainter.LayoutAxisLabels(canvas, context.axns(), firstPrimary, primaryRotated);
                valueStartPad = context.axns().aauz;
                valueEndPad = context.axns().aava;
                // An unrotated value axis is vertical, so the end pad goes at the top and the
                // start pad at the bottom. With plotArea.Y = 50, outerArea.Y = 45 and an end pad
                // of 12, the gap of 5 is short, so the area moves down by 7 and loses 7 pixels of
                // height.
                if (!primaryRotated)
                {
                    if (useOuterArea)
                    {
                        if ((float)plotArea.Y - (float)outerArea.Y < valueEndPad)
                        {
                            int shift = (int)(valueEndPad - (float)((float)plotArea.Y - (float)outerArea.Y));
                            plotArea.Y += shift;
                            plotArea.Height -= shift;
                        }
                        if ((float)outerArea.Bottom - (float)plotArea.Bottom < valueStartPad)
                        {
                            int shift = (int)(valueStartPad - (float)((float)outerArea.Bottom - (float)plotArea.Bottom));
                            plotArea.Height -= shift;
                        }
                    }
                    else
                    {
                        if ((float)plotArea.Y - context.axmf < valueEndPad)
                        {
                            int shift = (int)(valueEndPad - ((float)plotArea.Y - context.axmf));
                            context.axmf -= (float)shift;
                            context.axmh += (float)shift;
                        }
                        if (context.axmf + context.axmh - (float)plotArea.Bottom < valueStartPad)
                        {
                            int shift = (int)(valueStartPad - (context.axmf + context.axmh - (float)plotArea.Bottom));
                            context.axmh += (float)shift;
                        }
                    }
                }
                else if (useOuterArea)
                {
                    if ((float)plotArea.X - (float)outerArea.X < valueStartPad)
                    {
                        int shift = (int)(valueStartPad - (float)((float)plotArea.X - (float)outerArea.X));
                        plotArea.X += shift;
                        plotArea.Width -= shift;
                    }
                    if ((float)outerArea.Right - (float)plotArea.Right < valueEndPad)
                    {
                        int shift = (int)(valueEndPad - (float)((float)outerArea.Right - (float)plotArea.Right));
                        plotArea.Width -= shift;
                    }
                }
                else
                {
                    if ((float)plotArea.X - context.axme < valueStartPad)
                    {
                        int shift = (int)(valueStartPad - ((float)plotArea.X - context.axme));
                        context.axme -= (float)shift;
                        context.axmg += (float)shift;
                    }
                    if (context.axme + context.axmg - (float)plotArea.Right < valueEndPad)
                    {
                        int shift = (int)(valueEndPad - (context.axme + context.axmg - (float)plotArea.Right));
                        context.axmg += (float)shift;
                    }
                }
            }
        }
        // Category padding runs only when either pad is positive. Its orientation is the reverse
        // of the value axis: a rotated chart pads top and bottom, and an unrotated chart pads left
        // and right.
        if (!ExportHelper.IsEmptyRect(plotArea) && context.axnk().aaxp() && context.axnk().aayb() != AxisKind2.None && !firstPrimary.bwzo() && ((double)context.axnk().aauz > 0 || (double)context.axnk().aava > 0))
        {
            categoryStartPad = context.axnk().aauz;
            categoryEndPad = context.axnk().aava;
            if (primaryRotated)
            {
                if (useOuterArea)
                {
                    if ((float)plotArea.Y - (float)outerArea.Y < categoryEndPad)
                    {
                        int shift = (int)(categoryEndPad - (float)((float)plotArea.Y - (float)outerArea.Y));
                        plotArea.Y += shift;
                        plotArea.Height -= shift;
                    }
                    if ((float)outerArea.Bottom - (float)plotArea.Bottom < categoryStartPad)
                    {
                        int shift = (int)(categoryStartPad - (float)((float)outerArea.Bottom - (float)plotArea.Bottom));
                        plotArea.Height -= shift;
                    }
                }
                else
                {
                    if ((float)plotArea.Y - context.axmf < categoryEndPad)
                    {
                        int shift = (int)(categoryEndPad - ((float)plotArea.Y - context.axmf));
                        context.axmf -= (float)shift;
                        context.axmh += (float)shift;
                    }
                    if (context.axmf + context.axmh - (float)plotArea.Bottom < categoryStartPad)
                    {
                        int shift = (int)(categoryStartPad - (context.axmf + context.axmh - (float)plotArea.Bottom));
                        context.axmh += (float)shift;
                    }
                }
            }
            else if (useOuterArea)
            {
                if ((float)plotArea.X - (float)outerArea.X < categoryStartPad)
                {
                    int shift = (int)(categoryStartPad - (float)((float)plotArea.X - (float)outerArea.X));
                    plotArea.X += shift;
                    plotArea.Width -= shift;
                }
                if ((float)outerArea.Right - (float)plotArea.Right < categoryEndPad)
                {
                    int shift = (int)(categoryEndPad - (float)((float)outerArea.Right - (float)plotArea.Right));
                    plotArea.Width -= shift;
                }
            }
            else
            {
                if ((float)plotArea.X - context.axme < categoryStartPad)
                {
                    int shift = (int)(categoryStartPad - ((float)plotArea.X - context.axme));
                    context.axme -= (float)shift;
                    context.axmg += (float)shift;
                }
                if (context.axme + context.axmg - (float)plotArea.Right < categoryEndPad)
                {
                    int shift = (int)(categoryEndPad - (context.axme + context.axmg - (float)plotArea.Right));
                    context.axmg += (float)shift;
                }
            }
        }
        // The secondary axes reserve half of aauw or aauv at both ends rather than separate start
        // and end pads, and always measure against outerArea. With aauw = 10 each end needs 5
        // pixels.
        if (secondarySeries.Count > 0)
        {
            if (!ExportHelper.IsEmptyRect(plotArea) && context.axnt().aaxp() && context.axnt().aayb() != AxisKind2.None && !firstSecondary.bwzo())
            {
                if (!secondaryRotated)
                {
                    float halfPad = context.axnt().aauw / 2f;
                    if ((float)plotArea.Y - (float)outerArea.Y < halfPad)
                    {
                        int shift = (int)(halfPad - (float)((float)plotArea.Y - (float)outerArea.Y));
                        plotArea.Y += shift;
                        plotArea.Height -= shift;
                    }
                    if ((float)outerArea.Bottom - (float)plotArea.Bottom < halfPad)
                    {
                        int shift = (int)(halfPad - (float)((float)outerArea.Bottom - (float)plotArea.Bottom));
                        plotArea.Height -= shift;
                    }
                }
                else
                {
                    float halfPad = context.axnt().aauv / 2f;
                    if ((float)plotArea.X - (float)outerArea.X < halfPad)
                    {
                        int shift = (int)(halfPad - (float)((float)plotArea.X - (float)outerArea.X));
                        plotArea.X += shift;
                        plotArea.Width -= shift;
                    }
                    if ((float)outerArea.Right - (float)plotArea.Right < halfPad)
                    {
                        int shift = (int)(halfPad - (float)((float)outerArea.Right - (float)plotArea.Right));
                        plotArea.Width -= shift;
                    }
                }
            }
            if (!ExportHelper.IsEmptyRect(plotArea) && context.axnl().aaxp() && context.axnl().aayb() != AxisKind2.None && !firstSecondary.bwzo() && ((double)context.axnl().aauz > 0 || (double)context.axnl().aava > 0))
            {
                if (secondaryRotated)
                {
                    float halfPad = context.axnl().aauw / 2f;
                    if ((float)plotArea.Y - (float)outerArea.Y < halfPad)
                    {
                        int shift = (int)(halfPad - (float)((float)plotArea.Y - (float)outerArea.Y));
                        plotArea.Y += shift;
                        plotArea.Height -= shift;
                    }
                    if ((float)outerArea.Bottom - (float)plotArea.Bottom < halfPad)
                    {
                        int shift = (int)(halfPad - (float)((float)outerArea.Bottom - (float)plotArea.Bottom));
                        plotArea.Height -= shift;
                    }
                }
                else
                {
                    float halfPad = context.axnl().aauv / 2f;
                    if ((float)plotArea.X - (float)outerArea.X < halfPad)
                    {
                        int shift = (int)(halfPad - (float)((float)plotArea.X - (float)outerArea.X));
                        plotArea.X += shift;
                        plotArea.Width -= shift;
                    }
                    if ((float)outerArea.Right - (float)plotArea.Right < halfPad)
                    {
                        int shift = (int)(halfPad - (float)((float)outerArea.Right - (float)plotArea.Right));
                        plotArea.Width -= shift;
                    }
                }
            }
        }
        // The plot rectangle is registered before the pie layout, which may change plotArea
        // further by ref.
        context.axnj(new System.Drawing.RectangleF(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height));
        if (!ExportHelper.IsEmptyRect(plotArea))
        {
            ArrangePieLayout(canvas, context, firstPrimary, firstSecondary, ref plotArea);
            // After the pie layout, when addm().bebw() holds and axoj, axok or axol is set, the
            // bounds are registered again with the −5 offset.
            if (context.addm().bebw() && (context.axoj() || context.axok() || context.axol()))
            {
                context.axnj(false, plotArea.X - 5, plotArea.Y - 5, ExportHelper.RoundToInt(plotArea.Width), ExportHelper.RoundToInt(plotArea.Height));
            }
        }
        BorderStyleFactory.AlignContent(context.axnp(), plotArea);
        // If the value labels need more room than the plot side they run along (width when
        // rotated, height otherwise), the axis is laid out again with the original auto flags.
        // That only happens when the major unit is automatic, there are more than 3 labels (2 when
        // the area is too small) and the available length is non-zero.
        if (!ExportHelper.IsEmptyRect(plotArea) && context.axns().aaxp() && !firstPrimary.bwzo())
        {
            int labelCount = context.axns().aaur.Count;
            int labelExtent;
            labelExtent = MeasureLabelExtent(canvas, context.axns(), primaryRotated, firstPrimary, plotArea);
            int available = 0;
            if (primaryRotated)
            {
                available = plotArea.Width;
            }
            else
            {
                available = plotArea.Height;
            }
            bool tooSmall = false;
            if (plotArea.Height <= 15 || plotArea.Height <= context.axns().aayc().omi().Height)
            {
                tooSmall = true;
            }
            int maxLabels = 3;
            if (tooSmall)
            {
                maxLabels = 2;
            }
            if (valueAutoMajor && context.axns().aaur.Count > maxLabels && labelExtent > available && available != 0)
            {
                context.addp().aaxw();
                context.axns().aaur.Clear();
                context.axns().aaxq(valueAutoMajor);
                context.axns().aaye(valueAutoMinor);
                context.axns().aaxo(valueAutoMin);
                context.axns().aaxp(valueAutoMax);
                LayoutAxis(canvas, context.axns(), maxValue, minValue, boundsValid, context.axns().aaur, firstPrimary.bwyz(), plotArea, primaryRotated, primarySeries.azfl(0));
                // The plot area is shrunk only when the relayout changed the label count. For
                // example, going from a 30 × 200 measurement to 24 × 150 passes a difference of
                // (−6, −50) to ShrinkRectForSide.
                if (context.axns().aaur.Count != labelCount)
                {
                    System.Drawing.Size newLabelSize = AxisPainter.MeasureLabels(canvas, context.axns(), firstPrimary, primaryRotated);
                    System.Drawing.Size delta = new System.Drawing.Size(newLabelSize.Width - valueLabelSize.Width, newLabelSize.Height - valueLabelSize.Height);
                    ShrinkRectForSide(context, canvas, context.axns(), delta, ref plotArea, primaryRotated);
                }
            }
        }
        context.axnr().akvj = new System.Drawing.Rectangle(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height);
        if (context.axnk().bnuq().aixt())
        {
            CenterOnParent(context.axnk(), primaryRotated);
        }
        if (context.axns().bnuq().aixt())
        {
            CenterOnParent(context.axns(), primaryRotated);
        }
        if (context.axnl().bnuq().aixt() && secondarySeries.Count > 0)
        {
            CenterOnParent(context.axnl(), secondaryRotated);
        }
        if (context.axnt().bnuq().aixt() && secondarySeries.Count > 0)
        {
            CenterOnParent(context.axnt(), secondaryRotated);
        }
        // For scatter charts with bebw(), crowded category labels are rebuilt the same way. Here
        // the threshold is fixed at 3 labels and the extent is measured as if rotated.
        if (context.axnr().bebw() && context.axnk().aaxp() && firstPrimary.bwyz() == ChartType2.Scatter)
        {
            int categoryLabelExtent = MeasureLabelExtent(canvas, context.axnk(), true, firstPrimary, plotArea);
            int categoryAvailable = 0;
            if (primaryRotated)
            {
                categoryAvailable = plotArea.Width;
            }
            else
            {
                categoryAvailable = plotArea.Height;
            }
            if (categoryAutoMajor && context.axnk().aaur.Count > 3 && categoryLabelExtent > categoryAvailable && categoryAvailable != 0)
            {
                context.axnk().aaur.Clear();
                context.axnk().aaxq(categoryAutoMajor);
                context.axnk().aaye(categoryAutoMinor);
                context.axnk().aaxo(categoryAutoMin);
                context.axnk().aaxp(categoryAutoMax);
                BuildAxisLabels(canvas, context.axnk(), context.axnk().aaur, plotArea, firstPrimary.bwyz(), primarySeries, primaryRotated);
            }
        }
        // A rotated chart with an automatic major unit and aaxl() false has its value range
        // reapplied against the final plot width, using the original data range and auto flags.
        if (!ExportHelper.IsEmptyRect(plotArea) & primaryRotated && valueAutoMajor && !context.axns().aaxl())
        {
            ApplyAxisRange(context.axns(), originalMax, originalMin, context.addw(), plotArea.Width, primaryRotated, allSeries.azfl(0), valueAutoMin, valueAutoMax, valueAutoMajor);
        }
        if (!ExportHelper.IsEmptyRect(plotArea) && IsDecimalType(context.addw()))
        {
            ChartRenderer2.DrawAxisTicks(canvas, allSeries, plotArea, allSeries.azfq(), categoryAutoMajor, categoryAutoMinor, categoryAutoMin, categoryAutoMax, valueAutoMajor, valueAutoMinor, valueAutoMin, valueAutoMax);
        }
        // After akvv(), the final plot rectangle is read back from bebl. Every crossing position
        // below is computed against that rectangle, not against the local plotArea built above.
        context.axnr().akvv();
        plotArea = context.axnr().bebl;
        // valueCrossX and valueCrossY place the category axis lines. categoryCrossX and
        // categoryCrossY place the value axis lines. Scatter and bubble charts compute the
        // category crossing with ComputeIntValue and the rotation flag negated, instead of the
        // range-based variant.
        float valueCrossX = ComputeIntValue(context.axns(), plotArea.X, plotArea.Width, primaryRotated);
        context.axns().aaxi();
        ComputeIntValue(context.axnt(), plotArea.X, plotArea.Width, secondaryRotated);
        context.axnt().aaxi();
        float valueCrossY = ComputeIntValue(context.axns(), plotArea.Y, plotArea.Height, primaryRotated);
        ComputeIntValue(context.axnt(), plotArea.Y, plotArea.Height, secondaryRotated);
        float categoryCrossY = ComputeIntValueInRange(context.axnk(), plotArea.Y, plotArea.Height, primaryRotated, primarySeries);
        ComputeIntValueInRange(context.axnl(), plotArea.Y, plotArea.Height, secondaryRotated, secondarySeries);
        float categoryCrossX = 0f;
        if (firstPrimary.bwyz() == ChartType2.Bubble || firstPrimary.bwyz() == ChartType2.Scatter)
        {
            categoryCrossX = ComputeIntValue(context.axnk(), plotArea.X, plotArea.Width, !primaryRotated);
        }
        else
        {
            categoryCrossX = ComputeIntValueInRange(context.axnk(), plotArea.X, plotArea.Width, primaryRotated, primarySeries);
        }
        if (firstSecondary.bwyz() == ChartType2.Bubble || firstSecondary.bwyz() == ChartType2.Scatter)
        {
            ComputeIntValue(context.axnl(), plotArea.X, plotArea.Width, !secondaryRotated);
        }
        else
        {
            ComputeIntValueInRange(context.axnl(), plotArea.X, plotArea.Width, secondaryRotated, secondarySeries);
        }
        // A rotated category axis is a vertical line at valueCrossX, and an unrotated one is a
        // horizontal line at valueCrossY across the full width. aaxo() decides which end goes to
        // aaww and which to aawv, and the test is inverted between the two orientations. For
        // plotArea (60, 40, 500, 300) and valueCrossY 340, the ends are (60, 340) and (560, 340).
        if (primaryRotated)
        {
            System.Drawing.PointF start = new System.Drawing.PointF(valueCrossX, (float)plotArea.Y);
            System.Drawing.PointF end = new System.Drawing.PointF(valueCrossX, (float)plotArea.Bottom);
            if (context.axnk().aaxo())
            {
                context.axnk().aaww(start);
                context.axnk().aawv(end);
            }
            else
            {
                context.axnk().aaww(end);
                context.axnk().aawv(start);
            }
        }
        else
        {
            System.Drawing.PointF start = new System.Drawing.PointF((float)plotArea.X, valueCrossY);
            System.Drawing.PointF end = new System.Drawing.PointF((float)plotArea.Right, valueCrossY);
            if (!context.axnk().aaxo())
            {
                context.axnk().aaww(start);
                context.axnk().aawv(end);
            }
            else
            {
                context.axnk().aaww(end);
                context.axnk().aawv(start);
            }
        }
        if (secondaryRotated)
        {
            System.Drawing.PointF start = new System.Drawing.PointF(valueCrossX, (float)plotArea.Y);
            System.Drawing.PointF end = new System.Drawing.PointF(valueCrossX, (float)plotArea.Bottom);
            if (context.axnl().aaxo())
            {
                context.axnl().aaww(start);
                context.axnl().aawv(end);
            }
            else
            {
                context.axnl().aaww(end);
                context.axnl().aawv(start);
            }
        }
        else
        {
            System.Drawing.PointF start = new System.Drawing.PointF((float)plotArea.X, valueCrossY);
            System.Drawing.PointF end = new System.Drawing.PointF((float)plotArea.Right, valueCrossY);
            if (!context.axnl().aaxo())
            {
                context.axnl().aaww(start);
                context.axnl().aawv(end);
            }
            else
            {
                context.axnl().aaww(end);
                context.axnl().aawv(start);
            }
        }
        // Value axes take the opposite orientation to their group's category axis. They use
        // categoryCrossY when rotated and categoryCrossX otherwise, with the same aaxo()-based end
        // ordering.
        if (primaryRotated)
        {
            System.Drawing.PointF start = new System.Drawing.PointF((float)plotArea.X, categoryCrossY);
            System.Drawing.PointF end = new System.Drawing.PointF((float)plotArea.Right, categoryCrossY);
            if (!context.axns().aaxo())
            {
                context.axns().aaww(start);
                context.axns().aawv(end);
            }
            else
            {
                context.axns().aaww(end);
                context.axns().aawv(start);
            }
        }
        else
        {
            System.Drawing.PointF start = new System.Drawing.PointF(categoryCrossX, (float)plotArea.Y);
            System.Drawing.PointF end = new System.Drawing.PointF(categoryCrossX, (float)plotArea.Bottom);
            if (context.axns().aaxo())
            {
                context.axns().aaww(start);
                context.axns().aawv(end);
            }
            else
            {
                context.axns().aaww(end);
                context.axns().aawv(start);
            }
        }
        if (secondaryRotated)
        {
            System.Drawing.PointF start = new System.Drawing.PointF((float)plotArea.X, categoryCrossY);
            System.Drawing.PointF end = new System.Drawing.PointF((float)plotArea.Right, categoryCrossY);
            if (!context.axnt().aaxo())
            {
                context.axnt().aaww(start);
                context.axnt().aawv(end);
            }
            else
            {
                context.axnt().aaww(end);
                context.axnt().aawv(start);
            }
        }
        else
        {
            System.Drawing.PointF start = new System.Drawing.PointF(categoryCrossX, (float)plotArea.Y);
            System.Drawing.PointF end = new System.Drawing.PointF(categoryCrossX, (float)plotArea.Bottom);
            if (context.axnt().aaxo())
            {
                context.axnt().aaww(start);
                context.axnt().aawv(end);
            }
            else
            {
                context.axnt().aaww(end);
                context.axnt().aawv(start);
            }
        }
        // Axis alignments are reset after every endpoint is set. Section flags are reset only when
        // a secondary group exists.
        ResetAllAxisAlignments(context);
        if (secondarySeries.Count > 0)
        {
            ResetSectionFlags(context, primaryRotated, secondaryRotated);
        }
        // axmq is set only at the end of a full layout, after the early return for empty data has
        // been passed.
        context.axmq = true;
    }
}
