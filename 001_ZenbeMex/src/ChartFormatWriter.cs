/// <summary>
/// Writes chart formatting objects as nested elements through ElementWriter4. Element and attribute
/// names are built by formatting StringTable strings with a caller-supplied name prefix.
/// WriteSeriesGroup and WriteChartGroup pick that prefix from a boolean flag and hand off to their
/// Body methods, which skip null input and, unless forced, default or locked input. Each body opens
/// one element, writes its attributes, and passes child objects to private WriteProperty overloads
/// that open their own nested elements. It then writes extension items and closes the element.
/// Every method pairs its own StartElement and EndElement, so the nesting of the output follows the
/// depth of the calls.
/// </summary>
internal static class ChartFormatWriter
{
    internal static void WriteSeriesGroup(SeriesGroup group, AttributeWriter2 writer, bool isColorVariant)
    {
        // The flag only chooses the prefix. Force is passed as false, so a group whose IsDefault
        // is true writes nothing.
        WriteSeriesGroupBody(isColorVariant ? StringTable.GetString(1247252396) : StringTable.GetString(1247024265), group, writer, false);
    }

    internal static void WriteSeriesGroupBody(string name, SeriesGroup group, AttributeWriter2 writer, bool force)
    {
        if (group == null)
        {
            return;
        }

        // Without force, a default group emits nothing at all, not even an empty element; callers
        // pass force true to write it anyway.
        if (!force && group.IsDefault())
        {
            return;
        }

        // The element name is formatted from the incoming name before the substitution below, so
        // only the names used by the child writers see the replaced prefix.
        string elementName = string.Format(StringTable.GetString(1247592531), name);
        if (name == StringTable.GetString(1247592513))
        {
            name = StringTable.GetString(1247024265);
        }

        // The transform, fill and shadow overloads write through this element-level writer, while
        // the gradient overload and the extension writer take the outer writer and call
        // GetSettings themselves.
        ElementWriter4 elementWriter = writer.GetSettings();
        elementWriter.StartElement(elementName);
        // Transform and fill are used without null checks, so the group must supply both; a null
        // gradient is skipped by its overload.
        WriteProperty(name, group.GetTransform(), elementWriter, writer.GetWarningInfo());
        WriteProperty(name, group.GetFill(), elementWriter);
        WriteProperty(name, group.GetGradient(), writer);
        DrawingWriter.WriteItems(group.GetExtensions(), writer);
        elementWriter.EndElement(elementName);
    }

