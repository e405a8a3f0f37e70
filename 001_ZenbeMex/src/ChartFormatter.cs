/*
 * Applies a chart style to a chart held by a ChartPartBuilder in two passes. Layout() first lets
 * the style reshape each chart group (legend position, data labels, gridlines, gap width and
 * overlap, 3D view), then LayoutChart walks the chart area, plot area, title, walls, legend, axes,
 * group lines, series, markers and labels. Each part's shape and text are overwritten from the
 * palette entry for its OpaqueCode, with theme references resolved through GetTheme and style
 * colors through the builder's color style. An index passed down to the formatting picks the color
 * for auto style colors and the marker symbol, so points, series and legend entries can differ.
 * When the builder reports a cleared style, shapes and texts are cleared instead of formatted.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing.Charts;

/// <summary>
/// Applies the formatting prescribed by the chart style to the parts of a chart.
/// </summary>
internal sealed class ChartFormatter
{
    /// <summary>
    /// The builder supplies everything this class reads or changes: the chart, its groups, the
    /// palette, the color style, the theme override and the chart-space shape and text.
    /// </summary>
    internal ChartFormatter(ChartPartBuilder builder)
    {
        mBuilder = builder;
    }

    /// <summary>
    /// Runs the whole style. Structural changes come first so that legends, data labels and leader
    /// lines created by the per-group style methods already exist when LayoutChart formats them.
    /// </summary>
    internal void Layout()
    {
        // Each group gets the style's structural changes once. Some of these write to chart-wide
        // objects such as the 3D view or the legend, so with several groups the last group to
        // write one of them decides its value.
        foreach (ChartContext group in mBuilder.GetChartGroups())
            LayoutStyle(group);

        LayoutChart();
    }

    /// <summary>
    /// Formats a single series using its own series index as the color index. LayoutChart instead
    /// passes the series' position within its group.
    /// </summary>
    internal void Layout(ChartSeries series)
    {
        Layout(series, series.GetSeriesIndex());
    }

    /// <summary>
    /// Corrects label positions for the current style, then formats either each label on its own or
    /// the whole collection at once, and finally formats the leader lines.
    /// </summary>
    internal void Layout(ChartDataLabelCollection dataLabelCollection)
    {
        // Positions are corrected before formatting so that the style methods' earlier
        // SetLabelPosition calls, or positions read from the input, are adjusted to the style.
        LayoutLabelPosition(dataLabelCollection);

        ChartPalette palette = mBuilder.GetPalette();
        ChartContext group = dataLabelCollection.GetChartGroup();
        ChartFormatSet labelFormat = palette[OpaqueCode.DataLabel];

        // With varied colors (doughnuts excepted) each label is formatted separately with its own
        // Index, so an auto style color gives every point's label a different color. Otherwise the
        // collection's shape and text are formatted once, with index 0.
        if (group.IsVaryColors() && group.SeriesGroup() != OpaqueKind.Doughnut)
        {
            foreach (ChartDataLabel label in dataLabelCollection)
                Layout(label, labelFormat);
        }
        else
        {
            Layout(dataLabelCollection.GetShapeProperties(), dataLabelCollection.GetTextProperties(), labelFormat);
        }

        // GetAttr is used rather than GetDirectAttr, so leader lines reached through GetAttr are
        // formatted even when they are not set directly on this collection.
        AttributeValue leaderLines = (AttributeValue)dataLabelCollection.GetSettings().GetAttr(DataLabelPart.LeaderLines);
        if (leaderLines != null)
            Layout(leaderLines, null, palette[OpaqueCode.LeaderLine]);
    }

    /// <summary>
    /// A null axis is accepted and ignored, so callers may pass axes that a group does not have.
    /// </summary>
    internal void Layout(ChartAxis axis)
    {
        if (axis == null)
            return;

        ChartPalette palette = mBuilder.GetPalette();

        // The axis title is formatted before the axis itself. The axis uses the series, value or
        // category entry picked by GetAxisCode, and each gridline set is formatted only when the
        // axis has it.
        LayoutAxisTitle(axis);
        OpaqueCode code = GetAxisCode(axis);
        Layout(axis.GetShapeProperties(), axis.GetTextProperties(), palette[code]);

        if (axis.GetMajorGridlines() != null)
            Layout(axis.GetMajorGridlines().GetShapeProperties(), null, palette[OpaqueCode.GridlineMajor]);

        if (axis.GetMinorGridlines() != null)
            Layout(axis.GetMinorGridlines().GetShapeProperties(), null, palette[OpaqueCode.GridlineMinor]);
    }

    /// <summary>
    /// Formats a text body with index 0. Unlike the overload that takes a shape and a text, this
    /// path goes straight to LayoutText and does not consult IsStyleCleared.
    /// </summary>
    internal void Layout(ChartAxis3 text, OpaqueCode code)
    {
        LayoutText(text, mBuilder.GetPalette()[code], 0);
    }

    /// <summary>
    /// Formats the legend box and text with the legend entry, then each legend entry's text.
    /// Entries pass their own index, so auto colors in the font reference resolve per entry;
    /// entries have no shape, hence the null.
    /// </summary>
    internal void Layout(ChartLegend legend)
    {
        if (legend == null)
            return;

        ChartFormatSet legendFormat = mBuilder.GetPalette()[OpaqueCode.Legend];

        Layout(legend.GetShapeProperties(), legend.GetTextProperties(), legendFormat);

        foreach (ChartLegendEntry entry in legend.LegendEntries.GetEntries())
            Layout(null, entry.GetTextProperties(), legendFormat, entry.GetIndex());
    }

    /// <summary>
    /// The data table is optional; when present, its shape and text use the DataTable palette
    /// entry.
    /// </summary>
    internal void Layout(ChartDataTable dataTable)
    {
        if (dataTable != null)
            Layout(dataTable.GetShapeProperties(), dataTable.GetTextProperties(), mBuilder.GetPalette()[OpaqueCode.DataTable]);
    }

    /// <summary>Applies the style to a series marker.</summary>
    /// <param name="marker">Marker to be processed</param>
    /// <param name="markerIndex">Marker number</param>
    internal void Layout(ChartMarker marker, int markerIndex)
    {
        // A marker whose symbol is None is left untouched. This is why LayoutMarkerSymbol sets
        // some line and radar markers to Default before this runs.
        if (marker.Symbol == MarkerSymbol.None)
            return;

        ChartPalette palette = mBuilder.GetPalette();
        ChartMarkerPart markerPart = marker.GetMarkerPart();
        // Only a value set directly on the marker is formatted in place. Otherwise the value
        // reached through GetValue is cloned (or a new value is made) and stored directly, so the
        // formatting lands on this marker's own value instead of the one GetValue returned.
        AttributeValue shape = (AttributeValue)markerPart.GetDirectValue(ChartMarkerProperty.ShapeProperties);
        if (shape == null)
        {
            shape = (AttributeValue)markerPart.GetValue(ChartMarkerProperty.ShapeProperties);
            shape = shape != null ? shape.Clone() : new AttributeValue();
            markerPart.SetValue(ChartMarkerProperty.ShapeProperties, shape);
        }
        Layout(shape, null, palette[OpaqueCode.DataPointMarker], markerIndex);

        // A size of zero in the palette's marker defaults means no size, so any direct size is
        // removed and the marker falls back to whatever GetValue would give.
        if (palette.GetMarkerDefaults().GetSize() != 0)
            marker.Size = palette.GetMarkerDefaults().GetSize();
        else
            marker.GetMarkerPart().RemoveValue(ChartMarkerProperty.Size);

        // With a symbol name present, a concrete palette symbol wins; Default picks from the
        // nine-entry mMarkerSymbols table by index. For example index 0 gives Diamond and index 10
        // gives 10 % 9 = 1, Square. The modulo expects a non-negative index.
        if (palette.GetMarkerDefaults().GetSymbolName() != string.Empty)
        {
            MarkerSymbol symbol = palette.GetMarkerDefaults().GetSymbol() != MarkerSymbol.Default ?
                palette.GetMarkerDefaults().GetSymbol() : mMarkerSymbols[markerIndex % mMarkerSymbols.Length];

            marker.SetSymbol(symbol);
            return;
        }

        // Without a symbol name in the palette defaults, the direct symbol is removed rather than
        // set.
        marker.GetMarkerPart().RemoveValue(ChartMarkerProperty.Symbol);
    }

    /// <summary>
    /// Formats the chart title, if any, with the Title entry. The title has both a shape and a
    /// text.
    /// </summary>
    internal void LayoutTitle()
    {
        ChartAxisBase title = GetChart().GetTitle();
        if (title != null)
            Layout(title.GetShapeProperties(), title.GetTextProperties(), mBuilder.GetPalette()[OpaqueCode.Title]);
    }

    /// <summary>
    /// Axis titles share one palette entry (AxisTitle), whatever the axis type.
    /// </summary>
    internal void LayoutAxisTitle(ChartAxis axis)
    {
        ChartAxisBase title = axis.GetTitle();
        if (title != null)
            Layout(title.GetShapeProperties(), title.GetTextProperties(), mBuilder.GetPalette()[OpaqueCode.AxisTitle]);
    }

    /// <summary>
    /// Formats every chart-level part from the palette in a fixed order: chart area, plot area,
    /// title, data table, floor, walls, legend, axes, then for each group its bars, lines, series
    /// and surface bands.
    /// </summary>
    void LayoutChart()
    {
        ChartPalette palette = mBuilder.GetPalette();
        ChartGroup plotArea = GetChart().GetPlotArea();

        Layout(mBuilder.GetChartSpaceShape(), mBuilder.GetChartSpaceText(), palette[OpaqueCode.ChartArea]);

        // The plot area entry depends only on the first group: if it is 3D the PlotArea3D entry is
        // used, even when other groups are 2D.
        OpaqueCode plotAreaCode = plotArea.GetFirstGroup() != null && plotArea.GetFirstGroup().Is3D() ?
            OpaqueCode.PlotArea3D : OpaqueCode.PlotArea;
        Layout(plotArea.GetFormatting(), null, palette[plotAreaCode]);

        LayoutTitle();
        Layout(plotArea.GetDataTable());

        // Floor, side wall and back wall are each optional; both walls share the Wall entry.
        ChartErrorBars floor = GetChart().GetFloor();
        if (floor != null)
            Layout(floor.GetShapeProperties(), null, palette[OpaqueCode.Floor]);

        ChartErrorBars sideWall = GetChart().GetSideWall();
        if (sideWall != null)
            Layout(sideWall.GetShapeProperties(), null, palette[OpaqueCode.Wall]);

        ChartErrorBars backWall = GetChart().GetBackWall();
        if (backWall != null)
            Layout(backWall.GetShapeProperties(), null, palette[OpaqueCode.Wall]);

        // The legend here may have been created earlier by GetOrCreateLegend in a style method.
        Layout(GetChart().GetLegend());

        foreach (ChartAxis axis in mBuilder.GetChart().GetPlotArea().GetAxes())
            Layout(axis);

        foreach (ChartContext group in mBuilder.GetChartGroups())
        {
            NodeAttributes attributes = group.GetAttributes();

            // Up/down bars use separate entries, DownBar and UpBar, so the two bar sets can be
            // told apart.
            ChartAreaFormat upDownBars = (ChartAreaFormat)attributes.GetChild(AttributeKind.UpDownBars);
            if (upDownBars != null)
            {
                Layout(upDownBars.GetDownBars(), null, palette[OpaqueCode.DownBar]);
                Layout(upDownBars.GetUpBars(), null, palette[OpaqueCode.UpBar]);
            }

            // Drop, series and high-low lines are formatted only when their Has flag is true and
            // the line object exists; see GetLines.
            AttributeValue dropLines = GetLines(attributes, AttributeKind.HasDropLines, AttributeKind.DropLines);
            if (dropLines != null)
                Layout(dropLines, null, palette[OpaqueCode.DropLine]);

            AttributeValue seriesLines = GetLines(attributes, AttributeKind.HasSeriesLines, AttributeKind.SeriesLines);
            if (seriesLines != null)
                Layout(seriesLines, null, palette[OpaqueCode.SeriesLine]);

            AttributeValue highLowLines = GetLines(attributes, AttributeKind.HasHighLowLines, AttributeKind.HighLowLines);
            if (highLowLines != null)
                Layout(highLowLines, null, palette[OpaqueCode.HiLoLine]);

            // Series are indexed by position in the group, so in each group the first series gets
            // index 0 and therefore the first auto color and the first cycled marker symbol.
            for (int i = 0; i < group.GetSeries().GetCount(); i++)
                Layout(group.GetSeries()[i], i);

            // Surface groups also have band formats. Each is formatted with the plain DataPoint
            // entry and its band index, so auto colors step through the color style band by band.
            SurfaceGroup surface = group as SurfaceGroup;
            if (surface != null)
            {
                for (int i = 0; i < surface.GetBandFormats().GetCount(); i++)
                {
                    AttributeValue bandFormat = surface.GetBandFormats().Get(i);
                    Layout(bandFormat, null, palette[OpaqueCode.DataPoint], i);
                }
            }
        }
    }

    /// <summary>
    /// Formats one series: marker symbol preset, data labels, error bars, series or per-point fill
    /// and line, marker, then trendlines and their labels.
    /// </summary>
    void Layout(ChartSeries series, int seriesIndex)
    {
        // Runs first because Layout(ChartMarker) skips markers whose symbol is None; setting
        // Default here lets the marker be styled further down.
        LayoutMarkerSymbol(series);

        ChartPalette palette = mBuilder.GetPalette();
        ChartContext group = series.GetChartGroup();

        // Labels are formatted only when the series has them; this includes labels turned on by
        // ShowValueLabels during the style pass.
        if (series.HasDataLabels)
        {
            ChartDataLabelCollection dataLabels = series.DataLabels;
            Layout(dataLabels);
        }

        if (series.GetErrorBarsX() != null)
            Layout(series.GetErrorBarsX().GetShapeProperties(), null, palette[OpaqueCode.ErrorBar]);

        if (series.GetErrorBarsY() != null)
            Layout(series.GetErrorBarsY().GetShapeProperties(), null, palette[OpaqueCode.ErrorBar]);

        OpaqueCode code = GetDataPointCode(group);

        // With varied colors each data point is cleared and then formatted with its point index,
        // so auto colors differ per point. For example the third point gets index 2 and so color 2
        // of the color style.
        if (group.IsVaryColors())
        {
            for (int i = 0; i < series.DataPoints.Count; i++)
            {
                ChartDataPoint dataPoint = series.DataPoints[i];
                ((IChartShapeFormat)dataPoint).ClearFill();
                Layout(dataPoint.GetShapeProperties(), null, palette[code], i);
            }
        }
        else
        {
            // Captures the series shape before formatting, because formatting replaces its line
            // and the original line state would otherwise be lost.
            AttributeValue shape = series.GetSeriesFormat().GetShapeProperties();
            // For stock and scatter groups the lack of a line is remembered when the shape has no
            // line, its line has no fill, or that fill is NoFill.
            bool keepNoLine = IsLineOptional(group.SeriesGroup()) && shape != null &&
                (shape.GetLine() == null || shape.GetLine().GetFill() == null ||
                shape.GetLine().GetFill().GetFillType() == FillKind.NoFill);

            Layout(series.GetSeriesFormat().GetShapeProperties(), null, palette[code], seriesIndex);

            // After formatting, such a series gets the DefaultFillFormat2 line fill back, the same
            // fill CreateNoLine uses, so formatting does not add a line the series did not have.
            if (keepNoLine && shape.GetLine() != null)
                shape.GetLine().SetFill(new DefaultFillFormat2());
        }

        // The marker uses the series index, so with a Default palette symbol consecutive series
        // step through mMarkerSymbols.
        Layout(series.GetSeriesFormat().Marker, seriesIndex);

        // Every trendline is formatted with the Trendline entry, and its label, when present, with
        // the TrendlineLabel entry.
        foreach (AxisValueSet trendline in series.GetTrendlines())
        {
            Layout(trendline.GetShapeProperties(), null, palette[OpaqueCode.Trendline]);

            ChartTrendlineSet label = trendline.GetLabel();
            if (label != null)
                Layout(label.GetShapeProperties(), label.GetTextProperties(), palette[OpaqueCode.TrendlineLabel]);
        }
    }

    /// <summary>
    /// Formats one label of a varied-color collection. Shape and text are made direct on the label
    /// first, by cloning the values GetAttr returns or creating new ones, so the label's own
    /// settings hold the result.
    /// </summary>
    void Layout(ChartDataLabel dataLabel, ChartFormatSet formatSet)
    {
        ChartDataLabelSettings settings = dataLabel.GetSettings();

        AttributeValue shape = (AttributeValue)settings.GetDirectAttr(DataLabelPart.ShapeProperties);
        if (shape == null)
        {
            shape = (AttributeValue)settings.GetAttr(DataLabelPart.ShapeProperties);
            shape = shape != null ? shape.Clone() : new AttributeValue();
            settings.SetAttr(DataLabelPart.ShapeProperties, shape);
        }

        ChartAxis3 text = (ChartAxis3)settings.GetDirectAttr(DataLabelPart.TextProperties);
        if (text == null)
        {
            text = (ChartAxis3)settings.GetAttr(DataLabelPart.TextProperties);
            text = text != null ? text.Clone() : new ChartAxis3();
            settings.SetAttr(DataLabelPart.TextProperties, text);
        }

        // The label's Index is the color index, which makes an auto color follow the point the
        // label belongs to.
        Layout(shape, text, formatSet, dataLabel.Index);
    }

    /// <summary>
    /// Only stock and scatter series keep a missing line through formatting; see
    /// Layout(ChartSeries, int).
    /// </summary>
    static bool IsLineOptional(OpaqueKind kind)
    {
        return kind == OpaqueKind.Stock || kind == OpaqueKind.Scatter;
    }

    /// <summary>
    /// Picks the palette entry for data points. Order matters: a wireframe surface is checked
    /// before 3D, and 3D before the line kinds, so a 3D line group gets DataPoint3D, not
    /// DataPointLine.
    /// </summary>
    static OpaqueCode GetDataPointCode(ChartContext group)
    {
        if (group.SeriesGroup() == OpaqueKind.Surface && ((SurfaceGroup)group).IsWireframe())
            return OpaqueCode.DataPointWireframe;

        if (group.Is3D())
            return OpaqueCode.DataPoint3D;

        if (group.SeriesGroup() == OpaqueKind.Line || group.SeriesGroup() == OpaqueKind.Radar || group.SeriesGroup() == OpaqueKind.Scatter)
            return OpaqueCode.DataPointLine;

        return OpaqueCode.DataPoint;
    }

    /// <summary>
    /// Series and value axes have their own entries; every other axis type uses CategoryAxis.
    /// </summary>
    static OpaqueCode GetAxisCode(ChartAxis axis)
    {
        switch (axis.Type)
        {
            case ChartAxisType.Series:
                return OpaqueCode.SeriesAxis;
            case ChartAxisType.Value:
                return OpaqueCode.ValueAxis;
            default:
                return OpaqueCode.CategoryAxis;
        }
    }

    /// <summary>
    /// Returns the line object only when the boolean flag is set. The flag's value is unboxed as
    /// bool, so it must be stored as a bool; when the flag is true but the child is missing, null
    /// comes back and the caller skips it.
    /// </summary>
    static AttributeValue GetLines(NodeAttributes attributes, AttributeKind flag, AttributeKind key)
    {
        if (!(bool)attributes.GetValue(flag))
            return null;

        return (AttributeValue)attributes.GetChild(key);
    }

    /// <summary>
    /// Shortcut for parts with one color, such as chart area, walls and gridlines; index 0 is what
    /// an auto style color resolves with.
    /// </summary>
    void Layout(AttributeValue shape, ChartAxis3 text, ChartFormatSet formatSet)
    {
        Layout(shape, text, formatSet, 0);
    }

    void Layout(AttributeValue shape, ChartAxis3 text, ChartFormatSet formatSet, int index)
    {
        // A cleared style empties shape and text and formats nothing, so none of the palette
        // lookups below run.
        if (mBuilder.IsStyleCleared())
        {
            if (shape != null)
                shape.Clear();

            if (text != null)
                text.Clear();

            return;
        }

        LayoutShape(shape, formatSet, index);
        LayoutText(text, formatSet, index);
    }

    /// <summary>
    /// Rebuilds fill, line, effects, scene and 3D shape of a shape from a palette entry. For each
    /// property the explicit settings in the entry win, then a theme reference, then a default or
    /// null.
    /// </summary>
    void LayoutShape(AttributeValue shape, ChartFormatSet formatSet, int index)
    {
        if (shape == null)
            return;

        FormatSettings5 settings = formatSet.GetShapeProperties();

        // Reference indexes are 1-based and the theme lists 0-based, so index 3 resolves the theme
        // entry at 2; index 0 or less means no reference and the DefaultFillFormat2 fill is set.
        if (settings != null && settings.Brush() != null)
            shape.SetFill(settings.Brush().Copy());
        else if (formatSet.GetFillReference().GetIndex() > 0)
            shape.SetFill(GetTheme().ResolveAlternate(formatSet.GetFillReference().GetIndex() - 1));
        else
            shape.SetFill(new DefaultFillFormat2());

        // Placeholder colors in the new fill are then replaced with the fill reference color,
        // resolved with this index.
        LayoutFill(shape.GetFill(), formatSet.GetFillReference().GetColor(), index);

        // Same priority for the line: an explicit pen is cloned, a positive reference index
        // resolves ResolveFont at index - 1, otherwise a line with the DefaultFillFormat2 fill.
        if (settings != null && settings.Pen() != null)
            shape.SetLine(settings.Pen().Clone());
        else if (formatSet.GetLineReference().GetIndex() > 0)
            shape.SetLine(GetTheme().ResolveFont(formatSet.GetLineReference().GetIndex() - 1));
        else
            shape.SetLine(CreateNoLine());

        // The line's placeholder colors are replaced only when there is a line and the reference
        // supplies a color.
        if (shape.GetLine() != null && formatSet.GetLineReference().GetColor() != null)
            LayoutFill(shape.GetLine().GetFill(), formatSet.GetLineReference().GetColor(), index);

        // The effect style is looked up once and feeds effects, scene and 3D shape below; with no
        // positive effect index all three fall back to null unless the settings give them.
        FormatSet effectStyle = formatSet.GetEffectReference().GetIndex() > 0 ?
            GetTheme().ResolveEffect(formatSet.GetEffectReference().GetIndex() - 1) : null;

        if (settings != null && settings.Table() != null)
        {
            shape.SetEffects(settings.Table().Clone());
        }
        else if (effectStyle != null)
        {
            // Effects from the theme are marked as having no overrides after cloning.
            shape.SetEffects(effectStyle.GetShading().Clone());
            shape.GetEffects().SetHasOverrides(false);
        }
        else
        {
            shape.SetEffects(null);
        }

        // Every effect gets the resolved effect-reference color, with that effect's own color
        // transforms appended, so several effects can derive different shades from one base color.
        if (shape.GetEffects() != null && formatSet.GetEffectReference().GetColor() != null)
        {
            ColorConverter4 color = ResolveStyleColor(formatSet.GetEffectReference().GetColor(), index);
            foreach (ChildShapeData effect in shape.GetEffects())
                effect.SetColor(ApplyTransforms(color.Clone(), effect.GetColor().GetTransforms()));
        }

        if (settings != null && settings.Image() != null)
            shape.SetScene(settings.Image().Copy());
        else if (effectStyle != null)
            shape.SetScene(effectStyle.GetFormatting());
        else
            shape.SetScene(null);

        if (settings != null && settings.Shape() != null)
            shape.SetShape3D(settings.Shape().Clone());
        else if (effectStyle != null)
            shape.SetShape3D(effectStyle.GetBorders());
        else
            shape.SetShape3D(null);

        // Unlike the other properties, the items are left as they are when the settings give none;
        // they are not reset.
        if (settings != null && settings.Items() != null)
            shape.TabStops(PropertyHolderBase.CopyProperties(settings.Items()));
    }

    /// <summary>
    /// Replaces placeholder colors in a fill with the given color. A null fill or color leaves the
    /// fill unchanged. Primary, secondary and gradient stop colors are checked one by one; colors
    /// that are not placeholders stay.
    /// </summary>
    void LayoutFill(FillStyle3 fill, ColorConverter4 color, int index)
    {
        if (fill == null || color == null)
            return;

        // A style color is resolved once here; every placeholder below uses a fresh clone of the
        // result.
        color = ResolveStyleColor(color, index);

        // Each replacement keeps the placeholder's transforms: a placeholder with two transforms
        // becomes the resolved color with those two appended after any transforms it already had.
        if (fill.GetPrimarySource() != null && fill.GetPrimarySource().GetColorType() == ColorType.Placeholder)
            fill.SetPrimary(ApplyTransforms(color.Clone(), fill.GetPrimarySource().GetTransforms()));

        if (fill.GetSecondarySource() != null && fill.GetSecondarySource().GetColorType() == ColorType.Placeholder)
            fill.SetSecondary(ApplyTransforms(color.Clone(), fill.GetSecondarySource().GetTransforms()));

        // Only gradient fills have stops; each stop is handled like the primary color.
        if (fill.GetFillType() == FillKind.Gradient)
        {
            foreach (GradientStop stop in ((GradientFill)fill).GetStopList())
            {
                if (stop.GetColor().GetColorType() == ColorType.Placeholder)
                    stop.SetColor(ApplyTransforms(color.Clone(), stop.GetColor().GetTransforms()));
            }
        }
    }

    /// <summary>
    /// Colors that are not style colors come back unchanged. An auto style color takes its index
    /// from the caller (point, series, label, entry or band), a fixed one uses its own index;
    /// either is looked up in the builder's color style. For example an auto color with index 4
    /// gives GetColor(4).
    /// </summary>
    ColorConverter4 ResolveStyleColor(ColorConverter4 color, int index)
    {
        if (color.GetColorType() != ColorType.Style)
            return color;

        StyleColor styleColor = (StyleColor)color;
        int colorIndex = styleColor.IsAuto() ? index : styleColor.GetIndex();
        return mBuilder.GetColorStyle().GetColor(colorIndex);
    }

    /// <summary>
    /// The color is cloned before transforms are added, and each transform is cloned as it is
    /// appended, so neither the color nor the transform list passed in receives the added entries.
    /// </summary>
    static ColorConverter4 ApplyTransforms(ColorConverter4 color, IEnumerable<IParagraphLayout> transforms)
    {
        color = color.Clone();
        foreach (IParagraphLayout transform in transforms)
            color.GetTransforms().Add(transform.Clone());

        return color;
    }

    /// <summary>
    /// The "no line" used when a palette entry gives neither a pen nor a line reference: a new line
    /// whose fill is DefaultFillFormat2.
    /// </summary>
    static LineFormat CreateNoLine()
    {
        LineFormat line = new LineFormat();
        line.SetFill(new DefaultFillFormat2());
        return line;
    }

    /// <summary>
    /// Formats a text body: body properties come from the palette entry (or are cleared), and one
    /// prepared text format is copied onto the default paragraph and every paragraph.
    /// </summary>
    void LayoutText(ChartAxis3 text, ChartFormatSet formatSet, int index)
    {
        if (text == null)
            return;

        // A palette entry without body properties sets null, so earlier body properties do not
        // survive formatting.
        text.SetBodyProperties(formatSet.GetBodyProperties() != null ? formatSet.GetBodyProperties().Clone() : null);

        FontReference fontReference = formatSet.GetFontReference();
        BreakKind2 fontCollection = fontReference.GetFontCollection();
        // The font reference color becomes a solid shading fill; it is resolved with the index, so
        // auto font colors follow the point or entry.
        FillStyle3 fontFill = fontReference.GetColor() != null ?
            new ShadingNode(ResolveStyleColor(fontReference.GetColor(), index)) : null;

        TextFormat textFormat = formatSet.GetTextProperties();
        // Without text properties in the entry, the font collection and font color are not applied
        // at all and the paragraphs receive null default formats.
        if (textFormat != null)
        {
            // The palette's format is cloned before the font collection, fill and defaults are
            // applied, so the palette entry itself stays unchanged for later parts.
            textFormat = textFormat.Clone();
            ApplyFontCollection(textFormat, fontCollection);
            textFormat.Frame(fontFill);
            FillTextDefaults(textFormat);
        }

        // The default paragraph and each paragraph get their own clone in LayoutParagraph, so
        // changing one paragraph later does not affect the others.
        LayoutParagraph(text.GetDefaultParagraph(), textFormat);
        foreach (NodeReference2 paragraph in text.GetParagraphs())
            LayoutParagraph(paragraph, textFormat);
    }

    /// <summary>
    /// Sets the paragraph's default text format to a copy, or to null. The has-default flag is set
    /// to true only for a non-empty format and is never set to false here.
    /// </summary>
    static void LayoutParagraph(NodeReference2 paragraph, TextFormat textFormat)
    {
        paragraph.GetParagraphProperties().SetDefaultTextFormat(textFormat != null ? textFormat.Clone() : null);
        if (textFormat != null && !textFormat.IsEmpty())
            paragraph.GetParagraphProperties().SetHasDefaultTextFormat(true);
    }

    /// <summary>
    /// For each of the seven slots in mTextSlots that the format does not hold directly, the value
    /// GetProperty reports is written as a direct property, so the copied format carries it
    /// explicitly.
    /// </summary>
    static void FillTextDefaults(TextFormat textFormat)
    {
        foreach (ChartSlot slot in mTextSlots)
        {
            if (!textFormat.HasProperty(slot))
                textFormat.SetProperty(slot, textFormat.GetProperty(slot));
        }
    }

    /// <summary>
    /// Major and Minor set the Latin, East Asian and complex-script fonts from fixed string-table
    /// entries; any other collection clears all three to null so earlier fonts do not remain.
    /// </summary>
    static void ApplyFontCollection(TextFormat textFormat, BreakKind2 fontCollection)
    {
        switch (fontCollection)
        {
            case BreakKind2.Major:
                textFormat.AsciiFormat(new CloneableState(StringTable2.Lookup(-2076758820)));
                textFormat.EastAsiaFormat(new CloneableState(StringTable2.Lookup(-2076758833)));
                textFormat.ComplexScriptFormat(new CloneableState(StringTable2.Lookup(-2076758790)));
                return;
            case BreakKind2.Minor:
                textFormat.AsciiFormat(new CloneableState(StringTable2.Lookup(-2076758853)));
                textFormat.EastAsiaFormat(new CloneableState(StringTable2.Lookup(-2076758858)));
                textFormat.ComplexScriptFormat(new CloneableState(StringTable2.Lookup(-2076758879)));
                return;
            default:
                textFormat.AsciiFormat(null);
                textFormat.EastAsiaFormat(null);
                textFormat.ComplexScriptFormat(null);
                return;
        }
    }

    /// <summary>
    /// Dispatches the group to the structural method of the current style. Normal changes nothing,
    /// and a style value without a case throws InvalidOperationException.
    /// </summary>
    void LayoutStyle(ChartContext group)
    {
        switch (GetCustomOrDefaultChartStyle())
        {
            case ChartStyle.Muted:
                LayoutMuted(group);
                return;
            case ChartStyle.Saturated:
                LayoutSaturated(group);
                return;
            case ChartStyle.Shaded:
                LayoutShaded(group);
                return;
            case ChartStyle.Flat:
                LayoutFlat(group);
                return;
            case ChartStyle.Shadowed:
                LayoutShadowed(group);
                return;
            case ChartStyle.Gradient:
                LayoutGradient(group);
                return;
            case ChartStyle.Original:
                LayoutOriginal(group);
                return;
            case ChartStyle.Transparent1:
                LayoutTransparent1(group);
                return;
            case ChartStyle.Transparent2:
                LayoutTransparent2(group);
                return;
            case ChartStyle.Outline:
                LayoutOutline(group);
                return;
            case ChartStyle.OutlineBlack:
                LayoutOutlineBlack(group);
                return;
            case ChartStyle.Black:
                LayoutBlack(group);
                return;
            case ChartStyle.Grey:
                LayoutGrey(group);
                return;
            case ChartStyle.Blue:
                LayoutBlue(group);
                return;
            case ChartStyle.ShadedPlot:
                LayoutShadedPlot(group);
                return;
            case ChartStyle.Normal:
                return;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076798193));
        }
    }

    /// <summary>
    /// Muted style. A 3D group sets the chart's depth to 100. Stacked bars get gap 150 and overlap
    /// 100; other bars gap 100 with overlap 0 for horizontal bars and -24 otherwise. Line groups
    /// turn on drop lines, radar moves the legend to the bottom.
    /// </summary>
    void LayoutMuted(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        switch (group.SeriesGroup())
        {
            case OpaqueKind.Bar:
            {
                ChartSeriesNode bar = (ChartSeriesNode)group;
                bool isBar = bar.GetDirection() == ChoiceSetFour.Bar;
                if (group.GetAttributes().GetGrouping() == Phase.PercentStacked || group.GetAttributes().GetGrouping() == Phase.Stacked)
                {
                    bar.SetGapWidth(150);
                    bar.SetOverlap(100);
                    return;
                }

                bar.SetGapWidth(100);
                bar.SetOverlap(isBar ? 0 : -24);
                return;
            }
            case OpaqueKind.Line:
                group.GetAttributes().SetValue(AttributeKind.HasDropLines, true);
                return;
            case OpaqueKind.Radar:
                GetOrCreateLegend().ApplyPosition(LegendPosition.Bottom);
                return;
            // Extended groups are told apart by the type of their first series; an extended group
            // with no series is left unchanged.
            case OpaqueKind.Extended:
                if (group.GetSeries().GetCount() != 0)
                {
                    switch (group.GetSeries()[0].SeriesType)
                    {
                        case ChartSeriesType.Treemap:
                        case ChartSeriesType.Sunburst:
                            GetOrCreateLegend().ApplyPosition(LegendPosition.Bottom);
                            return;
                        // Box-and-whisker also makes the layout properties of every series
                        // visible.
                        case ChartSeriesType.BoxAndWhisker:
                            GetOrCreateLegend().ApplyPosition(LegendPosition.Bottom);
                            foreach (ChartSeries series in group.GetSeries())
                                series.GetLayoutProperties().SetVisible(true);
                            return;
                        case ChartSeriesType.Waterfall:
                            GetOrCreateLegend().ApplyPosition(LegendPosition.Bottom);
                            // Waterfall puts value labels inside the end of each bar;
                            // SetLabelPosition also turns labels on for series that had none.
                            SetLabelPosition(group, ChartDataLabelPosition.InsideEnd);
                            return;
                        case ChartSeriesType.Funnel:
                            // Funnel sets the category axis gap width (0.5 here); the
                            // extended-series styles below set gap widths the same way with their
                            // own values.
                            group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.5));
                            return;
                    }
                }
                return;
        }
    }

    /// <summary>
    /// Saturated style reuses Muted for every kind except line, so line groups only get the 3D
    /// depth change and no drop lines.
    /// </summary>
    void LayoutSaturated(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        if (group.SeriesGroup() != OpaqueKind.Line)
            LayoutMuted(group);
    }

    void LayoutShaded(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        // With no series, -1 stands for "no type", so none of the series-type checks or cases
        // below match.
        ChartSeriesType seriesType = group.GetSeries().GetCount() > 0 ?
            group.GetSeries()[0].SeriesType : (ChartSeriesType)(-1);

        // The legend moves to the top unless the group is bubble or the first series is a
        // histogram, Pareto or funnel; GetOrCreateLegend adds a legend if the chart has none.
        if (group.SeriesGroup() != OpaqueKind.Bubble &&
            seriesType != ChartSeriesType.Histogram &&
            seriesType != ChartSeriesType.Pareto &&
            seriesType != ChartSeriesType.Funnel)
            GetOrCreateLegend().ApplyPosition(LegendPosition.Top);

        Phase grouping = group.GetAttributes().GetGrouping();
        bool isStacked = grouping == Phase.PercentStacked || grouping == Phase.Stacked;

        switch (group.SeriesGroup())
        {
            case OpaqueKind.Bar:
            {
                ChartSeriesNode bar = (ChartSeriesNode)group;
                bool isBar = bar.GetDirection() == ChoiceSetFour.Bar;
                if (isStacked)
                {
                    bar.SetGapWidth(150);
                    bar.SetOverlap(100);
                    return;
                }

                // Non-stacked 2D bars: horizontal bars gap 227 and overlap -48, columns gap 164
                // and overlap -22.
                bar.SetGapWidth(isBar ? 227 : 164);
                bar.SetOverlap(isBar ? -48 : -22);
                return;
            }
            // 3D bars: gap 150 when stacked, else 160. Non-stacked ones also set BarShape to 0 and
            // the view to X rotation 10, Y rotation 0 and no right-angle axes.
            case OpaqueKind.Bar3D:
            {
                ChartSeriesNode bar = (ChartSeriesNode)group;
                bar.SetGapWidth(isStacked ? 150 : 160);
                if (isStacked)
                    return;

                bar.GetAttributes().SetValue(AttributeKind.BarShape, 0);
                GetChart().GetView3D().SetRotationX(10);
                GetChart().GetView3D().SetRotationY(0);
                GetChart().GetView3D().SetRightAngleAxes(false);
                return;
            }
            // Doughnuts get a hole size of 70.
            case OpaqueKind.Doughnut:
                ((DoughnutGroup)group).SetHoleSize(70);
                return;
            case OpaqueKind.Extended:
                switch (seriesType)
                {
                    case ChartSeriesType.BoxAndWhisker:
                        group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(1.1));
                        return;
                    case ChartSeriesType.Funnel:
                        group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.2));
                        return;
                }
                return;
        }
    }

    /// <summary>
    /// Flat style. Unlike Shaded, the legend moves to the top only for 2D groups, and funnels are
    /// not excluded. Groups with axes turn on value-axis minor gridlines.
    /// </summary>
    void LayoutFlat(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        ChartSeriesType seriesType = group.GetSeries().GetCount() > 0 ?
            group.GetSeries()[0].SeriesType : (ChartSeriesType)(-1);

        if (!group.Is3D() && group.SeriesGroup() != OpaqueKind.Bubble &&
            seriesType != ChartSeriesType.Histogram &&
            seriesType != ChartSeriesType.Pareto)
            GetOrCreateLegend().ApplyPosition(LegendPosition.Top);

        Phase grouping = group.GetAttributes().GetGrouping();
        bool isStacked = grouping == Phase.PercentStacked || grouping == Phase.Stacked;

        if (group.HasAxes())
            group.GetValueAxis().HasMinorGridlines = true;

        switch (group.SeriesGroup())
        {
            case OpaqueKind.Bar:
            {
                ChartSeriesNode bar = (ChartSeriesNode)group;
                if (isStacked)
                {
                    bar.SetGapWidth(150);
                    bar.SetOverlap(100);
                    return;
                }

                // Non-stacked bars: gap 269 for horizontal bars, 199 for columns, overlap 0.
                bar.SetGapWidth(bar.GetDirection() == ChoiceSetFour.Bar ? 269 : 199);
                bar.SetOverlap(0);
                return;
            }
            case OpaqueKind.Extended:
                switch (seriesType)
                {
                    case ChartSeriesType.BoxAndWhisker:
                        group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(1.5));
                        return;
                    case ChartSeriesType.Waterfall:
                        group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.5));
                        return;
                    case ChartSeriesType.Funnel:
                        group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.03));
                        return;
                }
                return;
        }
    }

    /// <summary>
    /// Shadowed style: same bar rules as Muted except horizontal bars get gap 115 and overlap -20.
    /// Radar moves the legend to the top.
    /// </summary>
    void LayoutShadowed(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        switch (group.SeriesGroup())
        {
            case OpaqueKind.Bar:
            {
                ChartSeriesNode bar = (ChartSeriesNode)group;
                bool isBar = bar.GetDirection() == ChoiceSetFour.Bar;
                if (group.GetAttributes().GetGrouping() == Phase.PercentStacked || group.GetAttributes().GetGrouping() == Phase.Stacked)
                {
                    bar.SetGapWidth(150);
                    bar.SetOverlap(100);
                    return;
                }

                bar.SetGapWidth(isBar ? 115 : 100);
                bar.SetOverlap(isBar ? -20 : -24);
                return;
            }
            case OpaqueKind.Radar:
                GetOrCreateLegend().ApplyPosition(LegendPosition.Top);
                return;
            case OpaqueKind.Extended:
                if (group.GetSeries().GetCount() != 0)
                {
                    switch (group.GetSeries()[0].SeriesType)
                    {
                        case ChartSeriesType.BoxAndWhisker:
                            group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(1d));
                            return;
                        case ChartSeriesType.Funnel:
                            group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.5));
                            return;
                    }
                }
                return;
        }
    }

    /// <summary>
    /// Gradient style. Stacked bars use gap 225 instead of the 150 most styles use.
    /// </summary>
    void LayoutGradient(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        bool isStacked = group.GetAttributes().GetGrouping() == Phase.PercentStacked || group.GetAttributes().GetGrouping() == Phase.Stacked;

        switch (group.SeriesGroup())
        {
            case OpaqueKind.Bar:
            {
                ChartSeriesNode bar = (ChartSeriesNode)group;
                bool isBar = bar.GetDirection() == ChoiceSetFour.Bar;
                if (isStacked)
                {
                    bar.SetGapWidth(225);
                    bar.SetOverlap(100);
                    return;
                }

                // Non-stacked 2D bars: horizontal gap 326 and overlap -58, columns gap 355 and
                // overlap -70.
                bar.SetGapWidth(isBar ? 326 : 355);
                bar.SetOverlap(isBar ? -58 : -70);
                return;
            }
            case OpaqueKind.Bar3D:
            {
                ChartSeriesFormat bar = (ChartSeriesFormat)group;
                // 3D bars get gap 225 only when they are columns or stacked; other 3D bars keep
                // their gap width.
                if (bar.GetDirection() == ChoiceSetFour.Column || isStacked)
                    bar.SetGapWidth(225);
                return;
            }
            case OpaqueKind.Extended:
                if (group.GetSeries().GetCount() != 0)
                {
                    switch (group.GetSeries()[0].SeriesType)
                    {
                        case ChartSeriesType.BoxAndWhisker:
                            group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(1.75));
                            return;
                        case ChartSeriesType.Waterfall:
                            group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(1.5));
                            return;
                        case ChartSeriesType.Funnel:
                            group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(1.5));
                            return;
                    }
                }
                return;
        }
    }

    /// <summary>
    /// Original style favours labels over axes. With axes, category major gridlines are on, value
    /// major gridlines only for scatter, value minor gridlines off.
    /// </summary>
    void LayoutOriginal(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        if (group.HasAxes())
        {
            group.GetCategoryAxis().HasMajorGridlines = true;
            group.GetValueAxis().HasMajorGridlines = group.SeriesGroup() == OpaqueKind.Scatter;
            group.GetValueAxis().HasMinorGridlines = false;
        }

        Phase grouping = group.GetAttributes().GetGrouping();
        bool isStacked = grouping == Phase.PercentStacked || grouping == Phase.Stacked;

        switch (group.SeriesGroup())
        {
            case OpaqueKind.Bar:
            case OpaqueKind.Bar3D:
            {
                GetOrCreateLegend().ApplyPosition(LegendPosition.Top);
                ChartSeriesNode bar = (ChartSeriesNode)group;

                // 3D bars get value labels only when stacked; 2D bars get centered labels when
                // stacked and labels outside the end otherwise.
                if (group.Is3D())
                {
                    if (isStacked)
                        ShowValueLabels(group);
                }
                else
                {
                    SetLabelPosition(group, isStacked ? ChartDataLabelPosition.Center : ChartDataLabelPosition.OutsideEnd);
                }

                // 2D bars and stacked 3D bars get a new leader-line object and leader lines turned
                // on in every series' label settings, and the value axis is marked deleted since
                // the labels carry the values.
                if (!group.Is3D() || isStacked)
                {
                    foreach (ChartSeries series in group.GetSeries())
                    {
                        AttributeValue leaderLines = new AttributeValue();
                        series.DataLabels.GetSettings().ApplyAttr(DataLabelPart.LeaderLines, leaderLines);
                        series.DataLabels.GetSettings().ApplyAttr(DataLabelPart.ShowLeaderLines, true);
                    }

                    group.GetValueAxis().SetDeleted(true);
                }

                bool isBar = bar.GetDirection() == ChoiceSetFour.Bar;
                // Gaps: stacked 79 with overlap 100; 2D horizontal 390 and overlap -75, 2D columns
                // 444 and -90; 3D horizontal 285, 3D columns 300, overlap unchanged.
                if (isStacked)
                {
                    bar.SetGapWidth(79);
                    bar.SetOverlap(100);
                    return;
                }

                if (group.SeriesGroup() == OpaqueKind.Bar)
                {
                    bar.SetGapWidth(isBar ? 390 : 444);
                    bar.SetOverlap(isBar ? -75 : -90);
                    return;
                }

                bar.SetGapWidth(isBar ? 285 : 300);
                return;
            }
            case OpaqueKind.Line:
                GetOrCreateLegend().ApplyPosition(LegendPosition.Top);
                return;
            case OpaqueKind.Pie:
            case OpaqueKind.Pie3D:
            case OpaqueKind.Doughnut:
            case OpaqueKind.OfPie:
                // Pie-like charts hide the legend. Doughnuts get value labels and a hole of 40;
                // the others get labels outside the end.
                GetOrCreateLegend().ApplyPosition(LegendPosition.None);

                if (group.SeriesGroup() == OpaqueKind.Doughnut)
                {
                    ShowValueLabels(group);
                    ((DoughnutGroup)group).SetHoleSize(40);
                }
                else
                {
                    SetLabelPosition(group, ChartDataLabelPosition.OutsideEnd);
                }

                // This loop runs after labels were turned on above, so the final labels show
                // category names instead of values, with leader lines.
                foreach (ChartSeries series in group.GetSeries())
                {
                    series.DataLabels.ShowValue = false;
                    series.DataLabels.ShowCategoryName = true;
                    series.DataLabels.ShowLeaderLines = true;
                    series.DataLabels.GetSettings().SetAttr(DataLabelPart.LeaderLines, new AttributeValue());
                }
                return;
            case OpaqueKind.Radar:
                GetOrCreateLegend().ApplyPosition(LegendPosition.Top);
                return;
            case OpaqueKind.Extended:
                if (group.GetSeries().GetCount() != 0)
                {
                    ChartSeriesType seriesType = group.GetSeries()[0].SeriesType;
                    // Treemap and sunburst hide the legend and label values.
                    if (seriesType == ChartSeriesType.Treemap || seriesType == ChartSeriesType.Sunburst)
                    {
                        GetOrCreateLegend().ApplyPosition(LegendPosition.None);
                        ShowValueLabels(group);
                        return;
                    }

                    switch (seriesType)
                    {
                        case ChartSeriesType.BoxAndWhisker:
                            group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(1d));
                            foreach (ChartSeries series in group.GetSeries())
                                series.GetLayoutProperties().SetVisible(true);
                            return;
                        case ChartSeriesType.Funnel:
                            group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.5));
                            return;
                    }
                }
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Transparent 1 style: stacked bars gap 80 and overlap 100; 2D horizontal bars gap 90 and
    /// overlap 10, 2D columns gap 80 and overlap 25; non-stacked 3D bars gap 150. Only bars and
    /// extended kinds are changed.
    /// </summary>
    void LayoutTransparent1(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        Phase grouping = group.GetAttributes().GetGrouping();
        bool isStacked = grouping == Phase.PercentStacked || grouping == Phase.Stacked;
        OpaqueKind kind = group.SeriesGroup();

        if (kind == OpaqueKind.Bar || kind == OpaqueKind.Bar3D)
        {
            ChartSeriesNode bar = (ChartSeriesNode)group;
            bool isBar = bar.GetDirection() == ChoiceSetFour.Bar;
            if (isStacked)
            {
                bar.SetGapWidth(80);
                bar.SetOverlap(100);
                return;
            }

            if (kind == OpaqueKind.Bar)
            {
                bar.SetGapWidth(isBar ? 90 : 80);
                bar.SetOverlap(isBar ? 10 : 25);
                return;
            }

            bar.SetGapWidth(150);
            return;
        }

        // Every kind other than bars and extended groups only gets the 3D depth change.
        if (kind != OpaqueKind.Extended)
            return;

        if (group.GetSeries().GetCount() != 0)
        {
            switch (group.GetSeries()[0].SeriesType)
            {
                case ChartSeriesType.BoxAndWhisker:
                    group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.25));
                    return;
                case ChartSeriesType.Waterfall:
                    group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.25));
                    return;
                case ChartSeriesType.Funnel:
                    group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.15));
                    return;
            }
        }
    }

    /// <summary>
    /// Transparent 2 style: stacked bars gap 100 and overlap 100, non-stacked 2D bars gap 100 and
    /// overlap 0 whatever the direction, non-stacked 3D bars gap 150; the three extended types each
    /// get 0.5.
    /// </summary>
    void LayoutTransparent2(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        Phase grouping = group.GetAttributes().GetGrouping();
        bool isStacked = grouping == Phase.PercentStacked || grouping == Phase.Stacked;
        OpaqueKind kind = group.SeriesGroup();

        if (kind == OpaqueKind.Bar || kind == OpaqueKind.Bar3D)
        {
            ChartSeriesNode bar = (ChartSeriesNode)group;
            if (isStacked)
            {
                bar.SetGapWidth(100);
                bar.SetOverlap(100);
                return;
            }

            if (kind == OpaqueKind.Bar)
            {
                bar.SetGapWidth(100);
                bar.SetOverlap(0);
                return;
            }

            bar.SetGapWidth(150);
            return;
        }

        if (kind != OpaqueKind.Extended)
            return;

        if (group.GetSeries().GetCount() != 0)
        {
            switch (group.GetSeries()[0].SeriesType)
            {
                case ChartSeriesType.BoxAndWhisker:
                    group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.5));
                    return;
                case ChartSeriesType.Waterfall:
                    group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.5));
                    return;
                case ChartSeriesType.Funnel:
                    group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.5));
                    return;
            }
        }
    }

    /// <summary>
    /// Outline style: legend at the top with the same exclusions as Shaded, and both value-axis
    /// gridline sets off.
    /// </summary>
    void LayoutOutline(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        ChartSeriesType seriesType = group.GetSeries().GetCount() > 0 ?
            group.GetSeries()[0].SeriesType : (ChartSeriesType)(-1);

        if (group.SeriesGroup() != OpaqueKind.Bubble &&
            seriesType != ChartSeriesType.Histogram &&
            seriesType != ChartSeriesType.Pareto &&
            seriesType != ChartSeriesType.Funnel)
            GetOrCreateLegend().ApplyPosition(LegendPosition.Top);

        if (group.HasAxes())
        {
            group.GetValueAxis().HasMajorGridlines = false;
            group.GetValueAxis().HasMinorGridlines = false;
        }

        Phase grouping = group.GetAttributes().GetGrouping();
        bool isStacked = grouping == Phase.PercentStacked || grouping == Phase.Stacked;
        OpaqueKind kind = group.SeriesGroup();

        if (kind == OpaqueKind.Bar || kind == OpaqueKind.Bar3D)
        {
            ChartSeriesNode bar = (ChartSeriesNode)group;
            bool isBar = bar.GetDirection() == ChoiceSetFour.Bar;
            if (isStacked)
            {
                bar.SetGapWidth(180);
                bar.SetOverlap(100);
                return;
            }

            // Non-stacked 2D bars: horizontal gap 227 and overlap -48, columns gap 164 and overlap
            // -35; stacked bars and non-stacked 3D bars use gap 180.
            if (kind == OpaqueKind.Bar)
            {
                bar.SetGapWidth(isBar ? 227 : 164);
                bar.SetOverlap(isBar ? -48 : -35);
                return;
            }

            bar.SetGapWidth(180);
            return;
        }

        if (kind != OpaqueKind.Extended)
            return;

        if (group.GetSeries().GetCount() != 0)
        {
            switch (group.GetSeries()[0].SeriesType)
            {
                case ChartSeriesType.BoxAndWhisker:
                    group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(1.25));
                    return;
                case ChartSeriesType.Waterfall:
                    group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(1.25));
                    return;
                case ChartSeriesType.Funnel:
                    group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.7));
                    return;
            }
        }
    }

    /// <summary>
    /// Outline Black style: the legend moves to the top with the Shaded exclusions plus scatter.
    /// Category and value major gridlines are on for 2D groups and off for 3D ones.
    /// </summary>
    void LayoutOutlineBlack(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        ChartSeriesType seriesType = group.GetSeries().GetCount() > 0 ?
            group.GetSeries()[0].SeriesType : (ChartSeriesType)(-1);

        if (group.SeriesGroup() != OpaqueKind.Bubble &&
            group.SeriesGroup() != OpaqueKind.Scatter &&
            seriesType != ChartSeriesType.Histogram &&
            seriesType != ChartSeriesType.Pareto &&
            seriesType != ChartSeriesType.Funnel)
            GetOrCreateLegend().ApplyPosition(LegendPosition.Top);

        if (group.HasAxes())
        {
            group.GetCategoryAxis().HasMajorGridlines = !group.Is3D();
            group.GetValueAxis().HasMajorGridlines = !group.Is3D();
        }

        Phase grouping = group.GetAttributes().GetGrouping();
        bool isStacked = grouping == Phase.PercentStacked || grouping == Phase.Stacked;
        OpaqueKind kind = group.SeriesGroup();

        if (kind == OpaqueKind.Bar || kind == OpaqueKind.Bar3D)
        {
            ChartSeriesNode bar = (ChartSeriesNode)group;
            bool isBar = bar.GetDirection() == ChoiceSetFour.Bar;
            if (isStacked)
            {
                bar.SetGapWidth(190);
                bar.SetOverlap(100);
                return;
            }

            // Non-stacked 2D bars: horizontal gap 182 and overlap -50, columns gap 315 and overlap
            // -40; stacked bars and non-stacked 3D bars use gap 190.
            if (kind == OpaqueKind.Bar)
            {
                bar.SetGapWidth(isBar ? 182 : 315);
                bar.SetOverlap(isBar ? -50 : -40);
                return;
            }

            bar.SetGapWidth(190);
            return;
        }

        if (kind != OpaqueKind.Extended)
            return;

        if (group.GetSeries().GetCount() != 0)
        {
            switch (group.GetSeries()[0].SeriesType)
            {
                case ChartSeriesType.BoxAndWhisker:
                    group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(1d));
                    return;
                case ChartSeriesType.Waterfall:
                    group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(1d));
                    return;
                case ChartSeriesType.Funnel:
                    group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.6));
                    return;
            }
        }
    }

    /// <summary>
    /// Black style: bar and extended rules; for bars, horizontal non-stacked gets gap 115 and
    /// overlap -20, columns gap 100 and overlap -24, stacked gap 150 and overlap 100.
    /// </summary>
    void LayoutBlack(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        switch (group.SeriesGroup())
        {
            case OpaqueKind.Bar:
            {
                ChartSeriesNode bar = (ChartSeriesNode)group;
                if (group.GetAttributes().GetGrouping() == Phase.PercentStacked || group.GetAttributes().GetGrouping() == Phase.Stacked)
                {
                    bar.SetGapWidth(150);
                    bar.SetOverlap(100);
                    return;
                }

                if (bar.GetDirection() == ChoiceSetFour.Bar)
                {
                    bar.SetGapWidth(115);
                    bar.SetOverlap(-20);
                    return;
                }

                bar.SetGapWidth(100);
                bar.SetOverlap(-24);
                return;
            }
            case OpaqueKind.Extended:
                if (group.GetSeries().GetCount() != 0)
                {
                    switch (group.GetSeries()[0].SeriesType)
                    {
                        case ChartSeriesType.Treemap:
                        case ChartSeriesType.Sunburst:
                            GetOrCreateLegend().ApplyPosition(LegendPosition.Bottom);
                            return;
                        // Box-and-whisker: legend at the bottom, gap 1.5 and series layout
                        // properties made visible.
                        case ChartSeriesType.BoxAndWhisker:
                            GetOrCreateLegend().ApplyPosition(LegendPosition.Bottom);
                            group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(1.5));
                            foreach (ChartSeries series in group.GetSeries())
                                series.GetLayoutProperties().SetVisible(true);
                            return;
                        case ChartSeriesType.Waterfall:
                            SetLabelPosition(group, ChartDataLabelPosition.InsideEnd);
                            return;
                        case ChartSeriesType.Funnel:
                            // For a funnel the legend is created at the top only when the chart
                            // has none; an existing legend keeps its position.
                            if (GetChart().GetLegend() == null)
                                GetOrCreateLegend().ApplyPosition(LegendPosition.Top);

                            group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.5));
                            return;
                    }
                }
                return;
        }
    }

    /// <summary>
    /// Grey style labels the data and drops axes. With axes, category major gridlines are off,
    /// value major gridlines on except for bubbles, value minor gridlines off.
    /// </summary>
    void LayoutGrey(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        if (group.HasAxes())
        {
            group.GetCategoryAxis().HasMajorGridlines = false;
            group.GetValueAxis().HasMajorGridlines = group.SeriesGroup() != OpaqueKind.Bubble;
            group.GetValueAxis().HasMinorGridlines = false;
        }

        Phase grouping = group.GetAttributes().GetGrouping();
        bool isStacked = grouping == Phase.PercentStacked || grouping == Phase.Stacked;

        switch (group.SeriesGroup())
        {
            case OpaqueKind.Bar:
            case OpaqueKind.Bar3D:
            {
                ChartSeriesNode bar = (ChartSeriesNode)group;

                // 2D bars get centered labels when stacked and labels inside the end otherwise.
                if (!group.Is3D())
                    SetLabelPosition(group, isStacked ? ChartDataLabelPosition.Center : ChartDataLabelPosition.InsideEnd);

                if (!group.Is3D() || isStacked)
                {
                    foreach (ChartSeries series in group.GetSeries())
                    {
                        AttributeValue leaderLines = new AttributeValue();
                        series.DataLabels.GetSettings().ApplyAttr(DataLabelPart.LeaderLines, leaderLines);
                        series.DataLabels.GetSettings().ApplyAttr(DataLabelPart.ShowLeaderLines, true);
                    }

                    // The value axis is deleted for columns and for stacked groups, so non-stacked
                    // horizontal 2D bars keep theirs.
                    if (bar.GetDirection() == ChoiceSetFour.Column || isStacked)
                        group.GetValueAxis().SetDeleted(true);
                }
                else
                {
                    // Non-stacked 3D bars instead flatten the view: rotations 0 and 0, no
                    // right-angle axes, depth 60 (replacing the 100 set at the top) and height
                    // 100.
                    GetChart().GetView3D().SetRotationX(0);
                    GetChart().GetView3D().SetRotationY(0);
                    GetChart().GetView3D().SetRightAngleAxes(false);
                    GetChart().GetView3D().SetDepthPercent(60);
                    GetChart().GetView3D().SetHeightPercent(100);
                }

                if (isStacked)
                {
                    bar.SetGapWidth(150);
                    bar.SetOverlap(100);
                    return;
                }

                // Non-stacked bars use gap 65; only 2D bars get overlap 0, 3D bars keep theirs.
                bar.SetGapWidth(65);
                if (group.SeriesGroup() == OpaqueKind.Bar)
                    bar.SetOverlap(0);
                return;
            }
            // Bubbles get centered labels without bubble sizes; lines get centered labels and lose
            // the value axis.
            case OpaqueKind.Bubble:
                SetLabelPosition(group, ChartDataLabelPosition.Center);
                foreach (ChartSeries series in group.GetSeries())
                    series.DataLabels.ShowBubbleSize = false;
                return;
            case OpaqueKind.Line:
                SetLabelPosition(group, ChartDataLabelPosition.Center);
                group.GetValueAxis().SetDeleted(true);
                return;
            case OpaqueKind.Pie:
            case OpaqueKind.Pie3D:
            case OpaqueKind.Doughnut:
            case OpaqueKind.OfPie:
                // Pie-like charts: doughnuts get value labels and a hole of 50, the others
                // centered labels. Each series then shows percentages instead of values, with
                // leader lines, and the legend moves right.
                if (group.SeriesGroup() == OpaqueKind.Doughnut)
                {
                    ShowValueLabels(group);
                    ((DoughnutGroup)group).SetHoleSize(50);
                }
                else
                {
                    SetLabelPosition(group, ChartDataLabelPosition.Center);
                }

                foreach (ChartSeries series in group.GetSeries())
                {
                    series.DataLabels.ShowValue = false;
                    series.DataLabels.ShowPercentage = true;
                    series.DataLabels.ShowLeaderLines = true;
                    series.DataLabels.GetSettings().SetAttr(DataLabelPart.LeaderLines, new AttributeValue());
                }

                GetOrCreateLegend().ApplyPosition(LegendPosition.Right);

                // 3D pies also get X rotation 50 and depth 100.
                if (!group.Is3D())
                    return;

                GetChart().GetView3D().SetRotationX(50);
                GetChart().GetView3D().SetDepthPercent(100);
                return;
            case OpaqueKind.Extended:
                if (group.GetSeries().GetCount() != 0)
                {
                    switch (group.GetSeries()[0].SeriesType)
                    {
                        case ChartSeriesType.Treemap:
                        case ChartSeriesType.Sunburst:
                            ShowValueLabels(group);
                            GetOrCreateLegend().ApplyPosition(LegendPosition.Right);
                            return;
                        // Histogram and Pareto groups: each series without labels, except the
                        // Pareto line itself, gets value labels inside the end. The value axis is
                        // then deleted. Which case applies depends on the first series, but the
                        // check inside the loop is per series.
                        case ChartSeriesType.Histogram:
                        case ChartSeriesType.Pareto:
                        case ChartSeriesType.ParetoLine:
                            foreach (ChartSeries series in group.GetSeries())
                            {
                                if (!series.HasDataLabels && series.SeriesType != ChartSeriesType.ParetoLine)
                                {
                                    series.SetHasDataLabels(true);
                                    ChartDataLabelCollection dataLabels = series.DataLabels;
                                    dataLabels.ShowValue = true;
                                    dataLabels.Position = ChartDataLabelPosition.InsideEnd;
                                }
                            }
                            group.GetValueAxis().SetDeleted(true);
                            return;
                        case ChartSeriesType.BoxAndWhisker:
                            group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(1.5));
                            GetOrCreateLegend().ApplyPosition(LegendPosition.Bottom);
                            return;
                        case ChartSeriesType.Funnel:
                            group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.15));
                            return;
                        case ChartSeriesType.Waterfall:
                            group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.25));
                            group.GetValueAxis().SetDeleted(true);
                            return;
                    }
                }
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Blue style. Non-stacked 3D area charts lose the legend.
    /// </summary>
    void LayoutBlue(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        OpaqueKind kind = group.SeriesGroup();
        Phase grouping = group.GetAttributes().GetGrouping();
        bool isStacked = grouping == Phase.PercentStacked || grouping == Phase.Stacked;

        switch (kind)
        {
            case OpaqueKind.Area3D:
                if (!isStacked)
                    GetOrCreateLegend().ApplyPosition(LegendPosition.None);
                return;
            case OpaqueKind.Bar:
            case OpaqueKind.Bar3D:
            {
                ChartSeriesNode bar = (ChartSeriesNode)group;
                // Only 3D bars with Standard grouping lose the legend; other non-stacked groupings
                // keep it.
                if (group.Is3D() && grouping == Phase.Standard)
                    GetOrCreateLegend().ApplyPosition(LegendPosition.None);

                if (isStacked)
                {
                    bar.SetGapWidth(150);
                    bar.SetOverlap(100);
                    return;
                }

                // Non-stacked bars use gap 70; only 2D bars get overlap -20.
                bar.SetGapWidth(70);
                if (kind == OpaqueKind.Bar)
                    bar.SetOverlap(-20);
                return;
            }
            case OpaqueKind.Bubble:
                SetLabelPosition(group, ChartDataLabelPosition.Center);
                foreach (ChartSeries series in group.GetSeries())
                    series.DataLabels.ShowBubbleSize = false;
                return;
            case OpaqueKind.Line3D:
                GetOrCreateLegend().ApplyPosition(LegendPosition.None);
                return;
            case OpaqueKind.Pie:
            case OpaqueKind.Pie3D:
            case OpaqueKind.Doughnut:
            case OpaqueKind.OfPie:
                // Pie-like charts: doughnuts get value labels and a hole of 50, the others labels
                // inside the end. Each series then shows percentage and category name instead of
                // the value, with a fixed string-table separator and leader lines, and the legend
                // is hidden.
                if (group.SeriesGroup() == OpaqueKind.Doughnut)
                {
                    ShowValueLabels(group);
                    ((DoughnutGroup)group).SetHoleSize(50);
                }
                else
                {
                    SetLabelPosition(group, ChartDataLabelPosition.InsideEnd);
                }

                foreach (ChartSeries series in group.GetSeries())
                {
                    series.DataLabels.ShowValue = false;
                    series.DataLabels.ShowPercentage = true;
                    series.DataLabels.ShowCategoryName = true;
                    series.DataLabels.ShowLeaderLines = true;
                    series.DataLabels.Separator = StringTable2.Lookup(-2076900927);
                    series.DataLabels.GetSettings().SetAttr(DataLabelPart.LeaderLines, new AttributeValue());
                }

                GetOrCreateLegend().ApplyPosition(LegendPosition.None);
                return;
            // Stock groups with axes turn off both value-axis gridline sets.
            case OpaqueKind.Stock:
                if (!group.HasAxes())
                    return;

                group.GetValueAxis().HasMajorGridlines = false;
                group.GetValueAxis().HasMinorGridlines = false;
                return;
            case OpaqueKind.Extended:
            {
                if (group.GetSeries().GetCount() == 0)
                    return;

                ChartSeriesType seriesType = group.GetSeries()[0].SeriesType;
                if (seriesType == ChartSeriesType.Treemap || seriesType == ChartSeriesType.Sunburst)
                {
                    GetOrCreateLegend().ApplyPosition(LegendPosition.None);
                    return;
                }

                // Only funnels go further: legend at the top, gap 0.5 and data labels switched off
                // for every series.
                if (seriesType != ChartSeriesType.Funnel)
                    return;

                GetOrCreateLegend().ApplyPosition(LegendPosition.Top);
                group.GetCategoryAxis().Scaling.SetGapWidth(BoolOrDoubleValue.FromDouble(0.5));
                foreach (ChartSeries series in group.GetSeries())
                    series.SetHasDataLabels(false);
                return;
            }
            default:
                return;
        }
    }

    /// <summary>
    /// Shaded Plot style. Non-stacked 3D area charts with axes turn on series-axis major gridlines
    /// and turn off its minor ones.
    /// </summary>
    void LayoutShadedPlot(ChartContext group)
    {
        if (group.Is3D())
            GetChart().GetView3D().SetDepthPercent(100);

        OpaqueKind kind = group.SeriesGroup();
        Phase grouping = group.GetAttributes().GetGrouping();
        bool isStacked = grouping == Phase.PercentStacked || grouping == Phase.Stacked;

        switch (kind)
        {
            case OpaqueKind.Area3D:
                if (isStacked || !group.HasAxes())
                    return;

                group.GetSeriesAxis().HasMajorGridlines = true;
                group.GetSeriesAxis().HasMinorGridlines = false;
                return;
            case OpaqueKind.Bar:
            case OpaqueKind.Bar3D:
            {
                // Bars with axes turn on category major gridlines; 3D bars with Standard grouping
                // lose the legend.
                if (group.HasAxes())
                {
                    group.GetCategoryAxis().HasMajorGridlines = true;
                    group.GetCategoryAxis().HasMinorGridlines = false;
                }

                ChartSeriesNode bar = (ChartSeriesNode)group;
                if (group.Is3D() && grouping == Phase.Standard)
                    GetOrCreateLegend().ApplyPosition(LegendPosition.None);

                bool isBar = bar.GetDirection() == ChoiceSetFour.Bar;
                if (isStacked)
                {
                    bar.SetGapWidth(150);
                    bar.SetOverlap(100);
                    return;
                }

                // Non-stacked 2D bars: horizontal gap 247 and overlap 0, columns gap 267 and
                // overlap -43; non-stacked 3D bars gap 150.
                if (group.SeriesGroup() == OpaqueKind.Bar)
                {
                    bar.SetGapWidth(isBar ? 247 : 267);
                    bar.SetOverlap(isBar ? 0 : -43);
                    return;
                }

                bar.SetGapWidth(150);
                return;
            }
            case OpaqueKind.Bubble:
                SetLabelPosition(group, ChartDataLabelPosition.Center);
                foreach (ChartSeries series in group.GetSeries())
                    series.DataLabels.ShowBubbleSize = false;
                return;
            case OpaqueKind.Pie:
            case OpaqueKind.Pie3D:
            case OpaqueKind.Doughnut:
            case OpaqueKind.OfPie:
                // Pie-like charts move the legend right; doughnuts also get a hole of 70.
                if (kind == OpaqueKind.Doughnut)
                    ((DoughnutGroup)group).SetHoleSize(70);

                GetOrCreateLegend().ApplyPosition(LegendPosition.Right);
                return;
            case OpaqueKind.Extended:
                if (group.GetSeries().GetCount() != 0)
                {
                    ChartSeriesType seriesType = group.GetSeries()[0].SeriesType;
                    if (seriesType == ChartSeriesType.Treemap || seriesType == ChartSeriesType.Sunburst)
                        GetOrCreateLegend().ApplyPosition(LegendPosition.Right);
                }
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Adjusts label positions at formatting time for the three styles that depend on them; every
    /// other style leaves positions unchanged.
    /// </summary>
    void LayoutLabelPosition(ChartDataLabelCollection dataLabelCollection)
    {
        ChartSeriesType seriesType = dataLabelCollection.GetSeries().SeriesType;
        ChartDataLabelPosition position = dataLabelCollection.Position;
        ChartStyle style = GetCustomOrDefaultChartStyle();

        switch (style)
        {
            case ChartStyle.Grey:
                switch (seriesType)
                {
                    // Grey: bar and column labels outside the end move inside the end; bubble and
                    // line labels are centered whatever their position was.
                    case ChartSeriesType.Bar:
                    case ChartSeriesType.Column:
                        if (position == ChartDataLabelPosition.OutsideEnd)
                            dataLabelCollection.Position = ChartDataLabelPosition.InsideEnd;
                        return;
                    case ChartSeriesType.Bubble:
                    case ChartSeriesType.Bubble3D:
                    case ChartSeriesType.Line:
                    case ChartSeriesType.LineStacked:
                    case ChartSeriesType.LinePercentStacked:
                        dataLabelCollection.Position = ChartDataLabelPosition.Center;
                        return;
                }
                return;

            case ChartStyle.Original:
                // Original: pie labels, doughnuts excepted, go outside the end.
                if (dataLabelCollection.GetSeries().IsPieSeries() && seriesType != ChartSeriesType.Doughnut)
                    dataLabelCollection.Position = ChartDataLabelPosition.OutsideEnd;
                return;

            case ChartStyle.Blue:
                // Blue: pie-of-bar labels outside the end or at best fit move inside the end.
                if (seriesType == ChartSeriesType.PieOfBar &&
                    (position == ChartDataLabelPosition.OutsideEnd || position == ChartDataLabelPosition.BestFit))
                    dataLabelCollection.Position = ChartDataLabelPosition.InsideEnd;
                return;
        }
    }

    /// <summary>
    /// Series that already have labels keep their settings untouched. Series without labels get
    /// labels showing only the value, with key, category, series name, percentage and leader lines
    /// off. The group's own labels then show values too.
    /// </summary>
    static void ShowValueLabels(ChartContext group)
    {
        foreach (ChartSeries series in group.GetSeries())
        {
            if (!series.HasDataLabels)
            {
                series.SetHasDataLabels(true);
                ChartDataLabelCollection dataLabels = series.DataLabels;
                dataLabels.ShowValue = true;
                dataLabels.ShowLegendKey = false;
                dataLabels.ShowCategoryName = false;
                dataLabels.ShowSeriesName = false;
                dataLabels.ShowPercentage = false;
                dataLabels.ShowLeaderLines = false;
            }
        }

        group.GetDataLabels().ShowValue = true;
    }

    /// <summary>
    /// Turns labels on where missing, then sets the position on every series, including series
    /// whose labels were already on.
    /// </summary>
    static void SetLabelPosition(ChartContext group, ChartDataLabelPosition position)
    {
        ShowValueLabels(group);
        foreach (ChartSeries series in group.GetSeries())
            series.DataLabels.Position = position;
    }

    /// <summary>
    /// Only line and radar series are touched, and only in the Original, Grey and Blue styles. By
    /// operator precedence the condition reads Line, or (Radar and Blue): line markers get Default
    /// in all three styles, radar markers only in Blue.
    /// </summary>
    void LayoutMarkerSymbol(ChartSeries series)
    {
        OpaqueKind kind = series.GetChartGroup().SeriesGroup();
        if (kind != OpaqueKind.Line && kind != OpaqueKind.Radar)
            return;

        ChartStyle style = GetCustomOrDefaultChartStyle();
        if (style == ChartStyle.Original || style == ChartStyle.Grey || style == ChartStyle.Blue)
        {
            if (kind == OpaqueKind.Line || kind == OpaqueKind.Radar && GetCustomOrDefaultChartStyle() == ChartStyle.Blue)
                series.GetSeriesFormat().Marker.SetSymbol(MarkerSymbol.Default);
        }
    }

    /// <summary>
    /// A theme override on the builder takes precedence; otherwise the theme of the document owning
    /// the builder's parent node is used, which requires that document to be a Document.
    /// </summary>
    IThemeResolver GetTheme()
    {
        if (mBuilder.GetThemeOverride() != null)
            return mBuilder.GetThemeOverride();

        return ((Document)mBuilder.GetParentNode().Document).Theme;
    }

    /// <summary>
    /// Creates a legend when the chart has none, so a style that positions the legend also makes
    /// one appear.
    /// </summary>
    ChartLegend GetOrCreateLegend()
    {
        if (GetChart().GetLegend() == null)
            GetChart().SetLegend(new ChartLegend(GetChart()));

        return GetChart().GetLegend();
    }

    ChartContext2 GetChart()
    {
        return mBuilder.GetChart();
    }

    /// <summary>
    /// The style is looked up from the palette's style id on every call instead of being stored.
    /// </summary>
    ChartStyle GetCustomOrDefaultChartStyle()
    {
        return ChartStyleMap.StyleFromId(mBuilder.GetPalette().GetStyleId());
    }

    /// <summary>
    /// Text properties that FillTextDefaults writes as direct values when the palette's format does
    /// not hold them.
    /// </summary>
    static readonly ChartSlot[] mTextSlots =
    {
        ChartSlot.FontSize,
        ChartSlot.Bold,
        ChartSlot.Italic,
        ChartSlot.Kerning,
        ChartSlot.Spacing,
        ChartSlot.Underline,
        ChartSlot.Strike
    };

    /// <summary>
    /// Marker symbols cycled by index when the palette's marker symbol is Default; nine entries, so
    /// index 9 starts over at Diamond.
    /// </summary>
    static readonly MarkerSymbol[] mMarkerSymbols =
    {
        MarkerSymbol.Diamond,
        MarkerSymbol.Square,
        MarkerSymbol.Triangle,
        MarkerSymbol.X,
        MarkerSymbol.Star,
        MarkerSymbol.Circle,
        MarkerSymbol.Plus,
        MarkerSymbol.Dot,
        MarkerSymbol.Dash
    };

    /// <summary>
    /// Set once in the constructor; every read and change goes through this builder.
    /// </summary>
    readonly ChartPartBuilder mBuilder;
}
