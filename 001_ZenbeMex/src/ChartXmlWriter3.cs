/*
 * Writes a chart color as one XML element whose name is built from a caller-supplied prefix, and
 * picks the element layout from the color's kind. WriteNamedChartElement switches on GetKind and
 * casts the color to the matching concrete type, so each kind must be backed by that type or the
 * cast throws InvalidCastException. Every per-kind writer opens the element and writes its
 * attributes through the writer's ElementWriter4. It then passes the color's transforms and the
 * same prefix to ListenerBroadcaster.NotifyAll, and finally closes the element. Several values are
 * formatted differently when the writer's export mode is ExportMode3.Strict.
 */
using System;

/// <summary>
/// Writes chart color elements.
/// </summary>
internal static class ChartXmlWriter3
{
    /// <summary>
    /// Uses a fixed prefix from the string table; callers that need another prefix call
    /// WriteNamedChartElement directly.
    /// </summary>
    internal static void WriteChartElement(ColorSource color, AttributeWriter2 writer)
    {
        WriteNamedChartElement(StringTable.GetString(1247024265), color, writer);
    }

    internal static void WriteNamedChartElement(string prefix, ColorSource color, AttributeWriter2 writer)
    {
        // A null color writes nothing, not even an empty element.
        if (color == null)
            return;

        switch (color.GetKind())
        {
            case ColorKind.Rgb:
                WriteColor(prefix, (HexColorBrush) color, writer);
                return;
            case ColorKind.Hsl:
                WriteColor(prefix, (RotationEffect) color, writer);
                return;
            case ColorKind.ScRgb:
                WriteColor(prefix, (FillFormat) color, writer);
                return;
            case ColorKind.Placeholder:
                WriteColor(prefix, (DelegatingNode) color, writer);
                return;
            case ColorKind.Preset:
                WriteColor(prefix, (PresetColor) color, writer);
                return;
            case ColorKind.Scheme:
                WriteColor(prefix, (ThemeColorReference) color, writer);
                return;
            case ColorKind.System:
                WriteColor(prefix, (TextCriterion) color, writer);
                return;
            // Any kind outside the seven handled cases throws ArgumentException, and nothing is
            // written.
            default:
                throw new ArgumentException(StringTable.GetString(1247592320));
        }
    }

