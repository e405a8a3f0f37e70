/*
 * Writes a fill object as drawing XML, choosing the element writer from the fill's kind: picture,
 * gradient, no fill, group, pattern or solid. Inherited fills write nothing, and any other kind
 * throws ArgumentException. Each writer takes its element writer from the AttributeWriter2. Strict
 * output is detected by GetWarningInfo reporting ExportMode3.Strict. useAlternatePrefix switches
 * the prefix or element name for gradient, solid and group fills, while forceColors affects only
 * pattern colors. Picture fills also write an image reference carrying the embed and link
 * attributes.
 */
using System;

/// <summary>
/// Writes fill elements of drawing markup.
/// </summary>
internal static class DocumentXmlWriter2
{
    /// <summary>
    /// This overload leaves forceColors off.
    /// </summary>
    internal static void WriteNode(FillFormat2 fill, AttributeWriter2 writer, bool useAlternatePrefix)
    {
        WriteNode(fill, writer, useAlternatePrefix, false);
    }

    internal static void WriteNode(FillFormat2 fill, AttributeWriter2 writer, bool useAlternatePrefix, bool forceColors)
    {
        // A null fill writes no element at all.
        if (fill == null)
            return;

        switch (fill.FillKind())
        {
            // Picture fills always use the default prefix, because useAlternatePrefix is not
            // passed to WriteField.
            case TextRunKind.Picture:
                WriteField(StringTable.Get(1247024265), (ChildNode4)fill, writer);
                return;
            case TextRunKind.Gradient:
                WriteGradientFill((TableNode2)fill, writer, useAlternatePrefix);
                return;
            case TextRunKind.NoFill:
                WriteNoFill(writer);
                return;
            case TextRunKind.Group:
                WriteGroupFill(writer, useAlternatePrefix);
                return;
            case TextRunKind.Pattern:
                WritePatternFill((PatternShading)fill, writer, forceColors);
                return;
            case TextRunKind.Solid:
                WriteSolidFill((FormulaNode)fill, writer, useAlternatePrefix);
                return;
            // An inherited fill emits no child element.
            case TextRunKind.Inherited:
                return;
            default:
                throw new ArgumentException(StringTable.Get(1247586727));
        }
    }

    internal static void WriteField(string prefix, ChildNode4 fill, AttributeWriter2 writer)
    {
        ElementWriter4 xml = writer.GetSettings();
        bool isStrict = writer.GetWarningInfo() == ExportMode3.Strict;
        string elementName = string.Format(StringTable.Get(1247586695), prefix);
        xml.WriteStartElement(elementName);
        // The DPI attribute is written only when it is positive.
        if (fill.GetDpi() > 0u)
            xml.WriteOptionalAttribute(StringTable.Get(1247030095), fill.GetDpi());
        // The tile flag is written for a TiledImageFill mode or when Tile is false. A non-tiled
        // mode with Tile true therefore writes no tile attribute.
        if (fill.GetFillMode() is TiledImageFill || !fill.Tile())
            xml.WriteBoolAttribute(StringTable.Get(1247595035), fill.Tile());
        WriteRelationshipRef(fill.GetImage(), writer, StringTable.Get(1247586676));
        ReportWriter4.WriteMarginSet(fill.GetSourceRect(), StringTable.Get(1247024265), StringTable.Get(1247594997), false, xml, isStrict);
        fill.GetFillMode().ApplyLineStyle(writer);
        xml.WriteEndElement(elementName);
    }

    internal static void WriteRelationshipRef(ObjectNode image, AttributeWriter2 writer, string elementName)
    {
        ElementWriter4 xml = writer.GetSettings();
        bool isStrict = writer.GetWarningInfo() == ExportMode3.Strict;
        xml.WriteStartElement(elementName);
        WriteRelationshipAttributes(image, writer);
        // The compression attribute appears only for a nonzero state.
        if ((int)image.GetCompressionState() != 0)
            xml.WriteAttribute(StringTable.Get(1247594972), DrawingEnumConverter.FormatShapePicture(image.GetCompressionState()));
        // The relationships namespace name differs between strict and transitional output.
        xml.WriteAttribute(StringTable.Get(1247591340), NamespaceRegistry.GetPartName(OpenXmlNamespace.Relationships, isStrict));
        NodeWriter.WriteAll(image.GetEffects(), writer);
        DrawingWriter.WriteItems(image.GetExtensions(), writer);
        xml.WriteEndElement(elementName);
    }

    internal static void WriteRelationshipAttributes(ObjectNode image, AttributeWriter2 writer)
    {
        ElementWriter4 xml = writer.GetSettings();
        // The embed id comes from the writer's image reference for the bytes. The link id comes
        // from the escaped link path. Either, both or neither may be written.
        if (image.HasImageBytes())
        {
            string embedId = writer.GetImageReference(image.GetImageBytes());
            xml.WriteAttribute(StringTable.Get(1247586663), embedId);
        }

        if (StringHelper.HasValue(image.GetLinkPath()))
        {
            string linkId = writer.GetEscapedText(image.GetLinkPath());
            xml.WriteAttribute(StringTable.Get(1247586641), linkId);
        }
    }

