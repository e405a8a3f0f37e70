/*
 * Applies chart-type-specific axis and label settings to a chart area, and recolors its series and
 * data points from a palette chosen by area.adde(). ApplySeriesStyles walks every series of the
 * area and adjusts axes for pie-like and radar types. It then uses MarkSeriesKinds to flag each
 * value axis by whether its series are scatter-only, mixed, or free of scatter. ApplyPalette
 * colors each series, then each of its points, and finally runs overriding passes for waterfall,
 * box-whisker, treemap/sunburst and Pareto areas. When area.adfl() is true, ApplyPalette hands off
 * to ApplyMonochromePalette, which follows the same order but draws lines and some fills in black;
 * GetPaletteColors and SetLineWidth serve both paths.
 */
using System.Drawing;

internal partial struct AxisLabelLayout
{
    /// <summary>
    /// The per-series pass reads area.addj(), not the two parameters. primarySeries and
    /// secondarySeries are read only in the final else branch, so callers must pass the split that
    /// matches the area's series whenever adcl().aavh is false.
    /// </summary>
    private static void ApplySeriesStyles(ChartArea area, SeriesCollection primarySeries, SeriesCollection secondarySeries)
    {
        SeriesCollection allSeries = area.addj();
        foreach (Series series in allSeries)
        {
            // Every series except Scatter and Bubble gets LabelMode2.Text through kmr().rwa; a
            // scatter or bubble series keeps whatever mode it already had.
            if (series.kpb() != ChartType2.Scatter && series.kpb() != ChartType2.Bubble)
                series.kmr().rwa(LabelMode2.Text);
            // kpb() is read again for the switch; any type other than the six listed cases leaves
            // the axes unchanged.
            ChartType2 seriesType = series.kpb();
            switch (seriesType)
            {
                // Pie, doughnut, sunburst and treemap series share one branch. It calls
                // adck(false) on the area, and the axis pair picked by the series' axis group gets
                // aawz(false), an empty bxsa text and FillStyle4.None on both bxrx and bxry. A
                // primary series touches adcl and addo; any other group touches adcn and addq.
                case ChartType2.Doughnut:
                case ChartType2.Pie:
                case ChartType2.Sunburst:
                case ChartType2.Treemap:
                    // knv(true) is called only when knw() already reports true, so a series where
                    // knw() is false is left as it was.
                    if (series.knw())
                        series.knv(true);
                    area.adck(false);
                    // Only the exact value AxisGroup.Primary selects adcl/addo; every other
                    // AxisGroup value goes to the else branch.
                    if (series.kpa() == AxisGroup.Primary)
                    {
                        area.adcl().aawz(false);
                        area.adcl().bxsa().aixk(string.Empty);
                        area.addo().aawz(false);
                        area.addo().bxsa().aixk(string.Empty);
                        area.adcl().bxrx().aede(FillStyle4.None);
                        area.adcl().bxry().aede(FillStyle4.None);
                        area.addo().bxrx().aede(FillStyle4.None);
                        area.addo().bxry().aede(FillStyle4.None);
                    }
                    else
                    {
                        area.adcn().aawz(false);
                        area.adcn().bxsa().aixk(string.Empty);
                        area.addq().aawz(false);
                        area.addq().bxsa().aixk(string.Empty);
                        area.adcn().bxrx().aede(FillStyle4.None);
                        area.adcn().bxry().aede(FillStyle4.None);
                        area.addq().bxrx().aede(FillStyle4.None);
                        area.addq().bxry().aede(FillStyle4.None);
                    }
                    break;
                // Radar types switch the group's first axis (adcl or adcn) to AxisKind3.Category
                // and clear bxsa text on both axes of the group. They set FillStyle4.None only on
                // that first axis and do not call aawz, unlike the pie branch.
                case ChartType2.Radar:
                case ChartType2.RadarFilled:
                    area.adck(false);
                    if (series.kpa() == AxisGroup.Primary)
                    {
                        area.adcl().aaww(AxisKind3.Category);
                        area.adcl().bxsa().aixk(string.Empty);
                        area.addo().bxsa().aixk(string.Empty);
                        area.adcl().bxrx().aede(FillStyle4.None);
                        area.adcl().bxry().aede(FillStyle4.None);
                    }
                    else
                    {
                        area.adcn().aaww(AxisKind3.Category);
                        area.adcn().bxsa().aixk(string.Empty);
                        area.addq().bxsa().aixk(string.Empty);
                        area.adcn().bxrx().aede(FillStyle4.None);
                        area.adcn().bxry().aede(FillStyle4.None);
                    }

                    break;
            }
        }

        // When adcl().aavh is true, both axes are judged from all series together. adcl is marked
        // from the full list, then adcn copies adcl's aavg flag and receives adcl's aaxb() value
        // through aawv, so the secondary axis mirrors the primary one.
        if (area.adcl().aavh)
        {
            MarkSeriesKinds(allSeries, area.adcl());
            area.adcn().aavg = area.adcl().aavg;
            area.adcn().aawv(area.adcl().aaxb());
            return;
        }
        else
        {
            // Here primarySeries marks adcl and secondarySeries marks adcn independently, so one
            // axis can end up scatter-only while the other is mixed.
            MarkSeriesKinds(primarySeries, area.adcl());
            MarkSeriesKinds(secondarySeries, area.adcn());
            return;
        }
    }

    /// <summary>
    /// Returns true only when all four checks pass: axis.aaxp() is false, CanFitHorizontally
    /// accepts axis.bxru(), the flag pair is not (checkFlag true, allowFlag false), and
    /// series.kpo() is false. The checks short-circuit in this order, so CanFitHorizontally is
    /// never called when aaxp() is true. Example: checkFlag=true and allowFlag=false give false
    /// whatever the axis and series report.
    /// </summary>
    private static bool ShouldShowLabel(ValueAxis axis, bool checkFlag, bool allowFlag, Series series)
    {
        if (axis.aaxp())
            return false;
        if (!CanFitHorizontally(axis.bxru()))
            return false;
        // allowFlag matters only when checkFlag is set; with checkFlag false, any allowFlag value
        // passes this step.
        if (checkFlag && !allowFlag)
            return false;
        if (series.kpo())
            return false;
        return true;
    }

