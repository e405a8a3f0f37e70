/*
 * Serialises a theme into XML through the context's writer, either as a full theme or as an
 * override. WriteTheme opens the root and sets the DrawingML main namespace for strict or
 * non-strict mode. It then writes the color scheme, the font scheme with major and minor fonts,
 * and the format scheme, in that order. A full theme also gets a name attribute and a wrapping
 * element around those three. After the wrapper come the object defaults, elements copied from the
 * theme's source part, and list entries. Every helper writes through the same context writer, so
 * each must close exactly the elements it opens.
 */
using System;
using System.Collections.Generic;

using ZenbeMex.Themes;

internal sealed class ThemeXmlWriter
{
    public ThemeXmlWriter()
    {
    }

    /// <summary>
    /// isOverride selects the root name and skips the name attribute, the wrapper element, the
    /// object defaults, the copied elements and the entries.
    /// </summary>
    internal static void WriteTheme(ChartContext3 context, Theme theme, bool isOverride)
    {
        IndentedXmlWriter writer = context.GetWriter();
        string rootName = isOverride ? StringTable2.Lookup(-2076435162) : StringTable2.Lookup(-2076435148);

        writer.WriteStartDocumentWithStandalone(true);
        writer.WriteStartElement(rootName);
        // The namespace lookup asks for the strict form only when the context resolver is Strict.
        writer.WriteAttribute(StringTable2.Lookup(-2076319668),
            NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLMain, context.GetResolver() == CompatMode.Strict));

        if (!isOverride)
        {
            writer.WriteAttribute(StringTable2.Lookup(-2076914704), theme.GetName());
            writer.WriteStartElement(StringTable2.Lookup(-2076435128));
        }

        WriteColorScheme(writer, theme.GetColors());