    private static void WriteColor(string prefix, HexColorBrush color, AttributeWriter2 writer)
    {
        string element = string.Format(StringTable.GetString(1247592295), prefix);
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(element);
        // The brush's hex string becomes the value attribute, and WriteAlternateText then adds its
        // attributes to this same open element, before NotifyAll runs.
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247260259)), color.GetHexString());
        WriteAlternateText(color, writer);
        ListenerBroadcaster.NotifyAll(prefix, color.GetTransforms(), writer);
        xml.WriteEndElement(element);
    }

    /// <summary>
    /// Adds four attributes to the element the caller has open, so it must run while that element
    /// is still open. With no alternate text it adds nothing.
    /// </summary>
    private static void WriteAlternateText(HexColorBrush color, AttributeWriter2 writer)
    {
        if (color.GetAlternateText() == null)
            return;

        ElementWriter4 xml = writer.GetSettings();
        string attribute = string.Format(StringTable.GetString(1247592277), StringTable.GetString(1246957978));
        bool isStrict = writer.GetWarningInfo() == ExportMode3.Strict;
        // The markup-compatibility namespace string depends on strict or non-strict export, so the
        // same color can yield different attribute values in each mode.
        string compatibilityNamespace = NamespaceRegistry.GetPartName(OpenXmlNamespace.MarkupCompatibility, isStrict);
        xml.WriteAttribute(attribute, color.GetAlternateText());
        xml.WriteAttribute(StringTable.GetString(1247592239), StringTable.GetString(1246957978));
        xml.WriteAttribute(StringTable.GetString(1247592220), StringTable.GetString(1247592204));
        xml.WriteAttribute(StringTable.GetString(1247593989), compatibilityNamespace);
    }

    private static void WriteColor(string prefix, RotationEffect color, AttributeWriter2 writer)
    {
        string element = string.Format(StringTable.GetString(1247592136), prefix);
        ElementWriter4 xml = writer.GetSettings();
        bool isStrict = writer.GetWarningInfo() == ExportMode3.Strict;
        xml.WriteStartElement(element);
        // The rotation is written as an integer through WriteAttributeValue. The two ratios below
        // go through AngleConverter.ToPercentString with the strict flag.
        xml.WriteAttributeValue(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247600510)), color.GetRotation().ToInt32());
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247260132)), AngleConverter.ToPercentString(color.GetFirstRatio(), isStrict));
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247260186)), AngleConverter.ToPercentString(color.GetSecondRatio(), isStrict));
        ListenerBroadcaster.NotifyAll(prefix, color.GetTransforms(), writer);
        xml.WriteEndElement(element);
    }

    private static void WriteColor(string prefix, FillFormat color, AttributeWriter2 writer)
    {
        string element = string.Format(StringTable.GetString(1247592127), prefix);
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(element);
        // Red, green and blue are written in that order, each as its own percentage attribute
        // built by WritePercentage.
        WritePercentage(writer, prefix, StringTable.GetString(1247024161), color.GetRed());
        WritePercentage(writer, prefix, StringTable.GetString(1247080718), color.GetGreen());
        WritePercentage(writer, prefix, StringTable.GetString(1247037710), color.GetBlue());
        ListenerBroadcaster.NotifyAll(prefix, color.GetTransforms(), writer);
        xml.WriteEndElement(element);
    }

    private static void WritePercentage(AttributeWriter2 writer, string prefix, string name, double value)
    {
        // A NaN channel is written as 0 instead of failing; for example, a NaN red value becomes
        // the percent text for 0d.
        string text = AngleConverter.ToPercentString(!MathUtil.IsNaN(value) ? value : 0d, writer.GetWarningInfo() == ExportMode3.Strict);
        writer.GetSettings().WriteAttribute(ErrorMessages3.FormatMessage(prefix, name), text);
    }

    private static void WriteColor(string prefix, DelegatingNode color, AttributeWriter2 writer)
    {
        string element = string.Format(StringTable.GetString(1247592108), prefix);
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(element);
        // The value attribute here is a fixed string-table entry, not data from the color, so
        // every placeholder color writes the same value.
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247260259)), StringTable.GetString(1247257453));
        ListenerBroadcaster.NotifyAll(prefix, color.GetTransforms(), writer);
        xml.WriteEndElement(element);
    }

    private static void WriteColor(string prefix, PresetColor color, AttributeWriter2 writer)
    {
        string element = string.Format(StringTable.GetString(1247592080), prefix);
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(element);
        // The preset's name is written exactly as the color returns it.
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247260259)), color.GetName());
        ListenerBroadcaster.NotifyAll(prefix, color.GetTransforms(), writer);
        xml.WriteEndElement(element);
    }

    private static void WriteColor(string prefix, ThemeColorReference color, AttributeWriter2 writer)
    {
        string element = string.Format(StringTable.GetString(1247592108), prefix);
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(element);
        // ThemeColorNames.ToSchemeName maps the referenced scheme color to the name written in the
        // value attribute.
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247260259)), ThemeColorNames.ToSchemeName(color.Color()));
        ListenerBroadcaster.NotifyAll(prefix, color.GetTransforms(), writer);
        xml.WriteEndElement(element);
    }

    private static void WriteColor(string prefix, TextCriterion color, AttributeWriter2 writer)
    {
        string element = string.Format(StringTable.GetString(1247592070), prefix);
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(element);
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247260259)), color.Label());
        // A system color writes two attributes: its label as the value attribute and a second
        // attribute from color.Value().
        xml.WriteAttributeValue(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247600550)), color.Value(), string.Empty);
        ListenerBroadcaster.NotifyAll(prefix, color.GetTransforms(), writer);
        xml.WriteEndElement(element);
    }
}