    /// <summary>
    /// Sorts the list into Scatter and non-Scatter series and sets axis state from the mix. A mixed
    /// list sets aavg to true; a scatter-only list calls aawv(false) and sets aavi to true. A list
    /// with no scatter series, including an empty one, leaves the axis untouched. aavg and aavi are
    /// only ever assigned true here, so a value left true by an earlier call stays true.
    /// </summary>
    private static void MarkSeriesKinds(SeriesCollection seriesList, ValueAxis axis)
    {
        bool hasScatter = false;
        bool hasOther = false;
        foreach (Series series in seriesList)
        {
            // Only ChartType2.Scatter counts here; Bubble and every other type count toward
            // hasOther.
            if (series.kpb() == ChartType2.Scatter)
            {
                hasScatter = true;
            }
            else
            {
                hasOther = true;
            }
        }
        // Example: [Scatter, Line] sets both flags and takes the aavg branch. [Scatter, Scatter]
        // takes the inner else branch. [Line] skips both blocks.
        if (hasScatter)
        {
            if (hasOther)
            {
                axis.aavg = true;
            }
            else
            {
                axis.aawv(false);
                axis.aavi = true;
            }
        }
    }

    /// <summary>
    /// Returns true only when the list holds at least one Scatter series and no series of any other
    /// type. An empty list returns false, and so does any list that contains a non-Scatter series.
    /// </summary>
    private static bool AreAllLineSeries(SeriesCollection seriesList)
    {
        bool hasScatter = false;
        bool hasOther = false;
        foreach (Series series in seriesList)
        {
            if (series.kpb() == ChartType2.Scatter)
            {
                hasScatter = true;
            }
            else
            {
                hasOther = true;
            }
        }
        if (hasScatter && !hasOther)
            return true;
        return false;
    }

    /// <summary>
    /// Applies the width through cblm().SetScale only when the line's aedd() is FillStyle4.Solid.
    /// Any other style returns without change, so a width request on a non-solid line is dropped
    /// without notice. Callers in this file pass 1, 3, 5 or 7.
    /// </summary>
    private static void SetLineWidth(ChartLineStyle line, int width)
    {
        if (line.aedd() != FillStyle4.Solid)
            return;
        line.cblm().SetScale(width);
    }

    /// <summary>
    /// Builds a palette of addk().Count colors for the area's adde() value, or exactly 3 colors for
    /// a waterfall area. Up to three entries from adfm().bwph() may then replace slots 0, 1 and 2.
    /// The waterfall passes read slots 0 to 2, and the box-whisker pass indexes the result by
    /// series position.
    /// </summary>
    private static System.Drawing.Color[] GetPaletteColors(ChartArea area)
    {
        int count = area.addk().Count;
        // Waterfall areas need exactly three colors, matching the three slots that the waterfall
        // passes read.
        if (area.addw() == ChartType2.Waterfall)
        {
            count = 3;
        }

        System.Drawing.Color[] wallColors = area.adeg().bskr().aeoh(area.adde(), count);
        // If adfm().bwph() is null, the generated palette colors are returned unchanged.
        if (area.adfm().bwph() != null)
        {
            // A slot is replaced only when ljr(index) returns an entry whose antk is non-null.
            // Slot 0 is used by the waterfall passes for points whose GetOpacity() is not
            // negative.
            PaletteEntry wall = area.adfm().bwph().ljr(0);
            if (wall != null)
            {
                if (wall.antk != null)
                {
                    // Every replacement color is resolved by antk.anii with the same
                    // adfm().bwqf().opi() argument.
                    wallColors[0] = wall.antk.anii(area.adfm().bwqf().opi());
                }
            }
            // Slot 1 is used by the waterfall passes for points whose GetOpacity() is below zero.
            wall = area.adfm().bwph().ljr(1);
            if (wall != null)
            {
                if (wall.antk != null)
                {
                    wallColors[1] = wall.antk.anii(area.adfm().bwqf().opi());
                }
            }
            // Slot 2 is used for points where GetIsMarked() is true. The waterfall passes apply it
            // after slot 0 or 1, so it takes precedence for those points.
            wall = area.adfm().bwph().ljr(2);
            if (wall != null)
            {
                if (wall.antk != null)
                {
                    wallColors[2] = wall.antk.anii(area.adfm().bwqf().opi());
                }
            }
        }
        return wallColors;
    }

