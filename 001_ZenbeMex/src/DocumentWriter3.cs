/*
 * Serializes a shape's text content as nested XML elements through the ElementWriter4 taken from
 * the settings object. WriteBlockNode picks a path from the shape state. A text body goes through
 * WriteElement, which writes body properties with WriteCharacterFormat, the list style with
 * WriteBorderSet, and then each paragraph with WriteSectionProperties. Paragraphs fan out into
 * paragraph formats, child runs, fields, math nodes and run properties. Every helper reads the
 * writer and the strict-mode flag afresh from the same settings object, so the writer's position
 * is shared state: each helper opens and closes its own elements and must be called while its
 * parent element is open.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal static class DocumentWriter3
{
    /// <summary>
    /// Writes nothing when the shape has no format. Only two states are handled. Any other state
    /// throws ArgumentException, and because the switch comes before any element is opened, nothing
    /// is written in that case.
    /// </summary>
    internal static void WriteBlockNode(GroupShape2 shape, AttributeWriter2 settings)
    {
        // The strict flag is used only by the body-properties case, to choose between two element
        // names.
        bool isStrict = settings.GetWarningInfo() == ExportMode3.Strict;

        ElementWriter4 writer = settings.GetSettings();

        ShapeFormat3 format = shape.GetShapeFormat();
        if (format == null)
            return;

        switch (shape.GetState())
        {
            // Text body: opens a wrapper, writes the outline's body inside it, and adds an empty
            // marker element only when the format is visible. If the outline is null, WriteElement
            // returns at once and the wrapper stays empty.
            case CellState2.TextBody:
                writer.WriteStartElement(StringTable.Get(1247584697));
                WriteElement(StringTable.Get(1247584692), format.GetOutline(), settings);
                if (format.GetVisible())
                    writer.WriteEmptyElement(StringTable.Get(1247584677));
                writer.WriteEndElement(StringTable.Get(1247584697));
                break;
            // Body properties alone: strict and non-strict export use different element names, but
            // WriteCharacterFormat writes the same content for both.
            case CellState2.BodyProperties:
                WriteCharacterFormat(isStrict ? StringTable.Get(1247584634) : StringTable.Get(1247584651), format.GetOutline().GetBodyProperties(), settings);
                break;
            default:
                throw new ArgumentException(StringTable.Get(1247587537));
        }
    }


    /// <summary>
    /// Writes one text body element, and a null body produces no output at all. The children follow
    /// a fixed order: body properties first, then the list style, then the paragraphs in list
    /// order.
    /// </summary>
    internal static void WriteElement(string name, ContainerNode2 body, AttributeWriter2 settings)
    {
        if (body == null)
            return;

        ElementWriter4 writer = settings.GetSettings();
        writer.WriteStartElement(name);
        WriteCharacterFormat(StringTable.Get(1247594047), body.GetBodyProperties(), settings);
        // WriteBorderSet writes its wrapper even when every level is empty, so a body without list
        // levels still gets an empty list-style element.
        WriteBorderSet(body.GetListStyle(), settings);

        foreach (Paragraph3 paragraph in body.GetParagraphs())
            WriteSectionProperties(paragraph, settings);

        writer.WriteEndElement(name);
    }


    /// <summary>
    /// Writes a paragraph element containing its paragraph format (left out when empty), its child
    /// nodes, and finally its end run properties. The end run properties are written only when they
    /// are not empty. The children get a prefix string that WriteChildNodes formats into run and
    /// text element names.
    /// </summary>
    internal static void WriteSectionProperties(Paragraph3 paragraph, AttributeWriter2 settings)
    {
        ElementWriter4 writer = settings.GetSettings();
        writer.WriteStartElement(StringTable.Get(1247584618));
        WriteParagraphFormat(StringTable.Get(1247584608), paragraph.EnsureParagraphProps(), settings);
        WriteChildNodes(StringTable.Get(1247024265), paragraph.GetChildren(), settings);

        // EnsureRunProps is called twice: once for the emptiness test and once to get the value
        // that is written.
        if (!paragraph.EnsureRunProps().IsEmpty())
            WriteParagraphProperties(StringTable.Get(1247584604), paragraph.EnsureRunProps(), settings);

        writer.WriteEndElement(StringTable.Get(1247584618));
    }


    /// <summary>
    /// Walks the children in order and writes each one according to its runtime type: line break,
    /// field, text run or math node. A child of none of these types writes nothing. The prefix is
    /// substituted into the run and text element names, so the same code serves plain runs and,
    /// through the recursive call for math children, math runs.
    /// </summary>
    private static void WriteChildNodes(string prefix, IList<ChildNode2> children, AttributeWriter2 settings)
    {
        ElementWriter4 writer = settings.GetSettings();
        foreach (ChildNode2 child in children)
        {
            // A line break is written as an element that contains only its run properties.
            DocumentBody lineBreak = child as DocumentBody;
            if (lineBreak != null)
            {
                writer.WriteStartElement(StringTable.Get(1247584577));
                WriteParagraphProperties(StringTable.Get(1247584574), lineBreak.GetRunProperties(), settings);
                writer.WriteEndElement(StringTable.Get(1247584577));
            }

            // Field: the identifier is always written as an attribute and the title only when it
            // is non-empty. Then come the run properties, the field's paragraph format (skipped
            // when empty) and its text, in that order.
            FieldMarker field = child as FieldMarker;
            if (field != null)
            {
                writer.WriteStartElement(StringTable.Get(1247584554));
                writer.WriteValueAttribute(StringTable.Get(1247139446), field.GetIdentifier());
                if (StringHelper.IsNotEmpty(field.GetTitle()))
                    writer.WriteAttribute(StringTable.Get(1247136171), field.GetTitle());

                WriteParagraphProperties(StringTable.Get(1247584574), field.GetRunProperties(), settings);
                WriteParagraphFormat(StringTable.Get(1247584608), field.GetMetadata(), settings);
                WriteTextElement(StringTable.Get(1247024265), field.GetName(), writer);
                writer.WriteEndElement(StringTable.Get(1247584554));
            }

            ListLevel5 run = child as ListLevel5;
            if (run != null)
            {
                // The run element name is the prefix formatted into a pattern, so a caller passing
                // a different prefix gets a different element name for the same structure.
                string elementName = string.Format(StringTable.Get(1247584550), prefix);
                writer.WriteStartElement(elementName);
                WriteParagraphProperties(StringTable.Get(1247584574), run.GetRunProperties(), settings);
                WriteTextElement(prefix, run.GetText(), writer);
                writer.WriteEndElement(elementName);
            }

            // Math node: when it is marked, it is wrapped in an extra element with two attributes,
            // the second being the math namespace name chosen by strict mode. MathTextWriter
            // writes the math object, its children are written recursively under another prefix,
            // and WriteEndAndFlush closes it. The wrapper is closed last, so the IsMarked checks
            // before and after must give the same answer.
            CompositeNode7 math = child as CompositeNode7;
            if (math != null)
            {
                if (math.IsMarked())
                {
                    writer.WriteStartElement(StringTable.Get(1247584530));
                    writer.WriteAttribute(StringTable.Get(1247592220), StringTable.Get(1247592204));
                    // A new NamespaceRegistry is built for each marked math node and configured
                    // with the current strict flag.
                    NamespaceRegistry namespaces = new NamespaceRegistry(settings.GetWarningInfo() == ExportMode3.Strict);
                    writer.WriteAttribute(StringTable.Get(1247584526), namespaces.MathName());
                }

                MathTextWriter.WriteMathObject(math.GetOwner(), (IAttributeReader)math.GetRunProperties(), (IWarningSink2)(object)settings);
                WriteChildNodes(StringTable.Get(1247024201), math.GetChildren(), settings);
                MathTextWriter.WriteEndAndFlush(writer);

                if (math.IsMarked())
                    writer.WriteEndElement(StringTable.Get(1247584530));
            }
        }
    }


    /// <summary>
    /// Writes an element whose only content is the given text. Its name is the prefix formatted
    /// into a fixed pattern.
    /// </summary>
    private static void WriteTextElement(string prefix, string text, ElementWriter4 writer)
    {
        string elementName = string.Format(StringTable.Get(1247584504), prefix);
        writer.WriteStartElement(elementName);
        writer.WriteText(text);
        writer.WriteEndElement(elementName);
    }


    /// <summary>
    /// Writes the list style: the default level, then levels one to nine, each under its own
    /// element name. WriteParagraphFormat skips any level that is null or empty, but the enclosing
    /// element is always opened and closed, so an all-empty style produces an empty wrapper.
    /// </summary>
    internal static void WriteBorderSet(StyleProperties listStyle, AttributeWriter2 settings)
    {
        ElementWriter4 writer = settings.GetSettings();
        writer.WriteStartElement(StringTable.Get(1247594024));
        WriteParagraphFormat(StringTable.Get(1247584500), listStyle.GetDefaultLevel(), settings);
        WriteParagraphFormat(StringTable.Get(1247584485), listStyle.GetLevel1(), settings);
        WriteParagraphFormat(StringTable.Get(1247584469), listStyle.GetLevel2(), settings);
        WriteParagraphFormat(StringTable.Get(1247584453), listStyle.GetLevel3(), settings);
        WriteParagraphFormat(StringTable.Get(1247584437), listStyle.GetLevel4(), settings);
        WriteParagraphFormat(StringTable.Get(1247584421), listStyle.GetLevel5(), settings);
        WriteParagraphFormat(StringTable.Get(1247584405), listStyle.GetLevel6(), settings);
        WriteParagraphFormat(StringTable.Get(1247584389), listStyle.GetLevel7(), settings);
        WriteParagraphFormat(StringTable.Get(1247584373), listStyle.GetLevel8(), settings);
        WriteParagraphFormat(StringTable.Get(1247584357), listStyle.GetLevel9(), settings);
        writer.WriteEndElement(StringTable.Get(1247594024));
    }


    /// <summary>
    /// Writes one paragraph format element, or nothing when the format is null or holds no values.
    /// WriteParagraphProperty skips each unset property. The calls from MarginLeft to
    /// HangingPunctuation produce attributes and those from LineSpacing on produce child elements.
    /// Attributes belong to the start tag, so this order must keep them ahead of any child element.
    /// </summary>
    private static void WriteParagraphFormat(string name, ParagraphFormat4 format, AttributeWriter2 settings)
    {
        if (format == null || format.IsEmpty())
            return;

        ElementWriter4 writer = settings.GetSettings();
        writer.WriteStartElement(name);

        WriteParagraphProperty(ParagraphProperty.MarginLeft, format, settings);
        WriteParagraphProperty(ParagraphProperty.MarginRight, format, settings);
        WriteParagraphProperty(ParagraphProperty.Level, format, settings);
        WriteParagraphProperty(ParagraphProperty.Indent, format, settings);
        WriteParagraphProperty(ParagraphProperty.Alignment, format, settings);
        WriteParagraphProperty(ParagraphProperty.DefaultTabSize, format, settings);
        WriteParagraphProperty(ParagraphProperty.RightToLeft, format, settings);
        WriteParagraphProperty(ParagraphProperty.EastAsianLineBreak, format, settings);
        WriteParagraphProperty(ParagraphProperty.FontAlignment, format, settings);
        WriteParagraphProperty(ParagraphProperty.LatinLineBreak, format, settings);
        WriteParagraphProperty(ParagraphProperty.HangingPunctuation, format, settings);
        WriteParagraphProperty(ParagraphProperty.LineSpacing, format, settings);
        WriteParagraphProperty(ParagraphProperty.SpaceBefore, format, settings);
        WriteParagraphProperty(ParagraphProperty.SpaceAfter, format, settings);
        WriteParagraphProperty(ParagraphProperty.BulletColor, format, settings);
        WriteParagraphProperty(ParagraphProperty.BulletSize, format, settings);
        WriteParagraphProperty(ParagraphProperty.BulletFont, format, settings);
        WriteParagraphProperty(ParagraphProperty.Bullet, format, settings);
        WriteParagraphProperty(ParagraphProperty.TabStops, format, settings);

        // Borders are written only for a locked format, through the run-properties writer, and
        // they come between the tab stops and the extensions.
        if (format.IsLocked())
            WriteParagraphProperties(StringTable.Get(1247584341), format.GetBorders(), settings);

        WriteParagraphProperty(ParagraphProperty.Extensions, format, settings);

        writer.WriteEndElement(name);
    }


    /// <summary>
    /// Writes a spacing value as an element holding one empty child, in percentage form or point
    /// form depending on the runtime subtype. A null value writes nothing, and a subtype that is
    /// neither form leaves the outer element empty.
    /// </summary>
    private static void WriteBorderLine(string name, BorderLine spacing, AttributeWriter2 settings)
    {
        if (spacing == null)
            return;

        ElementWriter4 writer = settings.GetSettings();
        bool isStrict = settings.GetWarningInfo() == ExportMode3.Strict;

        writer.WriteStartElement(name);

        FirstLineIndent percentSpacing = spacing as FirstLineIndent;
        if (percentSpacing != null)
        {
            // AngleConverter.Format takes the strict flag, so the same percentage can be written
            // differently in strict and non-strict export.
            writer.WriteEmptyElement(StringTable.Get(1247584326), StringTable.Get(1247260259), AngleConverter.Format(percentSpacing.GetPercentage(), isStrict));
        }

        HangingIndent pointSpacing = spacing as HangingIndent;
        if (pointSpacing != null)
        {
            // The point form writes the raw stored value without conversion.
            writer.WriteEmptyElement(StringTable.Get(1247584311), StringTable.Get(1247260259), pointSpacing.GetPoints().GetRawValue());
        }

        writer.WriteEndElement(name);
    }


    /// <summary>
    /// Writes a run-properties element. Attributes come first in a fixed order, and most are
    /// written only when their property is set. The child elements follow: outline, fill, effects,
    /// highlight, underline line, underline fill, the four fonts, the two hyperlinks, the
    /// right-to-left marker and extensions. Runs, line breaks, fields, end-of-paragraph properties
    /// and locked paragraph borders all use this method.
    /// </summary>
    internal static void WriteParagraphProperties(string name, BorderSet6 properties, AttributeWriter2 settings)
    {
        ElementWriter4 writer = settings.GetSettings();
        bool isStrict = settings.GetWarningInfo() == ExportMode3.Strict;

        writer.WriteStartElement(name);

        writer.WriteAttributeIfSet(StringTable.Get(1247593231), properties.GetValue(RunProperty.Kumimoji));

        // Language values are stored as integers and turned into text by CodeFallback.ToCode. An
        // unset value writes no attribute.
        WriteCodeAttribute(StringTable.Get(1247602404), RunProperty.Language, properties, writer);
        WriteCodeAttribute(StringTable.Get(1247593251), RunProperty.AlternativeLanguage, properties, writer);

        if (properties.HasValue(RunProperty.Size))
            writer.WriteNumericAttribute(StringTable.Get(1246911457), properties.GetSize().GetRawValue());

        writer.WriteAttributeIfSet(StringTable.Get(1247037710), properties.GetValue(RunProperty.Bold));
        writer.WriteAttributeIfSet(StringTable.Get(1247037702), properties.GetValue(RunProperty.Italic));

        if (properties.HasValue(RunProperty.Underline))
            writer.WriteAttribute(StringTable.Get(1247024137), DrawingEnumConverter.FormatUnderline(properties.GetUnderline()));

        if (properties.HasValue(RunProperty.Strike))
            writer.WriteAttribute(StringTable.Get(1247593119), DrawingEnumConverter.FormatShapeTextEffect(properties.GetStrike()));

        if (properties.HasValue(RunProperty.Kerning))
            writer.WriteNumericAttribute(StringTable.Get(1247593139), properties.GetKerning().GetRawValue());

        if (properties.HasValue(RunProperty.Capitalization))
            writer.WriteAttribute(StringTable.Get(1247596434), DrawingEnumConverter.FormatShapeFormat(properties.GetCapitalization()));

        if (properties.HasValue(RunProperty.Spacing))
            writer.WriteNumericAttribute(StringTable.Get(1247593181), properties.GetSpacing().GetRawValue());

        writer.WriteAttributeIfSet(StringTable.Get(1247593128), properties.GetValue(RunProperty.NormalizeHeight));

        // Baseline uses the same strict-aware formatting as the percentage values.
        if (properties.HasValue(RunProperty.Baseline))
            writer.WriteAttribute(StringTable.Get(1246913992), AngleConverter.Format(properties.GetBaseline(), isStrict));

        writer.WriteAttributeIfSet(StringTable.Get(1247593245), properties.GetValue(RunProperty.NoProof));

        writer.WriteAttributeIfSet(StringTable.Get(1247593163), properties.GetValue(RunProperty.Dirty));
        writer.WriteAttributeIfSet(StringTable.Get(1247593191), properties.GetValue(RunProperty.SpellingError));
        writer.WriteAttributeIfSet(StringTable.Get(1247593208), properties.GetValue(RunProperty.SmartTagClean));

        writer.WriteNumericAttribute(StringTable.Get(1247593159), properties.GetValue(RunProperty.SmartTagId));

        writer.WriteAttributeIfSet(StringTable.Get(1247593193), properties.GetValue(RunProperty.Bookmark));

        // The stored values are cast to the types the shared writers expect. A stored value of any
        // other non-null type would throw InvalidCastException here.
        AttributeWriter.WriteLineFormat(StringTable.Get(1247594184), (ShapeLineFormat)properties.GetValue(RunProperty.Outline), settings);

        DocumentXmlWriter2.WriteNode((FillFormat2)properties.GetValue(RunProperty.Fill), settings, false);

        ReportWriter5.WriteElement(properties.GetEffects(), settings, false);

        WriteHighlight(properties, settings);

        // When the follows-text flag is present, an empty marker takes the place of the underline
        // line element, so the two are never both written.
        if (properties.HasValue(RunProperty.UnderlineFollowsText))
            writer.WriteEmptyElement(StringTable.Get(1247584288));
        else
            AttributeWriter.WriteLineFormat(StringTable.Get(1247584274), (ShapeLineFormat)properties.GetValue(RunProperty.UnderlineLine), settings);

        // The underline fill follows the same either-or rule, inside WriteUnderlineFill.
        WriteUnderlineFill(properties, settings);

        // The four font slots are written in a fixed order, and WriteFont skips any that are
        // unset.
        WriteFont(StringTable.Get(1247584270), (RangeMarkers)properties.GetValue(RunProperty.Latin), writer);
        WriteFont(StringTable.Get(1247586296), (RangeMarkers)properties.GetValue(RunProperty.EastAsian), writer);
        WriteFont(StringTable.Get(1247586293), (RangeMarkers)properties.GetValue(RunProperty.ComplexScript), writer);
        WriteFont(StringTable.Get(1247586274), (RangeMarkers)properties.GetValue(RunProperty.Symbol), writer);

        // Each hyperlink is written only when present. Its three texts and extensions go to the
        // relationship writer under that hyperlink's own element name.
        LabelSet clickLink = (LabelSet)properties.GetValue(RunProperty.HyperlinkClick);
        if (clickLink != null)
            DrawingRelationshipWriter.WriteRelationshipPart(StringTable.Get(1247589718), clickLink.GetPrimaryText(), clickLink.GetSecondaryText(), clickLink.GetTertiaryText(), clickLink.GetExtensions(), settings);

        LabelSet mouseOverLink = (LabelSet)properties.GetValue(RunProperty.HyperlinkMouseOver);
        if (mouseOverLink != null)
            DrawingRelationshipWriter.WriteRelationshipPart(StringTable.Get(1247586738), mouseOverLink.GetPrimaryText(), mouseOverLink.GetSecondaryText(), mouseOverLink.GetTertiaryText(), mouseOverLink.GetExtensions(), settings);

        // Right-to-left is a presence marker: only HasValue is checked, never the stored value.
        if (properties.HasValue(RunProperty.RightToLeft))
            writer.WriteEmptyElement(StringTable.Get(1247586270));

        StringKeyedDictionary<DocumentEntry> extensions = (StringKeyedDictionary<DocumentEntry>)properties.GetValue(RunProperty.Extensions);
        if (extensions != null)
            DrawingWriter.WriteItems(extensions, settings);

        writer.WriteEndElement(name);
    }


    /// <summary>
    /// A follows-text flag writes an empty marker and stops. Otherwise a non-null fill is wrapped
    /// in its own element, and a null fill writes nothing.
    /// </summary>
    private static void WriteUnderlineFill(BorderSet6 properties, AttributeWriter2 settings)
    {
        ElementWriter4 writer = settings.GetSettings();

        if (properties.HasValue(RunProperty.UnderlineFillFollowsText))
        {
            writer.WriteEmptyElement(StringTable.Get(1247586250));
            return;
        }

        FillFormat2 fill = (FillFormat2)properties.GetValue(RunProperty.UnderlineFill);
        if (fill != null)
        {
            writer.WriteStartElement(StringTable.Get(1247586234));
            DocumentXmlWriter2.WriteNode(fill, settings, false);
            writer.WriteEndElement(StringTable.Get(1247586234));
        }
    }


    /// <summary>
    /// Writes a highlight element with the stored color inside, but only when a highlight is set.
    /// </summary>
    private static void WriteHighlight(BorderSet6 properties, AttributeWriter2 settings)
    {
        if (!properties.HasValue(RunProperty.Highlight))
            return;

        string name = StringTable.Get(1247586228);
        ElementWriter4 writer = settings.GetSettings();
        writer.WriteStartElement(name);
        ChartXmlWriter3.WriteChartElement((ColorSource)properties.GetValue(RunProperty.Highlight), settings);
        writer.WriteEndElement(name);
    }


    /// <summary>
    /// Writes a font element, or nothing for a null font. The typeface goes through
    /// WriteRequiredAttribute, and panose and pitch family go through WriteAttribute. A charset of
    /// 1 is left out, while any other value, such as 0 or 2, is written as a number.
    /// </summary>
    private static void WriteFont(string name, RangeMarkers font, ElementWriter4 writer)
    {
        if (font == null)
            return;

        writer.WriteStartElement(name);
        writer.WriteRequiredAttribute(StringTable.Get(1247592947), font.GetTypeface());
        writer.WriteAttribute(StringTable.Get(1247592978), font.GetPanose());
        writer.WriteAttribute(StringTable.Get(1247592973), font.GetPitchFamily());
        if (font.GetCharset() != 1)
            writer.WriteNumericAttribute(StringTable.Get(1247592992), font.GetCharset());

        writer.WriteEndElement(name);
    }


    /// <summary>
    /// Writes a text body-properties element. WriteBodyProperty writes all simple values as
    /// attributes in the listed order. Child elements follow for text warp, autofit, scene, 3D
    /// shape and extensions. The caller supplies the element name, so the same content appears
    /// under the text-body name or under either block-node name.
    /// </summary>
    internal static void WriteCharacterFormat(string name, ChartDefaults bodyProperties, AttributeWriter2 settings)
    {
        ElementWriter4 writer = settings.GetSettings();
        bool isStrict = settings.GetWarningInfo() == ExportMode3.Strict;

        writer.WriteStartElement(name);

        WriteBodyProperty(BodyProperty.Rotation, bodyProperties, writer);

        WriteBodyProperty(BodyProperty.SpaceFirstLastParagraph, bodyProperties, writer);

        WriteBodyProperty(BodyProperty.VerticalOverflow, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.HorizontalOverflow, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.VerticalText, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.Wrap, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.LeftInset, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.TopInset, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.RightInset, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.BottomInset, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.ColumnCount, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.ColumnSpacing, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.RightToLeftColumns, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.FromWordArt, bodyProperties, writer);

        WriteBodyProperty(BodyProperty.Anchor, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.AnchorCenter, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.ForceAntiAlias, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.Upright, bodyProperties, writer);
        WriteBodyProperty(BodyProperty.CompatibleLineSpacing, bodyProperties, writer);

        // A text warp is written only when its preset is not 0. Its adjust values are written
        // inside it under a fixed element name.
        if (bodyProperties.GetTextWarp().GetPreset() != 0)
        {
            writer.WriteStartElement(StringTable.Get(1247586202));
            writer.WriteAttribute(StringTable.Get(1247248637), DrawingEnumConverter.FormatShapeType(bodyProperties.GetTextWarp().GetPreset()));
            DocumentXmlWriter.WriteAdjustValues(bodyProperties.GetTextWarp().GetAdjustments().GetValues(), writer, StringTable.Get(1247586430));
            writer.WriteEndElement(StringTable.Get(1247586202));
        }

        // Autofit is tested against two types. The default handler writes a bare marker. Scaling
        // writes both font scale and line spacing reduction, formatted by strict mode. Any other
        // autofit value writes nothing.
        if (bodyProperties.GetAutoFit() is DefaultHandler)
        {
            writer.WriteEmptyElement(StringTable.Get(1247586191));
        }

        ScalingOptions scaling = bodyProperties.GetAutoFit() as ScalingOptions;
        if (scaling != null)
        {
            writer.WriteEmptyElement(StringTable.Get(1247586173), StringTable.Get(1247593464), AngleConverter.Format(scaling.GetFontScale(), isStrict), StringTable.Get(1247593448), AngleConverter.Format(scaling.GetLineSpacingReduction(), isStrict));
        }

        ChartFormatWriter.WriteSeriesGroup(bodyProperties.GetScene(), settings, false);
        ChartFormatWriter.WriteChartGroup(bodyProperties.GetShape3D(), settings, false);

        DrawingWriter.WriteItems(bodyProperties.GetExtensions(), settings);

        writer.WriteEndElement(name);
    }


    /// <summary>
    /// Writes one paragraph property, or nothing when the stored value is null. Simple values go
    /// straight to WriteAttributeIfSet. Enum-like values are read back through typed getters and
    /// formatted by DrawingEnumConverter. Spacing, bullet and tab values write child elements.
    /// </summary>
    private static void WriteParagraphProperty(ParagraphProperty property, ParagraphFormat4 format, AttributeWriter2 settings)
    {
        ElementWriter4 writer = settings.GetSettings();

        object value = format.GetAttribute(property);
        if (value == null)
            return;

        switch (property)
        {
            case ParagraphProperty.Alignment:
                // When the converter reports an adjusted alignment, a MinorFormattingLoss warning
                // is raised naming both the original and the normalized value. The attribute is
                // still written through FormatParagraphAlignment from the original value.
                if (DrawingEnumConverter.IsAlignmentAdjusted(format.GetAlignment()))
                {
                    settings.RaiseWarning(WarningType.MinorFormattingLoss, WarningSource.DrawingML,
                        string.Format(StringTable.Get(1247586145), format.GetAlignment().ToString(), DrawingEnumConverter.NormalizeAlignment(format.GetAlignment()).ToString()));
                }
                writer.WriteAttribute(StringTable.Get(1247250627), DrawingEnumConverter.FormatParagraphAlignment(format.GetAlignment()));
                break;
            case ParagraphProperty.DefaultTabSize:
                writer.WriteAttributeIfSet(StringTable.Get(1247592918), value);
                break;
            case ParagraphProperty.EastAsianLineBreak:
                writer.WriteAttributeIfSet(StringTable.Get(1247592880), value);
                break;
            case ParagraphProperty.FontAlignment:
                writer.WriteAttribute(StringTable.Get(1247592903), DrawingEnumConverter.FormatShapeGlow(format.GetTabSettings()));
                break;
            case ParagraphProperty.HangingPunctuation:
                writer.WriteAttributeIfSet(StringTable.Get(1247592866), value);
                break;
            case ParagraphProperty.Indent:
                writer.WriteAttributeIfSet(StringTable.Get(1246924983), value);
                break;
            case ParagraphProperty.LatinLineBreak:
                writer.WriteAttributeIfSet(StringTable.Get(1247592855), value);
                break;
            case ParagraphProperty.MarginLeft:
                writer.WriteAttributeIfSet(StringTable.Get(1247592940), value);
                break;
            case ParagraphProperty.MarginRight:
                writer.WriteAttributeIfSet(StringTable.Get(1247592921), value);
                break;
            case ParagraphProperty.RightToLeft:
                writer.WriteAttributeIfSet(StringTable.Get(1247079184), value);
                break;
            case ParagraphProperty.Level:
                writer.WriteAttributeIfSet(StringTable.Get(1247158366), value);
                break;
            case ParagraphProperty.LineSpacing:
                WriteBorderLine(StringTable.Get(1247586040), (BorderLine)value, settings);
                break;
            case ParagraphProperty.SpaceAfter:
                WriteBorderLine(StringTable.Get(1247586026), (BorderLine)value, settings);
                break;
            case ParagraphProperty.SpaceBefore:
                WriteBorderLine(StringTable.Get(1247586011), (BorderLine)value, settings);
                break;
            case ParagraphProperty.BulletColor:
                WriteOutlineInfo((OutlineInfo)value, settings);
                break;
            case ParagraphProperty.BulletSize:
                WriteMeasureValue((MeasureValue)value, settings);
                break;
            case ParagraphProperty.BulletFont:
                WriteFrameInfo((FrameInfo)value, writer);
                break;
            case ParagraphProperty.Bullet:
                WriteListInfo((TypedValue)value, settings);
                break;
            case ParagraphProperty.TabStops:
                WriteTabStops((TabStopCollection)value, settings);
                break;
            case ParagraphProperty.Extensions:
                DrawingWriter.WriteItems((StringKeyedDictionary<DocumentEntry>)value, settings);
                break;
        }
    }


    /// <summary>
    /// Writes the tab stops in index order, each as an empty element with position and alignment. A
    /// null or empty collection writes nothing, not even the wrapper.
    /// </summary>
    private static void WriteTabStops(TabStopCollection tabStops, AttributeWriter2 settings)
    {
        if (tabStops == null || tabStops.Count == 0)
            return;

        ElementWriter4 writer = settings.GetSettings();

        writer.WriteStartElement(StringTable.Get(1247586004));

        for (int i = 0; i < tabStops.Count; i++)
        {
            TabStop tabStop = tabStops[i];
            string alignment = DrawingEnumConverter.FormatTabAlignment(tabStop.Alignment);
            writer.WriteEmptyElement(StringTable.Get(1247585989), StringTable.Get(1247158299), tabStop.GetPositionValue(), StringTable.Get(1247250627), alignment);
        }

        writer.WriteEndElement();
    }


    /// <summary>
    /// Writes the bullet according to checks made in order. No kind writes a bare marker, and a
    /// string writes the character as an attribute. An other kind writes an element with the
    /// formatted kind, adding the level attribute only when the level is not 1. An object writes a
    /// relationship reference. If no check matches, nothing is written.
    /// </summary>
    private static void WriteListInfo(TypedValue bullet, AttributeWriter2 settings)
    {
        ElementWriter4 writer = settings.GetSettings();

        if (!bullet.HasKind())
        {
            writer.WriteEmptyElement(StringTable.Get(1247585969));
            return;
        }

        if (bullet.IsString())
        {
            writer.WriteEmptyElement(StringTable.Get(1247585954), StringTable.Get(1247194456), bullet.GetString());
            return;
        }

        if (bullet.IsOther())
        {
            writer.WriteStartElement(StringTable.Get(1247585939), StringTable.Get(1247136171), DrawingEnumConverter.FormatShapeCurve(bullet.GetKind()));
            if (bullet.GetLevel() != 1)
                writer.WriteNumericAttribute(StringTable.Get(1247592619), bullet.GetLevel());
            writer.WriteEndElement(StringTable.Get(1247585939));
            return;
        }

        if (bullet.IsObject())
        {
            writer.WriteStartElement(StringTable.Get(1247585921));
            DocumentXmlWriter2.WriteRelationshipRef(bullet.GetObject(), settings, StringTable.Get(1247586676));
            writer.WriteEndElement(StringTable.Get(1247585921));
        }
    }


    /// <summary>
    /// A follows-text bullet font writes a marker. Otherwise the font goes through WriteFont, which
    /// writes nothing for a null font.
    /// </summary>
    private static void WriteFrameInfo(FrameInfo bulletFont, ElementWriter4 writer)
    {
        if (bulletFont.FollowsText())
        {
            writer.WriteEmptyElement(StringTable.Get(1247585906));
            return;
        }

        WriteFont(StringTable.Get(1247585889), bulletFont.GetFont(), writer);
    }


    /// <summary>
    /// Writes the bullet size by unit. Follows-text is a bare marker, percent is converted to
    /// double and then formatted by strict mode, and points are written as the raw value. Any other
    /// unit writes nothing.
    /// </summary>
    private static void WriteMeasureValue(MeasureValue size, AttributeWriter2 settings)
    {
        ElementWriter4 writer = settings.GetSettings();
        bool isStrict = settings.GetWarningInfo() == ExportMode3.Strict;

        MeasureUnit unit = size.GetUnit();

        switch (unit)
        {
            case MeasureUnit.FollowText:
                writer.WriteEmptyElement(StringTable.Get(1247585874));
                break;
            case MeasureUnit.Percent:
                double percent = AngleConverter.ToDouble(size.GetValue());
                writer.WriteEmptyElement(StringTable.Get(1247585859), StringTable.Get(1247260259), AngleConverter.Format(percent, isStrict));
                break;
            case MeasureUnit.Points:
                writer.WriteEmptyElement(StringTable.Get(1247585843), StringTable.Get(1247260259), size.GetValue());
                break;
        }
    }


    /// <summary>
    /// A bullet color that follows the text writes a marker. Otherwise ChartXmlWriter3 writes the
    /// color inside a wrapper element.
    /// </summary>
    private static void WriteOutlineInfo(OutlineInfo bulletColor, AttributeWriter2 settings)
    {
        ElementWriter4 writer = settings.GetSettings();

        if (bulletColor.FollowsText())
        {
            writer.WriteEmptyElement(StringTable.Get(1247585827));
            return;
        }

        writer.WriteStartElement(StringTable.Get(1247585811));
        ChartXmlWriter3.WriteChartElement(bulletColor.GetColor(), settings);
        writer.WriteEndElement(StringTable.Get(1247585811));
    }


    /// <summary>
    /// Writes one body property as an attribute of the element that is already open, and skips
    /// unset properties. Rotation alone has a fallback. When it is unset and NeedsDefaultRotation
    /// is true, a value is built from the vertical text setting: vertical text 0 gives an
    /// AngleValue of -60000000, and any other setting gives 0. That value is then written like a
    /// stored rotation.
    /// </summary>
    private static void WriteBodyProperty(BodyProperty property, ChartDefaults bodyProperties, ElementWriter4 writer)
    {
        object value = bodyProperties.GetValue(property);

        if (value == null && property == BodyProperty.Rotation && bodyProperties.NeedsDefaultRotation())
        {
            value = new AngleValue(bodyProperties.GetVerticalText() == 0 ? -60000000 : 0);
        }

        if (value == null)
            return;

        switch (property)
        {
            case BodyProperty.Anchor:
                writer.WriteAttribute(StringTable.Get(1247596586), DrawingEnumConverter.FormatShapeAnchor(bodyProperties.GetAnchor()));
                break;
            case BodyProperty.AnchorCenter:
                writer.WriteAttributeIfSet(StringTable.Get(1247595783), value);
                break;
            case BodyProperty.SpaceFirstLastParagraph:
                writer.WriteAttributeIfSet(StringTable.Get(1247595640), value);
                break;
            case BodyProperty.ColumnCount:
                writer.WriteAttributeIfSet(StringTable.Get(1247595822), value);
                break;
            case BodyProperty.LeftInset:
                writer.WriteAttributeIfSet(StringTable.Get(1247595756), value);
                break;
            case BodyProperty.TopInset:
                writer.WriteAttributeIfSet(StringTable.Get(1247595737), value);
                break;
            case BodyProperty.RightInset:
                writer.WriteAttributeIfSet(StringTable.Get(1247595734), value);
                break;
            case BodyProperty.BottomInset:
                writer.WriteAttributeIfSet(StringTable.Get(1247595767), value);
                break;
            case BodyProperty.RightToLeftColumns:
                // Written as a boolean, true only when GetRightToLeftColumns returns
                // OnOffState.On.
                writer.WriteBoolAttribute(StringTable.Get(1247595801), bodyProperties.GetRightToLeftColumns() == OnOffState.On);
                break;
            case BodyProperty.ForceAntiAlias:
                writer.WriteAttributeIfSet(StringTable.Get(1247595704), value);
                break;
            case BodyProperty.FromWordArt:
                writer.WriteAttributeIfSet(StringTable.Get(1247595684), value);
                break;
            case BodyProperty.Upright:
                writer.WriteFlagAttribute(StringTable.Get(1247595690), bodyProperties.GetUpright());
                break;
            case BodyProperty.Rotation:
                writer.WriteValueAttribute(StringTable.Get(1247597079), ((AngleValue)value).GetRawValue());
                break;
            case BodyProperty.ColumnSpacing:
                writer.WriteAttributeIfSet(StringTable.Get(1247595796), value);
                break;
            case BodyProperty.HorizontalOverflow:
                writer.WriteAttribute(StringTable.Get(1247595617), DrawingEnumConverter.FormatShapeSpacing(bodyProperties.GetHorizontalOverflow()));
                break;
            case BodyProperty.VerticalOverflow:
                writer.WriteAttribute(StringTable.Get(1247595606), DrawingEnumConverter.FormatShapeTextFlow(bodyProperties.GetVerticalOverflow()));
                break;
            case BodyProperty.VerticalText:
                writer.WriteAttribute(StringTable.Get(1247160026), DrawingEnumConverter.FormatShapeTextOrientation(bodyProperties.GetVerticalText()));
                break;
            case BodyProperty.Wrap:
                writer.WriteAttribute(StringTable.Get(1247595715), DrawingEnumConverter.FormatTextBoxWrapMode(bodyProperties.GetWrap()));
                break;
            case BodyProperty.CompatibleLineSpacing:
                writer.WriteAttributeIfSet(StringTable.Get(1247595658), value);
                break;
        }
    }


    /// <summary>
    /// Writes the attribute only when the property is set. The stored value must be a boxed int for
    /// the cast to succeed.
    /// </summary>
    private static void WriteCodeAttribute(string name, RunProperty property, BorderSet6 properties, ElementWriter4 writer)
    {
        object value = properties.GetValue(property);
        if (value != null)
            writer.WriteAttribute(name, CodeFallback.ToCode((int)value));
    }
}
