/*
 * Writes every series of a chart as XML through the context's writer. WriteSeries reads the series
 * list from the chart's attributes and uses the chart kind to pick one per-kind writer. Each
 * per-kind writer loops over the series: it opens a series element, writes the shared header,
 * writes the children that kind supports in a fixed order, and ends with WriteSeriesFooter, which
 * writes extensions and closes the element. The ChartEx path passes true as the flag that selects
 * a different element name and naming form, and it also writes attributes and children the other
 * paths do not.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Drawing.Charts;

internal static class ChartSeriesWriter
{
    /// <summary>
    /// Entry point. The chart attributes must hold the series under AttributeKind.Series as an
    /// IList&lt;ChartSeries&gt;, because the cast throws for any other non-null type.
    /// </summary>
    internal static void WriteSeries(ChartContext chart, ChartContext3 context)
    {
        IList<ChartSeries> seriesList = (IList<ChartSeries>)chart.GetAttributes().FindValue(AttributeKind.Series);
        // A null or empty series list produces no output at all, not even an empty element.
        if (seriesList == null || seriesList.Count == 0)
            return;

        // Several kinds share one writer. For example, Area and Area3D both go to WriteAreaSeries,
        // and Stock uses the line writer together with Line and Line3D.
        switch (chart.GetChartKind())
        {
            case OpaqueKind.Area:
            case OpaqueKind.Area3D:
                WriteAreaSeries(seriesList, context);
                return;
            case OpaqueKind.Line:
            case OpaqueKind.Line3D:
            case OpaqueKind.Stock:
                WriteLineSeries(seriesList, context);
                return;
            case OpaqueKind.Radar:
                WriteRadarSeries(seriesList, context);
                return;
            case OpaqueKind.Scatter:
                WriteScatterSeries(seriesList, context);
                return;
            case OpaqueKind.Pie:
            case OpaqueKind.Pie3D:
            case OpaqueKind.Doughnut:
            case OpaqueKind.OfPie:
                WritePieSeries(seriesList, context);
                return;
            case OpaqueKind.Bar:
            case OpaqueKind.Bar3D:
                WriteBarSeries(seriesList, context);
                return;
            case OpaqueKind.Surface:
            case OpaqueKind.Surface3D:
                WriteSurfaceSeries(seriesList, context);
                return;
            case OpaqueKind.Bubble:
                WriteBubbleSeries(seriesList, context);
                return;
            case OpaqueKind.ChartEx:
                WriteChartExSeries(seriesList, context);
                return;
            // Any kind without a case stops export with an ArgumentException before any series
            // element is written.
            default:
                throw new ArgumentException(StringTable2.Lookup(-2076318992));
        }
    }

    /// <summary>
    /// Bubble series write InvertIfNegative, then points, labels, trendlines and both error-bar
    /// sets. After that come X values, Y values and bubble sizes as three separate formula sources,
    /// and finally the Bubble3D flag.
    /// </summary>
    private static void WriteBubbleSeries(IList<ChartSeries> seriesList, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        foreach (ChartSeries series in seriesList)
        {
            // Every non-ChartEx writer opens this same element, and WriteSeriesFooter closes it
            // under the same name when its flag is false. The start call and the footer call must
            // stay paired for each series, or the output nesting breaks.
            writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076327273), false));
            WriteSeriesHeader(series, context, false);

            // WriteElement takes the element name and an object array holding an attribute name
            // followed by its value. Here that value is the format's InvertIfNegative.
            writer.WriteElement(BuildElementName(StringTable2.Lookup(-2076324574), false),
                new object[] { StringTable2.Lookup(-2076800189), series.GetFormat().InvertIfNegative });

            ChartXmlWriter2.WriteChartSeriesPoints(series, context, false);
            // The label collection is written only when HasDataLabels is true; otherwise no label
            // element appears.
            if (series.HasDataLabels)
                ChartXmlWriter2.WriteChartDataLabelCollection(series.DataLabels, context, false);

            // Trendlines, X error bars and Y error bars are written in this fixed order, and these
            // calls are made unconditionally.
            ChartXmlWriter2.WriteChartSeriesList(series.GetTrendlines(), context, false);
            ChartXmlWriter2.WriteChartComponent(series.GetXErrorBars(), context, false);
            ChartXmlWriter2.WriteChartComponent(series.GetYErrorBars(), context, false);

            // Bubble names its X and Y sources directly rather than through
            // WriteCategoriesAndValues, and adds a third source for the sizes.
            ChartXmlWriter2.WriteChartFormulaSource(BuildElementName(StringTable2.Lookup(-2076326882), false),
                series.GetXValues().GetDataSource(), context, false);
            ChartXmlWriter2.WriteChartFormulaSource(BuildElementName(StringTable2.Lookup(-2076326901), false),
                series.GetYValues().GetDataSource(), context, false);
            ChartXmlWriter2.WriteChartFormulaSource(BuildElementName(StringTable2.Lookup(-2076326912), false),
                series.GetBubbleSizes().GetDataSource(), context, false);

            // The Bubble3D flag comes last, after all three data sources.
            writer.WriteElement(BuildElementName(StringTable2.Lookup(-2076324607), false),
                new object[] { StringTable2.Lookup(-2076800189), series.GetFormat().Bubble3D });

            WriteSeriesFooter(series, context, false);
        }
    }

    /// <summary>
    /// Handles Line, Line3D and Stock series. The marker is written only when the format reports
    /// one, unlike in the scatter and radar writers, and Smooth is the last child before the
    /// footer.
    /// </summary>
    private static void WriteLineSeries(IList<ChartSeries> seriesList, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        foreach (ChartSeries series in seriesList)
        {
            writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076327273), false));
            WriteSeriesHeader(series, context, false);

            // This HasMarker guard is the only place where a marker is optional; scatter and radar
            // write it unconditionally.
            if (series.GetFormat().HasMarker())
                ChartXmlWriter2.WriteChartMarker(series.GetFormat().Marker, context, false);

            ChartXmlWriter2.WriteChartSeriesPoints(series, context, false);
            if (series.HasDataLabels)
                ChartXmlWriter2.WriteChartDataLabelCollection(series.DataLabels, context, false);

            ChartXmlWriter2.WriteChartSeriesList(series.GetTrendlines(), context, false);
            ChartXmlWriter2.WriteChartComponent(series.GetXErrorBars(), context, false);
            ChartXmlWriter2.WriteChartComponent(series.GetYErrorBars(), context, false);

            // Categories and values follow trendlines and error bars. The order of these calls is
            // the order of the child elements in the output.
            WriteCategoriesAndValues(series, context);

            writer.WriteElement(BuildElementName(StringTable2.Lookup(-2076323617), false),
                new object[] { StringTable2.Lookup(-2076800189), series.Smooth });

            WriteSeriesFooter(series, context, false);
        }
    }

    /// <summary>
    /// Pie, Pie3D, Doughnut and OfPie series share this writer. It writes no marker, trendlines or
    /// error bars.
    /// </summary>
    private static void WritePieSeries(IList<ChartSeries> seriesList, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        foreach (ChartSeries series in seriesList)
        {
            writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076327273), false));
            WriteSeriesHeader(series, context, false);

            // An Explosion of -1 means unset and leaves the element out; every other value,
            // including 0, is written. For example, Explosion 25 writes an element carrying 25,
            // and Explosion -1 writes nothing.
            if (series.GetFormat().Explosion != -1)
            {
                writer.WriteElement(BuildElementName(StringTable2.Lookup(-2076324558), false),
                    new object[] { StringTable2.Lookup(-2076800189), series.GetFormat().Explosion });
            }

            ChartXmlWriter2.WriteChartSeriesPoints(series, context, false);
            if (series.HasDataLabels)
                ChartXmlWriter2.WriteChartDataLabelCollection(series.DataLabels, context, false);

            WriteCategoriesAndValues(series, context);

            WriteSeriesFooter(series, context, false);
        }
    }

    /// <summary>
    /// Surface series carry only the header, categories and values. No points, labels, trendlines
    /// or error bars are written.
    /// </summary>
    private static void WriteSurfaceSeries(IList<ChartSeries> seriesList, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        foreach (ChartSeries series in seriesList)
        {
            writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076327273), false));
            WriteSeriesHeader(series, context, false);

            WriteCategoriesAndValues(series, context);

            WriteSeriesFooter(series, context, false);
        }
    }

    /// <summary>
    /// Scatter series write a marker, points, labels, trendlines and error bars, then X and Y
    /// values under the same element names the bubble writer uses, then Smooth.
    /// </summary>
    private static void WriteScatterSeries(IList<ChartSeries> seriesList, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        foreach (ChartSeries series in seriesList)
        {
            writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076327273), false));
            WriteSeriesHeader(series, context, false);

            // The marker is written without the HasMarker check that the line writer makes.
            ChartXmlWriter2.WriteChartMarker(series.GetFormat().Marker, context, false);

            ChartXmlWriter2.WriteChartSeriesPoints(series, context, false);
            if (series.HasDataLabels)
                ChartXmlWriter2.WriteChartDataLabelCollection(series.DataLabels, context, false);

            ChartXmlWriter2.WriteChartSeriesList(series.GetTrendlines(), context, false);
            ChartXmlWriter2.WriteChartComponent(series.GetXErrorBars(), context, false);
            ChartXmlWriter2.WriteChartComponent(series.GetYErrorBars(), context, false);

            ChartXmlWriter2.WriteChartFormulaSource(BuildElementName(StringTable2.Lookup(-2076326882), false),
                series.GetXValues().GetDataSource(), context, false);
            ChartXmlWriter2.WriteChartFormulaSource(BuildElementName(StringTable2.Lookup(-2076326901), false),
                series.GetYValues().GetDataSource(), context, false);

            writer.WriteElement(BuildElementName(StringTable2.Lookup(-2076323617), false),
                new object[] { StringTable2.Lookup(-2076800189), series.Smooth });

            WriteSeriesFooter(series, context, false);
        }
    }

    /// <summary>
    /// Radar series write a marker unconditionally, then points, labels, categories and values.
    /// They write no trendlines or error bars.
    /// </summary>
    private static void WriteRadarSeries(IList<ChartSeries> seriesList, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        foreach (ChartSeries series in seriesList)
        {
            writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076327273), false));
            WriteSeriesHeader(series, context, false);

            ChartXmlWriter2.WriteChartMarker(series.GetFormat().Marker, context, false);

            ChartXmlWriter2.WriteChartSeriesPoints(series, context, false);
            if (series.HasDataLabels)
                ChartXmlWriter2.WriteChartDataLabelCollection(series.DataLabels, context, false);

            WriteCategoriesAndValues(series, context);

            WriteSeriesFooter(series, context, false);
        }
    }

    /// <summary>
    /// Area and Area3D series write picture options, points, labels, trendlines, error bars,
    /// categories and values.
    /// </summary>
    private static void WriteAreaSeries(IList<ChartSeries> seriesList, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        foreach (ChartSeries series in seriesList)
        {
            writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076327273), false));
            WriteSeriesHeader(series, context, false);

            // Picture options are passed the raw writer rather than the context.
            ChartXmlWriter2.WriteChartDataTableOptions(series.GetFormat().GetPictureOptions(), writer, false);

            ChartXmlWriter2.WriteChartSeriesPoints(series, context, false);
            if (series.HasDataLabels)
                ChartXmlWriter2.WriteChartDataLabelCollection(series.DataLabels, context, false);

            ChartXmlWriter2.WriteChartSeriesList(series.GetTrendlines(), context, false);
            ChartXmlWriter2.WriteChartComponent(series.GetXErrorBars(), context, false);
            ChartXmlWriter2.WriteChartComponent(series.GetYErrorBars(), context, false);

            WriteCategoriesAndValues(series, context);

            WriteSeriesFooter(series, context, false);
        }
    }

    /// <summary>
    /// Bar and Bar3D series write the same children as area plus InvertIfNegative first. They may
    /// also add a per-series shape after the categories and values.
    /// </summary>
    private static void WriteBarSeries(IList<ChartSeries> seriesList, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        foreach (ChartSeries series in seriesList)
        {
            writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076327273), false));
            WriteSeriesHeader(series, context, false);

            writer.WriteElement(BuildElementName(StringTable2.Lookup(-2076324574), false),
                new object[] { StringTable2.Lookup(-2076800189), series.GetFormat().InvertIfNegative });

            ChartXmlWriter2.WriteChartDataTableOptions(series.GetFormat().GetPictureOptions(), writer, false);

            ChartXmlWriter2.WriteChartSeriesPoints(series, context, false);
            if (series.HasDataLabels)
                ChartXmlWriter2.WriteChartDataLabelCollection(series.DataLabels, context, false);

            ChartXmlWriter2.WriteChartSeriesList(series.GetTrendlines(), context, false);
            ChartXmlWriter2.WriteChartComponent(series.GetXErrorBars(), context, false);
            ChartXmlWriter2.WriteChartComponent(series.GetYErrorBars(), context, false);

            WriteCategoriesAndValues(series, context);

            // The series shape is written only when it is explicit (not Auto) and differs from the
            // chart-level BarShape attribute. For example, with chart shape A, a series with shape
            // B is written, while a series with shape A or Auto is omitted.
            ChoiceSetSixteen shape = series.GetBarShape();
            // The attribute value is unboxed with a direct cast, so BarShape must hold a
            // ChoiceSetSixteen.
            ChoiceSetSixteen chartShape = (ChoiceSetSixteen)series.GetChart().GetAttributes().GetValue(AttributeKind.BarShape);
            if (shape != ChoiceSetSixteen.Auto && shape != chartShape)
            {
                // FormatUth turns the enum value into its text form for the attribute.
                writer.WriteElement(BuildElementName(StringTable2.Lookup(-2076760236), false),
                    new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatUth(shape) });
            }

            WriteSeriesFooter(series, context, false);
        }
    }

    /// <summary>
    /// ChartEx series use the alternate element name and naming form (flag true). They put identity
    /// data into attributes before any child, and their header omits index and order.
    /// </summary>
    private static void WriteChartExSeries(IList<ChartSeries> seriesList, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        foreach (ChartSeries series in seriesList)
        {
            writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076327384), true));
            // The layout id is always written, converted to text by FormatDbx.
            writer.WriteStringAttribute(StringTable2.Lookup(-2076326467), EnumNameTables.FormatDbx(series.GetLayoutId()));

            // The hidden attribute is written only when true, so a visible series is expressed by
            // its absence.
            if (series.IsHiddenSeries())
                writer.WriteBoolValue(StringTable2.Lookup(-2076936620), series.IsHiddenSeries());

            // The owner is referenced by its position in this same list. An owner not found in the
            // list gives -1 and no attribute. For example, an owner that is the third series is
            // written as 2.
            if (series.GetOwner() != null)
            {
                int ownerIndex = seriesList.IndexOf(series.GetOwner());
                if (ownerIndex >= 0)
                    writer.WriteIntAttribute(StringTable2.Lookup(-2076326482), ownerIndex);
            }

            // The unique id is always written, whatever its value.
            writer.WriteStringAttribute(StringTable2.Lookup(-2076325259), series.GetUniqueId());

            // A negative format index means none, and the attribute is left out. The data id and
            // axis id below follow the same rule.
            if (series.GetFormatIndex() >= 0)
                writer.WriteIntAttribute(StringTable2.Lookup(-2076326433), series.GetFormatIndex());

            // All attributes of the series element are written before this first call that writes
            // child content.
            WriteSeriesHeader(series, context, true);
            // Value colors come right after the header text and shape properties.
            ChartXmlWriter2.WriteChartSpaceOptions(series.GetValueColors(), context);

            ChartXmlWriter2.WriteChartSeriesPoints(series, context, true);
            if (series.HasDataLabels)
                ChartXmlWriter2.WriteChartDataLabelCollection(series.DataLabels, context, true);

            if (series.GetDataId() >= 0)
            {
                writer.WriteElement(BuildElementName(StringTable2.Lookup(-2076326416), true),
                    new object[] { StringTable2.Lookup(-2076800189), series.GetDataId() });
            }

            // Layout properties sit between the data id and the axis id in the output.
            ChartXmlWriter2.WriteChartAreaOptions(series.GetLayoutProperties(), context);

            if (series.GetAxisId() >= 0)
            {
                writer.WriteElement(BuildElementName(StringTable2.Lookup(-2076326429), true),
                    new object[] { StringTable2.Lookup(-2076800189), series.GetAxisId() });
            }

            WriteSeriesFooter(series, context, true);
        }
    }

    /// <summary>
    /// Shared by the area, line, pie, radar, surface and bar writers. It writes the X-values source
    /// first and then the Y-values source, always in the non-ChartEx naming form.
    /// </summary>
    private static void WriteCategoriesAndValues(ChartSeries series, ChartContext3 context)
    {
        ChartXmlWriter2.WriteChartFormulaSource(BuildElementName(StringTable2.Lookup(-2076322873), false),
            series.GetXValues().GetDataSource(), context, false);
        ChartXmlWriter2.WriteChartFormulaSource(BuildElementName(StringTable2.Lookup(-2076800189), false),
            series.GetYValues().GetDataSource(), context, false);
    }

    /// <summary>
    /// Writes the opening children common to all series kinds. In the non-ChartEx form these are
    /// index, order, series text and shape properties; ChartEx gets only the last two.
    /// </summary>
    private static void WriteSeriesHeader(ChartSeries series, ChartContext3 context, bool isChartEx)
    {
        XmlWriter writer = context.GetWriter();
        // Index and order elements exist only in the non-ChartEx form, because ChartEx carries its
        // identity in attributes.
        if (!isChartEx)
        {
            writer.WriteElement(BuildElementName(StringTable2.Lookup(-2076325552), isChartEx),
                new object[] { StringTable2.Lookup(-2076800189), series.GetIndex() });
            writer.WriteElement(BuildElementName(StringTable2.Lookup(-2076323842), isChartEx),
                new object[] { StringTable2.Lookup(-2076800189), series.GetOrder() });
        }

        // Series text precedes the shape properties taken from the series format.
        ChartXmlWriter2.WriteChartTextProperties(series.GetSeriesText(), context, isChartEx);
        ChartXmlWriter2.WriteChartDataPointFormat(series.GetFormat().GetShapeProperties(), context, isChartEx);
    }

    /// <summary>
    /// Writes any extension entries and then closes the series element opened by the calling
    /// writer.
    /// </summary>
    private static void WriteSeriesFooter(ChartSeries series, ChartContext3 context, bool isChartEx)
    {
        // Extensions come from the series viewed as IListHolder. The explicit cast throws if the
        // series type does not implement it, and a null result skips the block.
        LookupTable2<Extension> extensions = ((IListHolder)series).TabStops();
        if (extensions != null)
            ChartPartWriter.WriteNamedEntries(GetBoolText(isChartEx), extensions, context);

        // Picks the same name that the opening writer used for this flag, which keeps the start
        // and end tags matched.
        string elementName = isChartEx ? StringTable2.Lookup(-2076327384) : StringTable2.Lookup(-2076327273);
        context.GetWriter().WriteEndElement(BuildElementName(elementName, isChartEx));
    }

    /// <summary>
    /// Forwards to ChartXmlWriter2 so that every element name in this class is formed the same way
    /// for a given flag.
    /// </summary>
    private static string BuildElementName(string name, bool isChartEx)
    {
        return ChartXmlWriter2.BuildElementName(name, isChartEx);
    }

    /// <summary>
    /// Forwards to ChartXmlWriter2; the footer uses the result as the first argument when writing
    /// extension entries.
    /// </summary>
    private static string GetBoolText(bool value)
    {
        return ChartXmlWriter2.GetBoolText(value);
    }
}