        writer.WriteStartElement(StringTable2.Lookup(-2076435086));
        writer.WriteAttribute(StringTable2.Lookup(-2076914704), theme.GetFontSchemeName());
        writer.WriteStartElement(StringTable2.Lookup(-2076435097));
        WriteFonts(writer, theme.MajorFonts);
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076435097));
        writer.WriteStartElement(StringTable2.Lookup(-2076435051));
        WriteFonts(writer, theme.MinorFonts);
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076435051));
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076435086));

        // For full themes the format scheme still sits inside the wrapper, so the wrapper is
        // closed only after this call.
        WriteFormatScheme(context, theme.GetFormatScheme());

        if (!isOverride)
        {
            writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076435128));
            WriteObjectDefaults(context, theme.GetObjectDefaults());
            WriteExtraElements(context, theme);
            // Entries are written after the wrapper is closed, following the copied elements.
            ChartPartWriter.WriteEntries(((IListHolder)theme).TabStops(), (IDocumentContext2)context);
        }

        writer.WriteFullEndElementNamed(rootName);
        writer.EndDocument();
        writer.FlushWriter();
    }

    /// <summary>
    /// Writes one element per theme color that has a value. Each element name is a fixed prefix
    /// plus the formatted color name, and the same name closes it.
    /// </summary>
    private static void WriteColorScheme(IndentedXmlWriter writer, ThemeColors colors)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076435013));
        writer.WriteAttribute(StringTable2.Lookup(-2076914704), colors.GetName());

        foreach (ThemeColor color in ThemeColors.AllColors)
        {
            // These four colors are skipped even when they have a value.
            if (color == ThemeColor.Background1 || color == ThemeColor.Background2 ||
                color == ThemeColor.Text1 || color == ThemeColor.Text2)
            {
                continue;
            }

            ColorConverter4 value = colors.GetColor(color);
            // Colors with no value are left out entirely rather than written as empty elements.
            if (value == null)
            {
                continue;
            }

            writer.WriteStartElement(StringTable2.Lookup(-2076435031) + ThemeColorConverter.FormatThemeColor(color));

            // The kind decides which runtime type the value is cast to. RGB writes a value
            // attribute, system writes a value and a last-color attribute, and any other kind
            // throws.
            switch (value.GetKind())
            {
                case ColorKind.Rgb:
                    LinkNode rgbColor = (LinkNode)(object)value;
                    writer.WriteStartElement(StringTable2.Lookup(-2076319425));
                    writer.WriteAttribute(StringTable2.Lookup(-2076800189), rgbColor.GetValue());
                    writer.EndElement();
                    break;
                case ColorKind.System:
                    Document5 systemColor = (Document5)(object)value;
                    writer.WriteStartElement(StringTable2.Lookup(-2076435040));
                    writer.WriteAttribute(StringTable2.Lookup(-2076800189), systemColor.GetValue());
                    writer.WriteAttribute(StringTable2.Lookup(-2076313334), systemColor.GetLastColor());
                    writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076435040));
                    break;
                default:
                    throw new InvalidOperationException(StringTable2.Lookup(-2076434991));
            }

            writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076435031) + ThemeColorConverter.FormatThemeColor(color));
        }

        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076435013));
    }

    /// <summary>
    /// Writes three fixed font elements, each with a typeface attribute from the same name lookup.
    /// Then comes one element per script font with the script key and its target typeface, in the
    /// dictionary's enumeration order.
    /// </summary>
    private static void WriteFonts(IndentedXmlWriter writer, ThemeFonts fonts)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076340558));
        writer.WriteAttribute(StringTable2.Lookup(-2076316505), fonts.Latin);
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076340558));

        writer.WriteStartElement(StringTable2.Lookup(-2076340564));
        writer.WriteAttribute(StringTable2.Lookup(-2076316505), fonts.EastAsian);
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076340564));

        writer.WriteStartElement(StringTable2.Lookup(-2076340519));
        writer.WriteAttribute(StringTable2.Lookup(-2076316505), fonts.ComplexScript);
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076340519));

        foreach (KeyValuePair<string, SourceTargetPair> pair in fonts.GetScriptFonts())
        {
            string script = pair.Key;
            string typeface = pair.Value.Target();
            writer.WriteStartElement(StringTable2.Lookup(-2076434948));
            writer.WriteAttribute(StringTable2.Lookup(-2076984789), script);
            writer.WriteAttribute(StringTable2.Lookup(-2076316505), typeface);
            writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076434948));
        }
    }

    /// <summary>
    /// Writes four lists in fixed order: fills, lines, effects and background fills. Each list gets
    /// its container element even when its count is zero, and the name attribute is written only
    /// when the name is valid.
    /// </summary>
    private static void WriteFormatScheme(ChartContext3 context, FormatScheme scheme)
    {
        IndentedXmlWriter writer = context.GetWriter();
        writer.WriteStartElement(StringTable2.Lookup(-2076434961));
        if (StringHelper.IsValid(scheme.GetName()))
        {
            writer.WriteAttribute(StringTable2.Lookup(-2076914704), scheme.GetName());
        }

        writer.WriteStartElement(StringTable2.Lookup(-2076435427));
        for (int i = 0; i < scheme.GetFillCount(); i++)
        {
            NodeWriter.WriteNode(scheme.GetFill(i), (IDocumentContext2)context, false);
        }
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076435427));

        writer.WriteStartElement(StringTable2.Lookup(-2076435456));
        for (int i = 0; i < scheme.GetLineCount(); i++)
        {
            // Every line is written as an outline under the same element name.
            ChartStringWriter.WriteOutline(StringTable2.Lookup(-2076319236), scheme.GetLine(i), (IDocumentContext2)context);
        }
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076435456));

        writer.WriteStartElement(StringTable2.Lookup(-2076435403));
        for (int i = 0; i < scheme.GetEffectCount(); i++)
        {
            WriteEffectStyle(context, scheme.GetEffect(i));
        }
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076435403));

        writer.WriteStartElement(StringTable2.Lookup(-2076435362));
        for (int i = 0; i < scheme.GetBackgroundFillCount(); i++)
        {
            NodeWriter.WriteNode(scheme.GetBackgroundFill(i), (IDocumentContext2)context, false);
        }
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076435362));

        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076434961));
    }

    /// <summary>
    /// Shading is always written; formatting and borders are written only when present, both under
    /// the same element name.
    /// </summary>
    private static void WriteEffectStyle(ChartContext3 context, FormatSet style)
    {
        XmlWriter writer = context.GetWriter();
        writer.WriteStartElement(StringTable2.Lookup(-2076435385));
        DocumentElementWriter.WriteElement(style.GetShading(), (IDocumentContext2)context, true);
        if (style.GetFormatting() != null)
        {
            ReportWriter2.WriteSectionNamed(StringTable2.Lookup(-2076887082), style.GetFormatting(), (IDocumentContext2)context, true);
        }
        if (style.GetBorders() != null)
        {
            ReportWriter2.WriteModule(StringTable2.Lookup(-2076887082), style.GetBorders(), (IDocumentContext2)context, true);
        }
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076435385));
    }

    private static void WriteObjectDefaults(ChartContext3 context, ObjectDefaults defaults)
    {
        XmlWriter writer = context.GetWriter();
        // The container is written even when defaults are null, leaving an empty element.
        writer.WriteStartElement(StringTable2.Lookup(-2076435349));
        if (defaults != null)
        {
            WriteDefault(context, defaults.GetShapeDefault(), StringTable2.Lookup(-2076435300));
            WriteDefault(context, defaults.GetLineDefault(), StringTable2.Lookup(-2076435314));
            WriteDefault(context, defaults.GetTextDefault(), StringTable2.Lookup(-2076435272));
        }
        writer.WriteFullEndElementNamed(StringTable2.Lookup(-2076435349));
    }

    /// <summary>
    /// A null slot set writes nothing, not even the element. Otherwise up to four parts follow in
    /// fixed order, each only when it is non-null.
    /// </summary>
    private static void WriteDefault(ChartContext3 context, ContextSlots slots, string elementName)
    {
        if (slots == null)
        {
            return;
        }

        XmlWriter writer = context.GetWriter();
        writer.WriteStartElement(elementName);
        if (slots.GetPrimary() != null)
        {
            OfficeMathWriter2.WriteElement(StringTable2.Lookup(-2076887082), (IStyleSet)slots.GetPrimary(), (IDocumentContext2)context);
        }
        if (slots.GetSecondary() != null)
        {
            NodeSerializer.WriteCharacterProperties(StringTable2.Lookup(-2076319645), slots.GetSecondary(), (IDocumentContext2)context);
        }
        if (slots.GetTertiary() != null)
        {
            NodeSerializer.WriteParagraphFormat(slots.GetTertiary(), (IDocumentContext2)context);
        }
        if (slots.GetQuaternary() != null)
        {
            ShapeLayoutHelper.WriteNamedNode(StringTable2.Lookup(-2076887082), slots.GetQuaternary(), context);
        }
        writer.WriteFullEndElementNamed(elementName);
    }

    private static void WriteExtraElements(ChartContext3 context, Theme theme)
    {
        IndentedXmlWriter writer = context.GetWriter();
        // The source part's stream is rewound so reading starts at the root, wherever earlier
        // reads left it.
        theme.GetSourcePart().GetStream().Position = 0L;
        XmlReaderWrapper reader = new XmlReaderWrapper(theme.GetSourcePart().GetStream());

        bool isStrictSource = reader.GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLMain, true);
        bool isStrictTarget = context.GetResolver() == CompatMode.Strict;
        // A namespace converter is created only when the source's strictness differs from the
        // target's; when both modes match, the XML is copied as read.
        NamespaceConverter converter = isStrictSource != isStrictTarget ? new NamespaceConverter(isStrictTarget) : null;

        string rootName = reader.GetLocalName();
        reader.ReadStartElement(rootName);
        // Each ReadElementValue consumes one child of the root, so the loop stops at the root's
        // end tag. Three child names are consumed but not copied.
        while (!reader.IsEndElement(rootName))
        {
            string elementName = reader.GetLocalName();
            string xml = reader.ReadElementValue((ITextTransformer)converter, null);
            if (elementName != StringTable2.Lookup(-2076398962) &&
                elementName != StringTable2.Lookup(-2076398926) &&
                elementName != StringTable2.Lookup(-2076322431))
            {
                // Written as raw text rather than through the writer's element methods.
                writer.WriteRaw(xml, true);
            }
        }
    }
}
