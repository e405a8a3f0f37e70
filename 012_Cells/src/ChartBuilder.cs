/*
 * Builds one worksheet chart from a parsed chart document tree. RenderDocument resets the formula
 * parsers and walks the header's element children. One kind of child fills the shared styles
 * table. Another kind leads through ReadChartSpace to BuildChart, which creates the ChartItem and
 * hands its legend, plot area, axes, series and data points to the Read methods. Those methods
 * look up StyleInfo2 entries by name, so a chart only finds styles read before it.
 * SplitSeriesRanges fills nameExpressions, valueExpressions and categoryData from the plot-area
 * range, and ReadSeries and ReadAxis consume them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

internal sealed class ChartBuilder
{
    /// <summary>
    /// Source document for the parsers, sheet name, external data table and options used while
    /// building; set once in the constructor.
    /// </summary>
    [Tracked]
    private Document2 document;

    /// <summary>
    /// Maps style name to StyleInfo2. ReadStyle fills it and ReadStyles clears it. Every lookup
    /// uses the Hashtable indexer, which returns null for an unknown name.
    /// </summary>
    private Hashtable styles;

    /// <summary>
    /// Scale taken once from UnitConverter3 at construction and passed to every length conversion
    /// except the font size in ReadTextProperties, which fetches the scale again.
    /// </summary>
    private double unitScale;

    /// <summary>
    /// Sheet that receives the chart. Both parsers are reset against this sheet, and
    /// CreateExpression compiles ranges relative to it.
    /// </summary>
    [Tracked]
    private Worksheet3 worksheet;

    /// <summary>
    /// Size and anchor data that CreateChart turns into the chart's placement.
    /// </summary>
    [Tracked]
    private TextMetrics metrics;

    /// <summary>
    /// Category range shared by all non-XY series. SplitSeriesRanges sets it only while it is still
    /// null; ReadAxis may replace it. ReadPlotArea applies it once all series exist.
    /// </summary>
    private CellExpression categoryData;

    /// <summary>
    /// Parses number-style elements from the style section; built with the same registry that
    /// ApplyAxisStyle later queries.
    /// </summary>
    private Painter painter;

    /// <summary>
    /// Shared with painter, so number formats parsed from styles can be found by data style name
    /// when axis tick labels are formatted.
    /// </summary>
    private EntryRegistry registry;

    /// <summary>
    /// Becomes true when CreateExpression meets the sheet placeholder in a range it was asked to
    /// mark, which only the plot-area range does. It is never reset. It changes how ReadAxis
    /// replaces category data and whether ReadSeries expands its expressions into values.
    /// </summary>
    private bool usesSheetPlaceholder;

    /// <summary>
    /// Name attribute of the data source table. When it is null, ReadDataSource stops before
    /// loading anything.
    /// </summary>
    private string dataSourceName;

    /// <summary>
    /// One name expression per data column, in series order; filled only when the label source says
    /// series labels are present.
    /// </summary>
    private List<CellExpression> nameExpressions = new List<CellExpression>();

    /// <summary>
    /// One value expression per data column, in series order. For XY charts entry 0 holds the X
    /// values and series i reads entry i + 1.
    /// </summary>
    private List<CellExpression> valueExpressions = new List<CellExpression>();

    /// <summary>
    /// Row index of the loaded external table, or -1 when none was loaded; ReadSeries uses it as a
    /// fallback source for series names.
    /// </summary>
    private int tableIndex = -1;

    /// <summary>
    /// Creates the empty style table and a fresh registry. The painter gets the same registry, so
    /// number styles it parses are visible to axis formatting.
    /// </summary>
    internal ChartBuilder(Document2 document, Worksheet3 worksheet, TextMetrics metrics)
    {
        this.document = document;
        unitScale = UnitConverter3.GetScale();
        styles = new Hashtable();
        this.worksheet = worksheet;
        this.metrics = metrics;
        registry = new EntryRegistry();
        painter = new Painter(document, false, registry);
    }

    /// <summary>
    /// Both parsers are reset to defaults for the target sheet before any range is compiled. Header
    /// children are then handled in document order: non-element nodes are skipped, and every match
    /// of either name is processed. A second style element would clear the table again.
    /// </summary>
    internal void RenderDocument(ArchiveBuilder archive)
    {
        if (document.MainParser != null)
        {
            document.MainParser.ResetToDefault(worksheet);
            document.MainParser.BeginOperand();
        }
        if (document.ChartParser != null)
        {
            document.ChartParser.ResetToDefault(worksheet);
            document.ChartParser.BeginOperand();
        }
        foreach (Node2 node in archive.GetHeader().GetChildren())
        {
            if (node.Kind != NodeKind2.Element)
            {
                continue;
            }
            string name = node.Name;
            if (name == StringPool.Lookup(-187956363))
            {
                ReadStyles((ElementNode5)node);
            }
            else if (name == StringPool.Lookup(-187815699))
            {
                ReadChartSpace((ElementNode5)node);
            }
        }
    }

    /// <summary>
    /// Two placement modes. When both indices are zero the chart is placed by absolute width,
    /// height and offsets, and the chart area is then positioned absolutely with the same values.
    /// Otherwise it is anchored by FirstIndex and SecondIndex plus offsets. The two Add calls take
    /// the offsets in different orders. Each double is truncated toward zero by the int cast.
    /// </summary>
    private ChartItem CreateChart(Worksheet3 sheet, TextMetrics size, BuildOptions chartType)
    {
        int index;
        if (size.FirstIndex == 0 && size.SecondIndex == 0)
        {
            index = sheet.GetCharts().Add(chartType, (int)size.WidthUnits, (int)size.HeightUnits, (int)size.OffsetY, (int)size.OffsetX);
        }
        else
        {
            index = sheet.GetCharts().Add(chartType, size.FirstIndex, (int)size.HeightUnits, size.SecondIndex, (int)size.WidthUnits, (int)size.OffsetX, (int)size.OffsetY);
        }
        ChartItem chart = sheet.GetCharts()[index];
        if (size.FirstIndex == 0 && size.SecondIndex == 0)
        {
            chart.GetChartArea().SetPosition(Anchor.Absolute, false, (int)size.WidthUnits, (int)size.HeightUnits, (int)size.OffsetY, (int)size.OffsetX);
        }
        return chart;
    }

    /// <summary>
    /// Only the first child element with the expected name is considered; the method returns after
    /// it whatever its prefix is. One prefix marks a wrapper that is descended recursively, the
    /// other the chart itself. Any other prefix ends the search without building a chart.
    /// </summary>
    private void ReadChartSpace(ElementNode5 element)
    {
        foreach (Node2 node in element.GetChildren())
        {
            if (node.Kind != NodeKind2.Element)
            {
                continue;
            }
            ElementNode5 child = (ElementNode5)node;
            if (!(child.Name == StringPool.Lookup(-187949889)))
            {
                continue;
            }
            if (child.Prefix == StringPool.Lookup(-187949949))
            {
                ReadChartSpace(child);
                return;
            }
            if (child.Prefix == StringPool.Lookup(-187949889))
            {
                ReadDataSource(child);
                // The parsers are reset a second time after the data source is read, so BuildChart
                // compiles its ranges from the same default parser state that RenderDocument set
                // up.
                if (document.MainParser != null)
                {
                    document.MainParser.ResetToDefault(worksheet);
                    document.MainParser.BeginOperand();
                }
                if (document.ChartParser != null)
                {
                    document.ChartParser.ResetToDefault(worksheet);
                    document.ChartParser.BeginOperand();
                }
                BuildChart(child);
            }
            return;
        }
    }

    /// <summary>
    /// Reads the legend's attributes. Empty values and unnamed attributes are skipped. x, y, width
    /// and height are lengths converted to points and then, through ToChartX/ToChartY, to fractions
    /// of the chart area scaled to 4000. The legend therefore depends on the chart area size that
    /// BuildChart set before reading children.
    /// </summary>
    private void ReadLegend(ElementNode5 element, ChartItem chart)
    {
        foreach (ArchiveEntry2 attribute in element.Attributes())
        {
            string value = attribute.Value;
            if (string.IsNullOrEmpty(value))
            {
                continue;
            }
            string name = attribute.Name;
            if (name == null)
            {
                continue;
            }
            if (name == "x")
            {
                chart.GetLegend().SetMinimumValue(ToChartX(chart, FormatConverter.ConvertLengthToPoints(unitScale, value)));
            }
            else if (name == "y")
            {
                chart.GetLegend().SetMaximumValue(ToChartY(chart, FormatConverter.ConvertLengthToPoints(unitScale, value)));
            }
            else if (name == StringPool.Lookup(-187870036))
            {
                chart.GetLegend().SetWidth(ToChartX(chart, FormatConverter.ConvertLengthToPoints(unitScale, value)));
            }
            else if (name == StringPool.Lookup(-187869850))
            {
                chart.GetLegend().SetHeight(ToChartY(chart, FormatConverter.ConvertLengthToPoints(unitScale, value)));
            }
            else if (name == StringPool.Lookup(-187949930))
            {
                chart.GetLegend().SetPosition(FormatConverter.ParseDiagonalDirection(value));
            }
            else if (name == StringPool.Lookup(-187950673))
            {
                // An unknown style name yields null from the Hashtable, and the legend then keeps
                // its current formatting.
                StyleInfo2 style = (StyleInfo2)styles[value];
                if (style != null)
                {
                    ApplyStyle((CellStyle2)chart.GetLegend(), style);
                }
            }
            else if (name == StringPool.Lookup(-187949204))
            {
                ColorCodec.Decode(value);
            }
        }
        // BuildChart turns this flag off before reading children; a legend element sets it back to
        // true.
        chart.SetTitleVisible(true);
    }

    /// <summary>
    /// Each matching child with a name attribute is loaded through a SheetReader into the
    /// document's external data, and the reader's table index is kept. A later match overwrites
    /// tableIndex. A matching child without a name ends the scan at once.
    /// </summary>
    private void ReadDataSource(ElementNode5 element)
    {
        foreach (Node2 node in element.GetChildren())
        {
            if (node.Kind != NodeKind2.Element)
            {
                continue;
            }
            ElementNode5 child = (ElementNode5)node;
            if (!(child.Name == StringPool.Lookup(-187890222)))
            {
                continue;
            }
            dataSourceName = child.GetAttribute(StringPool.Lookup(-187747854), null);
            if (dataSourceName == null)
            {
                return;
            }
            SheetReader reader = new SheetReader(document);
            TokenReader tokens = new TokenReader(child.InnerXml, false);
            reader.Load(tokens, document.GetExternalData());
            tableIndex = reader.TableIndex;
        }
    }

    /// <summary>
    /// Builds the chart in three passes: the chart type from the first class attribute (Column when
    /// absent), then the size and background attributes, then the child elements. Size attributes
    /// are applied before any child is read because legend, plot area and title positions are
    /// computed as fractions of the chart area width and height.
    /// </summary>
    private void BuildChart(ElementNode5 element)
    {
        BuildOptions chartType = BuildOptions.Column;
        foreach (ArchiveEntry2 attribute in element.Attributes())
        {
            if (attribute.Name == StringPool.Lookup(-187846160))
            {
                chartType = FormatConverter.ParseErrorCode(attribute.Value);
                break;
            }
        }
        ChartItem chart = CreateChart(worksheet, metrics, chartType);
        // A fresh cache per chart carries plot-area extension attributes, pending labels and the
        // 3D flags that later Read methods consult.
        chart.Cache = new RequestCache();
        chart.SetTitleVisible(false);
        foreach (ArchiveEntry2 attribute in element.Attributes())
        {
            string value = attribute.Value;
            string name = attribute.Name;
            if (name == StringPool.Lookup(-187869850))
            {
                chart.GetChartArea().SetHeight(FormatConverter.ConvertLengthToCentimeters(unitScale, value));
            }
            else if (name == StringPool.Lookup(-187870036))
            {
                chart.GetChartArea().SetWidth(FormatConverter.ConvertLengthToCentimeters(unitScale, value));
            }
            else if (name == StringPool.Lookup(-187950673))
            {
                // With a fill color in the style the background takes that color; otherwise it is
                // set to white.
                StyleInfo2 style = (StyleInfo2)styles[value];
                if (style.FillColor != null)
                {
                    chart.GetBackground().GetArea().SetColor(FormatConverter.ParseColorValue(style.FillColor));
                }
                else
                {
                    chart.GetBackground().GetArea().SetColor(Color.White);
                }
            }
        }
        foreach (Node2 node in element.GetChildren())
        {
            if (node.Kind != NodeKind2.Element)
            {
                continue;
            }
            ElementNode5 child = (ElementNode5)node;
            string name = child.Name;
            if (name == StringPool.Lookup(-187815916))
            {
                ApplyFormat(child, chart.GetTitle());
            }
            else if (name == StringPool.Lookup(-187949279))
            {
                ApplyFormat(child, chart.GetSubtitle());
            }
            else if (name == StringPool.Lookup(-187845764))
            {
                ReadLegend(child, chart);
            }
            else if (name == StringPool.Lookup(-187949258))
            {
                ReadPlotArea(child, chart);
            }
        }
    }

    /// <summary>
    /// Converts a horizontal length into chart units: value divided by the chart area width, times
    /// 4000, truncated toward zero. For example, 2 against a width of 8 gives 0.25 * 4000 = 1000.
    /// </summary>
    private static int ToChartX(ChartItem chart, double value)
    {
        return (int)(value / chart.GetChartArea().GetWidth() * 4000d);
    }

    /// <summary>
    /// Same conversion against the chart area height; 3 against a height of 12 gives 1000.
    /// </summary>
    private static int ToChartY(ChartItem chart, double value)
    {
        return (int)(value / chart.GetChartArea().GetHeight() * 4000d);
    }

    /// <summary>
    /// Reads the plot area. Attribute pass: position and size, style, data range and label source.
    /// Any attribute carrying one particular prefix is copied into Cache.Extensions, and a repeated
    /// name there makes Hashtable.Add throw. Later passes adjust the chart type from the style,
    /// split the range into per-column expressions, pick the stock variant, and read the child
    /// elements. The step order matters because ReadSeries indexes into the split expressions.
    /// </summary>
    private void ReadPlotArea(ElementNode5 element, ChartItem chart)
    {
        chart.GetPlotArea().GetBorder().SetColor(LineColorKind.None);
        StyleInfo2 style = null;
        CellExpression rangeExpression = null;
        // Default label source when the attribute is absent. SplitSeriesRanges compares it against
        // its three known values and falls back to no labels for anything else.
        string labelSource = StringPool.Lookup(-187703450);
        foreach (ArchiveEntry2 attribute in element.Attributes())
        {
            string value = attribute.Value;
            string name = attribute.Name;
            if (name == "x")
            {
                chart.GetPlotArea().SetMinimumValue(ToChartX(chart, FormatConverter.ConvertLengthToPoints(unitScale, value)));
            }
            else if (name == "y")
            {
                chart.GetPlotArea().SetMaximumValue(ToChartY(chart, FormatConverter.ConvertLengthToPoints(unitScale, value)));
            }
            else if (name == StringPool.Lookup(-187870036))
            {
                chart.GetPlotArea().SetWidth(ToChartX(chart, FormatConverter.ConvertLengthToPoints(unitScale, value)));
            }
            else if (name == StringPool.Lookup(-187869850))
            {
                chart.GetPlotArea().SetHeight(ToChartY(chart, FormatConverter.ConvertLengthToPoints(unitScale, value)));
            }
            else if (name == StringPool.Lookup(-187950673))
            {
                style = (StyleInfo2)styles[value];
            }
            else if (name == StringPool.Lookup(-187949306))
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // The range is compiled without expansion but marked, so a sheet placeholder
                    // in it sets usesSheetPlaceholder for the rest of the build.
                    rangeExpression = CreateExpression(chart, value, false, false, true);
                }
            }
            else if (name == StringPool.Lookup(-187949287))
            {
                labelSource = value;
            }
            else if (attribute.Prefix == StringPool.Lookup(-187949060))
            {
                if (chart.Cache.Extensions == null)
                {
                    chart.Cache.Extensions = new Hashtable();
                }
                chart.Cache.Extensions.Add(attribute.Name, value);
            }
        }

        if (style != null)
        {
            // Turns base types into their 3D forms when the style is 3D. Column becomes
            // Bar3DClustered for a vertical style and Column3D otherwise. Types not listed keep
            // their current value.
            if (style.Is3D())
            {
                switch (chart.GetChartType())
                {
                    case BuildOptions.Area:
                        chart.SetChartType(BuildOptions.Area3D);
                        break;
                    case BuildOptions.Line:
                        chart.SetChartType(BuildOptions.Line3D);
                        break;
                    case BuildOptions.Column:
                        if (style.IsVertical())
                        {
                            chart.SetChartType(BuildOptions.Bar3DClustered);
                        }
                        else
                        {
                            chart.SetChartType(BuildOptions.Column3D);
                        }
                        break;
                    case BuildOptions.Pie:
                        chart.SetChartType(BuildOptions.Pie3D);
                        break;
                }
            }
            chart.SetVaryColors(style.GetVaryColors());
            chart.Cache.Is3D = style.Is3D();
            chart.Cache.IsDeep = style.IsDeep();
            if (CheckHelper.IsPie(chart.GetChartType()) || CheckHelper.IsDoughnut(chart.GetChartType()))
            {
                // The stored angle is converted as 90 minus the angle, wrapped once into range: 30
                // gives 60, and 120 gives -30 and then 330.
                if (style.GetRotation() != null)
                {
                    int angle = FormatConverter.ParseIntegerValue(style.GetRotation());
                    int rotation = 90 - angle;
                    if (rotation < 0)
                    {
                        rotation += 360;
                    }
                    chart.SetFirstSliceAngle((short)rotation);
                }
                if (style.HoleSize != null)
                {
                    // The final character of the hole size is dropped before parsing, so "50%"
                    // becomes 50. The value is applied to the first group, so at least one group
                    // must exist.
                    int holeSize = FormatConverter.ParseIntegerValue(style.HoleSize.Substring(0, style.HoleSize.Length - 1));
                    chart.Groups[0].SetHoleSize(holeSize);
                }
            }
        }

        // Starts at -1 because each series child pre-increments it, so the first series gets index
        // 0.
        int seriesIndex = -1;
        if (rangeExpression != null)
        {
            SplitSeriesRanges(rangeExpression, labelSource);
        }
        // A stock chart is narrowed by its number of series children. Only the first series' class
        // is checked for the volume token. Up to 3 series gives HighLowClose (or its Volume form).
        // Exactly 4 gives OpenHighLowClose, or VolumeHighLowClose with volume. 5 or more gives
        // OpenHighLowClose, or VolumeOpenHighLowClose. The series are refreshed after the type
        // change.
        if (chart.GetChartType() == BuildOptions.StockHighLowClose)
        {
            int seriesCount = 0;
            bool hasVolume = false;
            foreach (Node2 node in element.GetChildren())
            {
                if (node.Name == StringPool.Lookup(-187949119))
                {
                    if (seriesCount == 0)
                    {
                        string seriesClass = ((ElementNode5)node).GetAttribute(StringPool.Lookup(-187846160), null);
                        if (!string.IsNullOrEmpty(seriesClass) && seriesClass.IndexOf(StringPool.Lookup(-187710759)) != -1)
                        {
                            hasVolume = true;
                        }
                    }
                    seriesCount++;
                }
            }
            BuildOptions stockType;
            if (seriesCount <= 3)
            {
                stockType = hasVolume ? BuildOptions.StockVolumeHighLowClose : BuildOptions.StockHighLowClose;
            }
            else if (seriesCount == 4)
            {
                stockType = hasVolume ? BuildOptions.StockVolumeHighLowClose : BuildOptions.StockOpenHighLowClose;
            }
            else
            {
                stockType = hasVolume ? BuildOptions.StockVolumeOpenHighLowClose : BuildOptions.StockOpenHighLowClose;
            }
            chart.ChangeChartType(stockType);
            chart.RefreshSeries();
        }

        foreach (Node2 node in element.GetChildren())
        {
            if (node.Kind != NodeKind2.Element)
            {
                continue;
            }
            ElementNode5 child = (ElementNode5)node;
            string name = child.Name;
            if (name == null)
            {
                continue;
            }
            if (name == StringPool.Lookup(-187949156))
            {
                ReadLabel(child, chart);
            }
            else if (name == StringPool.Lookup(-187949472))
            {
                ReadFloor(child, chart);
            }
            else if (name == StringPool.Lookup(-187949452))
            {
                ReadAxis(child, chart);
            }
            else if (name == StringPool.Lookup(-187949447))
            {
                ReadWall(child, chart);
            }
            else if (name == StringPool.Lookup(-187949119))
            {
                // The series is added to the collection before ReadSeries runs, so inside
                // ReadSeries GetSeries().Count already includes this series.
                ElementSpec series = new ElementSpec(chart.GetSeries(), seriesIndex = seriesIndex + 1);
                chart.GetSeries().Add(series);
                ReadSeries(child, chart, series, seriesIndex, style);
            }
            else if (name == StringPool.Lookup(-187949140))
            {
                // Up bars, down bars and high-low lines go to the last group in the list, so at
                // least one group must exist by the time these children are read.
                ApplyFormat(child, chart.Groups[chart.Groups.Count - 1].GetUpBars());
            }
            else if (name == StringPool.Lookup(-187949180))
            {
                ApplyFormat(child, chart.Groups[chart.Groups.Count - 1].GetDownBars());
            }
            else if (name == StringPool.Lookup(-187949502))
            {
                ApplyFormat(child, chart.Groups[chart.Groups.Count - 1].GetHighLowLines());
            }
        }
        // Category data is applied after all series are added, so it reaches each of them. XY
        // charts skip it because their X values come from valueExpressions[0] or an x-values
        // child.
        if (categoryData != null && !CheckHelper.IsXYChart(chart.GetChartType()))
        {
            chart.GetSeries().SetCategoryData(categoryData);
        }
        // Clears the dirty flag after the many setter calls above.
        chart.SetDirty(false);
    }

    /// <summary>
    /// Copies text, position, offset and style attributes into a LabelEntry and queues it in
    /// Cache.Pending, creating the list on first use. Nothing is placed on the chart here.
    /// </summary>
    private void ReadLabel(ElementNode5 element, ChartItem chart)
    {
        LabelEntry label = new LabelEntry();
        foreach (ArchiveEntry2 attribute in element.Attributes())
        {
            string value = attribute.Value;
            string name = attribute.Name;
            if (name == StringPool.Lookup(-187949477))
            {
                label.Text = value;
            }
            else if (name == StringPool.Lookup(-187949513))
            {
                label.Position = value;
            }
            else if (name == StringPool.Lookup(-187949561))
            {
                label.Offset = value;
            }
            else if (name == StringPool.Lookup(-187949547))
            {
                label.Style = value;
            }
        }
        if (chart.Cache.Pending == null)
        {
            chart.Cache.Pending = new List<LabelEntry>();
        }
        chart.Cache.Pending.Add(label);
    }

    /// <summary>
    /// Colors a context from its named style: the stroke color goes to Formats(), the fill color to
    /// Layout(). The fill is skipped when the fill style equals the pooled string that ReadWall
    /// maps to FillKind2.None. Without a style attribute the target is untouched.
    /// </summary>
    private void ApplyFormat(ElementNode5 element, SheetContext target)
    {
        string styleName = element.GetAttribute(StringPool.Lookup(-187950673), null);
        if (!string.IsNullOrEmpty(styleName))
        {
            StyleInfo2 style = (StyleInfo2)styles[styleName];
            if (style.StrokeColor != null)
            {
                target.Formats().SetColor(FormatConverter.ParseColorValue(style.StrokeColor));
            }
            if (style.FillColor != null && style.GetFillStyle() != StringPool.Lookup(-187703450))
            {
                target.Layout().SetColor(FormatConverter.ParseColorValue(style.FillColor));
            }
        }
    }

    /// <summary>
    /// Formats a line from its named style, falling back to black and a weight of 1 when the style
    /// gives no stroke color or no positive width. The dash style is applied in every case once a
    /// style name is present.
    /// </summary>
    private void ApplyFormat(ElementNode5 element, PixelEntry line)
    {
        string styleName = element.GetAttribute(StringPool.Lookup(-187950673), null);
        if (!string.IsNullOrEmpty(styleName))
        {
            StyleInfo2 style = (StyleInfo2)styles[styleName];
            if (style.StrokeColor != null)
            {
                line.SetColor(FormatConverter.ParseColorValue(style.StrokeColor));
            }
            else
            {
                line.SetColor(Color.Black);
            }
            if (style.GetStrokeWidth() > 0d)
            {
                line.SetWeight(style.GetStrokeWidth());
            }
            else
            {
                line.SetWeight(1d);
            }
            line.SetDashStyle(style.GetDashStyle());
        }
    }

    /// <summary>
    /// 3D charts, or charts with any plot-area extension attribute, style the walls. Other charts
    /// apply the same style to the plot area instead. For walls, the pooled off-string in the fill
    /// style removes the fill and in the stroke style hides the border. A missing fill color gives
    /// white.
    /// </summary>
    private void ReadWall(ElementNode5 element, ChartItem chart)
    {
        string styleName = element.GetAttribute(StringPool.Lookup(-187950673), null);
        if (!string.IsNullOrEmpty(styleName))
        {
            StyleInfo2 style = (StyleInfo2)styles[styleName];
            if (chart.Is3D() || chart.Cache.Extensions != null)
            {
                if (style.GetFillStyle() == StringPool.Lookup(-187703450))
                {
                    chart.GetWalls().GetFillFormat().SetType(FillKind2.None);
                }
                else if (style.FillColor != null)
                {
                    chart.GetWalls().SetColor(FormatConverter.ParseColorValue(style.FillColor));
                }
                else
                {
                    chart.GetWalls().SetColor(Color.White);
                }
                if (style.GetStrokeStyle() == StringPool.Lookup(-187703450))
                {
                    chart.GetWalls().GetBorder().SetVisible(false);
                }
                else if (style.StrokeColor != null)
                {
                    chart.GetWalls().GetBorder().SetColor(FormatConverter.ParseColorValue(style.StrokeColor));
                }
            }
            else
            {
                if (style.FillColor != null && style.GetFillStyle() != StringPool.Lookup(-187703450))
                {
                    chart.GetPlotArea().GetArea().SetColor(FormatConverter.ParseColorValue(style.FillColor));
                }
                else
                {
                    chart.GetPlotArea().GetArea().SetColor(Color.White);
                }
                if (style.StrokeColor != null)
                {
                    chart.GetPlotArea().GetBorder().SetColor(FormatConverter.ParseColorValue(style.StrokeColor));
                }
            }
        }
    }

    /// <summary>
    /// Same rules as the 3D branch of ReadWall, applied to the floor. A 2D chart without extensions
    /// leaves the floor untouched, since there is no plot-area fallback here.
    /// </summary>
    private void ReadFloor(ElementNode5 element, ChartItem chart)
    {
        string styleName = element.GetAttribute(StringPool.Lookup(-187950673), null);
        if (string.IsNullOrEmpty(styleName))
        {
            return;
        }
        StyleInfo2 style = (StyleInfo2)styles[styleName];
        if (chart.Is3D() || chart.Cache.Extensions != null)
        {
            if (style.GetFillStyle() == StringPool.Lookup(-187703450))
            {
                chart.GetFloor().GetFillFormat().SetType(FillKind2.None);
            }
            else if (style.FillColor != null)
            {
                chart.GetFloor().SetColor(FormatConverter.ParseColorValue(style.FillColor));
            }
            else
            {
                chart.GetFloor().SetColor(Color.White);
            }
            if (style.GetStrokeStyle() == StringPool.Lookup(-187703450))
            {
                chart.GetFloor().GetBorder().SetVisible(false);
            }
            else if (style.StrokeColor != null)
            {
                chart.GetFloor().GetBorder().SetColor(FormatConverter.ParseColorValue(style.StrokeColor));
            }
        }
    }

    /// <summary>
    /// Styles one axis. applyGaps is passed only for value axes. primary selects which groups
    /// receive gap width and overlap. A null style returns before tick marks are set, so the axis
    /// keeps its existing ones. The font is copied only when the stroke is not switched off.
    /// </summary>
    private void ApplyAxisStyle(DocumentSource axis, StyleInfo2 style, bool applyGaps, bool primary)
    {
        if (style == null)
        {
            return;
        }
        ChartItem chart = axis.GetChart();
        // Copied first so a matching key in Properties can still override it through
        // SetTextOverlap inside the loop.
        axis.TextOverlap = style.TextOverlap;
        if (style.GetStrokeStyle() == StringPool.Lookup(-187703450))
        {
            axis.GetLine().SetVisible(false);
        }
        else
        {
            if (style.StrokeColor != null)
            {
                axis.GetLine().SetColor(FormatConverter.ParseColorValue(style.StrokeColor));
            }
            axis.GetLine().SetDashStyle(style.GetDashStyle());
            if (style.FontElement != null)
            {
                axis.GetTickLabels().GetFont().CopyFrom(style.GetFont(), null);
            }
        }
        // Local defaults: gap 150, overlap 0, no minor divisor, major ticks outside only, no minor
        // ticks. Keys found in Properties replace them before they are applied after the loop.
        int gapWidth = 150;
        int overlap = 0;
        int minorDivisor = 0;
        bool majorInner = false;
        bool majorOuter = true;
        bool minorInner = false;
        bool minorOuter = false;
        // Properties holds the chart-property attributes that ReadChartProperties did not map to a
        // typed setter; each recognized key updates the axis or one of the locals.
        foreach (string key in style.Properties.Keys)
        {
            string value = (string)style.Properties[key];
            if (key == StringPool.Lookup(-187949542))
            {
                axis.GetTickLabels().SetRotation(FormatConverter.ParseTextRotation(value));
            }
            else if (key == StringPool.Lookup(-187949364))
            {
                axis.SetTextOverlap(FormatConverter.ParseTextOverflow(value));
            }
            else if (key == StringPool.Lookup(-187949402))
            {
                overlap = FormatConverter.ParseIntegerValue(value);
            }
            else if (key == StringPool.Lookup(-187949432))
            {
                gapWidth = FormatConverter.ParseIntegerValue(value);
            }
            else if (key == StringPool.Lookup(-187949388))
            {
                axis.SetMinimum(FormatConverter.ParseDecimalValue(value));
            }
            else if (key == StringPool.Lookup(-187949382))
            {
                axis.SetMaximum(FormatConverter.ParseDecimalValue(value));
            }
            else if (key == StringPool.Lookup(-187949327))
            {
                axis.SetMajorUnit(FormatConverter.ParseDecimalValue(value));
            }
            else if (key == StringPool.Lookup(-187949416))
            {
                minorDivisor = FormatConverter.ParseIntegerValue(value);
            }
            else if (key == StringPool.Lookup(-187952661))
            {
                axis.SetLogarithmic(FormatConverter.IsTrueLiteral(value));
            }
            else if (key == StringPool.Lookup(-187952699))
            {
                axis.SetReversed(FormatConverter.IsTrueLiteral(value));
            }
            else if (key == StringPool.Lookup(-187952675))
            {
                axis.GetTickLabels().Visible = FormatConverter.IsTrueLiteral(value);
            }
            else if (key == StringPool.Lookup(-187886468))
            {
                axis.SetVisible(FormatConverter.IsTrueLiteral(value));
            }
            else if (key == StringPool.Lookup(-187952769))
            {
                majorInner = FormatConverter.IsTrueLiteral(value);
            }
            else if (key == StringPool.Lookup(-187952814))
            {
                majorOuter = FormatConverter.IsTrueLiteral(value);
            }
            else if (key == StringPool.Lookup(-187952847))
            {
                minorInner = FormatConverter.IsTrueLiteral(value);
            }
            else if (key == StringPool.Lookup(-187952876))
            {
                minorOuter = FormatConverter.IsTrueLiteral(value);
            }
            else if (key == StringPool.Lookup(-187952727))
            {
                if (value != StringPool.Lookup(-187832685) && value == StringPool.Lookup(-187848515))
                {
                    axis.SetCrossesAt(0d);
                }
            }
            else if (key == StringPool.Lookup(-187952763))
            {
                if (!FormatConverter.IsTrueLiteral(value) && style.DataStyleName != null)
                {
                    // The registry entry's first element is taken as the number format string; any
                    // other element type leaves the format null.
                    object[] entry = registry.LookupEntry(style.DataStyleName, worksheet.GetNumberFormats());
                    if (entry != null)
                    {
                        axis.GetTickLabels().NumberFormat = entry[0] as string;
                    }
                }
            }
        }
        // Derives the minor unit from the major unit. It runs only when the minor unit is not
        // automatic, the major unit is nonzero and the divisor is positive. Major 10 with divisor
        // 4 gives 2.5.
        if (!axis.IsMinorUnitAuto() && axis.GetMajorUnit() != 0d && minorDivisor > 0)
        {
            axis.SetMinorUnit(axis.GetMajorUnit() / minorDivisor);
        }
        // Keeps a manual, non-logarithmic major unit at least as large as the minor unit by
        // swapping them: major 2 and minor 5 become major 5 and minor 2.
        if (!axis.IsMajorUnitAuto() && !axis.IsLogarithmic() && axis.GetMajorUnit() < axis.GetMinorUnit())
        {
            double majorUnit = axis.GetMajorUnit();
            axis.SetMajorUnit(axis.GetMinorUnit());
            axis.SetMinorUnit(majorUnit);
        }
        if (applyGaps)
        {
            // Groups are touched only when gap or overlap differ from the defaults. primary true
            // selects the non-secondary groups and false the secondary ones, so each axis only
            // changes the groups plotted against it.
            if (gapWidth != 150 || overlap != 0)
            {
                foreach (DrawOptions group in chart.Groups)
                {
                    if (primary == !group.IsSecondary())
                    {
                        group.SetOverlap(overlap);
                        group.SetGapWidth(gapWidth);
                    }
                }
            }
        }
        axis.SetMajorTickMark(GetAlignment(majorOuter, majorInner));
        axis.SetMinorTickMark(GetAlignment(minorOuter, minorInner));
    }

    /// <summary>
    /// Maps the two tick flags to a mark: both gives Cross, outer only gives Outside, inner only
    /// gives Inside, neither gives None.
    /// </summary>
    internal static ProtectionMode GetAlignment(bool outer, bool inner)
    {
        if (outer)
        {
            if (inner)
            {
                return ProtectionMode.Cross;
            }
            return ProtectionMode.Outside;
        }
        if (inner)
        {
            return ProtectionMode.Inside;
        }
        return ProtectionMode.None;
    }

    /// <summary>
    /// Picks an axis by the dimension attribute and styles it. Value axes get applyGaps. The three
    /// later dimensions also force their axis visible, and two of them style with primary false. An
    /// unknown or missing dimension returns before children are read. Then the title, grid lines
    /// and category range children are processed.
    /// </summary>
    private void ReadAxis(ElementNode5 element, ChartItem chart)
    {
        string dimension = null;
        StyleInfo2 style = null;
        foreach (ArchiveEntry2 attribute in element.Attributes())
        {
            string value = attribute.Value;
            string name = attribute.Name;
            if (name == StringPool.Lookup(-187747854))
            {
                dimension = value;
            }
            else if (name == StringPool.Lookup(-187950673))
            {
                style = (StyleInfo2)styles[value];
            }
        }
        DocumentSource axis = null;
        if (dimension == StringPool.Lookup(-187953035))
        {
            axis = chart.GetCategoryAxis();
            ApplyAxisStyle(chart.GetCategoryAxis(), style, false, true);
        }
        else if (dimension == StringPool.Lookup(-187953083))
        {
            axis = chart.GetValueAxis();
            ApplyAxisStyle(chart.GetValueAxis(), style, true, true);
        }
        else if (dimension == StringPool.Lookup(-187953067))
        {
            axis = chart.GetCategoryAxis();
            axis.SetVisible(true);
            ApplyAxisStyle(axis, style, false, false);
        }
        else if (dimension == StringPool.Lookup(-187953113))
        {
            axis = chart.GetSecondaryValueAxis();
            axis.SetVisible(true);
            ApplyAxisStyle(axis, style, true, false);
        }
        else if (dimension == StringPool.Lookup(-187953103))
        {
            axis = chart.GetSeriesAxis();
            axis.SetVisible(true);
            ApplyAxisStyle(axis, style, false, true);
        }
        if (axis == null)
        {
            return;
        }
        bool hasMajorGrid = false;
        foreach (Node2 node in element.GetChildren())
        {
            if (node.Kind != NodeKind2.Element)
            {
                continue;
            }
            ElementNode5 child = (ElementNode5)node;
            string name = child.Name;
            if (name == StringPool.Lookup(-187815916))
            {
                ApplyFormat(child, axis.GetTitle());
            }
            else if (name == StringPool.Lookup(-187944304))
            {
                // Grid children without a class are skipped; one class sets the major grid lines
                // and another the minor ones.
                string gridClass = child.GetAttribute(StringPool.Lookup(-187846160), null);
                if (gridClass == null)
                {
                    continue;
                }
                if (gridClass == StringPool.Lookup(-187710471))
                {
                    ReadLineColor(child, axis.GetMajorGridLines());
                    hasMajorGrid = true;
                }
                else if (gridClass == StringPool.Lookup(-187710515))
                {
                    ReadLineColor(child, axis.GetMinorGridLines());
                }
            }
            else if (name == StringPool.Lookup(-187953151))
            {
                // Replacement rule for categories. When categoryData already exists and no
                // placeholder has been seen, a range containing the placeholder is ignored.
                // Otherwise the new range replaces whatever was there. It is compiled with expand
                // set, so a placeholder range is evaluated into values.
                string range = child.GetAttribute(StringPool.Lookup(-187949306), null);
                if (categoryData != null && !usesSheetPlaceholder)
                {
                    if (range.IndexOf(StringPool.Lookup(-187953847)) == -1)
                    {
                        categoryData = CreateExpression(chart, range, true, false, false);
                    }
                }
                else
                {
                    categoryData = CreateExpression(chart, range, true, false, false);
                }
            }
        }
        // Without a major-grid child the major grid lines are set to LineColorKind.None.
        if (!hasMajorGrid)
        {
            axis.GetMajorGridLines().SetColor(LineColorKind.None);
        }
    }

    /// <summary>
    /// The last style attribute wins. A found style without a stroke color leaves the line as it
    /// is. No style or an unknown name sets the color to Automatic.
    /// </summary>
    private void ReadLineColor(ElementNode5 element, PixelEntry line)
    {
        StyleInfo2 style = null;
        foreach (ArchiveEntry2 attribute in element.Attributes())
        {
            if (attribute.Name == StringPool.Lookup(-187950673))
            {
                style = (StyleInfo2)styles[attribute.Value];
            }
        }
        if (style != null)
        {
            if (style.StrokeColor != null)
            {
                line.SetColor(FormatConverter.ParseColorValue(style.StrokeColor));
            }
        }
        else
        {
            line.SetColor(LineColorKind.Automatic);
        }
    }

    /// <summary>
    /// Returns the longest '\n'-separated line; on ties the first wins because the comparison is
    /// strict. "ab\ncde\nf" gives "cde". Text without a newline is returned unchanged.
    /// </summary>
    private static string GetLongestLine(string text)
    {
        string[] lines = text.Split(new char[] { '\n' });
        if (lines.Length > 1)
        {
            string longest = lines[0] == null ? string.Empty : lines[0];
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i] != null && lines[i].Length > longest.Length)
                {
                    longest = lines[i];
                }
            }
            return longest;
        }
        return text;
    }

    /// <summary>
    /// Formats a title-like element. One attribute sets the horizontal position through ToChartX.
    /// Another is kept as top, in points. The style supplies the font, its scaled size and a
    /// rotation from Properties, and a child element supplies the text (the last match wins). Top
    /// is applied only at the end, because the vertical case needs the final text and font to
    /// measure.
    /// </summary>
    private void ApplyFormat(ElementNode5 element, TextEditor title)
    {
        string styleName = null;
        double top = -1d;
        foreach (ArchiveEntry2 attribute in element.Attributes())
        {
            string value = attribute.Value;
            string name = attribute.Name;
            if (name == StringPool.Lookup(-187886137))
            {
                title.SetMinimumValue(ToChartX(title.GetChart(), FormatConverter.ConvertLengthToPoints(unitScale, value)));
            }
            else if (name == StringPool.Lookup(-187830158))
            {
                top = FormatConverter.ConvertLengthToPoints(unitScale, value);
            }
            else if (name == StringPool.Lookup(-187950673))
            {
                styleName = value;
            }
        }
        StyleInfo2 style = styleName == null ? null : (StyleInfo2)styles[styleName];
        if (style != null)
        {
            if (style.FontElement != null)
            {
                title.GetFont().CopyFrom(style.GetFont(), null);
                title.GetFont().SetScaledSize(style.GetFont().GetScaledSize());
            }
            foreach (string key in style.Properties.Keys)
            {
                string value = (string)style.Properties[key];
                if (key == StringPool.Lookup(-187949542))
                {
                    title.SetRotation(FormatConverter.ParseTextRotation(value));
                }
            }
        }
        foreach (Node2 node in element.GetChildren())
        {
            if (node.Kind == NodeKind2.Element)
            {
                ElementNode5 child = (ElementNode5)node;
                if (child.Name == StringPool.Lookup(-187791466))
                {
                    title.AssignText(child.GetInnerText());
                }
            }
        }
        // A top of zero or less, or no top attribute, leaves the vertical position unchanged.
        if (top > 0d)
        {
            // A vertical title on a bar-type chart is shifted by the measured width of its longest
            // line, divided by 72. When that width exceeds top it is halved first. With top 2 and
            // width 3, the width becomes 1.5 and the offset 0.5. The control is invalidated and
            // the method returns before the plain assignment below.
            if (title.SourceControl != null && title.SourceControl.GetBodyKind() == BodyKind.Vertical && CheckHelper.IsBarType(title.GetChart().GetChartType()))
            {
                double textWidth = DateConverter3.MeasureText(GetLongestLine(title.ResolveText()), title.GetFont(), 1d).Width / 72f;
                if (textWidth > top)
                {
                    textWidth /= 2d;
                }
                double offset = top - textWidth;
                title.SetMaximumValue(ToChartY(title.GetChart(), offset));
                title.SourceControl.Invalidate();
                return;
            }
            title.SetMaximumValue(ToChartY(title.GetChart(), top));
        }
    }

    /// <summary>
    /// Configures one series. Data starts from the split-range expressions at this series index.
    /// Attributes may override values and name, choose the class and pick the secondary axis. A
    /// group and series type are then resolved and pie settings, name, style and markers applied.
    /// Data-point children are read last. The method calls chartStyle.Is3D and related getters, so
    /// it expects the plot-area style to be present.
    /// </summary>
    private void ReadSeries(ElementNode5 element, ChartItem chart, ElementSpec series, int index, StyleInfo2 chartStyle)
    {
        StyleInfo2 style = null;
        CellExpression valueData = null;
        CellExpression xValueData = null;
        CellExpression nameData = null;
        string nameText = null;
        bool nameFromRanges = true;
        bool valuesFromRanges = true;
        // Without SplitSeriesRanges output, or with fewer columns than series, these stay null and
        // only attributes can supply data.
        if (index < nameExpressions.Count)
        {
            nameData = nameExpressions[index];
        }
        BuildOptions chartType = chart.GetChartType();
        string chartClass = null;
        bool secondary = false;
        // XY series share valueExpressions[0] as X values and read their Y values one slot later.
        // With three split columns, series 0 uses columns 0 and 1, and series 1 uses columns 0 and
        // 2.
        if (CheckHelper.IsXYChart(chartType))
        {
            if (CheckHelper.IsScatterChart(chartType))
            {
                chartClass = StringPool.Lookup(-187953136);
            }
            if (0 < valueExpressions.Count)
            {
                xValueData = valueExpressions[0];
            }
            if (index + 1 < valueExpressions.Count)
            {
                valueData = valueExpressions[index + 1];
            }
        }
        else if (index < valueExpressions.Count)
        {
            valueData = valueExpressions[index];
        }
        foreach (ArchiveEntry2 attribute in element.Attributes())
        {
            string value = attribute.Value;
            string name = attribute.Name;
            if (name == StringPool.Lookup(-187950673))
            {
                style = (StyleInfo2)styles[value];
            }
            else if (name == StringPool.Lookup(-187952916))
            {
                if (value != null)
                {
                    // Values given directly on the series are compiled with forceExpand, so a
                    // placeholder range is evaluated in full. They are then no longer treated as
                    // coming from the split ranges.
                    valueData = CreateExpression(chart, value, true, true, false);
                    valuesFromRanges = false;
                }
            }
            else if (name == StringPool.Lookup(-187952948) || name == StringPool.Lookup(-187952985))
            {
                if (value != null)
                {
                    nameData = CreateExpression(chart, value, true, false, false);
                    nameFromRanges = false;
                }
            }
            else if (name == StringPool.Lookup(-187846160))
            {
                chartClass = value;
            }
            else if (name == StringPool.Lookup(-187953020))
            {
                secondary = value == StringPool.Lookup(-187953113);
            }
            else if (name == StringPool.Lookup(-187953008))
            {
                nameText = value;
            }
        }

        BuildOptions seriesType = chart.GetChartType();
        // The loop has no break, so when several groups match the type and axis side the last one
        // wins.
        for (int i = 0; i < chart.GetGroupCollection().Count; i++)
        {
            if (chart.GetGroupCollection()[i].GetChartType() == seriesType && secondary == chart.GetGroupCollection()[i].IsSecondary())
            {
                series.SetGroup(chart.GetGroupCollection()[i]);
            }
        }
        // Exploded doughnut charts keep the chart's own type for every series and only create a
        // group when none matched.
        if (chartType == BuildOptions.DoughnutExploded)
        {
            if (series.GetGroup() == null)
            {
                DrawOptions group = new DrawOptions(chart.GetGroupCollection(), seriesType, secondary);
                chart.GetGroupCollection().Add(group);
                series.SetGroup(group);
            }
            series.SetSeriesType(seriesType);
        }
        else if (chartType >= BuildOptions.StockHighLowClose && chartType <= BuildOptions.StockVolumeOpenHighLowClose)
        {
            // In stock charts the first series goes to group 0 and later ones go to group 1 when
            // it exists. Line-type series in a stock chart have their border hidden.
            if (chart.GetSeries().Count == 1)
            {
                series.SetGroup(chart.Groups[0]);
            }
            else
            {
                series.SetGroup(chart.Groups.Count > 1 ? chart.Groups[1] : chart.Groups[0]);
            }
            if (series.GetSeriesType() == BuildOptions.Line)
            {
                series.GetBorder().SetVisible(false);
            }
        }
        else
        {
            if (series.GetGroup() == null)
            {
                DrawOptions group = new DrawOptions(chart.GetGroupCollection(), seriesType, secondary);
                chart.GetGroupCollection().Add(group);
                series.SetGroup(group);
            }
            // Other charts resolve each series' type from its class attribute and the plot-area
            // style, so one chart can mix series types.
            seriesType = ResolveChartType(chart, chartClass, chartStyle, style, chartStyle.Is3D());
            series.SetSeriesType(seriesType);
        }

        if (CheckHelper.IsPie(series.GetSeriesType()) || CheckHelper.IsDoughnut(series.GetSeriesType()))
        {
            // The chart style's hole size (final character dropped) goes to the series' group. A
            // doughnut without one gets 25.
            if (chartStyle.HoleSize != null)
            {
                int holeSize = FormatConverter.ParseIntegerValue(chartStyle.HoleSize.Substring(0, chartStyle.HoleSize.Length - 1));
                series.GetGroup().SetHoleSize(holeSize);
            }
            else if (CheckHelper.IsDoughnut(series.GetSeriesType()))
            {
                series.GetGroup().SetHoleSize(25);
            }
        }
        // Same angle conversion as in ReadPlotArea, applied to the series start angle: 200 gives
        // -110 and then 250.
        if (chartStyle.GetRotation() != null)
        {
            int angle = FormatConverter.ParseIntegerValue(chartStyle.GetRotation());
            int rotation = 90 - angle;
            if (rotation < 0)
            {
                rotation += 360;
            }
            series.SetStartAngle((short)rotation);
        }
        if (valueData != null)
        {
            series.SetValues(valueData);
        }
        // Name precedence. A range-derived name loses to literal name text. A name given as an
        // attribute is always used as a formula. Without any name expression, the literal text is
        // used, and failing that the external table cell.
        if (nameData != null)
        {
            if (nameFromRanges)
            {
                if (!string.IsNullOrEmpty(nameText))
                {
                    series.SetName(null, nameText);
                }
                else
                {
                    series.SetName(nameData.formulaBytes, null);
                }
            }
            else
            {
                series.SetName(nameData.formulaBytes, null);
            }
        }
        else if (!string.IsNullOrEmpty(nameText))
        {
            series.SetName(null, nameText);
        }
        else if (tableIndex != -1 && document.GetExternalData() != null)
        {
            // The series has already been added, so Count counts this series too: the first series
            // reads column 1 of row tableIndex.
            series.SetName(null, document.GetExternalData().Table.GetCells()[tableIndex, chart.GetSeries().Count].GetStringValue());
        }
        // When the plot-area range used the sheet placeholder, range-derived names and values
        // still holding formulas are evaluated into literal values; attribute-supplied ones were
        // handled in CreateExpression.
        if (usesSheetPlaceholder)
        {
            if (nameFromRanges && nameData != null && nameData.formulaBytes != null)
            {
                ExpandExpression(chart, nameData, false);
            }
            if (valuesFromRanges && valueData != null && valueData.formulaBytes != null)
            {
                ExpandExpression(chart, valueData, false);
            }
        }
        // An evaluated name with exactly one value also becomes the series' name text.
        if (nameData != null && nameData.formulaBytes == null && nameData.GetValues() != null && nameData.GetValues().Count == 1)
        {
            series.SetNameText(nameData.GetValues()[0].ToString());
        }

        if (style != null)
        {
            // With the stroke switched off the color is still recorded but the border is hidden.
            // Otherwise the color, a non-solid dash and a positive width are applied.
            if (style.GetStrokeStyle() == StringPool.Lookup(-187703450))
            {
                if (style.StrokeColor != null)
                {
                    series.GetBorder().SetColor(FormatConverter.ParseColorValue(style.StrokeColor));
                }
                series.GetBorder().SetVisible(false);
            }
            else
            {
                if (style.StrokeColor != null)
                {
                    series.GetBorder().SetColor(FormatConverter.ParseColorValue(style.StrokeColor));
                }
                if (style.GetDashStyle() != DashStyle2.Solid)
                {
                    series.GetBorder().SetDashStyle(style.GetDashStyle());
                }
                if (style.GetStrokeWidth() > 0d)
                {
                    series.GetBorder().SetWidth(style.GetStrokeWidth());
                }
            }
            // Marker formatting applies to types with markers and to Radar.
            if (CheckHelper.HasMarkers(series.GetSeriesType()) || series.GetSeriesType() == BuildOptions.Radar)
            {
                if (style.StrokeColor != null)
                {
                    series.GetMarker().SetBorderColor(FormatConverter.ParseColorValue(style.StrokeColor));
                }
                if (style.FillColor != null)
                {
                    series.GetMarker().SetFillColor(FormatConverter.ParseColorValue(style.FillColor));
                }
                if (style.GetMarkerPattern() != PatternType.None)
                {
                    // Scatter types drawn without data markers keep no marker when the style hides
                    // markers. A marker size is applied only for an explicit pattern and a size of
                    // at least 2, converted from centimeters to pixels.
                    if ((series.GetSeriesType() == BuildOptions.ScatterConnectedByCurvesWithoutDataMarker || series.GetSeriesType() == BuildOptions.ScatterConnectedByLinesWithoutDataMarker) && !style.MarkersVisible)
                    {
                        series.GetMarker().SetStyle(PatternType.None);
                    }
                    else
                    {
                        series.GetMarker().SetStyle(style.GetMarkerPattern());
                        if (style.GetMarkerPattern() != PatternType.Automatic && style.GetMarkerSize() >= 2d)
                        {
                            series.GetMarker().SetSize((int)FormatConverter.ConvertCentimetersToPixels(document.Options.GetMetrics(), style.GetMarkerSize()));
                        }
                    }
                }
                else
                {
                    series.GetMarker().SetStyle(PatternType.None);
                }
                // Opacity becomes transparency as 1 minus opacity, so 0.25 gives 0.75. An opacity
                // of zero is treated as unset.
                if (style.GetOpacity() != 0d)
                {
                    series.GetMarker().GetFill().SetTransparency(1d - style.GetOpacity());
                }
            }
            if (style.GetFillStyle() == StringPool.Lookup(-187703450))
            {
                series.GetArea().SetFillType(AccessKind.None);
            }
            else if (style.FillColor != null)
            {
                series.GetArea().SetColor(FormatConverter.ParseColorValue(style.FillColor));
            }
            if (style.GetLabelPosition() != BorderType2.Default)
            {
                series.GetDataLabels().SetPosition(style.GetLabelPosition());
            }
            // The label symbol flag is passed to the percentage setter first. The label-number
            // value below can then turn percentage on, for one of its three recognized strings
            // together with the value.
            series.GetDataLabels().SetShowPercentage(style.GetLabelSymbol());
            if (style.ShowsLabelText())
            {
                series.GetDataLabels().SetShowSeriesName(true);
            }
            if (style.ShowsSeriesName())
            {
                series.GetDataLabels().SetShowCategoryName(true);
            }
            bool showsPercentage = false;
            string labelNumber = style.GetLabelNumber();
            if (labelNumber == StringPool.Lookup(-187952275))
            {
                series.GetDataLabels().SetShowValue(true);
                series.GetDataLabels().SetShowPercentage(true);
                showsPercentage = true;
            }
            else if (labelNumber == StringPool.Lookup(-187750068))
            {
                series.GetDataLabels().SetShowValue(true);
            }
            else if (labelNumber == StringPool.Lookup(-187950318))
            {
                series.GetDataLabels().SetShowPercentage(true);
                showsPercentage = true;
            }
            // Percentage labels that are not linked to source get AutoFormat.
            if (showsPercentage && !series.GetDataLabels().IsLinkedToSource())
            {
                series.GetDataLabels().AutoFormat = true;
            }
        }

        // pointIndex tracks the point position across children. A data-point element advances it
        // by its repeat count and any other element by one. An x-values child replaces the series'
        // X values when its range compiles.
        int pointIndex = 0;
        foreach (Node2 node in element.GetChildren())
        {
            if (node.Kind != NodeKind2.Element)
            {
                continue;
            }
            ElementNode5 child = (ElementNode5)node;
            string name = child.Name;
            if (name == StringPool.Lookup(-187952314))
            {
                string range = child.GetAttribute(StringPool.Lookup(-187949306), null);
                if (string.IsNullOrEmpty(range))
                {
                    continue;
                }
                xValueData = CreateExpression(chart, range, true, true, false);
                if (xValueData == null)
                {
                    continue;
                }
                series.SetXValues(xValueData);
            }
            else if (name == StringPool.Lookup(-187952299))
            {
                pointIndex = ReadDataPoint(child, chart, series, pointIndex);
            }
            else
            {
                pointIndex++;
            }
        }
    }

    /// <summary>
    /// Formats a chart element from a style; a null style does nothing. When the stroke is on but
    /// has no color, only title elements get a black border. Switching the fill off returns before
    /// the fill color is considered.
    /// </summary>
    private void ApplyStyle(CellStyle2 target, StyleInfo2 style)
    {
        if (style == null)
        {
            return;
        }
        if (style.FontElement != null)
        {
            target.GetFont().CopyFrom(style.GetFont(), null);
        }
        if (style.GetStrokeStyle() == StringPool.Lookup(-187703450))
        {
            if (style.StrokeColor != null)
            {
                target.GetBorder().SetColor(FormatConverter.ParseColorValue(style.StrokeColor));
            }
            target.GetBorder().SetVisible(false);
        }
        else
        {
            if (style.StrokeColor != null)
            {
                target.GetBorder().SetColor(FormatConverter.ParseColorValue(style.StrokeColor));
            }
            else if (target.GetKind() == ChartKind.Title)
            {
                target.GetBorder().SetColor(Color.Black);
            }
            if (style.GetDashStyle() != DashStyle2.Solid)
            {
                target.GetBorder().SetDashStyle(style.GetDashStyle());
            }
            if (style.GetStrokeWidth() > 0d)
            {
                target.GetBorder().SetWidth(style.GetStrokeWidth());
            }
        }
        if (style.GetFillStyle() == StringPool.Lookup(-187703450))
        {
            target.GetArea().SetFillType(AccessKind.None);
            return;
        }
        if (style.FillColor != null)
        {
            target.GetArea().SetColor(FormatConverter.ParseColorValue(style.FillColor));
        }
    }

    /// <summary>
    /// Compiles a range string into a CellExpression. The sheet placeholder token is replaced with
    /// the document's sheet name. usesSheetPlaceholder is raised only when markPlaceholder is set.
    /// null is returned when the range does not compile. A placeholder range with expand set is
    /// evaluated into values at once.
    /// </summary>
    private CellExpression CreateExpression(ChartItem chart, string range, bool expand, bool forceExpand, bool markPlaceholder)
    {
        bool hasPlaceholder = range.IndexOf(StringPool.Lookup(-187953847)) != -1;
        if (hasPlaceholder)
        {
            range = range.Replace(StringPool.Lookup(-187953847), document.SheetName);
            if (markPlaceholder)
            {
                usesSheetPlaceholder = true;
            }
        }
        CellExpression expression = new CellExpression(chart);
        byte[] data = FormatConverter.ReadCompressedChunk(range, document, worksheet, expression);
        if (data == null)
        {
            return null;
        }
        expression.formulaBytes = data;
        if (hasPlaceholder && expand)
        {
            ExpandExpression(chart, expression, forceExpand);
        }
        return expression;
    }

    /// <summary>
    /// Evaluates the expression and stores the plain result values, then clears formulaBytes. Later
    /// code treats a null formulaBytes as a literal expression, as ReadSeries does before taking a
    /// single value as the name. Bubble and scatter charts are always evaluated with expandAll set.
    /// </summary>
    private void ExpandExpression(ChartItem chart, CellExpression expression, bool expandAll)
    {
        if (!expandAll)
        {
            if (CheckHelper.IsBubbleChart(chart.GetChartType()) || CheckHelper.IsScatterChart(chart.GetChartType()))
            {
                expandAll = true;
            }
        }
        bool changed = false;
        ArrayList results = expression.EvaluateValues(expandAll, false, ref changed, !expandAll);
        ArrayList values = new ArrayList();
        for (int i = 0; i < results.Count; i++)
        {
            CellResult2 result = (CellResult2)results[i];
            values.Add(result.Value);
        }
        expression.SetValues(values);
        expression.formulaBytes = null;
    }

    /// <summary>
    /// Styles a run of repeat points starting at index and returns the index after the run. Index 2
    /// with repeat 3 styles points 2, 3 and 4 and returns 5. Without a style the run is skipped but
    /// still counted.
    /// </summary>
    private int ReadDataPoint(ElementNode5 element, ChartItem chart, ElementSpec series, int index)
    {
        StyleInfo2 style = null;
        int repeat = 1;
        foreach (ArchiveEntry2 attribute in element.Attributes())
        {
            string value = attribute.Value;
            string name = attribute.Name;
            if (name == StringPool.Lookup(-187952348))
            {
                repeat = FormatConverter.ParseIntegerValue(value);
            }
            else if (name == StringPool.Lookup(-187950673))
            {
                style = (StyleInfo2)styles[value];
            }
        }
        if (style == null)
        {
            return index + repeat;
        }
        int count = 0;
        while (count < repeat)
        {
            ArrayFormula point = series.GetPoints()[index];
            BuildOptions chartType = chart.GetChartType();
            // Scatter and the three line types get marker formatting per point; any other type
            // only gets the fill color.
            if (chartType == BuildOptions.Scatter || chartType == BuildOptions.Line || chartType == BuildOptions.LineStacked || chartType == BuildOptions.Line100PercentStacked)
            {
                if (style.StrokeColor != null)
                {
                    point.GetMarker().SetBorderColor(FormatConverter.ParseColorValue(style.StrokeColor));
                }
                if (style.FillColor != null)
                {
                    point.GetMarker().SetFillColor(FormatConverter.ParseColorValue(style.FillColor));
                }
                if (style.GetMarkerPattern() != PatternType.None)
                {
                    point.GetMarker().SetStyle(style.GetMarkerPattern());
                }
                if (style.GetMarkerSize() != 0d)
                {
                    point.GetMarker().SetSize((int)FormatConverter.ConvertCentimetersToPixels(document.Options.GetMetrics(), style.GetMarkerSize()));
                }
                if (style.GetOpacity() != 0d)
                {
                    point.GetMarker().GetFill().SetTransparency(1d - style.GetOpacity());
                }
            }
            else if (style.FillColor != null)
            {
                point.GetArea().SetColor(FormatConverter.ParseColorValue(style.FillColor));
            }
            if (!string.IsNullOrEmpty(style.GetPieOffset()))
            {
                // A non-empty pie offset string is parsed as an integer explosion for the point.
                point.SetExplosion(StringConverter.ParseInt(style.GetPieOffset()));
            }
            if (style.GetStrokeStyle() == StringPool.Lookup(-187703450))
            {
                point.GetBorder().SetVisible(false);
            }
            count++;
            index++;
        }
        return index;
    }

    /// <summary>
    /// Clears the table and reads style children in order. Six element names are number styles: the
    /// painter reads each through a TokenReader over its XML, advanced once with Read before
    /// parsing. Another name is a chart style handled by ReadStyle. Unnamed and non-element nodes
    /// are skipped.
    /// </summary>
    private void ReadStyles(ElementNode5 element)
    {
        styles.Clear();
        foreach (Node2 node in element.GetChildren())
        {
            if (node.Kind != NodeKind2.Element)
            {
                continue;
            }
            ElementNode5 child = (ElementNode5)node;
            string name = child.Name;
            if (name == null)
            {
                continue;
            }
            if (name == StringPool.Lookup(-187952331)
                || name == StringPool.Lookup(-187952380)
                || name == StringPool.Lookup(-187952361)
                || name == StringPool.Lookup(-187952154)
                || name == StringPool.Lookup(-187952141)
                || name == StringPool.Lookup(-187952178))
            {
                TokenReader reader = new TokenReader(child.GetXml(), false);
                painter.Reader = reader;
                reader.Read();
                painter.ParseNumberStyle();
            }
            else if (name == StringPool.Lookup(-187747897))
            {
                ReadStyle(child);
            }
        }
    }

    /// <summary>
    /// Registers a new StyleInfo2 under its name before its children fill it in place.
    /// Hashtable.Add throws when the name is null or already present, so each style needs a unique
    /// name.
    /// </summary>
    private void ReadStyle(ElementNode5 element)
    {
        string styleName = null;
        StyleInfo2 style = new StyleInfo2();
        if (element.HasAttributes())
        {
            foreach (ArchiveEntry2 attribute in element.Attributes())
            {
                string name = attribute.Name;
                if (name == StringPool.Lookup(-187747854))
                {
                    styleName = attribute.Value;
                }
                else if (name == StringPool.Lookup(-187950550))
                {
                    style.DataStyleName = attribute.Value;
                }
            }
        }
        styles.Add(styleName, style);
        foreach (Node2 node in element.GetChildren())
        {
            if (node.Kind != NodeKind2.Element)
            {
                continue;
            }
            ElementNode5 child = (ElementNode5)node;
            string name = child.Name;
            if (name == StringPool.Lookup(-187952217))
            {
                ReadGraphicProperties(child, style);
            }
            else if (name == StringPool.Lookup(-187955730))
            {
                ReadTextProperties(child, style);
            }
            else if (name == StringPool.Lookup(-187952194))
            {
                ReadChartProperties(child, style);
            }
        }
    }

    /// <summary>
    /// Metrics are set first so the font values below are interpreted against the document's
    /// metrics. Bold, italic and underline compare the lowercased value with one pooled string
    /// each, so any other value turns the flag off.
    /// </summary>
    private void ReadTextProperties(ElementNode5 element, StyleInfo2 style)
    {
        style.SetMetrics(document.Options.GetMetrics());
        foreach (ArchiveEntry2 attribute in element.Attributes())
        {
            string value = attribute.Value;
            string name = attribute.Name;
            if (name == StringPool.Lookup(-187869832))
            {
                style.GetFont().SetSize(FormatConverter.ParseLengthInPoints(UnitConverter3.GetScale(), value));
            }
            else if (name == StringPool.Lookup(-187747500))
            {
                style.GetFont().SetColor(FormatConverter.ParseColorValue(value));
            }
            else if (name == StringPool.Lookup(-187869725))
            {
                style.GetFont().SetName(value);
            }
            else if (name == StringPool.Lookup(-187870310))
            {
                style.GetFont().SetBold(value.ToLower() == StringPool.Lookup(-187747496));
            }
            else if (name == StringPool.Lookup(-187870280))
            {
                style.GetFont().SetItalic(value.ToLower() == StringPool.Lookup(-187747539));
            }
            else if (name == StringPool.Lookup(-187955756))
            {
                style.GetFont().SetUnderline(value.ToLower() == StringPool.Lookup(-187748145));
            }
        }
    }

    /// <summary>
    /// Stroke and fill colors are stored as raw strings and parsed where used. Width is converted
    /// to points with the cached scale.
    /// </summary>
    private void ReadGraphicProperties(ElementNode5 element, StyleInfo2 style)
    {
        foreach (ArchiveEntry2 attribute in element.Attributes())
        {
            string value = attribute.Value;
            string name = attribute.Name;
            if (name == null)
            {
                continue;
            }
            if (name == StringPool.Lookup(-187952528))
            {
                style.StrokeColor = value;
            }
            else if (name == StringPool.Lookup(-187826178))
            {
                style.SetStrokeWidth(FormatConverter.ParseLengthInPoints(unitScale, value));
            }
            else if (name == StringPool.Lookup(-187748302))
            {
                style.SetFillStyle(value);
            }
            else if (name == StringPool.Lookup(-187952233))
            {
                style.FillColor = value;
            }
            else if (name == StringPool.Lookup(-187826404))
            {
                style.SetStrokeStyle(value);
            }
            else if (name == StringPool.Lookup(-187952538))
            {
                style.SetDashStyle(FormatConverter.ParseDashStyle(value));
            }
            else if (name == StringPool.Lookup(-187954817))
            {
                // Opacity is read only when the value ends with the pooled suffix. The last
                // character is dropped and the number divided by 100, so 40 followed by the suffix
                // gives 0.4.
                if (value.EndsWith(StringPool.Lookup(-187807336)))
                {
                    style.SetOpacity(FormatConverter.ParseDecimalValue(value.Substring(0, value.Length - 1)) / 100d);
                }
            }
        }
    }

    /// <summary>
    /// Maps chart-property attributes onto typed setters, skipping empty values. Any other name,
    /// except one excluded attribute, is kept in Properties for ApplyAxisStyle and title formatting
    /// to read later. A separator child sets the label separator when its text is not empty.
    /// </summary>
    private void ReadChartProperties(ElementNode5 element, StyleInfo2 style)
    {
        foreach (ArchiveEntry2 attribute in element.Attributes())
        {
            string value = attribute.Value;
            if (string.IsNullOrEmpty(value))
            {
                continue;
            }
            string name = attribute.Name;
            if (name == StringPool.Lookup(-187747436))
            {
                style.SetVertical(FormatConverter.IsTrueLiteral(value));
            }
            else if (name == StringPool.Lookup(-187952551))
            {
                style.SetStacked(FormatConverter.IsTrueLiteral(value));
            }
            else if (name == StringPool.Lookup(-187950318))
            {
                style.SetPercentStacked(FormatConverter.IsTrueLiteral(value));
            }
            else if (name == StringPool.Lookup(-187952631))
            {
                style.SetDeep(FormatConverter.IsTrueLiteral(value));
            }
            else if (name == StringPool.Lookup(-187952593))
            {
                style.SetPieOffset(value);
            }
            else if (name == StringPool.Lookup(-187952622))
            {
                style.HoleSize = value;
            }
            else if (name == StringPool.Lookup(-187952414))
            {
                // Only two values are recognized here; any other value leaves the marker pattern
                // unchanged.
                if (value == StringPool.Lookup(-187703450))
                {
                    style.SetMarkerPattern(PatternType.None);
                }
                else if (value == StringPool.Lookup(-187951623))
                {
                    style.SetMarkerPattern(PatternType.Automatic);
                }
            }
            else if (name == StringPool.Lookup(-187952388))
            {
                style.SetMarkerPattern(FormatConverter.ParsePatternType(value));
            }
            else if (name == StringPool.Lookup(-187952434))
            {
                style.SetMarkerSize(FormatConverter.ConvertLengthToCentimeters(unitScale, value));
            }
            else if (name == StringPool.Lookup(-187952421))
            {
                style.SetRotation(value);
            }
            else if (name == StringPool.Lookup(-187952488))
            {
                style.Set3D(FormatConverter.IsTrueLiteral(value));
            }
            else if (name == StringPool.Lookup(-187951760))
            {
                style.SetUpDownBars(FormatConverter.IsTrueLiteral(value));
            }
            else if (name == StringPool.Lookup(-187952578))
            {
                style.SetSolidType(FormatConverter.ParseUnderlineStyle(value));
            }
            else if (name == StringPool.Lookup(-187951816))
            {
                style.SetLabelPosition(FormatConverter.ParseImageAnchor(value));
            }
            else if (name == StringPool.Lookup(-187951800))
            {
                style.SetLabelNumber(value);
            }
            else if (name == StringPool.Lookup(-187951849))
            {
                style.SetLabelText(FormatConverter.IsTrueLiteral(value));
            }
            else if (name == StringPool.Lookup(-187951840))
            {
                style.SetLabelSymbol(FormatConverter.IsTrueLiteral(value));
            }
            else if (name == StringPool.Lookup(-187952460))
            {
                style.TextOverlap = FormatConverter.IsTrueLiteral(value);
            }
            else if (name == StringPool.Lookup(-187951635))
            {
                style.Interpolated = FormatConverter.IsTrueLiteral(value);
            }
            else if (name != StringPool.Lookup(-187952511))
            {
                style.Properties.Add(attribute.Name, attribute.Value);
            }
        }
        foreach (Node2 node in element.GetChildren())
        {
            if (node.Name == StringPool.Lookup(-187951654))
            {
                string separator = node.GetInnerText();
                if (!string.IsNullOrEmpty(separator))
                {
                    style.SetLabelSeparator(separator);
                }
            }
        }
    }

    /// <summary>
    /// Maps a series class string, compared in lower case, to a chart type. An empty or null class
    /// keeps the chart's current type, and an unrecognized class gives Column. For area, bar and
    /// column, percent-stacked is checked after stacked and overrides it. For line, stacked is
    /// checked first and wins.
    /// </summary>
    private BuildOptions ResolveChartType(ChartItem chart, string chartClass, StyleInfo2 chartStyle, StyleInfo2 seriesStyle, bool is3D)
    {
        if (chartClass == null || chartClass == string.Empty)
        {
            return chart.GetChartType();
        }
        BuildOptions type = chart.GetChartType();
        string lowered = chartClass.ToLower();
        if (lowered == StringPool.Lookup(-187951696))
        {
            if (is3D)
            {
                type = BuildOptions.Area3D;
                if (chartStyle.IsStacked())
                {
                    type = BuildOptions.Area3DStacked;
                }
                if (chartStyle.IsPercentStacked())
                {
                    type = BuildOptions.Area3D100PercentStacked;
                }
            }
            else
            {
                type = BuildOptions.Area;
                if (chartStyle.IsStacked())
                {
                    type = BuildOptions.AreaStacked;
                }
                if (chartStyle.IsPercentStacked())
                {
                    type = BuildOptions.Area100PercentStacked;
                }
            }
        }
        else if (lowered == StringPool.Lookup(-187951741))
        {
            if (chartStyle.IsStacked())
            {
                type = BuildOptions.LineStacked;
            }
            else if (chartStyle.IsPercentStacked())
            {
                type = BuildOptions.Line100PercentStacked;
            }
            else if (is3D)
            {
                type = BuildOptions.Line3D;
            }
            else
            {
                type = BuildOptions.Line;
            }
        }
        else if (lowered == StringPool.Lookup(-187952019))
        {
            // 3D column-class series get their type from the series style's solid shape via
            // ResolveSolidType. Otherwise a vertical chart style gives bar types and any other
            // gives column types.
            if (is3D)
            {
                type = ResolveSolidType(chartStyle, seriesStyle, chart.GetChartType());
            }
            else if (chartStyle.IsVertical())
            {
                type = BuildOptions.Bar;
                if (chartStyle.IsStacked())
                {
                    type = BuildOptions.BarStacked;
                }
                if (chartStyle.IsPercentStacked())
                {
                    type = BuildOptions.Bar100PercentStacked;
                }
            }
            else
            {
                type = BuildOptions.Column;
                if (chartStyle.IsStacked())
                {
                    type = BuildOptions.ColumnStacked;
                }
                if (chartStyle.IsPercentStacked())
                {
                    type = BuildOptions.Column100PercentStacked;
                }
            }
        }
        else if (lowered == StringPool.Lookup(-187952003))
        {
            // A pie class on a doughnut chart stays a doughnut. A pie offset in the series style
            // picks the exploded form in every branch.
            if (chart.GetChartType() == BuildOptions.Doughnut)
            {
                type = BuildOptions.Doughnut;
                if (!string.IsNullOrEmpty(seriesStyle.GetPieOffset()))
                {
                    type = BuildOptions.DoughnutExploded;
                }
            }
            else if (is3D)
            {
                type = BuildOptions.Pie3D;
                if (!string.IsNullOrEmpty(seriesStyle.GetPieOffset()))
                {
                    type = BuildOptions.Pie3DExploded;
                }
            }
            else
            {
                type = BuildOptions.Pie;
                if (!string.IsNullOrEmpty(seriesStyle.GetPieOffset()))
                {
                    type = BuildOptions.PieExploded;
                }
            }
        }
        else if (lowered == StringPool.Lookup(-187951726))
        {
            type = BuildOptions.Doughnut;
            if (!string.IsNullOrEmpty(seriesStyle.GetPieOffset()))
            {
                type = BuildOptions.DoughnutExploded;
            }
        }
        else if (lowered == StringPool.Lookup(-187953136))
        {
            // Scatter class: with markers hidden or no marker pattern, the curve type is chosen
            // unless the stroke is switched off. With markers and a stroke it becomes lines with
            // markers, and with neither it stays plain Scatter.
            type = BuildOptions.Scatter;
            if (!seriesStyle.MarkersVisible || seriesStyle.GetMarkerPattern() == PatternType.None)
            {
                if (seriesStyle.GetStrokeStyle() != StringPool.Lookup(-187703450))
                {
                    type = BuildOptions.ScatterConnectedByCurvesWithoutDataMarker;
                }
            }
            else if (seriesStyle.GetStrokeStyle() != StringPool.Lookup(-187703450))
            {
                type = BuildOptions.ScatterConnectedByLinesWithDataMarker;
            }
            else
            {
                type = BuildOptions.Scatter;
            }
        }
        else if (lowered == StringPool.Lookup(-187952037))
        {
            type = BuildOptions.Radar;
        }
        else if (lowered == StringPool.Lookup(-187952121))
        {
            type = BuildOptions.RadarFilled;
        }
        else if (lowered == StringPool.Lookup(-187952075))
        {
            type = BuildOptions.StockHighLowClose;
        }
        else if (lowered == StringPool.Lookup(-187952050))
        {
            if (is3D)
            {
                type = BuildOptions.Bubble3D;
            }
            else
            {
                type = BuildOptions.Bubble;
            }
        }
        else
        {
            type = BuildOptions.Column;
        }
        return type;
    }

    /// <summary>
    /// Picks the 3D shape type from the series style's solid type. Each shape uses its bar form for
    /// a vertical style. Otherwise it uses the base form, where deep picks the 3D variant and
    /// stacked or percent-stacked then override in that order. An unlisted solid type keeps
    /// current.
    /// </summary>
    private BuildOptions ResolveSolidType(StyleInfo2 chartStyle, StyleInfo2 seriesStyle, BuildOptions current)
    {
        BuildOptions type = current;
        switch (seriesStyle.GetSolidType())
        {
            case UnderlineStyle.Cuboid:
                if (seriesStyle.IsVertical())
                {
                    type = BuildOptions.Bar3DClustered;
                    if (seriesStyle.IsStacked())
                    {
                        type = BuildOptions.Bar3DStacked;
                    }
                    if (seriesStyle.IsPercentStacked())
                    {
                        type = BuildOptions.Bar3D100PercentStacked;
                    }
                    break;
                }
                type = BuildOptions.Column3DClustered;
                if (seriesStyle.IsDeep())
                {
                    type = BuildOptions.Column3D;
                }
                if (seriesStyle.IsStacked())
                {
                    type = BuildOptions.Column3DStacked;
                }
                if (seriesStyle.IsPercentStacked())
                {
                    type = BuildOptions.Column3D100PercentStacked;
                }
                break;
            case UnderlineStyle.Cone:
                if (seriesStyle.IsVertical())
                {
                    type = BuildOptions.ConicalBar;
                    if (seriesStyle.IsStacked())
                    {
                        type = BuildOptions.ConicalBarStacked;
                    }
                    if (seriesStyle.IsPercentStacked())
                    {
                        type = BuildOptions.ConicalBar100PercentStacked;
                    }
                    break;
                }
                type = BuildOptions.Cone;
                if (seriesStyle.IsDeep())
                {
                    type = BuildOptions.ConicalColumn3D;
                }
                if (seriesStyle.IsStacked())
                {
                    type = BuildOptions.ConeStacked;
                }
                if (seriesStyle.IsPercentStacked())
                {
                    type = BuildOptions.Cone100PercentStacked;
                }
                break;
            case UnderlineStyle.Cylinder:
                if (seriesStyle.IsVertical())
                {
                    type = BuildOptions.CylindricalBar;
                    if (seriesStyle.IsStacked())
                    {
                        type = BuildOptions.CylindricalBarStacked;
                    }
                    if (seriesStyle.IsPercentStacked())
                    {
                        type = BuildOptions.CylindricalBar100PercentStacked;
                    }
                    break;
                }
                type = BuildOptions.Cylinder;
                if (seriesStyle.IsDeep())
                {
                    type = BuildOptions.CylindricalColumn3D;
                }
                if (seriesStyle.IsStacked())
                {
                    type = BuildOptions.CylinderStacked;
                }
                if (seriesStyle.IsPercentStacked())
                {
                    type = BuildOptions.Cylinder100PercentStacked;
                }
                break;
            case UnderlineStyle.Pyramid:
                if (seriesStyle.IsVertical())
                {
                    type = BuildOptions.PyramidBar;
                    if (seriesStyle.IsStacked())
                    {
                        type = BuildOptions.PyramidBarStacked;
                    }
                    if (seriesStyle.IsPercentStacked())
                    {
                        type = BuildOptions.PyramidBar100PercentStacked;
                    }
                }
                else
                {
                    type = BuildOptions.Pyramid;
                    if (seriesStyle.IsDeep())
                    {
                        type = BuildOptions.PyramidColumn3D;
                    }
                    if (seriesStyle.IsStacked())
                    {
                        type = BuildOptions.PyramidStacked;
                    }
                    if (seriesStyle.IsPercentStacked())
                    {
                        type = BuildOptions.Pyramid100PercentStacked;
                    }
                }
                break;
        }
        return type;
    }

    /// <summary>
    /// Splits the plot-area range into category, name and value expressions, using the chart parser
    /// or else the main parser. An operand of kind 16 is expanded into its leaf operands, and
    /// non-reference operands are skipped. The label source decides whether the first column holds
    /// categories and whether the first row holds series names.
    /// </summary>
    private void SplitSeriesRanges(CellExpression expression, string labelSource)
    {
        FormulaParser parser = document.ChartParser;
        if (parser == null)
        {
            parser = document.MainParser;
        }
        new DefaultWriteStrategy().Process(expression.formulaBytes, 0, -1);
        Cell2[] operands = new Cell2[] { ControlLookup.CreateFromBytesChecked((EvalContext2)parser, expression.formulaBytes, 0, -1, false) };
        if (operands[0].GetKind() == 16)
        {
            operands = ValueFactory2.CollectLeafOperands((ResultFactory)operands[0]);
        }
        bool hasCategoryLabels;
        bool hasSeriesLabels;
        if (labelSource.Equals(StringPool.Lookup(-187956569)))
        {
            hasCategoryLabels = true;
            hasSeriesLabels = true;
        }
        else if (labelSource.Equals(StringPool.Lookup(-187855332)))
        {
            hasCategoryLabels = true;
            hasSeriesLabels = false;
        }
        else if (labelSource.Equals(StringPool.Lookup(-187952098)))
        {
            hasCategoryLabels = false;
            hasSeriesLabels = true;
        }
        else
        {
            hasCategoryLabels = false;
            hasSeriesLabels = false;
        }
        foreach (Cell2 operand in operands)
        {
            if (!operand.IsReference())
            {
                continue;
            }
            AreaToken area = ((ReferenceOperand2)operand).GetArea();
            int firstRow = area.FirstRow();
            int lastRow = area.LastRow();
            int endColumn = area.LastColumn() + 1;
            // Each column becomes one series, except that the first column seen becomes
            // categoryData when category labels are on and none exist yet. For B1:D5 with both
            // labels, B2:B5 is the category, C1 and D1 are names, and C2:C5 and D2:D5 are values.
            for (int column = area.FirstColumn(); column < endColumn; column++)
            {
                if (hasCategoryLabels && categoryData == null)
                {
                    AreaToken categoryArea;
                    if (hasSeriesLabels)
                    {
                        categoryArea = area.CreateSubArea(firstRow + 1, column, lastRow, column);
                    }
                    else
                    {
                        categoryArea = area.CreateSubArea(firstRow, column, lastRow, column);
                    }
                    categoryData = new CellExpression(expression.Host);
                    categoryData.formulaBytes = parser.CompileToBytes(OperandEncoder.CreateOperandFromReader(categoryArea), null, false);
                }
                else
                {
                    int startRow = firstRow;
                    if (hasSeriesLabels)
                    {
                        CellExpression nameExpression = new CellExpression(expression.Host);
                        nameExpression.formulaBytes = parser.CompileToBytes(OperandEncoder.CreateOperandFromReader(area.CreateSubArea(firstRow, column, firstRow, column)), null, false);
                        nameExpressions.Add(nameExpression);
                        // With series labels the first row is the name, so values start one row
                        // lower; without them each column's whole height becomes values.
                        startRow++;
                    }
                    CellExpression valueExpression = new CellExpression(expression.Host);
                    valueExpression.formulaBytes = parser.CompileToBytes(OperandEncoder.CreateOperandFromReader(area.CreateSubArea(startRow, column, lastRow, column)), null, false);
                    valueExpressions.Add(valueExpression);
                }
            }
        }
    }
}
