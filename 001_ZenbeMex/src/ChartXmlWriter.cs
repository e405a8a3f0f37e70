/*
 * Serializes a chart held by a drawing shape into package parts. WriteChartPart writes the chart
 * part's root and namespace declarations, then calls the WriteChartElement overloads, WriteStyle,
 * the series writers and WriteExternalData in a fixed order. It ends by adding side parts for user
 * shapes, style and color style through the context, and theme content through PackageSaver. The
 * isExtended flag comes from IsEmbeddedChart and picks which of two element sets is written, and
 * how every name is qualified through QualifyName and GetPrefix. Output goes to context.fazw(); a
 * side part is written by passing its writer to context.fazh and calling context.fazj afterwards,
 * so these calls must stay in that order.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Themes;


internal static class ChartXmlWriter
{
    /// <summary>
    /// Entry point for one chart part. It writes nothing unless the shape's adapter is a
    /// ChartContainer, and the order of the writes below sets the element order in the part.
    /// </summary>
    internal static void WriteChartPart(ZenbeMex.Drawing.ShapeBase shape, WriteContext context)
    {
        // The as-cast yields null for any other adapter type, so shapes that are not charts are
        // skipped without output.
        ChartContainer chart = (object)shape.fexa() as ChartContainer;
        if ((object)chart == null)
        {
            return;
        }
        DocumentWriter writer = context.fazw();
        // isStrict is passed to every NamespaceRegistry.GetPartName call below, so strict export
        // selects the strict variant of each namespace.
        bool isStrict = context.GetWarningInfo() == ExportMode3.Strict;
        bool isExtended = chart.IsEmbeddedChart();
        // Paired with the parameterless brdm() at the end of the method; everything written
        // between the two calls forms this part's content.
        writer.brdm(QualifyName(StringTable.cgza(1247602281), isExtended));
        // The prefixed namespace declaration uses OpenXmlNamespace.ChartExtended for embedded
        // charts and OpenXmlNamespace.Chart otherwise.
        writer.eycp(StringTable.cgza(1247190173) + GetPrefix(isExtended), NamespaceRegistry.GetPartName(chart.IsEmbeddedChart() ? OpenXmlNamespace.ChartExtended : OpenXmlNamespace.Chart, isStrict));
        writer.eycp(StringTable.cgza(1247594072), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, isStrict));
        writer.eycp(StringTable.cgza(1247591340), NamespaceRegistry.GetPartName(OpenXmlNamespace.Relationships, isStrict));
        // Extended charts start with the series collection, which already includes the external
        // data reference. Classic charts instead write three single-value elements, the style, the
        // plot format, text format and layout.
        if (isExtended)
        {
            WriteSeriesCollection(chart, context);
        }
        else
        {
            // eycm takes alternating name/value pairs in an object array; each of these three
            // elements carries a single value.
            writer.eycm(QualifyName(StringTable.cgza(1247602438), isExtended), new object[] { StringTable.cgza(1247260259), chart.IsHidden() });
            writer.eycm(QualifyName(StringTable.cgza(1247602404), isExtended), new object[] { StringTable.cgza(1247260259), chart.GetCaption() });
            writer.eycm(QualifyName(StringTable.cgza(1247602368), isExtended), new object[] { StringTable.cgza(1247260259), chart.IsAutoScaled() });
            WriteStyle(chart, writer);
            WriteChartElement(chart.GetPlotFormat(), context, isExtended);
            ChartXmlWriter2.dyqs(chart.GetTextFormat(), (AttributeWriter2)context, isExtended);
            ChartXmlWriter2.dyqs(chart.GetLayoutSettings(), (ElementWriter4)writer, isExtended);
        }
        // Both variants write the data source. In a classic chart the plot format comes before it,
        // and in an extended chart the plot format comes after it.
        WriteChartElement(chart.GetDataSource(), context, isExtended);
        ChartXmlWriter2.dyqs(chart.GetOrCreateOptions(), (AttributeWriter2)context, isExtended);
        ChartXmlWriter2.dyqs(chart.GetOrCreateFillFormat(), (AttributeWriter2)context, isExtended);
        // External data is written here only for classic charts, because WriteSeriesCollection
        // already wrote it for extended ones; each chart emits it exactly once.
        if (isExtended)
        {
            WriteChartElement(chart.GetPlotFormat(), context, isExtended);
            WriteSeriesDataPoints(chart, context);
        }
        else
        {
            WriteExternalData(chart, context);
        }
        // WriteUserShapes writes its reference element into this part before it switches writers,
        // so it must run while this part is still the current target.
        WriteUserShapes(shape, context, isExtended);
        // Overload resolution on the static type picks the Theme, pmv or epe writer; each returns
        // without output on null.
        WriteStylePart(chart.GetTheme(), context);
        WriteStylePart(chart.GetColorScheme(), context);
        WriteStylePart(chart.GetChartModel(), context);
        DrawingWriter.WriteItemsNamed(GetPrefix(isExtended), chart.GetEffectList(), (AttributeWriter2)context);
        writer.brdm();
    }

    /// <summary>
    /// Creates a ChartStyle part and writes the pmv content into it through ijc.bzct; a null style
    /// creates no part.
    /// </summary>
    static void WriteStylePart(pmv style, WriteContext context)
    {
        if (style == null)
        {
            return;
        }
        string partType = StringTable.cgza(1247591326);
        string schema;
        // The schema depends on the part kind and on strict mode, and the same value is then used
        // both for numbering and for creating the part.
        schema = ListContext.crck(PackagePartKind.ChartStyle, context.GetWarningInfo() == ExportMode3.Strict);
        // context.fazi(schema) supplies the number substituted into the part name format.
        string partName = string.Format(StringTable.cgza(1247591279), context.fazi(schema));
        DocumentWriter partWriter;
        string relationshipId;
        // Creates the part and its writer; the relationship id comes back as an out value.
        partWriter = context.fazh(context.fazw().GetSourceDocument(), partName, partType, schema, out relationshipId);
        // The switch to the new writer must happen before the content is written. fazj afterwards
        // restores the previous target, so WriteChartPart keeps writing into the chart part.
        context.fazh(partWriter);
        ijc.bzct(style, context);
        context.fazj();
    }
    /// <summary>
    /// Same sequence as the pmv overload, but for a ChartColorStyle part whose content is written
    /// by ReportWriter2.WriteSection.
    /// </summary>
    static void WriteStylePart(epe colorStyle, WriteContext context)
    {
        if (colorStyle == null)
        {
            return;
        }
        string partType = StringTable.cgza(1247591254);
        string schema;
        schema = ListContext.crck(PackagePartKind.ChartColorStyle, context.GetWarningInfo() == ExportMode3.Strict);
        string partName = string.Format(StringTable.cgza(1247591194), context.fazi(schema));
        DocumentWriter partWriter;
        string relationshipId;
        partWriter = context.fazh(context.fazw().GetSourceDocument(), partName, partType, schema, out relationshipId);
        context.fazh(partWriter);
        ReportWriter2.WriteSection(colorStyle, context);
        context.fazj();
    }
    /// <summary>
    /// Theme content is passed to PackageSaver.WriteThemeContent with true; a null theme writes
    /// nothing.
    /// </summary>
    static void WriteStylePart(Theme theme, WriteContext context)
    {
        if (theme == null)
        {
            return;
        }
        PackageSaver.WriteThemeContent(theme, context, true);
    }
    /// <summary>
    /// Writes the max-series-count element, either alone or inside a two-branch block when a
    /// selected index exists.
    /// </summary>
    static void WriteStyle(ChartContainer chart, DocumentWriter writer)
    {
        bool isExtended = chart.IsEmbeddedChart();
        // A negative selected index writes only the count element, and only when the count differs
        // from 2. For example, a count of 2 writes nothing, while 3 writes the element with value
        // 3.
        if (chart.GetSelectedIndex() < 0)
        {
            if (chart.GetMaxSeriesCount() != 2)
            {
                writer.eycm(QualifyName(StringTable.cgza(1247103895), isExtended), new object[] { StringTable.cgza(1247260259), chart.GetMaxSeriesCount() });
            }
        }
        else
        {
            // Strictness is read here from writer.GetMode(), not from the context as in the other
            // methods.
            bool isStrict = writer.GetMode() == ExportMode3.Strict;
            // Outer element declaring the markup-compatibility namespace. Its first branch
            // declares the DrawingML chart 2007 namespace and holds the selected index; its second
            // branch holds the count, written even when it is 2.
            writer.brdo(StringTable.cgza(1247594015));
            writer.eycp(StringTable.cgza(1247593989), NamespaceRegistry.GetPartName(OpenXmlNamespace.MarkupCompatibility, isStrict));
            writer.brdo(StringTable.cgza(1247593974));
            writer.eycp(StringTable.cgza(1247593958), StringTable.cgza(1247591168));
            writer.eycp(StringTable.cgza(1247591166), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLChart2007, isStrict));
            // This element name is not passed through QualifyName, unlike the count element in the
            // second branch.
            writer.eycm(StringTable.cgza(1247591150), new object[] { StringTable.cgza(1247260259), chart.GetSelectedIndex() });
            writer.brdp(StringTable.cgza(1247593974));
            writer.brdo(StringTable.cgza(1247593905));
            writer.eycm(QualifyName(StringTable.cgza(1247103895), isExtended), new object[] { StringTable.cgza(1247260259), chart.GetMaxSeriesCount() });
            writer.brdp(StringTable.cgza(1247593905));
            writer.brdp(StringTable.cgza(1247594015));
        }
    }
    /// <summary>
    /// Writes one element with twelve name/value pairs, taken from fields bwwc through bwwn in that
    /// fixed order; null writes nothing.
    /// </summary>
    private static void WriteChartElement(PageMarginSet margins, WriteContext context, bool isExtended)
    {
        if (margins == null)
        {
            return;
        }
        context.fazw().eycm(QualifyName(StringTable.cgza(1247602347), isExtended), new object[]
        {
            StringTable.cgza(1247257540),
            margins.bwwc,
            StringTable.cgza(1247257433),
            margins.bwwd,
            StringTable.cgza(1247257522),
            margins.bwwe,
            StringTable.cgza(1247257431),
            margins.bwwf,
            StringTable.cgza(1247259664),
            margins.bwwg,
            StringTable.cgza(1247259650),
            margins.bwwh,
            StringTable.cgza(1247257596),
            margins.bwwi,
            StringTable.cgza(1247257582),
            margins.bwwj,
            StringTable.cgza(1247257560),
            margins.bwwk,
            StringTable.cgza(1247257546),
            margins.bwwl,
            StringTable.cgza(1247257485),
            margins.bwwm,
            StringTable.cgza(1247257500),
            margins.bwwn
        });
    }
    /// <summary>
    /// Has no null guard, so chartContext must be non-null because it is dereferenced immediately.
    /// Classic charts get six extra children that extended charts omit.
    /// </summary>
    private static void WriteChartElement(ChartContext2 chartContext, WriteContext context, bool isExtended)
    {
        DocumentWriter writer = context.fazw();
        writer.brdo(QualifyName(StringTable.cgza(1247250033), isExtended));
        // ejyo() feeds both this nested write and, for classic charts, the single-value element
        // right after it.
        ChartXmlWriter2.dyqs(chartContext.aeoh(), (AttributeWriter2)context, chartContext.ejyo(), isExtended, false);
        if (!isExtended)
        {
            writer.eycm(QualifyName(StringTable.cgza(1247602255), isExtended), new object[] { StringTable.cgza(1247260259), chartContext.ejyo() });
            ChartXmlWriter2.dyqs(chartContext.ejyx(), (AttributeWriter2)context, isExtended);
            ChartXmlWriter2.dyqs(chartContext, (AttributeWriter2)context, isExtended);
            ChartXmlWriter2.dyqs(QualifyName(StringTable.cgza(1247602137), isExtended), chartContext.ejyt(), (AttributeWriter2)context, isExtended);
            ChartXmlWriter2.dyqs(QualifyName(StringTable.cgza(1247602171), isExtended), chartContext.ejyu(), (AttributeWriter2)context, isExtended);
            ChartXmlWriter2.dyqs(QualifyName(StringTable.cgza(1247602201), isExtended), chartContext.ejys(), (AttributeWriter2)context, isExtended);
        }
        // The overload used for ejyy() is chosen by its static type, and that overload has its own
        // null handling.
        WriteChartElement(chartContext.ejyy(), context, isExtended);
        ChartXmlWriter2.dyqs(chartContext.ejyw(), (AttributeWriter2)context, isExtended);
        if (!isExtended)
        {
            // This call passes the writer itself as ElementWriter4 rather than the context.
            ChartXmlWriter2.dyqs(QualifyName(StringTable.cgza(1247602133), isExtended), chartContext.ejyp(), (ElementWriter4)writer);
            // The enum value is converted to text by EnumFormatter.egsd before it is written.
            writer.eycm(QualifyName(StringTable.cgza(1247602164), isExtended), new object[] { StringTable.cgza(1247260259), EnumFormatter.egsd(chartContext.ejyv()) });
            writer.eycm(QualifyName(StringTable.cgza(1247602224), isExtended), new object[] { StringTable.cgza(1247260259), chartContext.ejyq() });
        }
        DrawingWriter.WriteItemsNamed(GetPrefix(isExtended), chartContext.GetEffectList(), (AttributeWriter2)context);
        writer.brdp(QualifyName(StringTable.cgza(1247250033), isExtended));
    }
    /// <summary>
    /// Writes the plot area: chart groups (classic) or a region block (extended), then the axes,
    /// then the remaining content and effects.
    /// </summary>
    private static void WriteChartElement(ChartAxesHolder plotArea, WriteContext context, bool isExtended)
    {
        DocumentWriter writer = context.fazw();
        writer.brdo(QualifyName(StringTable.cgza(1247602186), isExtended));
        if (!isExtended)
        {
            ChartXmlWriter2.dyqs(GetPrefix(isExtended), plotArea.fblv(), (AttributeWriter2)context, isExtended);
            foreach (ChartGroupBase group in plotArea.fblp())
            {
                // Each group in fblp() is written by XmlPropertyWriter.WriteElement in list order.
                XmlPropertyWriter.WriteElement(group, context, isExtended);
            }
        }
        else
        {
            WritePlotAreaRegion(plotArea, context);
        }
        // Axis filtering applies only to a classic chart with exactly one group; in every other
        // case all axes are written. For example, one group linked to axes A and B in a list of A,
        // B and C writes only A and B.
        bool singleGroup = !isExtended && plotArea.fblp().Count == 1;
        foreach (ChartAxis axis in plotArea.fblt())
        {
            if (!singleGroup || IsAxisUsed(axis, plotArea.fblp()))
            {
                // Extended charts write axes through WriteAxisContent and classic charts through
                // WriteAxis.
                if (isExtended)
                {
                    ChartAxisWriter.WriteAxisContent(axis, context);
                }
                else
                {
                    ChartAxisWriter.WriteAxis(axis, context);
                }
            }
        }
        if (!isExtended)
        {
            // The ChartDataTable-typed content from fblu() is written only for classic charts,
            // after the axes.
            WriteChartElement(plotArea.fblu(), context, isExtended);
        }
        ChartXmlWriter2.dyqs(plotArea.fblw(), (AttributeWriter2)context, isExtended);
        DrawingWriter.WriteItemsNamed(GetPrefix(isExtended), plotArea.GetEffectList(), (AttributeWriter2)context);
        writer.brdp(QualifyName(StringTable.cgza(1247602186), isExtended));
    }
    /// <summary>
    /// Returns true as soon as any group refers to the axis's fdmy() value. An empty group list
    /// returns false.
    /// </summary>
    static bool IsAxisUsed(ChartAxis axis, IList<ChartGroupBase> groups)
    {
        foreach (ChartGroupBase group in groups)
        {
            // A group is checked against both casts, so one that is both a ChartWorkbookContext
            // and an IChartSeries can match through either check.
            ChartWorkbookContext axisGroup = (object)group as ChartWorkbookContext;
            if (axisGroup != null)
            {
                if (axisGroup.bojc() == axis.fdmy() || axisGroup.bojd() == axis.fdmy())
                {
                    return true;
                }
            }
            IChartSeries series = (object)group as IChartSeries;
            if (series != null && series.aoip() == axis.fdmy())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Always uses extended naming (true), since it is called only from the extended path of the
    /// plot area writer.
    /// </summary>
    private static void WritePlotAreaRegion(ChartAxesHolder plotArea, WriteContext context)
    {
        DocumentWriter writer = context.fazw();
        writer.brdo(QualifyName(StringTable.cgza(1247601827), true));
        ChartXmlWriter2.dyqs(QualifyName(StringTable.cgza(1247601814), true), plotArea.fbmf(), (AttributeWriter2)context, true);
        bkl.ajmx(plotArea.fblr(), context);
        DrawingWriter.WriteItemsNamed(GetPrefix(true), plotArea.fbmg(), (AttributeWriter2)context);
        writer.brdp(QualifyName(StringTable.cgza(1247601827), true));
    }
    /// <summary>
    /// Writes the data table only when it exists and Show is true. Four boolean border and
    /// legend-key elements come before two nested writes.
    /// </summary>
    private static void WriteChartElement(ChartDataTable dataTable, WriteContext context, bool isExtended)
    {
        if ((object)dataTable == null || !dataTable.Show)
        {
            return;
        }
        DocumentWriter writer = context.fazw();
        writer.brdo(QualifyName(StringTable.cgza(1247604112), isExtended));
        writer.eycm(QualifyName(StringTable.cgza(1247604187), isExtended), new object[] { StringTable.cgza(1247260259), dataTable.HasHorizontalBorder });
        writer.eycm(QualifyName(StringTable.cgza(1247604141), isExtended), new object[] { StringTable.cgza(1247260259), dataTable.HasVerticalBorder });
        writer.eycm(QualifyName(StringTable.cgza(1247604159), isExtended), new object[] { StringTable.cgza(1247260259), dataTable.HasOutlineBorder });
        writer.eycm(QualifyName(StringTable.cgza(1247604174), isExtended), new object[] { StringTable.cgza(1247260259), dataTable.HasLegendKeys });
        ChartXmlWriter2.dyqs(dataTable.fdvh(), (AttributeWriter2)context, isExtended);
        ChartXmlWriter2.dyqs(dataTable.fdvi(), (AttributeWriter2)context, isExtended);
        writer.brdp(QualifyName(StringTable.cgza(1247604112), isExtended));
    }
    /// <summary>
    /// Writes the external data reference. A title object causes a new part to be created and
    /// filled; otherwise the title text may provide a relationship id. With neither, nothing is
    /// written.
    /// </summary>
    static void WriteExternalData(ChartContainer chart, WriteContext context)
    {
        string relationshipId = null;
        bool isExtended = chart.IsEmbeddedChart();
        DocumentWriter writer = context.fazw();
        if (chart.GetTitleObject() != null)
        {
            EmbeddedObject embedded = (object)chart.GetTitleObject() as EmbeddedObject;
            bool isEmbedded = embedded != null;
            // Kinds that are not embedded objects use a fixed data kind string, and the kind also
            // supplies the part name suffix.
            string dataKind = embedded != null ? embedded.abgl() : StringTable.cgza(1247591134);
            // Embedded and container sources use different schema and name formats from
            // context.fbac().
            string schema = isEmbedded ? context.fbac().crdt() : context.fbac().crdr();
            string nameFormat = isEmbedded ? StringTable.cgza(1247591025) : StringTable.cgza(1247591064);
            string suffix = EnumTextMaps.NormalizeKeyword(dataKind);
            // One specific data kind gets a substituted suffix instead of its own normalized
            // value.
            if (dataKind == StringTable.cgza(1247590970))
            {
                suffix = EnumTextMaps.NormalizeKeyword(StringTable.cgza(1247034660));
            }
            string partName = string.Format(nameFormat, context.fazi(schema), suffix);
            // Creates the data part with the chart writer's source document; relationshipId is set
            // through the out parameter.
            DocumentSource3 part = context.fbaa().duvu(writer.GetSourceDocument(), partName, dataKind, schema, out relationshipId);
            if (isEmbedded)
            {
                // The stream is rewound so the copy starts at the beginning whatever was read from
                // it before.
                embedded.abgk().Position = 0;
                StreamHelper2.CopyStream(embedded.abgk(), part.dlms());
            }
            else
            {
                // For this case the title object must be an EmbeddedObjectSource, because the
                // direct cast throws otherwise.
                BinaryContainer container = new BinaryContainer(((EmbeddedObjectSource)(object)chart.GetTitleObject()).GetContainer());
                container.bict(part.dlms());
            }
        }
        else if (StringHelper.dwlf(chart.GetTitleText()))
        {
            // Without a title object, title text that passes StringHelper.dwlf obtains a
            // relationship id from context.fazh.
            relationshipId = context.fazh(chart.GetTitleText());
        }
        // relationshipId stays null when neither branch produced it, and then no element is
        // written.
        if (StringHelper.dwlf(relationshipId))
        {
            writer.brdo(QualifyName(StringTable.cgza(1247602423), isExtended));
            // For strict extended charts the non-strict Relationships namespace (false) is
            // declared explicitly, and the id goes under a different attribute name than in other
            // cases.
            if (context.GetWarningInfo() == ExportMode3.Strict & isExtended)
            {
                writer.eycp(StringTable.cgza(1247590939), NamespaceRegistry.GetPartName(OpenXmlNamespace.Relationships, false));
                writer.eycp(StringTable.cgza(1247590932), relationshipId);
            }
            else
            {
                writer.eycp(StringTable.cgza(1247590912), relationshipId);
            }
            // The auto-size element is written only when it is false. Extended charts use
            // WriteFlag and classic charts use eycm.
            if (!chart.IsAutoSized())
            {
                if (isExtended)
                {
                    writer.WriteFlag(QualifyName(StringTable.cgza(1247602264), true), chart.IsAutoSized());
                }
                else
                {
                    writer.eycm(QualifyName(StringTable.cgza(1247602264), false), new object[] { StringTable.cgza(1247260259), chart.IsAutoSized() });
                }
            }
            writer.brdp(QualifyName(StringTable.cgza(1247602423), isExtended));
        }
    }
    /// <summary>
    /// Creates a ChartDrawing part only when the shape has direct child nodes, and references it
    /// from the chart part.
    /// </summary>
    private static void WriteUserShapes(ZenbeMex.Drawing.ShapeBase shape, WriteContext context, bool isExtended)
    {
        if (shape.GetChildNodes(NodeType.Any, false).Count == 0)
        {
            return;
        }
        string schema = ListContext.crck(PackagePartKind.ChartDrawing, context.GetWarningInfo() == ExportMode3.Strict);
        int partIndex = context.fazi(schema);
        string partName = string.Format(StringTable.cgza(1247590909), partIndex);
        DocumentWriter partWriter;
        string relationshipId;
        partWriter = context.fazh(context.fazw().GetSourceDocument(), partName, StringTable.cgza(1247590865), schema, out relationshipId);
        // Must stay before context.fazh(partWriter). At this point fazw() is still the chart part,
        // so the reference with relationshipId lands in the chart and not in the new drawing part.
        context.fazw().eycm(QualifyName(StringTable.cgza(1247602385), isExtended), new object[] { StringTable.cgza(1247590912), relationshipId });
        context.fazh(partWriter);
        WriteUserShapesPart(shape, context);
        context.fazj();
    }
    /// <summary>
    /// Writes the drawing part's root with two namespace declarations and one anchor per direct
    /// child.
    /// </summary>
    private static void WriteUserShapesPart(ZenbeMex.Drawing.ShapeBase shape, WriteContext context)
    {
        DocumentWriter writer = context.fazw();
        bool isStrict = context.GetWarningInfo() == ExportMode3.Strict;
        writer.brdm(StringTable.cgza(1247590787));
        writer.eycp(StringTable.cgza(1247590768), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLChart, isStrict));
        writer.eycp(StringTable.cgza(1247594072), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, isStrict));
        foreach (Node child in shape.GetChildNodes(NodeType.Any, false))
        {
            // Every direct child is cast to ShapeBase, so any other node type causes an
            // InvalidCastException.
            WriteAnchor((ZenbeMex.Drawing.ShapeBase)child, context);
        }
        writer.brdm();
    }
    private static void WriteAnchor(ZenbeMex.Drawing.ShapeBase shape, WriteContext context)
    {
        DocumentWriter writer = context.fazw();
        bool isStrict = context.GetWarningInfo() == ExportMode3.Strict;
        // Group shapes get one anchor element name and all other shapes get another.
        string anchorName = shape.fewx() == ayt.GroupShape ? StringTable.cgza(1247590730) : StringTable.cgza(1247590754);
        writer.brdo(anchorName);
        writer.eycp(StringTable.cgza(1247590706), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLChartDrawing, isStrict));
        // The two corner points come from fewy() and fewz(), and each is written through
        // WritePoint.
        WritePoint(StringTable.cgza(1247590690), shape.fewy(), writer);
        WritePoint(StringTable.cgza(1247590675), shape.fewz(), writer);
        WriteDrawingShape(shape, context);
        writer.brdp(anchorName);
    }
    /// <summary>
    /// Dispatches on ResolveKind(); kinds other than the four listed write nothing.
    /// </summary>
    private static void WriteDrawingShape(ZenbeMex.Drawing.ShapeBase shape, WriteContext context)
    {
        ShapeAdapter adapter = shape.fexa();
        switch (adapter.ResolveKind())
        {
            case CellState2.Line:
                // Line and Rectangle adapters must be GroupShape2, and Ellipse adapters must be
                // CachedFlagNode, or the cast throws.
                WriteSimpleShape((GroupShape2)(object)adapter, context);
                break;
            case CellState2.Rectangle:
                WriteTextShape((GroupShape2)(object)adapter, context);
                break;
            case CellState2.Ellipse:
                WriteTargetShape((CachedFlagNode)(object)adapter, context);
                break;
            case CellState2.Group:
                WriteGroupShape(shape, context);
                break;
        }
    }
    /// <summary>
    /// Writes one element whose three sub-writes share a single element name argument.
    /// </summary>
    private static void WriteSimpleShape(GroupShape2 drawingShape, WriteContext context)
    {
        DocumentWriter writer = context.fazw();
        writer.brdo(StringTable.cgza(1247590670));
        WordMlWriter.WriteElement(StringTable.cgza(1247590654), (ShapeAdapter)drawingShape, context);
        ReportWriter.WriteReport(StringTable.cgza(1247590654), (IDocumentStyles)drawingShape, (AttributeWriter2)context);
        ContainerRenderer.dcln(StringTable.cgza(1247590654), drawingShape.Color(), context);
        writer.brdp(StringTable.cgza(1247590670));
    }
    private static void WriteTextShape(GroupShape2 drawingShape, WriteContext context)
    {
        DocumentWriter writer = context.fazw();
        writer.brdo(StringTable.cgza(1247590644));
        WordMlWriter.WriteElement(StringTable.cgza(1247590654), (ShapeAdapter)drawingShape, context);
        ReportWriter.WriteReport(StringTable.cgza(1247590654), (IDocumentStyles)drawingShape, (AttributeWriter2)context);
        ContainerRenderer.dcln(StringTable.cgza(1247590654), drawingShape.Color(), context);
        // The text body is written only when agyk() is non-null.
        if ((object)drawingShape.agyk() != null)
        {
            DocumentWriter3.WriteElement(StringTable.cgza(1247590631), drawingShape.agyk().czee(), (AttributeWriter2)context);
        }
        writer.brdp(StringTable.cgza(1247590644));
    }
    /// <summary>
    /// Same as the simple shape, plus a field element built from GetTarget(), placed between the
    /// first two sub-writes.
    /// </summary>
    static void WriteTargetShape(CachedFlagNode drawingShape, WriteContext context)
    {
        DocumentWriter writer = context.fazw();
        writer.brdo(StringTable.cgza(1247590614));
        WordMlWriter.WriteElement(StringTable.cgza(1247590654), (ShapeAdapter)drawingShape, context);
        DocumentXmlWriter2.WriteField(StringTable.cgza(1247590654), drawingShape.GetTarget(), (AttributeWriter2)context);
        ReportWriter.WriteReport(StringTable.cgza(1247590654), (IDocumentStyles)drawingShape, (AttributeWriter2)context);
        ContainerRenderer.dcln(StringTable.cgza(1247590654), drawingShape.Color(), context);
        writer.brdp(StringTable.cgza(1247590614));
    }
    private static void WriteGroupShape(ZenbeMex.Drawing.ShapeBase shape, WriteContext context)
    {
        ShapeAdapter adapter = shape.fexa();
        DocumentWriter writer = context.fazw();
        writer.brdo(StringTable.cgza(1247590592));
        WordMlWriter.WriteElement(StringTable.cgza(1247590654), adapter, context);
        ShapeAnnotator.WriteShapeTag(StringTable.cgza(1247590654), (PageElement)(object)adapter, context);
        // Children go back through WriteDrawingShape, so nested groups are written recursively to
        // any depth.
        foreach (Node child in shape.GetChildNodes(NodeType.Any, false))
        {
            WriteDrawingShape((ZenbeMex.Drawing.ShapeBase)child, context);
        }
        writer.brdp(StringTable.cgza(1247590592));
    }
    private static void WritePoint(string name, PointF point, DocumentWriter writer)
    {
        writer.brdo(name);
        // Both coordinates are formatted by FormatHelper.FormatDoubleRounded with 5 as the digit
        // argument.
        writer.brdm(StringTable.cgza(1247590576), FormatHelper.FormatDoubleRounded(point.X, 5));
        writer.brdm(StringTable.cgza(1247590572), FormatHelper.FormatDoubleRounded(point.Y, 5));
        writer.brdp(name);
    }
    /// <summary>
    /// Used only on the extended path. It wraps the external data reference, one nested write per
    /// series group, and the data table's effect list.
    /// </summary>
    internal static void WriteSeriesCollection(ChartContainer chart, WriteContext context)
    {
        DocumentWriter writer = context.fazw();
        bool isExtended = chart.IsEmbeddedChart();
        writer.brdo(QualifyName(StringTable.cgza(1247602331), isExtended));
        // External data comes first inside the wrapper, before the groups.
        WriteExternalData(chart, context);
        foreach (ChartSeriesGroup group in chart.GetOrCreateDataTable())
        {
            ChartXmlWriter2.dyqs(group, (AttributeWriter2)context, isExtended);
        }
        DrawingWriter.WriteItemsNamed(GetPrefix(isExtended), chart.GetOrCreateDataTable().GetEffectList(), (AttributeWriter2)context);
        writer.brdp(QualifyName(StringTable.cgza(1247602331), isExtended));
    }
    internal static void WriteSeriesDataPoints(ChartContainer chart, WriteContext context)
    {
        // An empty series list writes no wrapper element at all.
        if (chart.GetOrCreateSeriesList().Count == 0)
        {
            return;
        }
        DocumentWriter writer = context.fazw();
        bool isExtended = chart.IsEmbeddedChart();
        writer.brdo(QualifyName(StringTable.cgza(1247602303), isExtended));
        foreach (ChartSeriesCollection2 series in chart.GetOrCreateSeriesList())
        {
            ChartXmlWriter2.dyqs(series, (AttributeWriter2)context, isExtended);
        }
        writer.brdp(QualifyName(StringTable.cgza(1247602303), isExtended));
    }
    /// <summary>
    /// Every qualified name depends on isExtended, so the same base name yields different names for
    /// the two chart variants.
    /// </summary>
    private static string QualifyName(string name, bool isExtended)
    {
        return ChartXmlWriter2.dyqs(name, isExtended);
    }
    private static string GetPrefix(bool isExtended)
    {
        return ChartXmlWriter2.dyqs(isExtended);
    }
}