    private static void WritePatternFill(PatternShading pattern, AttributeWriter2 writer, bool forceColors)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247586636));
        xml.WriteAttribute(StringTable.Get(1247248637), DrawingEnumConverter.FormatPatternType(pattern.GetPattern()));

        ColorSource backgroundColor = pattern.GetBackgroundColor();
        // A color element is written when the color is not empty. With forceColors it is also
        // written for an empty color of theme kind. The background color is written before the
        // foreground color.
        if (!backgroundColor.IsEmpty() || forceColors && backgroundColor.GetKind() == ColorKind.Theme)
        {
            xml.WriteStartElement(StringTable.Get(1247586611));
            ChartXmlWriter3.WriteChartElement(pattern.GetBackgroundColor(), writer);
            xml.WriteEndElement(StringTable.Get(1247586611));
        }

        ColorSource foregroundColor = pattern.GetForegroundColor();
        if (!foregroundColor.IsEmpty() || forceColors && foregroundColor.GetKind() == ColorKind.Theme)
        {
            xml.WriteStartElement(StringTable.Get(1247586605));
            ChartXmlWriter3.WriteChartElement(pattern.GetForegroundColor(), writer);
            xml.WriteEndElement(StringTable.Get(1247586605));
        }

        xml.WriteEndElement(StringTable.Get(1247586636));
    }

    private static void WriteGradientFill(TableNode2 gradient, AttributeWriter2 writer, bool useAlternatePrefix)
    {
        ElementWriter4 xml = writer.GetSettings();
        bool isStrict = writer.GetWarningInfo() == ExportMode3.Strict;
        // The same prefix choice appears in every gradient, stop and solid writer, so the
        // alternate and default element sets stay consistent within one fill.
        string prefix = useAlternatePrefix ? StringTable.Get(1247252396) : StringTable.Get(1247024265);
        string elementName = string.Format(StringTable.Get(1247586591), prefix);
        xml.WriteStartElement(elementName);
        xml.WriteOptionalAttribute(StringTable.Get(1247250646), DrawingEnumConverter.FormatShapeGradient(gradient.GetGradientPath()), StringTable.Get(1247103498));
        xml.WriteBoolAttribute(StringTable.Get(1247595035), gradient.Tile());
        WriteGradientStops(gradient, writer, useAlternatePrefix);
        gradient.GetShade().Write(writer, useAlternatePrefix);
        ReportWriter4.WriteMarginSet(gradient.GetTileRect(), prefix, StringTable.Get(1247595012), false, xml, isStrict);
        xml.WriteEndElement(elementName);
    }

    private static void WriteGradientStops(TableNode2 gradient, AttributeWriter2 writer, bool useAlternatePrefix)
    {
        ElementWriter4 xml = writer.GetSettings();
        string elementName = useAlternatePrefix ? StringTable.Get(1247586558) : StringTable.Get(1247586572);
        xml.WriteStartElement(elementName);
        foreach (GradientStop stop in gradient.GetStops())
            WriteGradientStop(stop, writer, useAlternatePrefix);
        xml.WriteEndElement(elementName);
    }

    private static void WriteGradientStop(GradientStop stop, AttributeWriter2 writer, bool useAlternatePrefix)
    {
        bool isStrict = writer.GetWarningInfo() == ExportMode3.Strict;
        ElementWriter4 xml = writer.GetSettings();
        string prefix = useAlternatePrefix ? StringTable.Get(1247252396) : StringTable.Get(1247024265);
        string elementName = string.Format(StringTable.Get(1247586542), prefix);
        xml.WriteStartElement(elementName);
        // In strict mode the normalized position is stored back into the stop itself. The gradient
        // therefore keeps the normalized value after writing.
        if (isStrict)
            stop.SetPosition(AngleConverter.Normalize(stop.GetPosition()));
        // Both the attribute name and the position format depend on the prefix mode and on
        // strictness.
        xml.WriteAttribute(useAlternatePrefix ? StringTable.Get(1247586521) : StringTable.Get(1247158299), AngleConverter.FormatPosition(stop.GetPosition(), isStrict));
        ChartXmlWriter3.WriteNamedChartElement(prefix, stop.GetColor(), writer);
        xml.WriteEndElement(elementName);
    }

    private static void WriteSolidFill(FormulaNode solid, AttributeWriter2 writer, bool useAlternatePrefix)
    {
        ElementWriter4 xml = writer.GetSettings();
        string prefix = useAlternatePrefix ? StringTable.Get(1247252396) : StringTable.Get(1247024265);
        string elementName = string.Format(StringTable.Get(1247586507), prefix);
        ColorSource color;
        // A simple, non-theme color is written through a new ColorSource built from
        // ColorValue.Default, with only the original value copied in. Theme or non-simple colors
        // are written as they are.
        if (solid.UsesSimpleColor() && solid.GetColor().GetKind() != ColorKind.Theme)
        {
            color = ColorSource.Create(ColorValue.Default);
            color.SetValue(solid.GetColor().GetValue());
        }
        else
        {
            color = solid.GetColor();
        }

        xml.WriteStartElement(elementName);
        ChartXmlWriter3.WriteNamedChartElement(prefix, color, writer);
        xml.WriteEndElement(elementName);
    }

    private static void WriteGroupFill(AttributeWriter2 writer, bool useAlternatePrefix)
    {
        writer.GetSettings().WriteEmptyElement(useAlternatePrefix ? StringTable.Get(1247586472) : StringTable.Get(1247586495));
    }

    private static void WriteNoFill(AttributeWriter2 writer)
    {
        writer.GetSettings().WriteEmptyElement(StringTable.Get(1247586463));
    }
}