    /// <summary>
    /// 恢复Series的颜色
    /// </summary>
    internal static void ApplyPalette(ChartArea area)
    {
        // When area.adfl() is true, the whole job goes to ApplyMonochromePalette and none of the
        // code below runs.
        if ((area.adfl()))
        {
            ApplyMonochromePalette(area);
            return;
        }

        SeriesCollection seriesList = area.addj();
        int count = seriesList.Count;

        // Holds one color per slot counted by seriesList.aezc(). Each series picks its slot by its
        // own kne() index (or kou() for some box-whisker series), not by its position i in the
        // list.
        System.Drawing.Color[] palettes = area.adeg().bskr().aeoh(area.adde(), seriesList.aezc());

        // Two fixed colors are resolved once per call by name from StringPool and reused for every
        // series and point. grayPaletteColor feeds lines when adde() is 9 to 16 and also the
        // treemap/sunburst pass; blueGreyColor is the base for the adde() == 33 line color.
        Color grayPaletteColor = area.adeg().bskr().aeoi(StringPool.Lookup(-187701076));
        System.Drawing.Color blueGreyColor = area.adeg().bskr().aeoi(StringPool.Lookup(-187720669));

        // First pass: each series gets its fill, line and fill-format colors, then each of its
        // points is colored. The area-type passes after this loop overwrite some of these colors.
        for (int i = 0; i < count; i++)
        {
            Series series = seriesList.aeyn(i);
            // iPalette indexes palettes, so it has to be below seriesList.aezc(); a larger value
            // throws IndexOutOfRangeException.
            int iPalette = series.kne();

            System.Drawing.Color currentColoInBlueGreyPalette;
            ChartType2 seriesType = series.knr();
            switch (seriesType)
            {
                // Treemap series are skipped here entirely; when the area itself is treemap or
                // sunburst, the pass near the end colors them.
                case ChartType2.Treemap:
                    continue;
                // A box-whisker series whose first knm() entry has non-null text takes its palette
                // slot from kou(). Otherwise, including when knm() is empty, it uses kne() like
                // every other type. The Count test comes first, so knm()[0] is never read on an
                // empty collection.
                case ChartType2.BoxWhisker:
                    {
                        if (series.knm().Count != 0 && series.knm()[0].GetText() != null)
                        {
                            currentColoInBlueGreyPalette = palettes[series.kou()];
                        }
                        else
                        {
                            currentColoInBlueGreyPalette = palettes[iPalette];
                        }
                    }
                    break;
                default:
                    {
                        currentColoInBlueGreyPalette = palettes[iPalette];
                    }
                    break;
            }
            // nextColor holds the same value as the series color; it feeds the line and
            // fill-format colors below.
            System.Drawing.Color nextColor = currentColoInBlueGreyPalette;

            // The series fill from kmz() always gets the palette color, whichever style branch
            // follows.
            series.kmz().asub(currentColoInBlueGreyPalette);
            // kpf() selects one of two line treatments. When it is true, the line takes the series
            // color and a width chosen from adde(). When it is false, the line color depends on
            // adde(), and only some adde() values set any color at all.
            if (series.kpf())
            {
                series.kmt().cbll(nextColor);

                // Width ladder from adde(): up to 8 gives 3, 9 to 24 gives 5, 25 to 32 gives 7,
                // and 33 to 48 gives 5. Above 48 no call is made, so the existing width stays.
                // Example: adde()=30 fails the first two tests and sets 7.
                if (area.adde() <= 8)
                    SetLineWidth(series.kmt(), 3);
                else if (area.adde() <= 24)
                    SetLineWidth(series.kmt(), 5);
                else if (area.adde() <= 32)
                    SetLineWidth(series.kmt(), 7);
                else if (area.adde() <= 48)
                    SetLineWidth(series.kmt(), 5);
            }
            else
            {
                // Without kpf(), adde() values 9 to 16 get an opaque
                // BalanceColor(grayPaletteColor) at width 1. A value of 33 gets the blue-grey base
                // run through aeoh with 0.925, and 34 gets the series color run through aeoi with
                // 0.5. Any other value outside 35 to 40 leaves the line color as it was.
                if (area.adde() >= 9 && area.adde() <= 16)
                {
                    series.kmt().cbll(System.Drawing.Color.FromArgb(255, BalanceColor(grayPaletteColor)));
                    SetLineWidth(series.kmt(), 1);
                }
                else if (area.adde() == 33)
                {
                    Color silverColor = area.adeg().bskr().aeoh(blueGreyColor, 0.925);
                    // Color.FromArgb(255, c) keeps the RGB of c and forces full opacity, so any
                    // alpha produced by the helper is dropped.
                    silverColor = Color.FromArgb(255, silverColor);
                    series.kmt().cbll(silverColor);
                    SetLineWidth(series.kmt(), 1);
                }
                else if (area.adde() == 34)
                {
                    Color whiteColr = area.adeg().bskr().aeoi(currentColoInBlueGreyPalette, 0.5);
                    whiteColr = Color.FromArgb(255, whiteColr);
                    series.kmt().cbll(whiteColr);
                    SetLineWidth(series.kmt(), 1);
                }
                // This is a separate if rather than an else-if, but the range 35 to 40 cannot
                // overlap the ones above. index runs from 1 to 6; for example, adde()=37 gives 3.
                // That number is appended as text to the looked-up name before the name is
                // resolved to a color, which is then passed through aeoi with 0.5 and made opaque.
                if (area.adde() >= 35 && area.adde() <= 40)
                {
                    int index = area.adde() - 34;
                    Color purpleColor = area.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + index);
                    purpleColor = area.adeg().bskr().aeoi(purpleColor, 0.5);
                    purpleColor = Color.FromArgb(255, purpleColor);
                    series.kmt().cbll(purpleColor);
                    SetLineWidth(series.kmt(), 1);
                }
            }
            // Fill-format styling for kpf() series: knb().bvlu() takes the series color. bvls is
            // called with a value from the adde() ladder (7, 9, 13 or 9) and then with
            // ChartLayout2.axto(series, iPalette). The second color depends on the gradient type.
            if (series.kpf())
            {
                series.knb().bvlu().cbll(nextColor);
                if (area.adde() <= 8)
                    series.knb().bvls(7);
                else if (area.adde() <= 24)
                    series.knb().bvls(9);
                else if (area.adde() <= 32)
                    series.knb().bvls(13);
                else if (area.adde() <= 48)
                    series.knb().bvls(9);
                series.knb().bvls(ChartLayout2.axto(series, iPalette));

                // bddu() is cast to int and tested against 5, 6 and 8. Those three clear the
                // second color to Color.Empty; every other value sets it to the series color.
                int gradType = (int)series.knb().bddu();
                switch (gradType)
                {
                    case 5:
                    case 6:
                    case 8:
                        series.knb().bvlt().asub(System.Drawing.Color.Empty);
                        break;
                    default:
                        // Set the color for point's second color.
                        series.knb().bvlt().asub(nextColor);
                        break;
                }
            }

            // Per-point pass: palettesInPoint holds one color per point, generated from adde() in
            // the same way as the series palette. It is read only when a series varies its colors
            // by point.
            DataPointCollection points = series.knl();
            int count2 = points.Count;
            System.Drawing.Color[] palettesInPoint = area.adeg().bskr().aeoh(area.adde(), count2);
            bool flag = false;
            // flag marks the eight pie and doughnut types.
            if (series.knr() == ChartType2.Pie || series.knr() == ChartType2.Pie3D || series.knr() == ChartType2.Pie3DExploded || series.knr() == ChartType2.PiePie ||
                series.knr() == ChartType2.PieExploded || series.knr() == ChartType2.PieBar || series.knr() == ChartType2.Doughnut || series.knr() == ChartType2.DoughnutExploded)
            {
                flag = true;
            }
            //color the data point
            for (int k = 0; k < count2; k++)
            {
                ShapeNode3 point = points.aqjd(k);
                if (point != null)
                {
                    // Since && binds tighter than ||, the test reads (pie-like and knu()) or (not
                    // pie-like and knu() and count == 1). A point that passes takes its own
                    // palette color; any other point takes the series color. Example: a column
                    // series with knu() true among two series uses the series color for all its
                    // points.
                    if (flag == true && series.knu() || flag == false && series.knu() && count == 1)
                    {
                        // The color is indexed by point position k, so the first point of every
                        // such series gets the same first palette color.
                        System.Drawing.Color shareColor = palettesInPoint[k];

                        point.GetFrame().asub(shareColor);

                        if (series.kpf())
                        {
                            point.GetTextFrame().cbll(shareColor);

                            if (area.adde() <= 8)
                                SetLineWidth(point.GetTextFrame(), 3);
                            else if (area.adde() <= 24)
                                SetLineWidth(point.GetTextFrame(), 5);
                            else if (area.adde() <= 32)
                                SetLineWidth(point.GetTextFrame(), 7);
                            else if (area.adde() <= 48)
                                SetLineWidth(point.GetTextFrame(), 5);
                        }
                        else
                        {
                            if (area.adde() >= 9 && area.adde() <= 16)
                            {
                                point.GetTextFrame().cbll(System.Drawing.Color.FromArgb(255, BalanceColor(grayPaletteColor)));
                                SetLineWidth(point.GetTextFrame(), 1);
                            }
                            else if (area.adde() == 33)
                            {
                                Color silverColor = area.adeg().bskr().aeoh(blueGreyColor, 0.925);
                                silverColor = Color.FromArgb(255, silverColor);
                                point.GetTextFrame().cbll(silverColor);
                                SetLineWidth(point.GetTextFrame(), 1);
                            }
                            else if (area.adde() == 34)
                            {
                                // In this branch, adde() == 34 uses the point color itself rather
                                // than the aeoi(..., 0.5) form that the series line and the
                                // non-varied branch use.
                                point.GetTextFrame().cbll(shareColor);
                                SetLineWidth(point.GetTextFrame(), 1);
                            }
                            if (area.adde() >= 35 && area.adde() <= 40)
                            {
                                int index = area.adde() - 34;
                                Color purpleColor = area.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + index);
                                purpleColor = area.adeg().bskr().aeoi(purpleColor, 0.5);
                                purpleColor = Color.FromArgb(255, purpleColor);
                                point.GetTextFrame().cbll(purpleColor);
                                SetLineWidth(point.GetTextFrame(), 1);
                            }
                        }
                        if (series.kpf())
                        {
                            point.GetFillFormat().bvlu().cbll(shareColor);
                            if (area.adde() <= 8)
                                point.GetFillFormat().bvls(7);
                            else if (area.adde() <= 24)
                                point.GetFillFormat().bvls(9);
                            else if (area.adde() <= 32)
                                point.GetFillFormat().bvls(13);
                            else if (area.adde() <= 48)
                                point.GetFillFormat().bvls(9);
                            // The point's fill-format bvls uses axto(series, k) with the point
                            // index, whereas the series-colored branch below passes iPalette.
                            point.GetFillFormat().bvls(ChartLayout2.axto(series, k));

                            int gradType = (int)point.GetFillFormat().bddu();
                            switch (gradType)
                            {
                                case 5:
                                case 6:
                                case 8:
                                    point.GetFillFormat().bvlt().asub(System.Drawing.Color.Empty);
                                    break;
                                default:
                                    point.GetFillFormat().bvlt().asub(shareColor);
                                    break;
                            }
                        }

                    }
                    else
                    {
                        // Points that do not vary repeat the series styling on each point: the
                        // same color, the same adde() ladders, and axto(series, iPalette).
                        point.GetFrame().asub(currentColoInBlueGreyPalette);
                        if (series.kpf())
                        {
                            point.GetTextFrame().cbll(currentColoInBlueGreyPalette);
                            if (area.adde() <= 8)
                                SetLineWidth(point.GetTextFrame(), 3);
                            else if (area.adde() <= 24)
                                SetLineWidth(point.GetTextFrame(), 5);
                            else if (area.adde() <= 32)
                                SetLineWidth(point.GetTextFrame(), 7);
                            else if (area.adde() <= 48)
                                SetLineWidth(point.GetTextFrame(), 5);
                        }
                        else
                        {
                            if (area.adde() >= 9 && area.adde() <= 16)
                            {
                                point.GetTextFrame().cbll(System.Drawing.Color.FromArgb(255, BalanceColor(grayPaletteColor)));
                                SetLineWidth(point.GetTextFrame(), 1);
                            }
                            else if (area.adde() == 33)
                            {
                                Color silverColor = area.adeg().bskr().aeoh(blueGreyColor, 0.925);
                                silverColor = Color.FromArgb(255, silverColor);
                                point.GetTextFrame().cbll(silverColor);
                                SetLineWidth(point.GetTextFrame(), 1);
                            }
                            else if (area.adde() == 34)
                            {
                                Color whiteColor = area.adeg().bskr().aeoi(currentColoInBlueGreyPalette, 0.5);
                                whiteColor = Color.FromArgb(255, whiteColor);
                                point.GetTextFrame().cbll(whiteColor);
                                SetLineWidth(point.GetTextFrame(), 1);
                            }
                            if (area.adde() >= 35 && area.adde() <= 40)
                            {
                                int index = area.adde() - 34;
                                Color purpleColor = area.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + index);
                                purpleColor = area.adeg().bskr().aeoi(purpleColor, 0.5);
                                purpleColor = Color.FromArgb(255, purpleColor);
                                point.GetTextFrame().cbll(purpleColor);
                                SetLineWidth(point.GetTextFrame(), 1);
                            }
                        }
                        if (series.kpf())
                        {
                            point.GetFillFormat().bvlu().cbll(nextColor);
                            if (area.adde() <= 8)
                                point.GetFillFormat().bvls(7);
                            else if (area.adde() <= 24)
                                point.GetFillFormat().bvls(9);
                            else if (area.adde() <= 32)
                                point.GetFillFormat().bvls(13);
                            else if (area.adde() <= 48)
                                point.GetFillFormat().bvls(9);
                            point.GetFillFormat().bvls(ChartLayout2.axto(series, iPalette));

                            int gradType = (int)point.GetFillFormat().bddu();
                            switch (gradType)
                            {
                                case 5:
                                case 6:
                                case 8:
                                    point.GetFillFormat().bvlt().asub(System.Drawing.Color.Empty);
                                    break;
                                default:
                                    point.GetFillFormat().bvlt().asub(nextColor);
                                    break;
                            }
                        }

                    }

                }
            }
        }

        // The area-type passes run after all series and points are colored and overwrite those
        // colors. The waterfall pass colors each point from GetPaletteColors: slot 1 when
        // GetOpacity() is negative, slot 0 otherwise, then slot 2 on top when GetIsMarked() is
        // true.
        if (area.addw() == ChartType2.Waterfall)
        {
            System.Drawing.Color[] wallColors = GetPaletteColors(area);
            for (int i = 0; i < count; i++)
            {
                DataPointCollection points = seriesList.aeyn(i).knl();
                // count1 is read once in the loop header, so the point count is taken at loop
                // start.
                for (int j = 0, count1 = points.Count; j < count1; j++)
                {
                    ShapeNode3 item = points.aqjd(j);

                    if (item != null)
                    {
                        if (item.GetOpacity() < 0d)
                        {
                            // The point's line color changes only when GetFrame().asue() is true.
                            // That check is read before the fill is reassigned on the next line;
                            // the fill changes either way.
                            if (item.GetFrame().asue())
                            {
                                item.GetTextFrame().cbll(wallColors[1]);
                            }
                            item.GetFrame().asub(wallColors[1]);

                        }
                        else
                        {
                            if (item.GetFrame().asue())
                            {
                                item.GetTextFrame().cbll(wallColors[0]);
                            }
                            item.GetFrame().asub(wallColors[0]);
                        }
                        // This check follows the opacity branch, so a marked point ends with slot
                        // 2 whatever its opacity.
                        if (item.GetIsMarked())
                        {
                            if (item.GetFrame().asue())
                            {
                                item.GetTextFrame().cbll(wallColors[2]);
                            }
                            item.GetFrame().asub(wallColors[2]);
                        }
                    }
                }
            }
        }
        else if (area.addw() == ChartType2.BoxWhisker)
        {
            // Box-whisker areas recolor only the first point of each series whose knm() is
            // non-empty, using palette slot i for the series position. Both the line and the fill
            // are set only when GetFrame().asue() is true. The palette holds addk().Count slots.
            System.Drawing.Color[] wallColors = GetPaletteColors(area);
            for (int i = 0; i < count; i++)
            {

                Series series = seriesList.aeyn(i);
                if (series.knm().Count != 0)
                {
                    // Only point 0 is touched, and a null point is skipped.
                    ShapeNode3 item = series.knl().aqjd(0);
                    if (item != null)
                    {
                        if (item.GetFrame().asue())
                        {
                            item.GetTextFrame().cbll(wallColors[i]);
                        }
                        if (item.GetFrame().asue())
                        {
                            item.GetFrame().asub(wallColors[i]);
                        }
                    }
                }
            }
        }

        // Treemap and sunburst areas give every series line the gray color, and every point its
        // own palette color by index k with a gray line. This also covers treemap series skipped
        // in the first pass. It is a separate if, so it is tested even after the waterfall or
        // box-whisker branch.
        if (area.addw() == ChartType2.Treemap || area.addw() == ChartType2.Sunburst)
        {
            for (int i = 0; i < count; i++)
            {
                Series series = seriesList.aeyn(i);
                series.kmt().cbll(grayPaletteColor);

                DataPointCollection points = series.knl();
                int count2 = points.Count;
                // Each series gets a fresh palette sized to its own point count, so point k of
                // different series shares color k.
                System.Drawing.Color[] pointPalettes = area.adeg().bskr().aeoh(area.adde(), count2);
                for (int k = 0; k < count2; k++)
                {
                    ShapeNode3 item = points.aqjd(k);
                    if (item != null)
                    {
                        Color pointPalette = pointPalettes[k];
                        item.GetFrame().asub(pointPalette);
                        item.GetTextFrame().cbll(grayPaletteColor);
                    }
                }
            }
        }
        // Pareto areas color kmv() of each series whose kmx() is true, using the main palette at
        // slot kmy(). Series with kmx() false keep what the first pass set.
        if (area.addw() == ChartType2.ParetoLine)
        {
            for (int i = 0; i < count; i++)
            {
                Series series = seriesList.aeyn(i);
                if (series.kmx())
                {
                    System.Drawing.Color bubbleColor = palettes[series.kmy()];
                    series.kmv().cbll(bubbleColor);
                }

            }
        }
    }

    /// <summary>
    /// Follows ApplyPalette's order but draws series and point lines in black, and also calls bcgm
    /// on fills. bcgm(index) is used when asue() or bcgv() reports true after the color is set;
    /// bcgm() with no argument is used otherwise. Treemap series are skipped, and there is no
    /// box-whisker pass. The closing area-type passes also call bcgm() and aede() with no arguments
    /// on the parts they color.
    /// </summary>
    private static void ApplyMonochromePalette(ChartArea area)
    {
        SeriesCollection seriesList = area.addj();
        int count = seriesList.Count;

        System.Drawing.Color[] palettes = area.adeg().bskr().aeoh(area.adde(), seriesList.aezc());

        Color grayPaletteColor = area.adeg().bskr().aeoi(StringPool.Lookup(-187701076));
        System.Drawing.Color blueGreyColor = area.adeg().bskr().aeoi(StringPool.Lookup(-187720669));
        for (int i = 0; i < count; i++)
        {
            var series = seriesList.aeyn(i);
            int iPalette = series.kne();
            switch (series.knr())
            {
                // A treemap series reaches break here and gets no first-pass styling at all, not
                // even its fill.
                case ChartType2.Treemap:
                    break;
                default:
                    // The palette color is still written to the fill before bcgm runs, so asue()
                    // and bcgv() are read on the freshly colored fill.
                    System.Drawing.Color currentColoInBlueGreyPalette = palettes[iPalette];
                    Color blackColor = System.Drawing.Color.Black;
                    System.Drawing.Color shareColor = blackColor;
                    series.kmz().asub(currentColoInBlueGreyPalette);

                    // flagn records which bcgm form the series fill took. Points that do not vary
                    // copy that choice below instead of testing their own frames.
                    bool flagn = false;
                    if (series.kmz().asue() || series.kmz().bcgv())
                    {
                        flagn = true;
                        // bcgm receives the series position i, not the palette slot kne().
                        series.kmz().bcgm(i);
                        // Both branches set the series line to solid black; they differ only in
                        // the bcgm form.
                        series.kmt().aede(FillStyle4.Solid);
                        series.kmt().cbll(blackColor);
                    }
                    else
                    {
                        series.kmz().bcgm();
                        series.kmt().aede(FillStyle4.Solid);
                        series.kmt().cbll(blackColor);
                    }
                    // Line widths follow the same adde() ladder as ApplyPalette; only the colors
                    // differ, with black in place of the series color.
                    if (series.kpf())
                    {
                        series.kmt().cbll(blackColor);
                        if (area.adde() <= 8)
                            SetLineWidth(series.kmt(), 3);
                        else if (area.adde() <= 24)
                            SetLineWidth(series.kmt(), 5);
                        else if (area.adde() <= 32)
                            SetLineWidth(series.kmt(), 7);
                        else if (area.adde() <= 48)
                            SetLineWidth(series.kmt(), 5);
                    }
                    else
                    {
                        if (area.adde() >= 9 && area.adde() <= 16)
                        {
                            series.kmt().cbll(System.Drawing.Color.FromArgb(255, BalanceColor(grayPaletteColor)));
                            SetLineWidth(series.kmt(), 1);
                        }
                        else if (area.adde() == 33)
                        {
                            Color colr = area.adeg().bskr().aeoh(blueGreyColor, 0.925);
                            colr = Color.FromArgb(255, colr);
                            series.kmt().cbll(colr);
                            SetLineWidth(series.kmt(), 1);
                        }
                        else if (area.adde() == 34)
                        {
                            // In this method, adde() == 34 runs black through aeoi with 0.5 rather
                            // than the series color.
                            Color colr = area.adeg().bskr().aeoi(blackColor, 0.5);
                            colr = Color.FromArgb(255, colr);
                            series.kmt().cbll(colr);
                            SetLineWidth(series.kmt(), 1);
                        }
                        if (area.adde() >= 35 && area.adde() <= 40)
                        {
                            int index = area.adde() - 34;
                            Color colore = area.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + index);
                            colore = area.adeg().bskr().aeoi(colore, 0.5);
                            colore = Color.FromArgb(255, colore);
                            series.kmt().cbll(colore);
                            SetLineWidth(series.kmt(), 1);
                        }
                    }

                    if (series.kpf())
                    {
                        // The fill-format colors here are black (shareColor) rather than the
                        // palette color.
                        series.knb().bvlu().cbll(shareColor);
                        if (area.adde() <= 8)
                            series.knb().bvls(7);
                        else if (area.adde() <= 24)
                            series.knb().bvls(9);
                        else if (area.adde() <= 32)
                            series.knb().bvls(13);
                        else if (area.adde() <= 48)
                            series.knb().bvls(9);
                        series.knb().bvls(ChartLayout2.axto(series, iPalette));

                        int gradType = (int)series.knb().bddu();
                        switch (gradType)
                        {
                            case 5:
                            case 6:
                            case 8:
                                series.knb().bvlt().asub(System.Drawing.Color.Empty);
                                break;
                            default:
                                // Set the color for point's second color.
                                series.knb().bvlt().asub(shareColor);
                                // After black is set as the second color, asue() or bcgv() selects
                                // bcgm(i). Otherwise bcgm() runs, and the first color bvlu is also
                                // forced to solid black.
                                if (series.knb().bvlt().asue() || series.knb().bvlt().bcgv())
                                {
                                    series.knb().bvlt().bcgm(i);
                                }
                                else
                                {
                                    series.knb().bvlt().bcgm();
                                    series.knb().bvlu().aede(FillStyle4.Solid);
                                    series.knb().bvlu().cbll(shareColor);
                                }
                                break;
                        }
                    }

                    DataPointCollection points = series.knl();
                    int count2 = points.Count;
                    // Sized by this series' point count and read only in the varied-point branch.
                    System.Drawing.Color[] palettesInPoint = area.adeg().bskr().aeoh(area.adde(), count2);
                    bool flag = false;
                    if (series.knr() == ChartType2.Pie || series.knr() == ChartType2.Pie3D || series.knr() == ChartType2.Pie3DExploded || series.knr() == ChartType2.PiePie ||
                        series.knr() == ChartType2.PieExploded || series.knr() == ChartType2.PieBar || series.knr() == ChartType2.Doughnut || series.knr() == ChartType2.DoughnutExploded)
                    {
                        flag = true;
                    }
                    for (int k = 0; k < count2; k++)
                    {
                        ShapeNode3 point = points.aqjd(k);
                        if (point != null)
                        {
                            // Same per-point choice as ApplyPalette: a point takes its own palette
                            // color when knu() is true and the series is pie-like or is the only
                            // series.
                            if (flag == true && series.knu() || flag == false && series.knu() && count == 1)
                            {
                                System.Drawing.Color pointPalette = palettesInPoint[k];
                                System.Drawing.Color colorOfBorder = System.Drawing.Color.Black;
                                System.Drawing.Color visibleColor = colorOfBorder;
                                point.GetFrame().asub(pointPalette);
                                // The point's own frame is tested after its color is set, and bcgm
                                // gets the point index k here.
                                if (point.GetFrame().asue() || point.GetFrame().bcgv())
                                {
                                    point.GetFrame().bcgm(k);
                                    point.GetTextFrame().aede(FillStyle4.Solid);
                                    point.GetTextFrame().cbll(colorOfBorder);
                                }
                                else
                                {
                                    point.GetFrame().bcgm();
                                    point.GetTextFrame().aede(FillStyle4.Solid);
                                    point.GetTextFrame().cbll(blackColor);
                                }
                                if (series.kpf())
                                {
                                    point.GetTextFrame().cbll(colorOfBorder);
                                    if (area.adde() <= 8)
                                        SetLineWidth(point.GetTextFrame(), 3);
                                    else if (area.adde() <= 24)
                                        SetLineWidth(point.GetTextFrame(), 5);
                                    else if (area.adde() <= 32)
                                        SetLineWidth(point.GetTextFrame(), 7);
                                    else if (area.adde() <= 48)
                                        SetLineWidth(point.GetTextFrame(), 5);
                                }
                                else
                                {
                                    if (area.adde() >= 9 && area.adde() <= 16)
                                    {
                                        point.GetTextFrame().cbll(System.Drawing.Color.FromArgb(255, BalanceColor(grayPaletteColor)));
                                        SetLineWidth(point.GetTextFrame(), 1);
                                    }
                                    else if (area.adde() == 33)
                                    {
                                        Color colr = area.adeg().bskr().aeoh(blueGreyColor, 0.925);
                                        colr = Color.FromArgb(255, colr);
                                        point.GetTextFrame().cbll(colr);
                                        SetLineWidth(point.GetTextFrame(), 1);
                                    }
                                    else if (area.adde() == 34)
                                    {
                                        point.GetTextFrame().cbll(colorOfBorder);
                                        SetLineWidth(point.GetTextFrame(), 1);
                                    }
                                    if (area.adde() >= 35 && area.adde() <= 40)
                                    {
                                        int index = area.adde() - 34;
                                        Color colr = area.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + index);
                                        colr = area.adeg().bskr().aeoi(colr, 0.5);
                                        colr = Color.FromArgb(255, colr);
                                        point.GetTextFrame().cbll(colr);
                                        SetLineWidth(point.GetTextFrame(), 1);
                                    }
                                }
                                if (series.kpf())
                                {
                                    point.GetFillFormat().bvlu().cbll(visibleColor);
                                    if (area.adde() <= 8)
                                        point.GetFillFormat().bvls(7);
                                    else if (area.adde() <= 24)
                                        point.GetFillFormat().bvls(9);
                                    else if (area.adde() <= 32)
                                        point.GetFillFormat().bvls(13);
                                    else if (area.adde() <= 48)
                                        point.GetFillFormat().bvls(9);
                                    point.GetFillFormat().bvls(ChartLayout2.axto(series, k));

                                    int gradType = (int)point.GetFillFormat().bddu();
                                    switch (gradType)
                                    {
                                        case 5:
                                        case 6:
                                        case 8:
                                            point.GetFillFormat().bvlt().asub(System.Drawing.Color.Empty);
                                            break;
                                        default:
                                            point.GetFillFormat().bvlt().asub(visibleColor);
                                            if (point.GetFillFormat().bvlt().asue() || point.GetFillFormat().bvlt().bcgv())
                                            {
                                                // This second-color bcgm call receives the series
                                                // index i.
                                                point.GetFillFormat().bvlt().bcgm(i);
                                            }
                                            else
                                            {
                                                point.GetFillFormat().bvlt().bcgm();
                                                point.GetFillFormat().bvlu().aede(FillStyle4.Solid);
                                                point.GetFillFormat().bvlu().cbll(shareColor);
                                            }
                                            break;
                                    }
                                }

                            }
                            else
                            {
                                // Points that do not vary take the series palette color and reuse
                                // flagn: bcgm(i) if the series fill took the indexed form, bcgm()
                                // otherwise.
                                point.GetFrame().asub(currentColoInBlueGreyPalette);
                                if (flagn)
                                {
                                    point.GetFrame().bcgm(i);
                                    point.GetTextFrame().aede(FillStyle4.Solid);
                                    point.GetTextFrame().cbll(blackColor);
                                }
                                else
                                {
                                    point.GetFrame().bcgm();
                                    point.GetTextFrame().aede(FillStyle4.Solid);
                                    point.GetTextFrame().cbll(blackColor);
                                }
                                if (series.kpf())
                                {
                                    point.GetTextFrame().cbll(blackColor);
                                    if (area.adde() <= 8)
                                        SetLineWidth(point.GetTextFrame(), 3);
                                    else if (area.adde() <= 24)
                                        SetLineWidth(point.GetTextFrame(), 5);
                                    else if (area.adde() <= 32)
                                        SetLineWidth(point.GetTextFrame(), 7);
                                    else if (area.adde() <= 48)
                                        SetLineWidth(point.GetTextFrame(), 5);
                                }
                                else
                                {
                                    if (area.adde() >= 9 && area.adde() <= 16)
                                    {
                                        point.GetTextFrame().cbll(System.Drawing.Color.FromArgb(255, BalanceColor(grayPaletteColor)));
                                        SetLineWidth(point.GetTextFrame(), 1);
                                    }
                                    else if (area.adde() == 33)
                                    {
                                        Color colr = area.adeg().bskr().aeoh(blueGreyColor, 0.925);
                                        colr = Color.FromArgb(255, colr);
                                        point.GetTextFrame().cbll(colr);
                                        SetLineWidth(point.GetTextFrame(), 1);
                                    }
                                    else if (area.adde() == 34)
                                    {
                                        Color colr = area.adeg().bskr().aeoi(blackColor, 0.5);
                                        colr = Color.FromArgb(255, colr);
                                        point.GetTextFrame().cbll(colr);
                                        SetLineWidth(point.GetTextFrame(), 1);
                                    }
                                    if (area.adde() >= 35 && area.adde() <= 40)
                                    {
                                        int index = area.adde() - 34;
                                        Color colr = area.adeg().bskr().aeoi(StringPool.Lookup(-187720612) + index);
                                        colr = area.adeg().bskr().aeoi(colr, 0.5);
                                        colr = Color.FromArgb(255, colr);
                                        point.GetTextFrame().cbll(colr);
                                        SetLineWidth(point.GetTextFrame(), 1);
                                    }
                                }
                                if (series.kpf())
                                {
                                    point.GetFillFormat().bvlu().cbll(shareColor);
                                    if (area.adde() <= 8)
                                        point.GetFillFormat().bvls(7);
                                    else if (area.adde() <= 24)
                                        point.GetFillFormat().bvls(9);
                                    else if (area.adde() <= 32)
                                        point.GetFillFormat().bvls(13);
                                    else if (area.adde() <= 48)
                                        point.GetFillFormat().bvls(9);
                                    point.GetFillFormat().bvls(ChartLayout2.axto(series, iPalette));

                                    int gradType = (int)point.GetFillFormat().bddu();
                                    switch (gradType)
                                    {
                                        case 5:
                                        case 6:
                                        case 8:
                                            point.GetFillFormat().bvlt().asub(System.Drawing.Color.Empty);
                                            break;
                                        default:
                                            point.GetFillFormat().bvlt().asub(shareColor);
                                            if (point.GetFillFormat().bvlt().asue() || point.GetFillFormat().bvlt().bcgv())
                                            {
                                                point.GetFillFormat().bvlt().bcgm(i);
                                            }
                                            else
                                            {
                                                point.GetFillFormat().bvlt().bcgm();
                                                point.GetFillFormat().bvlu().aede(FillStyle4.Solid);
                                                point.GetFillFormat().bvlu().cbll(shareColor);
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        // Monochrome waterfall: the series fill gets bcgm() and the series line gets aede() with
        // no argument. Each point is then colored as in the ApplyPalette waterfall pass and
        // finished with bcgm() on its frame and aede() on its line, so these calls act on the
        // waterfall colors.
        if (area.addw() == ChartType2.Waterfall)
        {
            System.Drawing.Color[] wallColors = GetPaletteColors(area);
            for (int i = 0; i < count; i++)
            {
                Series series = seriesList.aeyn(i);
                // bcgm() runs on the series fill before any point of the series is touched.
                series.kmz().bcgm();
                series.kmt().aede();
                var items = series.knl();
                for (int j = 0, count1 = items.Count; j < count1; j++)
                {
                    ShapeNode3 item = items.aqjd(j);
                    if (item != null)
                    {
                        if (item.GetOpacity() < 0d)
                        {
                            if (item.GetFrame().asue())
                            {
                                item.GetTextFrame().cbll(wallColors[1]);
                            }
                            item.GetFrame().asub(wallColors[1]);
                        }
                        else
                        {
                            if (item.GetFrame().asue())
                            {
                                item.GetTextFrame().cbll(wallColors[0]);
                            }
                            item.GetFrame().asub(wallColors[0]);
                        }
                        if (item.GetIsMarked())
                        {
                            if (item.GetFrame().asue())
                            {
                                item.GetTextFrame().cbll(wallColors[2]);
                            }
                            item.GetFrame().asub(wallColors[2]);
                        }
                        // These two no-argument calls come last, after any slot 2 override.
                        item.GetFrame().bcgm();
                        item.GetTextFrame().aede();
                    }
                }
            }
        }

        // Matches ApplyPalette's treemap/sunburst pass, but also calls aede() on each series line
        // and, for each point, bcgm() and aede() after its colors are set.
        if (area.addw() == ChartType2.Treemap || area.addw() == ChartType2.Sunburst)
        {
            for (int i = 0; i < count; i++)
            {
                Series series = seriesList.aeyn(i);
                series.kmt().cbll(grayPaletteColor);
                series.kmt().aede();
                DataPointCollection points = series.knl();
                int count2 = points.Count;
                System.Drawing.Color[] pointPalettes = area.adeg().bskr().aeoh(area.adde(), count2);
                for (int k = 0; k < count2; k++)
                {
                    ShapeNode3 item = points.aqjd(k);
                    if (item != null)
                    {
                        Color pointPalette = pointPalettes[k];
                        item.GetFrame().asub(pointPalette);
                        item.GetTextFrame().cbll(grayPaletteColor);
                        item.GetFrame().bcgm();
                        item.GetTextFrame().aede();
                    }
                }
            }
        }
        // Colors kmv() as ApplyPalette does and then calls aede() on it. Every series, with or
        // without kmx(), then gets bcgm() on its fill and aede() on its line.
        if (area.addw() == ChartType2.ParetoLine)
        {
            for (int i = 0; i < count; i++)
            {
                Series series = seriesList.aeyn(i);
                if (series.kmx())
                {
                    // Uses the same main palette, built at the top from seriesList.aezc().
                    System.Drawing.Color adjBubbleColor = palettes[series.kmy()];
                    series.kmv().cbll(adjBubbleColor);
                    series.kmv().aede();
                }
                series.kmz().bcgm();
                series.kmt().aede();
            }
        }
    }
}
