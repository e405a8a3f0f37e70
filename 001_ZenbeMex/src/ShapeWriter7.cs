/*
 * Writes a chart held by a shape as chart XML and writes the extra parts it refers to.
 * WriteChartShape opens the root element with namespace declarations. It then writes the
 * extended-chart data block or the classic header elements, the chart body through WriteChart and
 * WritePlotArea, external or embedded data, a user-shape drawing part, and the style, color-style
 * and theme-override parts. Each extra part is written by getting a part writer from the context,
 * pushing it, writing and popping it, so anything that takes its writer from the context writes
 * into that part until the pop. The isChartEx flag, read from the chart, is passed through every
 * helper and decides element names and which elements appear.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Themes;
using System.Collections.Generic;

internal static class ShapeWriter7
{
    internal static void WriteChartShape(ShapeBase shape, ChartContext3 context)
    {
        // Shapes whose drawing content is not a ChartPartBuilder produce no output at all, not
        // even a root element.
        ChartPartBuilder chart = shape.GetDrawingContent() as ChartPartBuilder;
        if (chart == null)
            return;
        XmlWriter writer = context.GetWriter();
        // isStrict feeds every namespace lookup in this method, so strict mode changes the URIs
        // declared on the root.
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        bool isChartEx = chart.IsChartEx();
        writer.StartRootElement(GetElementName(StringTable2.Lookup(-2076327843), isChartEx));
        writer.WriteAttribute(StringTable2.Lookup(-2076721792) + GetPrefix(isChartEx), NamespaceRegistry.LookupNamespace(chart.IsChartEx() ? OpenXmlPartKind.DrawingMLChartEx : OpenXmlPartKind.DrawingMLChart, isStrict));
        writer.WriteAttribute(StringTable2.Lookup(-2076319668), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLMain, isStrict));
        writer.WriteAttribute(StringTable2.Lookup(-2076318448), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.Relationships, isStrict));
        // Extended charts get only the data block here. The classic header is written only for
        // classic charts: three single-value elements, style, color map, pivot source and
        // protection.
        if (isChartEx)
        {
            WriteChartGroup(chart, context);
        }
        else
        {
            // WriteEmptyElement takes alternating attribute names and values. Here one looked-up
            // attribute name carries the chart's value.
            writer.WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076327510), isChartEx), new object[2]
            {
                (object) StringTable2.Lookup(-2076800189),
                (object) chart.GetDate1904()
            });
            writer.WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076327480), isChartEx), new object[2]
            {
                (object) StringTable2.Lookup(-2076800189),
                (object) chart.GetLanguage()
            });
            writer.WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076327436), isChartEx), new object[2]
            {
                (object) StringTable2.Lookup(-2076800189),
                (object) chart.GetRoundedCorners()
            });
            WriteStyleElement(chart, writer);
            WriteColorMapOverride(chart.GetColorMapOverride(), context, isChartEx);
            ChartXmlWriter2.WriteChartComponent(chart.GetPivotSource(), (IDocumentContext2)context, isChartEx);
            ChartXmlWriter2.WriteChartDataTableOptions(chart.GetProtection(), (ElementWriter3)writer, isChartEx);
        }
        // The chart body and the chart-level shape and text properties are written for both kinds,
        // after the branch above.
        WriteChart(chart.GetChart(), context, isChartEx);
        ChartXmlWriter2.WriteChartDataPointFormat(chart.GetShapeProperties(), (IDocumentContext2)context, isChartEx);
        ChartXmlWriter2.WriteChartTextProperties(chart.GetTextProperties(), (IDocumentContext2)context, isChartEx);
        // The color map override is written after the body for extended charts but before it for
        // classic ones, so it appears once in either case but at a different place.
        if (isChartEx)
        {
            WriteColorMapOverride(chart.GetColorMapOverride(), context, isChartEx);
            WriteUserShapes(chart, context);
        }
        else
            WriteExternalData(chart, context);
        // Written for both kinds, but it adds a part only when the shape has child nodes.
        WriteUserShapesReference(shape, context, isChartEx);
        // Each of these three returns at once on a null value, so a chart without them adds no
        // extra part.
        WriteChartStyle(chart.GetChartStyle(), context);
        WriteColorStyle(chart.GetColorStyle(), context);
        WriteThemeOverride(chart.GetThemeOverride(), context);
        ChartPartWriter.WriteNamedEntries(GetPrefix(isChartEx), chart.GetExtensions(), (IDocumentContext2)context);
        writer.EndRootElement();
    }

    private static void WriteChartStyle(ChartPalette palette, ChartContext3 context)
    {
        if (palette == null)
            return;
        string partName;
        string contentType = StringTable2.Lookup(-2076318462);
        partName = PartNameTable.LookupPartName(BuiltInProperty.ChartStyle, context.GetResolver() == CompatMode.Strict);
        // The part path is a looked-up format filled with the next index for this part name, so
        // each call takes a new index and a new path.
        string path = string.Format(StringTable2.Lookup(-2076318381), (object)context.GetNextPartIndex(partName));
        XmlWriter partWriter;
        string relationshipId;
        partWriter = context.CreatePartWriter(context.GetWriter().GetDocument(), path, contentType, partName, out relationshipId);
        // Pushing before the write and popping after it makes ChartStyleWriter output go to the
        // new part. The chart part's writer is current again for the rest of WriteChartShape.
        context.PushWriter(partWriter);
        ChartStyleWriter.Write(palette, context);
        context.PopWriter();
    }

    /// <summary>
    /// Same pattern as WriteChartStyle with a different content type, part name and path format;
    /// NodeWriter5 writes the body.
    /// </summary>
    private static void WriteColorStyle(ChartColorStyle colorStyle, ChartContext3 context)
    {
        if (colorStyle == null)
            return;
        string partName;
        string contentType = StringTable2.Lookup(-2076318342);
        partName = PartNameTable.LookupPartName(BuiltInProperty.ChartColorStyle, context.GetResolver() == CompatMode.Strict);
        string path = string.Format(StringTable2.Lookup(-2076318322), (object)context.GetNextPartIndex(partName));
        XmlWriter partWriter;
        string relationshipId;
        partWriter = context.CreatePartWriter(context.GetWriter().GetDocument(), path, contentType, partName, out relationshipId);
        context.PushWriter(partWriter);
        NodeWriter5.WriteNode(colorStyle, context);
        context.PopWriter();
    }

    private static void WriteStyleElement(ChartPartBuilder chart, XmlWriter writer)
    {
        bool isChartEx = chart.IsChartEx();
        // A non-negative alternate style writes an outer element declaring the
        // markup-compatibility namespace. Inside it, a first child declares the 2007 chart
        // namespace and writes the alternate style, and a second child writes the regular style.
        // Otherwise only the regular style element is written, except that style 2 writes nothing.
        // For example, alternate -1 with style 2 writes nothing, alternate -1 with style 5 writes
        // one element holding 5, and alternate 0 with style 5 writes both values. Only the classic
        // branch calls this, so isChartEx is false here.
        if (chart.GetAlternateStyle() >= 0)
        {
            // Strict mode is read from the writer's level here, not from the context's resolver as
            // in the other methods.
            bool isStrict = writer.GetLevel() == CompatMode.Strict;
            writer.WriteStartElement(StringTable2.Lookup(-2076319613));
            writer.WriteAttribute(StringTable2.Lookup(-2076319575), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.MarkupCompatibility, isStrict));
            writer.WriteStartElement(StringTable2.Lookup(-2076319526));
            writer.WriteAttribute(StringTable2.Lookup(-2076319542), StringTable2.Lookup(-2076318284));
            writer.WriteAttribute(StringTable2.Lookup(-2076318302), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChart2007, isStrict));
            writer.WriteEmptyElement(StringTable2.Lookup(-2076318254), new object[2]
            {
                (object) StringTable2.Lookup(-2076800189),
                (object) chart.GetAlternateStyle()
            });
            writer.WriteEndElement(StringTable2.Lookup(-2076319526));
            writer.WriteStartElement(StringTable2.Lookup(-2076319515));
            writer.WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076937115), isChartEx), new object[2]
            {
                (object) StringTable2.Lookup(-2076800189),
                (object) chart.GetStyle()
            });
            writer.WriteEndElement(StringTable2.Lookup(-2076319515));
            writer.WriteEndElement(StringTable2.Lookup(-2076319613));
        }
        else
        {
            if (chart.GetStyle() == 2)
                return;
            writer.WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076937115), isChartEx), new object[2]
            {
                (object) StringTable2.Lookup(-2076800189),
                (object) chart.GetStyle()
            });
        }
    }

    private static void WriteColorMapOverride(TextProperties colorMap, ChartContext3 context, bool isChartEx)
    {
        if (colorMap == null)
            return;
        // Writes one empty element with twelve attribute pairs, 24 objects in name-then-value
        // order, taking TextValue1 through TextValue12 in turn.
        context.GetWriter().WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076327905), isChartEx), new object[24]
        {
            (object) StringTable2.Lookup(-2076799516),
            (object) colorMap.TextValue1,
            (object) StringTable2.Lookup(-2076799879),
            (object) colorMap.TextValue2,
            (object) StringTable2.Lookup(-2076799982),
            (object) colorMap.TextValue3,
            (object) StringTable2.Lookup(-2076799881),
            (object) colorMap.TextValue4,
            (object) StringTable2.Lookup(-2076799568),
            (object) colorMap.TextValue5,
            (object) StringTable2.Lookup(-2076799582),
            (object) colorMap.TextValue6,
            (object) StringTable2.Lookup(-2076799524),
            (object) colorMap.TextValue7,
            (object) StringTable2.Lookup(-2076799538),
            (object) colorMap.TextValue8,
            (object) StringTable2.Lookup(-2076799496),
            (object) colorMap.TextValue9,
            (object) StringTable2.Lookup(-2076799510),
            (object) colorMap.TextValue10,
            (object) StringTable2.Lookup(-2076799955),
            (object) colorMap.TextValue11,
            (object) StringTable2.Lookup(-2076799940),
            (object) colorMap.TextValue12
        });
    }

    private static void WriteThemeOverride(Theme theme, ChartContext3 context)
    {
        if (theme == null)
            return;
        PackageExporter.WriteTheme(theme, context, true);
    }

    /// <summary>
    /// Title, plot area, legend and extensions are written for both kinds. Extended charts skip the
    /// auto-title-deleted element, pivot formats, axis bounds, the GetFloor, GetSideWall and
    /// GetBackWall blocks, and the three trailing options.
    /// </summary>
    private static void WriteChart(ChartContext2 chart, ChartContext3 context, bool isChartEx)
    {
        XmlWriter writer = context.GetWriter();
        writer.WriteStartElement(GetElementName(StringTable2.Lookup(-2076794031), isChartEx));
        // GetAutoTitleDeleted goes to the title writer and, for classic charts, is also written as
        // its own element just after the title.
        ChartXmlWriter2.WriteChartAxisFormat(chart.GetTitle(), (IDocumentContext2)context, chart.GetAutoTitleDeleted(), isChartEx, false);
        if (!isChartEx)
        {
            writer.WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076327821), isChartEx), new object[2]
            {
                (object) StringTable2.Lookup(-2076800189),
                (object) chart.GetAutoTitleDeleted()
            });
            ChartXmlWriter2.WriteChartSeriesList(chart.GetPivotFormats(), (IDocumentContext2)context, isChartEx);
            ChartXmlWriter2.WriteChartAxisBounds(chart, (IDocumentContext2)context, isChartEx);
            ChartXmlWriter2.WriteChartElementBlock(GetElementName(StringTable2.Lookup(-2076327731), isChartEx), chart.GetFloor(), (IDocumentContext2)context, isChartEx);
            ChartXmlWriter2.WriteChartElementBlock(GetElementName(StringTable2.Lookup(-2076327761), isChartEx), chart.GetSideWall(), (IDocumentContext2)context, isChartEx);
            ChartXmlWriter2.WriteChartElementBlock(GetElementName(StringTable2.Lookup(-2076327795), isChartEx), chart.GetBackWall(), (IDocumentContext2)context, isChartEx);
        }
        WritePlotArea(chart.GetPlotArea(), context, isChartEx);
        ChartXmlWriter2.WriteChartLegend(chart.GetLegend(), (IDocumentContext2)context, isChartEx);
        if (!isChartEx)
        {
            ChartXmlWriter2.WriteBoolAttribute(GetElementName(StringTable2.Lookup(-2076327687), isChartEx), chart.GetPlotVisibleOnly(), (ElementWriter3)writer);
            writer.WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076327720), isChartEx), new object[2]
            {
                (object) StringTable2.Lookup(-2076800189),
                (object) EnumNameTables.FormatDbx(chart.GetDisplayBlanksAs())
            });
            writer.WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076327836), isChartEx), new object[2]
            {
                (object) StringTable2.Lookup(-2076800189),
                (object) chart.GetShowDataLabelsOverMax()
            });
        }
        ChartPartWriter.WriteNamedEntries(GetPrefix(isChartEx), chart.GetExtensions(), (IDocumentContext2)context);
        writer.WriteEndElement(GetElementName(StringTable2.Lookup(-2076794031), isChartEx));
    }

    private static void WritePlotArea(ChartGroup plotArea, ChartContext3 context, bool isChartEx)
    {
        XmlWriter writer = context.GetWriter();
        writer.WriteStartElement(GetElementName(StringTable2.Lookup(-2076327746), isChartEx));
        if (!isChartEx)
        {
            // Classic charts write the layout and then each group in list order. Extended charts
            // write a single region through WritePlotAreaRegion.
            ChartXmlWriter2.WriteChartLayoutInfo(GetPrefix(isChartEx), plotArea.GetShapeFormat(), (IDocumentContext2)context, isChartEx);
            foreach (ChartContext group in (IEnumerable<ChartContext>)plotArea.GetGroups())
                NodeWriter3.WriteNode(group, context, isChartEx);
        }
        else
            WritePlotAreaRegion(plotArea, context);
        // Axis filtering applies only to classic charts with exactly one group, and then an axis
        // is kept only if IsAxisUsed finds its id in that group. With zero or several groups, or
        // for extended charts, every axis is written. For example, one group whose pair reports
        // ids 10 and 20, in a plot area with axes 10, 20 and 30, writes only the first two axes.
        bool onlyUsedAxes = !isChartEx && plotArea.GetGroups().Count == 1;
        foreach (ZenbeMex.Drawing.Charts.ChartAxis axis in (IEnumerable<ZenbeMex.Drawing.Charts.ChartAxis>)plotArea.GetAxes())
        {
            if (!onlyUsedAxes || IsAxisUsed(axis, plotArea.GetGroups()))
            {
                if (isChartEx)
                    ChartAxisSerializer.WriteAxisElement(axis, context);
                else
                    ChartAxisSerializer.WriteAxisByType(axis, context);
            }
        }

        // The data table exists only in classic output.
        if (!isChartEx)
            WriteDataTable(plotArea.GetDataTable(), context, isChartEx);
        ChartXmlWriter2.WriteChartDataPointFormat(plotArea.GetFormatting(), (IDocumentContext2)context, isChartEx);
        ChartPartWriter.WriteNamedEntries(GetPrefix(isChartEx), plotArea.GetExtensions(), (IDocumentContext2)context);
        writer.WriteEndElement(GetElementName(StringTable2.Lookup(-2076327746), isChartEx));
    }

    /// <summary>
    /// A group can match in two ways, tested in turn. As an IChartAxisPair, it matches when
    /// GetMinorType or GetMajorType equals the axis id. As an AxisHost, it matches when
    /// GetMinimumValue equals the id. A group that is neither never matches, and an empty list
    /// returns false.
    /// </summary>
    private static bool IsAxisUsed(ZenbeMex.Drawing.Charts.ChartAxis axis, IList<ChartContext> groups)
    {
        foreach (ChartContext group in (IEnumerable<ChartContext>)groups)
        {
            IChartAxisPair axisPair = group as IChartAxisPair;
            if (axisPair != null)
            {
                if (axisPair.GetMinorType() == axis.GetAxisId() || axisPair.GetMajorType() == axis.GetAxisId())
                    return true;
            }
            AxisHost axisHost = group as AxisHost;
            if (axisHost != null && axisHost.GetMinimumValue() == axis.GetAxisId())
                return true;
        }

        return false;
    }

    /// <summary>
    /// Passes true for isChartEx in every call here. It writes a region element with its layout,
    /// the series of the first group only, and the bindings as named entries.
    /// </summary>
    private static void WritePlotAreaRegion(ChartGroup plotArea, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        writer.WriteStartElement(GetElementName(StringTable2.Lookup(-2076327401), true));
        ChartXmlWriter2.WriteChartLayoutInfo(GetElementName(StringTable2.Lookup(-2076327366), true), plotArea.GetLayout(), (IDocumentContext2)context, true);
        ChartSeriesWriter.WriteSeries(plotArea.GetFirstGroup(), context);
        ChartPartWriter.WriteNamedEntries(GetPrefix(true), plotArea.GetBindings(), (IDocumentContext2)context);
        writer.WriteEndElement(GetElementName(StringTable2.Lookup(-2076327401), true));
    }

    private static void WriteDataTable(ChartDataTable dataTable, ChartContext3 context, bool isChartEx)
    {
        // Nothing is written when there is no table or its Show flag is false. Otherwise four
        // flags are written in a fixed order, then the format and the text format.
        if (dataTable == null || !dataTable.Show)
            return;
        XmlWriter writer = context.GetWriter();
        writer.WriteStartElement(GetElementName(StringTable2.Lookup(-2076325116), isChartEx));
        writer.WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076325681), isChartEx), new object[2]
        {
            (object) StringTable2.Lookup(-2076800189),
            (object) dataTable.HasHorizontalBorder
        });
        writer.WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076325103), isChartEx), new object[2]
        {
            (object) StringTable2.Lookup(-2076800189),
            (object) dataTable.HasVerticalBorder
        });
        writer.WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076325661), isChartEx), new object[2]
        {
            (object) StringTable2.Lookup(-2076800189),
            (object) dataTable.HasOutlineBorder
        });
        writer.WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076325646), isChartEx), new object[2]
        {
            (object) StringTable2.Lookup(-2076800189),
            (object) dataTable.HasLegendKeys
        });
        ChartXmlWriter2.WriteChartDataPointFormat(dataTable.GetFormat(), (IDocumentContext2)context, isChartEx);
        ChartXmlWriter2.WriteChartTextProperties(dataTable.GetTextFormat(), (IDocumentContext2)context, isChartEx);
        writer.WriteEndElement(GetElementName(StringTable2.Lookup(-2076325116), isChartEx));
    }

    private static void WriteExternalData(ChartPartBuilder chart, ChartContext3 context)
    {
        // The relationship id comes either from embedded data, which is copied into a new package
        // entry, or else from a valid external path added as a relationship. With neither, the id
        // stays null and the validity check below writes nothing.
        string relationshipId = (string)null;
        bool isChartEx = chart.IsChartEx();
        XmlWriter writer = context.GetWriter();
        if (chart.GetEmbeddedData() != null)
        {
            EmbeddedFile2 embeddedFile = chart.GetEmbeddedData() as EmbeddedFile2;
            bool isPackage = embeddedFile != null;
            // An EmbeddedFile2 supplies its own content type and is copied as a stream. Any other
            // embedded object uses a looked-up content type and is saved as a compound document
            // from its storage, which needs it to be a FieldSeparatorOptions, or the cast throws
            // InvalidCastException.
            string contentType = embeddedFile != null ? embeddedFile.GetContentType() : StringTable2.Lookup(-2076318270);
            string partName = isPackage ? context.GetPartNames().PackagePartName() : context.GetPartNames().OleObjectPartName();
            string pathFormat = isPackage ? StringTable2.Lookup(-2076318683) : StringTable2.Lookup(-2076318708);
            string extension = EnumStringConverter.NormalizeLanguageTag(contentType);
            // For this one content type, the extension is taken from a different looked-up tag
            // instead of from the content type itself.
            if (contentType == StringTable2.Lookup(-2076318610))
                extension = EnumStringConverter.NormalizeLanguageTag(StringTable2.Lookup(-2076893244));
            // The format receives the next index for the part name first and the extension second.
            string path = string.Format(pathFormat, (object)context.GetNextPartIndex(partName), (object)extension);
            ArchiveEntry entry = context.GetPackage().CreateEntry(writer.GetDocument(), path, contentType, partName, out relationshipId);
            if (isPackage)
            {
                // Rewinding first means bytes already read from the same stream by earlier code
                // are still copied in full.
                embeddedFile.GetStream().Position = 0L;
                StreamUtil.CopyStreamTo(embeddedFile.GetStream(), entry.GetStream());
            }
            else
            {
                CompoundDocument document = new CompoundDocument(((FieldSeparatorOptions)chart.GetEmbeddedData()).GetStorage());
                document.Save(entry.GetStream());
            }
        }
        else if (StringHelper.IsValid(chart.GetExternalDataPath()))
            relationshipId = context.AddRelationship(chart.GetExternalDataPath());
        if (!StringHelper.IsValid(relationshipId))
            return;
        writer.WriteStartElement(GetElementName(StringTable2.Lookup(-2076327461), isChartEx));
        // Only strict mode combined with an extended chart writes a namespace attribute plus a
        // differently named id attribute, and that namespace is looked up with isStrict false.
        // Every other case writes a single id attribute.
        if (context.GetResolver() == CompatMode.Strict & isChartEx)
        {
            writer.WriteAttribute(StringTable2.Lookup(-2076318577), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.Relationships, false));
            writer.WriteAttribute(StringTable2.Lookup(-2076318536), relationshipId);
        }
        else
            writer.WriteAttribute(StringTable2.Lookup(-2076318540), relationshipId);
        // The auto-update value is written only when it is false, so the value inside this block
        // is always false. When it is true, no element is written.
        if (!chart.GetAutoUpdate())
        {
            if (isChartEx)
                writer.WriteBoolValue(GetElementName(StringTable2.Lookup(-2076327860), true), chart.GetAutoUpdate());
            else
                writer.WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076327860), false), new object[2]
                {
                    (object) StringTable2.Lookup(-2076800189),
                    (object) chart.GetAutoUpdate()
                });
        }
        writer.WriteEndElement(GetElementName(StringTable2.Lookup(-2076327461), isChartEx));
    }

    private static void WriteUserShapesReference(ShapeBase shape, ChartContext3 context, bool isChartEx)
    {
        // Writes nothing unless the shape has child nodes. The reference element goes into the
        // current chart part before the new part's writer is pushed, so the reference lands in the
        // chart while the drawing lands in the new part.
        if (shape.GetChildNodes(NodeType.Any, false).Count == 0)
            return;
        string partName = PartNameTable.LookupPartName(BuiltInProperty.ChartDrawing, context.GetResolver() == CompatMode.Strict);
        int index = context.GetNextPartIndex(partName);
        string path = string.Format(StringTable2.Lookup(-2076318559), (object)index);
        XmlWriter partWriter;
        string relationshipId;
        partWriter = context.CreatePartWriter(context.GetWriter().GetDocument(), path, StringTable2.Lookup(-2076318523), partName, out relationshipId);
        context.GetWriter().WriteEmptyElement(GetElementName(StringTable2.Lookup(-2076327483), isChartEx), new object[2]
        {
            (object) StringTable2.Lookup(-2076318540),
            (object) relationshipId
        });
        context.PushWriter(partWriter);
        WriteUserShapesDrawing(shape, context);
        context.PopWriter();
    }

    private static void WriteUserShapesDrawing(ShapeBase shape, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        writer.StartRootElement(StringTable2.Lookup(-2076317897));
        writer.WriteAttribute(StringTable2.Lookup(-2076317916), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChart, isStrict));
        writer.WriteAttribute(StringTable2.Lookup(-2076319668), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLMain, isStrict));
        // Every direct child is cast to ShapeBase and written as one anchor, so a child of any
        // other type makes the cast throw.
        foreach (ZenbeMex.Node child in shape.GetChildNodes(NodeType.Any, false))
            WriteAnchor((ShapeBase)child, context);
        writer.EndRootElement();
    }

    private static void WriteAnchor(ShapeBase shape, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        // A Relative anchor kind selects one element name; every other kind selects the other.
        string elementName = shape.GetAnchorType() == ChartShapeAnchorKind.Relative ? StringTable2.Lookup(-2076317826) : StringTable2.Lookup(-2076317866);
        writer.WriteStartElement(elementName);
        writer.WriteAttribute(StringTable2.Lookup(-2076317850), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartDrawing, isStrict));
        // The from and to points come before the shape. Each point is written as X and Y values
        // formatted by FormatDouble with 5 as its second argument.
        WritePoint(StringTable2.Lookup(-2076317802), shape.GetFromPoint(), writer);
        WritePoint(StringTable2.Lookup(-2076317817), shape.GetToPoint(), writer);
        WriteDrawingShape(shape, context);
        writer.WriteEndElement(elementName);
    }

    private static void WriteDrawingShape(ShapeBase shape, ChartContext3 context)
    {
        CloneableNode3 content = shape.GetDrawingContent();
        // A shape type not listed in the switch writes nothing for that shape. A group recurses
        // through its children.
        switch (content.GetShapeType())
        {
            case ShapeType2.Shape:
                WriteShape((TextFrameShape)content, context);
                break;
            case ShapeType2.Connector:
                WriteConnector((TextFrameShape)content, context);
                break;
            case ShapeType2.Picture:
                WritePicture((ShapeContainer)content, context);
                break;
            case ShapeType2.Group:
                WriteGroupShape(shape, context);
                break;
        }
    }

    /// <summary>
    /// Connectors and plain shapes differ only in the outer element name and in the text body,
    /// which WriteShape adds when layout info exists.
    /// </summary>
    private static void WriteConnector(TextFrameShape connector, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        writer.WriteStartElement(StringTable2.Lookup(-2076317774));
        ShapeIdHelper.WriteNonVisualProperties(StringTable2.Lookup(-2076317790), (CloneableNode3)connector, context);
        OfficeMathWriter2.WriteElement(StringTable2.Lookup(-2076317790), (IStyleSet)connector, (IDocumentContext2)context);
        ShapeLayoutHelper.WriteNamedNode(StringTable2.Lookup(-2076317790), connector.Font(), context);
        writer.WriteEndElement(StringTable2.Lookup(-2076317774));
    }

    private static void WriteShape(TextFrameShape textShape, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        writer.WriteStartElement(StringTable2.Lookup(-2076317736));
        ShapeIdHelper.WriteNonVisualProperties(StringTable2.Lookup(-2076317790), (CloneableNode3)textShape, context);
        OfficeMathWriter2.WriteElement(StringTable2.Lookup(-2076317790), (IStyleSet)textShape, (IDocumentContext2)context);
        ShapeLayoutHelper.WriteNamedNode(StringTable2.Lookup(-2076317790), textShape.Font(), context);
        if (textShape.GetLayoutInfo() != null)
            NodeSerializer.WriteNamedNode(StringTable2.Lookup(-2076317749), textShape.GetLayoutInfo().GetTextBody(), (IDocumentContext2)context);
        writer.WriteEndElement(StringTable2.Lookup(-2076317736));
    }

    private static void WritePicture(ShapeContainer picture, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        writer.WriteStartElement(StringTable2.Lookup(-2076317702));
        ShapeIdHelper.WriteNonVisualProperties(StringTable2.Lookup(-2076317790), (CloneableNode3)picture, context);
        // Pictures write the blip fill before the shape properties.
        NodeWriter.WriteDigestElement(StringTable2.Lookup(-2076317790), picture.GetBlipFill(), (IDocumentContext2)context);
        OfficeMathWriter2.WriteElement(StringTable2.Lookup(-2076317790), (IStyleSet)picture, (IDocumentContext2)context);
        ShapeLayoutHelper.WriteNamedNode(StringTable2.Lookup(-2076317790), picture.Font(), context);
        writer.WriteEndElement(StringTable2.Lookup(-2076317702));
    }

    private static void WriteGroupShape(ShapeBase shape, ChartContext3 context)
    {
        // Takes the ShapeBase rather than its content: the children come from the shape's child
        // nodes, while the group properties come from its content cast to DrawableContainer.
        CloneableNode3 content = shape.GetDrawingContent();
        XmlWriter writer = context.GetWriter();
        writer.WriteStartElement(StringTable2.Lookup(-2076317708));
        ShapeIdHelper.WriteNonVisualProperties(StringTable2.Lookup(-2076317790), content, context);
        GroupShapeWriter.WriteGroupProperties(StringTable2.Lookup(-2076317790), (DrawableContainer)content, context);
        foreach (ZenbeMex.Node child in shape.GetChildNodes(NodeType.Any, false))
            WriteDrawingShape((ShapeBase)child, context);
        writer.WriteEndElement(StringTable2.Lookup(-2076317708));
    }

    private static void WritePoint(string elementName, System.Drawing.PointF point, XmlWriter writer)
    {
        writer.WriteStartElement(elementName);
        writer.WriteElementString(StringTable2.Lookup(-2076317724), NumberFormatter3.FormatDouble((double)point.X, 5));
        writer.WriteElementString(StringTable2.Lookup(-2076318192), NumberFormatter3.FormatDouble((double)point.Y, 5));
        writer.WriteEndElement(elementName);
    }

    internal static void WriteChartGroup(ChartPartBuilder chart, ChartContext3 context)
    {
        // WriteChartShape calls this only for extended charts. It writes external or embedded data
        // first, then each item of GetDataBlocks, then the blocks' extensions, all inside one
        // wrapper element.
        XmlWriter writer = context.GetWriter();
        bool isChartEx = chart.IsChartEx();
        writer.WriteStartElement(GetElementName(StringTable2.Lookup(-2076327921), isChartEx));
        WriteExternalData(chart, context);
        foreach (ChartAxisCrossing block in chart.GetDataBlocks())
            ChartXmlWriter2.WriteChartAxisCrossings(block, (IDocumentContext2)context, isChartEx);
        ChartPartWriter.WriteNamedEntries(GetPrefix(isChartEx), chart.GetDataBlocks().GetExtensions(), (IDocumentContext2)context);
        writer.WriteEndElement(GetElementName(StringTable2.Lookup(-2076327921), isChartEx));
    }

    internal static void WriteUserShapes(ChartPartBuilder chart, ChartContext3 context)
    {
        // Writes a wrapper element holding each of the chart's text-property items, and nothing at
        // all when the list is empty.
        if (chart.GetTextPropertyItems().Count == 0)
            return;
        XmlWriter writer = context.GetWriter();
        bool isChartEx = chart.IsChartEx();
        writer.WriteStartElement(GetElementName(StringTable2.Lookup(-2076327901), isChartEx));
        foreach (ChartTextProperties item in chart.GetTextPropertyItems())
            ChartXmlWriter2.WriteChartTextProperties(item, (IDocumentContext2)context, isChartEx);
        writer.WriteEndElement(GetElementName(StringTable2.Lookup(-2076327901), isChartEx));
    }

    private static string GetElementName(string name, bool isChartEx)
    {
        // Every element name in this class goes through ChartXmlWriter2.BuildElementName with the
        // chart-kind flag, so both kinds share one naming rule.
        return ChartXmlWriter2.BuildElementName(name, isChartEx);
    }

    private static string GetPrefix(bool isChartEx)
    {
        // The text returned for the flag is used as the prefix for the root namespace attribute,
        // the layout info and the named-entry writers.
        return ChartXmlWriter2.GetBoolText(isChartEx);
    }
}