    private static void WriteProperty(string name, FillTarget fill, ElementWriter4 writer)
    {
        string elementName = string.Format(StringTable.GetString(1247592511), name);
        writer.StartElement(elementName);
        // Two enum values become string attributes whose names combine the prefix with a table
        // string. The effect then goes to the matching overload, which nests its element inside
        // this one.
        writer.WriteStringAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247596243)), DrawingEnumConverter.FormatFillType(fill.GetPrimaryKind()));
        writer.WriteStringAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247079222)), DrawingEnumConverter.FormatShapeFill(fill.GetSecondaryKind()));
        WriteProperty(name, fill.GetEffect(), writer);
        writer.EndElement(elementName);
    }

    private static void WriteProperty(string name, GradientFill gradient, AttributeWriter2 writer)
    {
        if (gradient == null)
        {
            return;
        }

        ElementWriter4 elementWriter = writer.GetSettings();
        string elementName = string.Format(StringTable.GetString(1247592492), name);
        elementWriter.StartElement(elementName);
        // The first colour goes through WriteColor, while the second and direction colours go
        // through WriteColorOverride. Each is written under an attribute name formatted from the
        // prefix.
        ColorValue2 color = gradient.GetFirstColor();
        ColorWriter.WriteColor(string.Format(StringTable.GetString(1247592465), name), color.GetRed(), color.GetGreen(), color.GetBlue(), elementWriter);
        color = gradient.GetSecondColor();
        ColorWriter.WriteColorOverride(string.Format(StringTable.GetString(1247592448), name), color.GetRed(), color.GetGreen(), color.GetBlue(), elementWriter);
        color = gradient.GetDirectionColor();
        ColorWriter.WriteColorOverride(string.Format(StringTable.GetString(1247594481), name), color.GetRed(), color.GetGreen(), color.GetBlue(), elementWriter);
        DrawingWriter.WriteItems(gradient.GetExtensions(), writer);
        elementWriter.EndElement(elementName);
    }

    private static void WriteProperty(string name, GraphicTransform transform, ElementWriter4 writer, ExportMode3 mode)
    {
        // Only VeryHighQuality switches AngleConverter to its high-quality form; every other mode
        // uses the standard form.
        bool highQuality = mode == ExportMode3.VeryHighQuality;
        string elementName = string.Format(StringTable.GetString(1247594476), name);
        writer.StartElement(elementName);
        writer.WriteStringAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247248637)), DrawingEnumConverter.FormatBool(transform.GetBrush()));
        // Attributes holding neutral values are omitted. An angle close to 180 skips the matrix
        // value, and a scale close to 1.0 skips the scale. For example, scale 1.0 writes nothing,
        // while scale 1.5 writes an angle string.
        if (!MathUtil.AreClose(transform.GetMatrix().GetAngle(), 180.0))
        {
            writer.WriteValueAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247596233)), transform.GetMatrix().GetValue());
        }

        if (!MathUtil.AreClose(transform.GetScale(), 1.0))
        {
            writer.WriteStringAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247596231)), AngleConverter.ToAngleString(transform.GetScale(), highQuality));
        }

        WriteProperty(name, transform.GetEffect(), writer);
        writer.EndElement(elementName);
    }

    private static void WriteProperty(string name, ShadowSet shadow, ElementWriter4 writer)
    {
        if (shadow == null)
        {
            return;
        }

        string elementName = string.Format(StringTable.GetString(1247594451), name);
        writer.StartElement(elementName);
        // Kind, direction and preset are written as raw values, in this fixed order.
        writer.WriteValueAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247596203)), shadow.GetKind().GetValue());
        writer.WriteValueAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247596193)), shadow.GetDirection().GetValue());
        writer.WriteValueAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247158431)), shadow.GetPreset().GetValue());
        writer.EndElement(elementName);
    }

    internal static void WriteChartGroup(StyleSettings settings, AttributeWriter2 writer, bool isColorVariant)
    {
        WriteChartGroupBody(isColorVariant ? StringTable.GetString(1247252396) : StringTable.GetString(1247024265), settings, writer, false);
    }

    internal static void WriteChartGroupBody(string name, StyleSettings settings, AttributeWriter2 writer, bool force)
    {
        if (settings == null)
        {
            return;
        }

        // Here the skip test is IsLocked rather than a default check; force true writes locked
        // settings as well.
        if (!force && settings.IsLocked())
        {
            return;
        }

        // The second placeholder of the element name depends on whether the prefix equals the
        // colour-variant string, so the two forms produce different element names.
        string kind = name == StringTable.GetString(1247252396) ? StringTable.GetString(1247594445) : StringTable.GetString(1247604675);
        string elementName = string.Format(StringTable.GetString(1247188995), name, kind);
        ElementWriter4 elementWriter = writer.GetSettings();
        elementWriter.StartElement(elementName);
        elementWriter.WriteNumberAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247596364)), settings.GetHeight());
        elementWriter.WriteNumberAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247596339)), settings.GetWidth());
        // Mode is formatted through DrawingEnumConverter, and an extra table string is passed as a
        // third argument to WriteValueAttribute.
        elementWriter.WriteValueAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247596332)), DrawingEnumConverter.FormatShapeFormat(settings.GetMode()), StringTable.GetString(1247252575));
        elementWriter.WriteNumberAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247022057)), settings.GetOpacity());
        // Start and end brushes share one overload and differ only in the part string placed into
        // the element name. A null brush writes nothing.
        WriteProperty(name, StringTable.GetString(1247596305), settings.GetStartBrush(), elementWriter);
        WriteProperty(name, StringTable.GetString(1247596300), settings.GetEndBrush(), elementWriter);
        // The end pen goes through a WriteProperty overload and the start pen through
        // WriteNestedShapeProperties. Both write the same inner content via ChartXmlWriter3 and
        // differ only in the wrapping element name.
        WriteProperty(name, settings.GetEndPen(), writer);
        WriteNestedShapeProperties(name, settings.GetStartPen(), writer);
        // Unlike WriteSeriesGroupBody, the extensions here are written under a fixed table string
        // rather than the prefix.
        DrawingWriter.WriteItemsNamed(StringTable.GetString(1247024265), settings.GetExtensions(), writer);
        elementWriter.EndElement(elementName);
    }

    private static void WriteProperty(string name, ColorSource color, AttributeWriter2 writer)
    {
        if (color == null)
        {
            return;
        }

        string elementName = string.Format(StringTable.GetString(1247594431), name);
        writer.GetSettings().StartElement(elementName);
        // The colour content is written by ChartXmlWriter3 with the same prefix, between this
        // element's start and end.
        ChartXmlWriter3.WriteNamedChartElement(name, color, writer);
        writer.GetSettings().EndElement(elementName);
    }

    private static void WriteNestedShapeProperties(string name, ColorSource color, AttributeWriter2 writer)
    {
        if (color == null)
        {
            return;
        }

        string elementName = string.Format(StringTable.GetString(1247594400), name);
        writer.GetSettings().StartElement(elementName);
        ChartXmlWriter3.WriteNamedChartElement(name, color, writer);
        writer.GetSettings().EndElement(elementName);
    }

    private static void WriteProperty(string name, string part, Brush2 brush, ElementWriter4 writer)
    {
        if (brush == null)
        {
            return;
        }

        string elementName = string.Format(StringTable.GetString(1247188995), name, part);
        writer.StartElement(elementName);
        // Count and index are raw values. The round kind is written as a boolean string under the
        // same table key that the transform uses for its brush flag.
        writer.WriteValueAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247022073)), brush.GetCount());
        writer.WriteValueAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247024233)), brush.GetIndex());
        writer.WriteStringAttribute(ErrorMessages3.FormatMessage(name, StringTable.GetString(1247248637)), DrawingEnumConverter.FormatBool(brush.GetRoundKind()));
        writer.EndElement(elementName);
    }
}
