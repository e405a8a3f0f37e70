/// <summary>
/// Writes one color object as an XML element whose form depends on the color's kind, with a prefix
/// that shapes both the element name (through string.Format) and every attribute name (through
/// NameBuilder.Combine). Each kind-specific writer follows the same order: open the element on the
/// context's writer, write its attributes, call Broadcaster.Broadcast with the color's transforms,
/// then close the element. Broadcast runs after the attributes, so all attributes are written
/// before anything Broadcast adds inside the element. The context's resolver decides strict mode,
/// which changes how numbers are formatted and which compatibility namespace is looked up.
/// </summary>
internal static class ChartXmlWriter {
    internal static void WriteChart(ColorConverter4 color, IDocumentContext2 context) {
        // Uses a default prefix taken from the string table, so callers without a prefix get the
        // same output as the three-argument overload.
        WriteChart(StringTable2.Lookup(-2076887082), color, context);
    }
    internal static void WriteChart(string prefix, ColorConverter4 color, IDocumentContext2 context) {
        // A null color writes nothing at all, not even an empty element.
        if (color == null) {
            return;
        }
        // Each case casts to the concrete type that goes with the reported kind; if GetColorType
        // disagrees with the runtime type, the cast throws InvalidCastException.
        switch (color.GetColorType()) {
        case ColorKind.Srgb:
            WriteSrgbColor(prefix, (LinkNode)color, context);
            return;
        case ColorKind.Hsl:
            WriteHslColor(prefix, (Table2)color, context);
            return;
        case ColorKind.ScRgb:
            WriteScRgbColor(prefix, (RgbColor)color, context);
            return;
        case ColorKind.Placeholder:
            WritePlaceholderColor(prefix, (WrappedNode2)color, context);
            return;
        case ColorKind.Preset:
            WritePresetColor(prefix, (StringLiteralExpression)color, context);
            return;
        case ColorKind.Scheme:
            WriteSchemeColor(prefix, (TextSpan2)color, context);
            return;
        case ColorKind.SystemColor:
            WriteSystemColor(prefix, (Document5)color, context);
            return;
        default:
            // Any kind without a case, including one added to ColorKind later, ends here with an
            // ArgumentException, so each new kind needs its own case above.
            throw new System.ArgumentException(StringTable2.Lookup(-2076337868));
        }
    }
    private static void WriteSrgbColor(string prefix, LinkNode color, IDocumentContext2 context) {
        string elementName = string.Format(StringTable2.Lookup(-2076337845), prefix);
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(elementName);
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076800189)), color.GetHexValue());
        // The extension attributes go after the value attribute and before the transforms, so they
        // stay on this element's start tag.
        WriteExtensionNamespaces(color, context);
        Broadcaster.Broadcast(prefix, color.GetTransforms(), context);
        writer.WriteEndElement(elementName);
    }
    private static void WriteExtensionNamespaces(LinkNode color, IDocumentContext2 context) {
        // Colors with no extension URI get no extra namespace attributes at all.
        if (color.GetExtensionUri() == null) {
            return;
        }
        ElementWriter3 writer = context.GetLoader();
        // The attribute name is built from two table strings, and the second of them is written
        // again as a value on a later line.
        string attributeName = string.Format(StringTable2.Lookup(-2076337799), StringTable2.Lookup(-2077081678));
        // Strict mode selects which variant of the markup-compatibility namespace is returned.
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        string compatibilityNamespace = NamespaceRegistry.LookupNamespace(OpenXmlPartKind.MarkupCompatibility, isStrict);
        writer.WriteAttribute(attributeName, color.GetExtensionUri());
        writer.WriteAttribute(StringTable2.Lookup(-2076337773), StringTable2.Lookup(-2077081678));
        writer.WriteAttribute(StringTable2.Lookup(-2076337792), StringTable2.Lookup(-2076337744));
        writer.WriteAttribute(StringTable2.Lookup(-2076319575), compatibilityNamespace);
    }
    private static void WriteHslColor(string prefix, Table2 color, IDocumentContext2 context) {
        string elementName = string.Format(StringTable2.Lookup(-2076337668), prefix);
        ElementWriter3 writer = context.GetLoader();
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        writer.WriteStartElement(elementName);
        // Hue goes through WriteOptionalAttribute after ToAngle conversion, while saturation and
        // luminance below are always written as numbers formatted for the current mode.
        writer.WriteOptionalAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076313310)), color.GetHue().ToAngle());
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076800060)), NumberFormatter2.Format(color.GetSaturation(), isStrict));
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076800070)), NumberFormatter2.Format(color.GetLuminance(), isStrict));
        Broadcaster.Broadcast(prefix, color.GetTransforms(), context);
        writer.WriteEndElement(elementName);
    }
    private static void WriteScRgbColor(string prefix, RgbColor color, IDocumentContext2 context) {
        string elementName = string.Format(StringTable2.Lookup(-2076337693), prefix);
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(elementName);
        // Components are written in blue, green, red order. Each one goes through WriteComponent,
        // which applies the NaN rule.
        WriteComponent(context, prefix, StringTable2.Lookup(-2076887506), color.Blue());
        WriteComponent(context, prefix, StringTable2.Lookup(-2076847122), color.Green());
        WriteComponent(context, prefix, StringTable2.Lookup(-2076873746), color.Red());
        Broadcaster.Broadcast(prefix, color.GetTransforms(), context);
        writer.WriteEndElement(elementName);
    }
    private static void WriteComponent(IDocumentContext2 context, string prefix, string name, double value) {
        // A NaN component is written as 0, so no NaN text reaches the output, and the number
        // format follows strict mode.
        string text = NumberFormatter2.Format(!MathUtil.IsNaN(value) ? value : 0d, context.GetResolver() == CompatMode.Strict);
        context.GetLoader().WriteAttribute(NameBuilder.Combine(prefix, name), text);
    }
    private static void WritePlaceholderColor(string prefix, WrappedNode2 color, IDocumentContext2 context) {
        // The element-name format is the same one the scheme writer uses.
        string elementName = string.Format(StringTable2.Lookup(-2076338160), prefix);
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(elementName);
        // The value attribute is a fixed table string, so nothing from the placeholder object
        // except its transforms reaches the output.
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076800189)), StringTable2.Lookup(-2076799923));
        Broadcaster.Broadcast(prefix, color.GetTransforms(), context);
        writer.WriteEndElement(elementName);
    }
    private static void WritePresetColor(string prefix, StringLiteralExpression color, IDocumentContext2 context) {
        string elementName = string.Format(StringTable2.Lookup(-2076338172), prefix);
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(elementName);
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076800189)), color.GetValue());
        Broadcaster.Broadcast(prefix, color.GetTransforms(), context);
        writer.WriteEndElement(elementName);
    }
    private static void WriteSchemeColor(string prefix, TextSpan2 color, IDocumentContext2 context) {
        string elementName = string.Format(StringTable2.Lookup(-2076338160), prefix);
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(elementName);
        // The theme color enum is turned into its text form by ThemeColorConverter before it is
        // written.
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076800189)), ThemeColorConverter.FormatThemeColor(color.GetThemeColor()));
        Broadcaster.Broadcast(prefix, color.GetTransforms(), context);
        writer.WriteEndElement(elementName);
    }
    private static void WriteSystemColor(string prefix, Document5 color, IDocumentContext2 context) {
        string elementName = string.Format(StringTable2.Lookup(-2076338134), prefix);
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(elementName);
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076800189)), color.GetSystemColorName());
        // The last-color attribute is optional and is passed along with string.Empty as the extra
        // argument.
        writer.WriteOptionalAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076313334)), color.GetLastColor(), string.Empty);
        Broadcaster.Broadcast(prefix, color.GetTransforms(), context);
        writer.WriteEndElement(elementName);
    }
}
