/// <summary>
/// Serializes a section's diagram data as XML through the context's writer. It can write a
/// standalone document that declares two namespaces, whose URIs depend on whether the resolver
/// reports Strict, or a caller-named element carrying a relationship id. Both forms write series
/// items, layout properties, trendlines and shape properties in that order. Only the document form
/// also updates a part name on one extension and writes the extensions. The private Write overloads
/// nest: the item list writes items, items write series, and series write their trendline list.
/// </summary>
internal static class DiagramXmlWriter
{
    internal static void WriteDiagramDocument(SectionNode section, string partName, ChartContext3 context)
    {
        var writer = context.GetWriter();
        // Strictness here comes from the context's resolver, while WriteProperty takes it from the
        // writer's level.
        var isStrict = context.GetResolver() == CompatMode.Strict;

        writer.StartDocument(StringTable2.Lookup(-2076337623));
        writer.WriteAttribute(StringTable2.Lookup(-2076337989), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLDiagram, isStrict));
        writer.WriteAttribute(StringTable2.Lookup(-2076319668), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLMain, isStrict));

        Write(section.GetSeriesItems(), context);
        Write(section.GetLayoutProperties(), context);
        Write(section.GetTrendlineItems(), context);
        Write(section.GetShapeProperties(), context);
        // This must run before the extensions are written, so the part name it sets is the one
        // serialized.
        UpdateExtension(section, partName);

        ChartPartWriter.WriteNamedEntries(StringTable2.Lookup(-2076316043), section.GetExtensions(), context);

        writer.EndDocument();
    }

    /// <summary>
    /// A null section writes nothing. The inner element uses the same name as the document root
    /// above, but no extension is updated and no extensions are written.
    /// </summary>
    internal static void WriteNamedDiagramPart(string elementName, SectionNode section, ChartContext3 context)
    {
        if (section != null)
        {
            var writer = context.GetWriter();
            writer.StartElement(elementName);
            writer.WriteIdAttribute(StringTable2.Lookup(-2076312515), section.GetRelationshipId());
            writer.StartElement(StringTable2.Lookup(-2076337623));

            Write(section.GetSeriesItems(), context);
            Write(section.GetLayoutProperties(), context);
            Write(section.GetTrendlineItems(), context);
            Write(section.GetShapeProperties(), context);

            writer.EndElement(StringTable2.Lookup(-2076337623));
            writer.EndElement(elementName);
        }
    }

    /// <summary>
    /// The wrapper element is written even when the array is empty, unlike the trendline list,
    /// which writes nothing when null.
    /// </summary>
    private static void Write(ColumnItem[] items, ChartContext3 context)
    {
        var writer = context.GetWriter();
        writer.StartElement(StringTable2.Lookup(-2076337571));

        foreach (var item in items)
        {
            Write(item, context);
        }

        writer.EndElement(StringTable2.Lookup(-2076337571));
    }

    /// <summary>
    /// A plain item becomes one series. A linked item becomes an outer element with the item's
    /// attributes, holding an element with its value attributes around its own series, then a
    /// second element with the linked item's series. The linked item goes through WriteSeries
    /// directly, so its own link is never followed.
    /// </summary>
    private static void Write(ColumnItem item, ChartContext3 context)
    {
        if (item.GetLinkedItem() == null)
        {
            WriteSeries(item, context);
        }
        else
        {
            var writer = context.GetWriter();
            writer.StartElement(StringTable2.Lookup(-2076319613));

            foreach (string key in item.GetAttributes().Keys)
            {
                writer.WriteAttribute(key, item.GetAttributes()[key]);
            }

            writer.StartElement(StringTable2.Lookup(-2076319526));

            foreach (string key in item.GetValueAttributes().Keys)
            {
                writer.WriteAttribute(key, item.GetValueAttributes()[key]);
            }

            WriteSeries(item, context);
            writer.EndElement(StringTable2.Lookup(-2076319526));

            writer.StartElement(StringTable2.Lookup(-2076319515));
            WriteSeries(item.GetLinkedItem(), context);
            writer.EndElement(StringTable2.Lookup(-2076319515));

            writer.EndElement(StringTable2.Lookup(-2076319613));
        }
    }

    /// <summary>
    /// The index attribute is always written. Order and value kind are left out when they equal
    /// their default strings, and the order attribute shares its name with the trendline one but
    /// has a different default. Trendlines, styles, shape properties and extensions follow in that
    /// fixed order.
    /// </summary>
    private static void WriteSeries(ColumnItem item, ChartContext3 context)
    {
        var writer = context.GetWriter();
        writer.StartElement(StringTable2.Lookup(-2076337587));
        writer.WriteAttribute(StringTable2.Lookup(-2076312799), FlagSetConverter.Format(item.GetIndex()));
        writer.WriteAttributeIfNotDefault(StringTable2.Lookup(-2076907344), FlagSetConverter.Format(item.GetOrder()), StringTable2.Lookup(-2076766339));
        writer.WriteAttributeIfNotDefault(StringTable2.Lookup(-2076312656), FlagSetConverter.Format(item.GetValueKind()), StringTable2.Lookup(-2076847721));

        Write(item.GetTrendlines(), context);
        OfficeMathWriter2.WriteElement(StringTable2.Lookup(-2076316043), item.GetStyles(), context);
        NodeSerializer.WriteNamedNode(StringTable2.Lookup(-2076337544), item.GetShapeProperties(), context);
        ChartPartWriter.WriteNamedEntries(StringTable2.Lookup(-2076316043), item.GetExtensions(), context);

        writer.EndElement(StringTable2.Lookup(-2076337587));
    }

    /// <summary>
    /// A null format writes nothing. Attribute order in the output follows the call order below,
    /// not the bag, and each absent property is skipped. The layout object and text properties are
    /// written as children after all attributes.
    /// </summary>
    private static void Write(ChartAxisFormat format, ChartContext3 context)
    {
        if (format == null)
        {
            return;
        }

        var writer = context.GetWriter();
        writer.StartElement(StringTable2.Lookup(-2076337548));

        var properties = format.GetPropertyBag();
        WriteProperty(ChartPropertyId.LegendPosition, properties, writer);
        WriteProperty(ChartPropertyId.Overlay, properties, writer);
        WriteProperty(ChartPropertyId.NoOverlay, properties, writer);
        WriteProperty(ChartPropertyId.NumberFormat, properties, writer);
        WriteProperty(ChartPropertyId.DisplayUnitsLabel, properties, writer);
        WriteProperty(ChartPropertyId.MajorUnit, properties, writer);
        WriteProperty(ChartPropertyId.MinorUnit, properties, writer);
        WriteProperty(ChartPropertyId.CrossesAt, properties, writer);
        WriteProperty(ChartPropertyId.Min, properties, writer);
        WriteProperty(ChartPropertyId.Max, properties, writer);
        WriteProperty(ChartPropertyId.BaseTimeUnit, properties, writer);
        WriteProperty(ChartPropertyId.MajorTimeUnit, properties, writer);
        WriteProperty(ChartPropertyId.MinorTimeUnit, properties, writer);
        WriteProperty(ChartPropertyId.Perspective, properties, writer);
        WriteProperty(ChartPropertyId.DepthPercent, properties, writer);
        WriteProperty(ChartPropertyId.HeightPercent, properties, writer);
        WriteProperty(ChartPropertyId.GapDepth, properties, writer);
        WriteProperty(ChartPropertyId.GapWidth, properties, writer);
        WriteProperty(ChartPropertyId.HoleSize, properties, writer);
        WriteProperty(ChartPropertyId.FirstSliceAngle, properties, writer);
        WriteProperty(ChartPropertyId.Height, properties, writer);
        WriteProperty(ChartPropertyId.RotationX, properties, writer);
        WriteProperty(ChartPropertyId.RotationY, properties, writer);
        WriteProperty(ChartPropertyId.ChartOffset, properties, writer);
        WriteProperty(ChartPropertyId.FirstRingSlice, properties, writer);
        WriteProperty(ChartPropertyId.SplitX, properties, writer);
        WriteProperty(ChartPropertyId.Thickness, properties, writer);
        WriteProperty(ChartPropertyId.Angle, properties, writer);

        ObjectWriter.WriteObject(StringTable2.Lookup(-2076337564), format.GetLayout(), context);
        ShapeLayoutHelper.WriteNamedNode(StringTable2.Lookup(-2076316043), format.GetTextProperties(), context);

        writer.EndElement(StringTable2.Lookup(-2076337548));
    }

    /// <summary>
    /// Properties with no value are skipped. LegendPosition is cast to Identifier and formatted.
    /// The eight ids from FirstSliceAngle through Angle, except RotationX, must hold boxed ints,
    /// since they are unboxed and scaled by FormatNumber. Every other id writes its raw value
    /// through WriteValueAttribute. Every id the format writer passes has a case, and any other id
    /// writes nothing.
    /// </summary>
    private static void WriteProperty(ChartPropertyId id, ChartPropertyBag properties, XmlWriter writer)
    {
        var value = properties.Get(id);
        if (value == null)
        {
            return;
        }

        var isStrict = writer.GetLevel() == CompatMode.Strict;
        switch (id)
        {
            case ChartPropertyId.LegendPosition:
                writer.WriteAttribute(StringTable2.Lookup(-2076312616), FlagSetConverter.FormatIdentifier((Identifier)value));
                break;

            case ChartPropertyId.Overlay:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076312580), value);
                break;

            case ChartPropertyId.NoOverlay:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076313032), value);
                break;

            case ChartPropertyId.NumberFormat:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076313043), value);
                break;

            case ChartPropertyId.DisplayUnitsLabel:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076313006), value);
                break;

            case ChartPropertyId.MajorUnit:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076312595), value);
                break;

            case ChartPropertyId.MinorUnit:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076312946), value);
                break;

            case ChartPropertyId.CrossesAt:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076313058), value);
                break;

            case ChartPropertyId.Min:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076312904), value);
                break;

            case ChartPropertyId.Max:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076313073), value);
                break;

            case ChartPropertyId.BaseTimeUnit:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076312918), value);
                break;

            case ChartPropertyId.MajorTimeUnit:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076312846), value);
                break;

            case ChartPropertyId.MinorTimeUnit:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076312858), value);
                break;

            case ChartPropertyId.Perspective:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076312303), value);
                break;

            case ChartPropertyId.DepthPercent:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076312924), value);
                break;

            case ChartPropertyId.HeightPercent:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076313017), value);
                break;

            case ChartPropertyId.GapDepth:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076312626), value);
                break;

            case ChartPropertyId.GapWidth:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076312874), value);
                break;

            case ChartPropertyId.HoleSize:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076312896), value);
                break;

            case ChartPropertyId.FirstSliceAngle:
                writer.WriteAttribute(StringTable2.Lookup(-2076312263), FormatNumber((int)value, isStrict));
                break;

            case ChartPropertyId.Height:
                writer.WriteAttribute(StringTable2.Lookup(-2076312280), FormatNumber((int)value, isStrict));
                break;

            case ChartPropertyId.RotationX:
                writer.WriteValueAttribute(StringTable2.Lookup(-2076312307), value);
                break;

            case ChartPropertyId.RotationY:
                writer.WriteAttribute(StringTable2.Lookup(-2076312972), FormatNumber((int)value, isStrict));
                break;

            case ChartPropertyId.ChartOffset:
                writer.WriteAttribute(StringTable2.Lookup(-2076312935), FormatNumber((int)value, isStrict));
                break;

            case ChartPropertyId.FirstRingSlice:
                writer.WriteAttribute(StringTable2.Lookup(-2076312225), FormatNumber((int)value, isStrict));
                break;

            case ChartPropertyId.SplitX:
                writer.WriteAttribute(StringTable2.Lookup(-2076312252), FormatNumber((int)value, isStrict));
                break;

            case ChartPropertyId.Thickness:
                writer.WriteAttribute(StringTable2.Lookup(-2076312223), FormatNumber((int)value, isStrict));
                break;

            case ChartPropertyId.Angle:
                writer.WriteAttribute(StringTable2.Lookup(-2076312181), FormatNumber((int)value, isStrict));
                break;
        }
    }

    /// <summary>
    /// The int is widened to double, passed through NumberFormatter2.Scale, and the result is
    /// formatted with the strict flag.
    /// </summary>
    private static string FormatNumber(int value, bool isStrict)
    {
        return NumberFormatter2.Format(NumberFormatter2.Scale((double)value), isStrict);
    }

    /// <summary>
    /// A null list writes nothing, not even the wrapper, so a series without trendlines gets no
    /// empty element.
    /// </summary>
    private static void Write(NodeEntry[] trendlines, ChartContext3 context)
    {
        if (trendlines == null)
        {
            return;
        }

        var writer = context.GetWriter();
        writer.StartElement(StringTable2.Lookup(-2076337533));

        foreach (var trendline in trendlines)
        {
            Write(trendline, context);
        }

        writer.EndElement(StringTable2.Lookup(-2076337533));
    }

    /// <summary>
    /// Kind, period, intercept and both boolean flags are always written. Order, forward, backward
    /// and name are left out at their defaults, and forward and backward share the series
    /// value-kind default string. An empty name is omitted.
    /// </summary>
    private static void Write(NodeEntry trendline, ChartContext3 context)
    {
        var writer = context.GetWriter();
        writer.StartElement(StringTable2.Lookup(-2076337486));
        writer.WriteAttribute(StringTable2.Lookup(-2076312799), FlagSetConverter.Format(trendline.GetKind()));
        writer.WriteAttributeIfNotDefault(StringTable2.Lookup(-2076907344), FlagSetConverter.Format(trendline.GetOrder()), StringTable2.Lookup(-2076766408));
        writer.WriteAttribute(StringTable2.Lookup(-2076312749), FlagSetConverter.Format(trendline.GetPeriod()));
        writer.WriteAttribute(StringTable2.Lookup(-2076312753), FlagSetConverter.Format(trendline.GetIntercept()));
        writer.WriteBoolAttribute(StringTable2.Lookup(-2076312710), trendline.GetDisplayRSquared());
        writer.WriteBoolAttribute(StringTable2.Lookup(-2076312715), trendline.GetDisplayEquation());
        writer.WriteAttributeIfNotDefault(StringTable2.Lookup(-2076312729), FlagSetConverter.Format(trendline.GetForward()), StringTable2.Lookup(-2076847721));
        writer.WriteAttributeIfNotDefault(StringTable2.Lookup(-2076312682), FlagSetConverter.Format(trendline.GetBackward()), StringTable2.Lookup(-2076847721));
        writer.WriteAttributeIfNotDefault(StringTable2.Lookup(-2076312699), trendline.GetName(), string.Empty);

        writer.EndElement(StringTable2.Lookup(-2076337486));
    }

    /// <summary>
    /// The fill is written only when its kind is not None, and the outline is always written.
    /// </summary>
    private static void Write(ShapeFormat shape, ChartContext3 context)
    {
        var writer = context.GetWriter();
        writer.StartElement(StringTable2.Lookup(-2076337492));

        if (shape.GetFill().GetKind() != FillKind.None)
        {
            NodeWriter.WriteNode(shape.GetFill(), context, false);
        }

        DocumentElementWriter.WriteElement(shape.GetOutline(), context, false);

        writer.EndElement(StringTable2.Lookup(-2076337492));
    }

    /// <summary>
    /// The symbol is written before the outline inside the marker element.
    /// </summary>
    private static void Write(ChartMarker marker, ChartContext3 context)
    {
        var writer = context.GetWriter();
        writer.StartElement(StringTable2.Lookup(-2076337441));
        ChartStringWriter.WriteValue(StringTable2.Lookup(-2076319236), marker.GetSymbol(), context);
        DocumentElementWriter.WriteElement(marker.GetOutline(), context, false);
        writer.EndElement(StringTable2.Lookup(-2076337441));
    }

    /// <summary>
    /// This does nothing unless the section is modified and the part name passes
    /// StringHelper.IsValid. It then looks up one extension by a fixed key and leaves everything
    /// unchanged if that extension is absent.
    /// </summary>
    private static void UpdateExtension(SectionNode section, string partName)
    {
        if (section.IsModified() == false)
        {
            return;
        }

        if (StringHelper.IsValid(partName))
        {
            var extension = section.GetExtensions()[StringTable2.Lookup(-2076988803)];
            if (extension != null)
            {
                extension.SetPartName(partName);
            }
        }
    }
}
