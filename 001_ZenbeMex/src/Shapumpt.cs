/*
 * Writes a shape's text box as XML through the IXmlWriter taken from the writer, going from the
 * shape down to its text body, then its paragraphs, then its runs, and writing each property set
 * on the way. DumpShape is the entry point. DumpTextBody, DumpParagraph and DumpRuns nest their
 * elements in document order. The Dump*Properties helpers turn a property bag into attributes
 * followed by child elements, and hand fills, outlines, colors, effects, math and extensions to
 * other writer classes. The helpers share one IShapeAttrSource, or the IXmlWriter from it, so all
 * output goes to one stream and each method closes the elements it opens. Where MlPackage is read,
 * it decides between WordML and other forms of element names, percentages and the math namespace.
 */
using System.Collections.Generic;

internal static class Shapumpt
{
    /// <summary>
    /// Writes shape.
    /// </summary>
    internal static void DumpShape(DmlShape shape, IShapeAttrSource writer)
    {
        // Only the WordprocessingShape branch uses this flag, to pick between two names for the
        // body-properties element.
        bool isWordOpenXml = writer.MlPackage == MlPackageType.WordML;
        IXmlWriter xmlWriter = writer.GetXmlWriter();
        DmlTextBox textBox = shape.GetTextBox();
        // This return comes before the switch on the kind. A shape without a text box writes
        // nothing and never reaches the ArgumentException, even if its kind is unsupported.
        if (textBox == null)
        {
            return;
        }
        switch (shape.Type)
        {
            // A plain shape gets a wrapper element that holds the whole text body. The marker
            // element inside it is written only when the text box reports text, and it comes after
            // the body.
            case DmlShapeKind.Shape:
                xmlWriter.WriteStartElement(EncryptedStrings.Get(-746331689));
                DumpTextBody(EncryptedStrings.Get(-746331708), textBox.GetTextBody(), writer);
                if (textBox.HasText())
                {
                    xmlWriter.WriteEmptyElement(EncryptedStrings.Get(-746331701));
                }
                xmlWriter.WriteEndElement(EncryptedStrings.Get(-746331689));
                break;
            // A wordprocessing shape gets only its body properties. No paragraphs or list style
            // are written on this path.
            case DmlShapeKind.WordprocessingShape:
                DumpBodyProperties(isWordOpenXml ? EncryptedStrings.Get(-746331754) : EncryptedStrings.Get(-746331739), textBox.GetTextBody().GetBodyProperties(), writer);
                break;
            // This is reached only for a shape that has a text box and whose kind is neither of
            // the two above.
            default: throw new System.ArgumentException(EncryptedStrings.Get(-746331393));
        }
    }

    /// <summary>
    /// Writes text body.
    /// </summary>
    internal static void DumpTextBody(string name, DmlTextBody textBody, IShapeAttrSource writer)
    {
        // A null body writes nothing, not even an empty element. A non-null body must supply
        // non-null body properties and a non-null list style, because neither helper checks for
        // null.
        if (textBody is null) return;
        IXmlWriter xmlWriter = writer.GetXmlWriter();

        xmlWriter.WriteStartElement(name);
        // The child order is fixed: body properties, then the list style, then the paragraphs in
        // list order.
        DumpBodyProperties(EncryptedStrings.Get(-746339247), textBody.GetBodyProperties(), writer);

        // DumpListStyle always writes its element. A body with no list levels set still gets an
        // empty list-style element.
        DumpListStyle(textBody.GetListStyle(), writer);

        foreach (DmlParagraph paragraph in textBody.GetParagraphs())
        {
            DumpParagraph(paragraph, writer);
        }

        xmlWriter.WriteEndElement(name);
    }

    /// <summary>
    /// Writes one paragraph element. Its properties come first and are left out when null or empty.
    /// Its runs follow, then the end-of-paragraph run properties.
    /// </summary>
    internal static void DumpParagraph(DmlParagraph paragraph, IShapeAttrSource writer)
    {
        IXmlWriter xmlWriter = writer.GetXmlWriter();
        xmlWriter.WriteStartElement(EncryptedStrings.Get(-746331770));
        DumpParagraphProperties(EncryptedStrings.Get(-746331768), paragraph.GetParagraphProperties(), writer);

        // The text name given here is the top-level one. Math content recurses with a different
        // name, so its run and text elements get different names.
        DumpRuns(EncryptedStrings.Get(-745837186), paragraph.GetRuns(), writer);

        // Unlike breaks, fields and runs, whose run-properties element DumpRunProperties always
        // writes, end run properties are written only when not empty. GetEndRunProperties must
        // return a non-null object, because IsEmpty is called on it directly.
        if (!paragraph.GetEndRunProperties().IsEmpty())
        {
            DumpRunProperties(EncryptedStrings.Get(-746331780), paragraph.GetEndRunProperties(), writer);
        }

        xmlWriter.WriteEndElement(EncryptedStrings.Get(-746331770));
    }

    /// <summary>
    /// Writes each run element in list order. textName is formatted into the names of plain runs
    /// and of their text, so the math recursion, which passes another name, gets its own element
    /// names. Elements of none of the four handled types are skipped without output.
    /// </summary>
    private static void DumpRuns(string textName, IList<DmlRunElement> runs, IShapeAttrSource writer)
    {
        IXmlWriter xmlWriter = writer.GetXmlWriter();

        foreach (DmlRunElement element in runs)
        {
            DmlBreak lineBreak = element as DmlBreak;
            if (lineBreak != null)
            {
                xmlWriter.WriteStartElement(EncryptedStrings.Get(-746331793));
                // DumpRunProperties always writes its element, so every break carries a
                // run-properties child even when no property is set.
                DumpRunProperties(EncryptedStrings.Get(-746331822), lineBreak.GetRunProperties(), writer);
                xmlWriter.WriteEndElement(EncryptedStrings.Get(-746331793));
            }

            DmlField field = element as DmlField;
            if (field != null)
            {
                xmlWriter.WriteStartElement(EncryptedStrings.Get(-746331834));
                // The id attribute is always written. The type attribute is added only when the
                // field type is neither null nor empty.
                xmlWriter.WriteRequiredAttribute(EncryptedStrings.Get(-745882630), field.GetId());

                if (StringUtil.IsNotNullOrEmpty(field.GetFieldType()))
                {
                    xmlWriter.WriteAttribute(EncryptedStrings.Get(-745881819), field.GetFieldType());
                }

                DumpRunProperties(EncryptedStrings.Get(-746331822), field.GetRunProperties(), writer);
                DumpParagraphProperties(EncryptedStrings.Get(-746331768), field.GetParagraphProperties(), writer);
                // Field text always uses the fixed top-level name instead of textName, so a field
                // keeps the same text element name even inside math runs.
                DumpText(EncryptedStrings.Get(-745837186), field.GetText(), xmlWriter);
                xmlWriter.WriteEndElement(EncryptedStrings.Get(-746331834));
            }

            DmlRun run = element as DmlRun;
            if (run != null)
            {
                // The wrapper name comes from a format string applied to textName. DumpText builds
                // the inner text name the same way from its own format string.
                string runName = string.Format(EncryptedStrings.Get(-746331830), textName);
                xmlWriter.WriteStartElement(runName);
                DumpRunProperties(EncryptedStrings.Get(-746331822), run.GetRunProperties(), writer);
                DumpText(textName, run.GetText(), xmlWriter);
                xmlWriter.WriteEndElement(runName);
            }

            DmlMathElement math = element as DmlMathElement;
            if (math != null)
            {
                // A math paragraph is wrapped in an extra element. That element carries one fixed
                // attribute and a namespace attribute, whose value comes from a DmlNamespaceSet
                // built with the WordML flag.
                if (math.IsMathParagraph())
                {
                    xmlWriter.WriteStartElement(EncryptedStrings.Get(-746331842));
                    xmlWriter.WriteAttribute(EncryptedStrings.Get(-746336452), EncryptedStrings.Get(-746336468));
                    DmlNamespaceSet namespaces = new DmlNamespaceSet(writer.MlPackage == MlPackageType.WordML);
                    xmlWriter.WriteAttribute(EncryptedStrings.Get(-746331870), namespaces.GetMathNamespace());
                }

                // The writer must also implement IOfficeMathContext, or this explicit cast throws
                // InvalidCastException. WriteStart and WriteEnd bracket the nested runs, which
                // recurse with the math text name.
                OfficeMathWriter.WriteStart(math.GetMath(), math.GetRunProperties(), (IOfficeMathContext)writer);
                DumpRuns(EncryptedStrings.Get(-745837250), math.GetRuns(), writer);
                OfficeMathWriter.WriteEnd(xmlWriter);

                // IsMathParagraph is checked again to close the wrapper. Both checks must give the
                // same answer, or the element pairing breaks.
                if (math.IsMathParagraph())
                {
                    xmlWriter.WriteEndElement(EncryptedStrings.Get(-746331842));
                }
            }
        }
    }

    private static void DumpText(string textName, string text, IXmlWriter xmlWriter)
    {
        // The element name is a format string applied to textName. Plain runs and math runs
        // therefore get differently named text elements around the same WriteString call.
        string name = string.Format(EncryptedStrings.Get(-746331888), textName);
        xmlWriter.WriteStartElement(name);
        xmlWriter.WriteString(text);
        xmlWriter.WriteEndElement(name);
    }

    /// <summary>
    /// Writes list style.
    /// </summary>
    internal static void DumpListStyle(DmlListStyle listStyle, IShapeAttrSource writer)
    {
        IXmlWriter xmlWriter = writer.GetXmlWriter();
        // The list-style element is always written. Default properties come first, then levels one
        // to nine in order. DumpParagraphProperties skips each entry that is null or empty, so a
        // list style with nothing set becomes an empty element.
        xmlWriter.WriteStartElement(EncryptedStrings.Get(-746339264));
        DumpParagraphProperties(EncryptedStrings.Get(-746331900), listStyle.GetDefaultParagraphProperties(), writer);
        DumpParagraphProperties(EncryptedStrings.Get(-746331893), listStyle.GetLevel1(), writer);
        DumpParagraphProperties(EncryptedStrings.Get(-746330373), listStyle.GetLevel2(), writer);
        DumpParagraphProperties(EncryptedStrings.Get(-746330389), listStyle.GetLevel3(), writer);
        DumpParagraphProperties(EncryptedStrings.Get(-746330405), listStyle.GetLevel4(), writer);
        DumpParagraphProperties(EncryptedStrings.Get(-746330421), listStyle.GetLevel5(), writer);
        DumpParagraphProperties(EncryptedStrings.Get(-746330437), listStyle.GetLevel6(), writer);
        DumpParagraphProperties(EncryptedStrings.Get(-746330453), listStyle.GetLevel7(), writer);
        DumpParagraphProperties(EncryptedStrings.Get(-746330469), listStyle.GetLevel8(), writer);
        DumpParagraphProperties(EncryptedStrings.Get(-746330485), listStyle.GetLevel9(), writer);
        xmlWriter.WriteEndElement(EncryptedStrings.Get(-746339264));
    }

    private static void DumpParagraphProperties(string name, DmlParagraphProperties properties, IShapeAttrSource writer)
    {
        // Null or empty properties write nothing at all, so callers can pass unset paragraph,
        // field or list-level properties without guarding them.
        if (properties == null || properties.IsEmpty())
        {
            return;
        }

        IXmlWriter xmlWriter = writer.GetXmlWriter();
        xmlWriter.WriteStartElement(name);
        // The first eleven calls, MarginLeft through HangingPunctuation, write attributes of this
        // element. The calls from LineSpacing on write child elements, so the attribute calls must
        // stay ahead of them.
        DumpParagraphAttribute(ParagraphAttr.MarginLeft, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.MarginRight, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.Level, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.Indent, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.Alignment, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.DefaultTabSize, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.RightToLeft, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.EastAsianLineBreak, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.FontAlignment, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.LatinLineBreak, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.HangingPunctuation, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.LineSpacing, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.SpaceBefore, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.SpaceAfter, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.BulletColor, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.BulletSize, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.BulletFont, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.Bullet, properties, writer);
        DumpParagraphAttribute(ParagraphAttr.TabStops, properties, writer);

        // Default run properties are written only when present. They sit after the tab stops and
        // before the extensions.
        if (properties.HasDefaultRunProperties())
        {
            DumpRunProperties(EncryptedStrings.Get(-746330501), properties.GetDefaultRunProperties(), writer);
        }

        // Extensions are written last, after every other child element.
        DumpParagraphAttribute(ParagraphAttr.Extensions, properties, writer);
        xmlWriter.WriteEndElement(name);
    }

    private static void DumpSpacing(string name, DmlSpacing spacing, IShapeAttrSource writer)
    {
        // A null spacing writes nothing.
        if (spacing == null)
        {
            return;
        }

        IXmlWriter xmlWriter = writer.GetXmlWriter();
        bool isWordOpenXml = writer.MlPackage == MlPackageType.WordML;

        xmlWriter.WriteStartElement(name);

        // The wrapper holds one child. For a percent spacing it is the value formatted by
        // FormatPercent for the current package; for a point spacing it is the raw point value. A
        // spacing of neither subtype leaves the wrapper empty.
        DmlSpacingPercent percent = spacing as DmlSpacingPercent;
        if (percent != null)
        {
            xmlWriter.WriteElementWithAttributes(EncryptedStrings.Get(-746330518), new object[] { EncryptedStrings.Get(-746004502), DmlValueFormatter.FormatPercent(percent.GetValue(), isWordOpenXml) });
        }

        DmlSpacingPoints points = spacing as DmlSpacingPoints;
        if (points != null)
        {
            xmlWriter.WriteElementWithAttributes(EncryptedStrings.Get(-746330535), new object[] { EncryptedStrings.Get(-746004502), points.GetPoints().GetValue() });
        }

        xmlWriter.WriteEndElement(name);
    }

    /// <summary>
    /// Writes run properties.
    /// </summary>
    internal static void DumpRunProperties(string name, DmlRunProperties runProperties, IShapeAttrSource writer)
    {
        // No null check is made on runProperties, and the element is always written, even when no
        // property is set.
        IXmlWriter xmlWriter = writer.GetXmlWriter();
        bool isWordOpenXml = writer.MlPackage == MlPackageType.WordML;

        xmlWriter.WriteStartElement(name);
        // Every call from here through Bookmark writes an attribute. Child elements start at the
        // OutlineWriter call, so anything added to this list must keep that split.
        xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339551), runProperties.GetValue(RunAttr.Kumimoji));
        DumpLanguage(EncryptedStrings.Get(-746347276), RunAttr.Language, runProperties, xmlWriter);
        DumpLanguage(EncryptedStrings.Get(-746339507), RunAttr.AlternativeLanguage, runProperties, xmlWriter);

        // The font size is written as an integer attribute taken from GetFontSize().GetValue(),
        // and only when a size is stored.
        if (runProperties.HasValue(RunAttr.Size))
        {
            xmlWriter.WriteIntAttribute(EncryptedStrings.Get(-745723766), runProperties.GetFontSize().GetValue());
        }

        xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-745852446), runProperties.GetValue(RunAttr.Bold));
        xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-745852438), runProperties.GetValue(RunAttr.Italic));

        if (runProperties.HasValue(RunAttr.Underline))
        {
            xmlWriter.WriteAttribute(EncryptedStrings.Get(-745835778), DmlEnumConverter.UnderlineToString(runProperties.GetUnderline()));
        }

        if (runProperties.HasValue(RunAttr.Strike))
        {
            xmlWriter.WriteAttribute(EncryptedStrings.Get(-746340175), DmlEnumConverter.StrikeToString(runProperties.GetStrike()));
        }

        if (runProperties.HasValue(RunAttr.Kerning))
        {
            xmlWriter.WriteIntAttribute(EncryptedStrings.Get(-746340131), runProperties.GetKerning().GetValue());
        }

        if (runProperties.HasValue(RunAttr.Caps))
        {
            xmlWriter.WriteAttribute(EncryptedStrings.Get(-746340418), DmlEnumConverter.CapsToString(runProperties.GetCaps()));
        }

        if (runProperties.HasValue(RunAttr.Spacing))
        {
            xmlWriter.WriteIntAttribute(EncryptedStrings.Get(-746340109), runProperties.GetSpacing().GetValue());
        }

        xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746340160), runProperties.GetValue(RunAttr.NormalizeHeight));

        if (runProperties.HasValue(RunAttr.Baseline))
        {
            // The baseline is written as a percentage. FormatPercent formats it one way for WordML
            // and another way for other packages.
            xmlWriter.WriteAttribute(EncryptedStrings.Get(-745723293), DmlValueFormatter.FormatPercent(runProperties.GetBaseline(), isWordOpenXml));
        }

        xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339533), runProperties.GetValue(RunAttr.NoProof));
        xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746340123), runProperties.GetValue(RunAttr.Dirty));
        xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339575), runProperties.GetValue(RunAttr.SpellingError));
        xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339568), runProperties.GetValue(RunAttr.SmartTagClean));
        xmlWriter.WriteStringAttributeIfSet(EncryptedStrings.Get(-746340119), runProperties.GetValue(RunAttr.SmartTagId));
        xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339577), runProperties.GetValue(RunAttr.Bookmark));

        // The explicit casts let a null value through, but a stored value of any other type throws
        // InvalidCastException.
        OutlineWriter.Dump(EncryptedStrings.Get(-746339104), (DmlOutline)runProperties.GetValue(RunAttr.Outline), writer);
        FillWriter.Dump((DmlFill)runProperties.GetValue(RunAttr.Fill), writer, false);
        EffectWriter.Dump(runProperties.GetEffects(), writer, false);
        DumpHighlight(runProperties, writer);

        // The underline-follows-text marker and an explicit underline outline never appear
        // together. When the marker is set, the outline is not written.
        if (runProperties.HasValue(RunAttr.UnderlineFollowsText))
        {
            xmlWriter.WriteEmptyElement(EncryptedStrings.Get(-746330552));
        }
        else
        {
            OutlineWriter.Dump(EncryptedStrings.Get(-746330562), (DmlOutline)runProperties.GetValue(RunAttr.UnderlineOutline), writer);
        }

        // The underline fill has the same choice: either a follows-text marker or a fill, never
        // both.
        DumpUnderlineFill(runProperties, writer);

        // The four font slots are written in a fixed order. DumpFont skips any slot that is not
        // set.
        DumpFont(EncryptedStrings.Get(-746330590), (DmlFont)runProperties.GetValue(RunAttr.Latin), xmlWriter);
        DumpFont(EncryptedStrings.Get(-746330608), (DmlFont)runProperties.GetValue(RunAttr.EastAsian), xmlWriter);
        DumpFont(EncryptedStrings.Get(-746330597), (DmlFont)runProperties.GetValue(RunAttr.ComplexScript), xmlWriter);
        DumpFont(EncryptedStrings.Get(-746330610), (DmlFont)runProperties.GetValue(RunAttr.Symbol), xmlWriter);

        // The click hyperlink comes before the mouse-over hyperlink, and each is written only when
        // set. All of its parts are passed separately to HyperlinkWriter.
        DmlHyperlink hyperlinkClick = (DmlHyperlink)runProperties.GetValue(RunAttr.HyperlinkClick);
        if (hyperlinkClick != null)
        {
            HyperlinkWriter.Dump(EncryptedStrings.Get(-746334854), hyperlinkClick.GetRelationshipId(), hyperlinkClick.GetAction(), hyperlinkClick.GetTooltip(), hyperlinkClick.GetExtensions(), writer);
        }

        DmlHyperlink hyperlinkMouseOver = (DmlHyperlink)runProperties.GetValue(RunAttr.HyperlinkMouseOver);
        if (hyperlinkMouseOver != null)
        {
            HyperlinkWriter.Dump(EncryptedStrings.Get(-746333730), hyperlinkMouseOver.GetRelationshipId(), hyperlinkMouseOver.GetAction(), hyperlinkMouseOver.GetTooltip(), hyperlinkMouseOver.GetExtensions(), writer);
        }

        // Right-to-left becomes an empty element whenever a value is stored.
        if (runProperties.HasValue(RunAttr.RightToLeft))
        {
            xmlWriter.WriteEmptyElement(EncryptedStrings.Get(-746330126));
        }

        DmlCollection<DmlExtension> extensions = (DmlCollection<DmlExtension>)runProperties.GetValue(RunAttr.Extensions);
        if (extensions != null)
        {
            ExtensionListWriter.Dump(extensions, writer);
        }

        xmlWriter.WriteEndElement(name);
    }

    private static void DumpUnderlineFill(DmlRunProperties runProperties, IShapeAttrSource writer)
    {
        // If the follows-text flag is present, only its empty element is written and the method
        // returns. Otherwise a stored fill is wrapped around FillWriter output. When neither is
        // set, nothing is written.
        IXmlWriter xmlWriter = writer.GetXmlWriter();

        if (runProperties.HasValue(RunAttr.UnderlineFillFollowsText))
        {
            xmlWriter.WriteEmptyElement(EncryptedStrings.Get(-746330138));
            return;
        }

        DmlFill fill = (DmlFill)runProperties.GetValue(RunAttr.UnderlineFill);
        if (fill != null)
        {
            xmlWriter.WriteStartElement(EncryptedStrings.Get(-746330154));
            FillWriter.Dump(fill, writer, false);
            xmlWriter.WriteEndElement(EncryptedStrings.Get(-746330154));
        }
    }

    private static void DumpHighlight(DmlRunProperties runProperties, IShapeAttrSource writer)
    {
        // Nothing is written unless a highlight is stored. A stored highlight is cast to DmlColor
        // and wrapped around ColorWriter output.
        if (!runProperties.HasValue(RunAttr.Highlight))
        {
            return;
        }

        string name = EncryptedStrings.Get(-746330172);
        IXmlWriter xmlWriter = writer.GetXmlWriter();
        xmlWriter.WriteStartElement(name);
        ColorWriter.Dump((DmlColor)runProperties.GetValue(RunAttr.Highlight), writer);
        xmlWriter.WriteEndElement(name);
    }

    private static void DumpFont(string name, DmlFont font, IXmlWriter xmlWriter)
    {
        // A null font writes nothing, so unset font slots and bullet fonts cost no output.
        if (font == null)
        {
            return;
        }

        xmlWriter.WriteStartElement(name);
        xmlWriter.WriteAttributeString(EncryptedStrings.Get(-746340323), font.GetTypeface());
        xmlWriter.WriteAttribute(EncryptedStrings.Get(-746340290), font.GetPanose());
        xmlWriter.WriteByteAttribute(EncryptedStrings.Get(-746340317), font.GetPitchFamily());

        // A charset of 1 is left out. Any other value, 0 included, is written as an integer; for
        // example, 2 is written.
        if (font.GetCharset() != 1)
        {
            xmlWriter.WriteIntAttribute(EncryptedStrings.Get(-746340280), font.GetCharset());
        }

        xmlWriter.WriteEndElement(name);
    }

    /// <summary>
    /// Writes body properties.
    /// </summary>
    internal static void DumpBodyProperties(string name, DmlBodyProperties bodyProperties, IShapeAttrSource writer)
    {
        // bodyProperties is not null-checked, and its element is always written.
        IXmlWriter xmlWriter = writer.GetXmlWriter();
        bool isWordOpenXml = writer.MlPackage == MlPackageType.WordML;

        xmlWriter.WriteStartElement(name);
        // These nineteen calls write attributes only, so they must come before the text warp,
        // autofit, 3D and extension children below.
        DumpBodyAttribute(BodyAttr.Rotation, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.SpaceFirstLastParagraph, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.VerticalOverflow, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.HorizontalOverflow, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.VerticalType, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.Wrap, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.LeftInset, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.TopInset, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.RightInset, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.BottomInset, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.ColumnCount, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.ColumnSpacing, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.RightToLeftColumns, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.FromWordArt, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.Anchor, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.AnchorCenter, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.ForceAntiAlias, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.Upright, bodyProperties, xmlWriter);
        DumpBodyAttribute(BodyAttr.CompatibleLineSpacing, bodyProperties, xmlWriter);

        // The warp element is written only when the preset is not None. GetTextWarp and its
        // geometry must be non-null, because they are read without checks.
        if (bodyProperties.GetTextWarp().GetPreset() != DmlTextWarpPreset.None)
        {
            xmlWriter.WriteStartElement(EncryptedStrings.Get(-746330186));
            xmlWriter.WriteAttribute(EncryptedStrings.Get(-746061708), DmlEnumConverter.TextWarpToString(bodyProperties.GetTextWarp().GetPreset()));
            GeometryWriter.DumpAdjustValues(bodyProperties.GetTextWarp().GetGeometry().GetAdjustValues(), xmlWriter, EncryptedStrings.Get(-746332526));
            xmlWriter.WriteEndElement(EncryptedStrings.Get(-746330186));
        }

        // For a DmlNoAutofit this writes an empty element. For a DmlNormalAutofit the next block
        // writes an element with font scale and line-spacing reduction as percentages. Any other
        // autofit, or none, writes nothing here.
        if (bodyProperties.GetAutofit() is DmlNoAutofit)
        {
            xmlWriter.WriteEmptyElement(EncryptedStrings.Get(-746330207));
        }

        DmlNormalAutofit normalAutofit = bodyProperties.GetAutofit() as DmlNormalAutofit;
        if (normalAutofit != null)
        {
            xmlWriter.WriteElementWithAttributes(EncryptedStrings.Get(-746330221), new object[] { EncryptedStrings.Get(-746339824), DmlValueFormatter.FormatPercent(normalAutofit.GetFontScale(), isWordOpenXml), EncryptedStrings.Get(-746339840), DmlValueFormatter.FormatPercent(normalAutofit.GetLineSpacingReduction(), isWordOpenXml) });
        }

        // The scene, the 3D shape and the extensions are always handed on, and those writers
        // decide what an unset value produces.
        Scene3DWriter.DumpScene(bodyProperties.GetScene3D(), writer, false);
        Scene3DWriter.DumpShape3D(bodyProperties.GetShape3D(), writer, false);
        ExtensionListWriter.Dump(bodyProperties.GetExtensions(), writer);
        xmlWriter.WriteEndElement(name);
    }

    private static void DumpParagraphAttribute(ParagraphAttr attribute, DmlParagraphProperties properties, IShapeAttrSource writer)
    {
        IXmlWriter xmlWriter = writer.GetXmlWriter();
        // The value is read once. A null means the attribute is unset, and nothing is written.
        object value = properties.GetValue(attribute);
        if (value == null)
        {
            return;
        }

        // Enum-valued cases ignore value and re-read the typed property for DmlEnumConverter. The
        // other attribute cases pass the raw value to WriteAttributeIfSet. The remaining cases
        // cast value to the type the helper expects, which must match the stored type.
        switch (attribute)
        {
            case ParagraphAttr.Alignment:
                // An unsupported alignment raises a minor-formatting-loss warning that names the
                // original alignment and its fallback. The attribute is still written, from
                // whatever AlignmentToString returns.
                if (DmlEnumConverter.IsAlignmentUnsupported(properties.GetAlignment()))
                {
                    writer.Warn(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.DrawingML, string.Format(EncryptedStrings.Get(-746330225), properties.GetAlignment().ToString(), DmlEnumConverter.GetAlignmentFallback(properties.GetAlignment()).ToString()));
                }
                xmlWriter.WriteAttribute(EncryptedStrings.Get(-745998266), DmlEnumConverter.AlignmentToString(properties.GetAlignment()));
                return;
            case ParagraphAttr.DefaultTabSize:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339846), value);
                return;
            case ParagraphAttr.EastAsianLineBreak:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339880), value);
                return;
            case ParagraphAttr.FontAlignment:
                xmlWriter.WriteAttribute(EncryptedStrings.Get(-746339863), DmlEnumConverter.FontAlignmentToString(properties.GetFontAlignment()));
                return;
            case ParagraphAttr.HangingPunctuation:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339890), value);
                return;
            case ParagraphAttr.Indent:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-745670844), value);
                return;
            case ParagraphAttr.LatinLineBreak:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339911), value);
                return;
            case ParagraphAttr.MarginLeft:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746340340), value);
                return;
            case ParagraphAttr.MarginRight:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339849), value);
                return;
            case ParagraphAttr.RightToLeft:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-745827336), value);
                return;
            case ParagraphAttr.Level:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-745970093), value);
                return;
            // Line spacing, space after and space before share DumpSpacing and differ only in the
            // element name.
            case ParagraphAttr.LineSpacing:
                DumpSpacing(EncryptedStrings.Get(-746330352), (DmlSpacing)value, writer);
                return;
            case ParagraphAttr.SpaceAfter:
                DumpSpacing(EncryptedStrings.Get(-746330362), (DmlSpacing)value, writer);
                return;
            case ParagraphAttr.SpaceBefore:
                DumpSpacing(EncryptedStrings.Get(-746330891), (DmlSpacing)value, writer);
                return;
            case ParagraphAttr.BulletColor:
                DumpBulletColor((DmlBulletColor)value, writer);
                return;
            case ParagraphAttr.BulletSize:
                DumpBulletSize((DmlBulletSize)value, writer);
                return;
            case ParagraphAttr.BulletFont:
                DumpBulletFont((DmlBulletFont)value, xmlWriter);
                return;
            case ParagraphAttr.Bullet:
                DumpBullet((DmlBullet)value, writer);
                return;
            case ParagraphAttr.TabStops:
                DumpTabStops((ZenbeMex.TabStopCollection)value, writer);
                return;
            case ParagraphAttr.Extensions:
                ExtensionListWriter.Dump((DmlCollection<DmlExtension>)value, writer);
                return;
            // Any attribute not listed writes nothing.
            default:
                return;
        }
    }

    private static void DumpTabStops(ZenbeMex.TabStopCollection tabStops, IShapeAttrSource writer)
    {
        // A null or empty collection writes no wrapper at all.
        if (tabStops == null || tabStops.Count == 0)
        {
            return;
        }

        IXmlWriter xmlWriter = writer.GetXmlWriter();
        xmlWriter.WriteStartElement(EncryptedStrings.Get(-746330908));
        for (int i = 0; i < tabStops.Count; i++)
        {
            ZenbeMex.TabStop tabStop = tabStops[i];
            string alignment = DmlEnumConverter.TabAlignmentToString(tabStop.Alignment);
            // Each tab stop writes its raw position and its alignment, converted to text.
            xmlWriter.WriteElementWithAttributes(EncryptedStrings.Get(-746330901), new object[] { EncryptedStrings.Get(-745970154), tabStop.GetRawPosition(), EncryptedStrings.Get(-745998266), alignment });
        }
        xmlWriter.WriteEndElement();
    }

    private static void DumpBullet(DmlBullet bullet, IShapeAttrSource writer)
    {
        IXmlWriter xmlWriter = writer.GetXmlWriter();

        // The checks run in order: no bullet, character, auto-number, then picture, and the first
        // match wins. A bullet that has a bullet but matches none of the three kinds writes
        // nothing.
        if (!bullet.HasBullet())
        {
            xmlWriter.WriteEmptyElement(EncryptedStrings.Get(-746330913));
            return;
        }

        if (bullet.IsCharacter())
        {
            xmlWriter.WriteElementWithAttributes(EncryptedStrings.Get(-746330930), new object[] { EncryptedStrings.Get(-745938230), bullet.GetCharacter() });
            return;
        }

        if (bullet.IsAutoNumber())
        {
            xmlWriter.WriteStartElementWithAttributes(EncryptedStrings.Get(-746330947), new object[] { EncryptedStrings.Get(-745881819), DmlEnumConverter.AutoNumberToString(bullet.GetAutoNumberScheme()) });
            // A start value of 1 is left out. A start value of 3, for example, is added as an
            // attribute to the element that is still open.
            if (bullet.GetStartAt() != 1)
            {
                xmlWriter.WriteIntAttribute(EncryptedStrings.Get(-746338619), bullet.GetStartAt());
            }
            xmlWriter.WriteEndElement(EncryptedStrings.Get(-746330947));
            return;
        }

        if (bullet.IsPicture())
        {
            xmlWriter.WriteStartElement(EncryptedStrings.Get(-746330961));
            FillWriter.DumpBlip(bullet.GetPicture(), writer, EncryptedStrings.Get(-746333820));
            xmlWriter.WriteEndElement(EncryptedStrings.Get(-746330961));
        }
    }

    private static void DumpBulletFont(DmlBulletFont bulletFont, IXmlWriter xmlWriter)
    {
        // When the bullet font follows the text, only an empty marker element is written.
        // Otherwise the font is written through DumpFont, which skips a null font.
        if (bulletFont.FollowsText())
        {
            xmlWriter.WriteEmptyElement(EncryptedStrings.Get(-746330978));
            return;
        }

        DumpFont(EncryptedStrings.Get(-746330993), bulletFont.GetFont(), xmlWriter);
    }

    private static void DumpBulletSize(DmlBulletSize bulletSize, IShapeAttrSource writer)
    {
        IXmlWriter xmlWriter = writer.GetXmlWriter();
        bool isWordOpenXml = writer.MlPackage == MlPackageType.WordML;

        // A percentage size is first converted with ToPercent and then formatted for the package.
        // A point size is written raw. Any other kind writes nothing.
        switch (bulletSize.GetKind())
        {
            case DmlBulletSizeKind.FollowText:
                xmlWriter.WriteEmptyElement(EncryptedStrings.Get(-746331010));
                return;
            case DmlBulletSizeKind.Percent:
                double percent = DmlValueFormatter.ToPercent(bulletSize.GetValue());
                xmlWriter.WriteElementWithAttributes(EncryptedStrings.Get(-746331027), new object[] { EncryptedStrings.Get(-746004502), DmlValueFormatter.FormatPercent(percent, isWordOpenXml) });
                return;
            case DmlBulletSizeKind.Points:
                xmlWriter.WriteElementWithAttributes(EncryptedStrings.Get(-746331043), new object[] { EncryptedStrings.Get(-746004502), bulletSize.GetValue() });
                return;
            default:
                return;
        }
    }

    private static void DumpBulletColor(DmlBulletColor bulletColor, IShapeAttrSource writer)
    {
        IXmlWriter xmlWriter = writer.GetXmlWriter();

        // When the bullet color follows the text, an empty marker is written instead of a color
        // element wrapped around ColorWriter output.
        if (bulletColor.FollowsText())
        {
            xmlWriter.WriteEmptyElement(EncryptedStrings.Get(-746331059));
            return;
        }

        xmlWriter.WriteStartElement(EncryptedStrings.Get(-746331075));
        ColorWriter.Dump(bulletColor.GetColor(), writer);
        xmlWriter.WriteEndElement(EncryptedStrings.Get(-746331075));
    }

    private static void DumpBodyAttribute(BodyAttr attribute, DmlBodyProperties bodyProperties, IXmlWriter xmlWriter)
    {
        object value = bodyProperties.GetValue(attribute);
        // A rotation is made up only when none is stored and the properties report an implicit
        // rotation. For example, with vertical type Horizontal it becomes a DmlAngle of
        // -60000000.0; with any other vertical type it becomes 0.0. WriteAngleAttribute then
        // writes it.
        if (value == null && attribute == BodyAttr.Rotation && bodyProperties.HasImplicitRotation())
        {
            value = new DmlAngle(bodyProperties.GetVerticalType() == DmlTextVerticalType.Horizontal ? -60000000.0 : 0.0);
        }

        if (value == null)
        {
            return;
        }

        switch (attribute)
        {
            case BodyAttr.Anchor:
                xmlWriter.WriteAttribute(EncryptedStrings.Get(-746342842), DmlEnumConverter.AnchorToString(bodyProperties.GetAnchor()));
                return;
            case BodyAttr.AnchorCenter:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746341079), value);
                return;
            case BodyAttr.SpaceFirstLastParagraph:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339696), value);
                return;
            case BodyAttr.ColumnCount:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746341054), value);
                return;
            case BodyAttr.LeftInset:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746341108), value);
                return;
            case BodyAttr.TopInset:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339593), value);
                return;
            case BodyAttr.RightInset:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339590), value);
                return;
            case BodyAttr.BottomInset:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746341095), value);
                return;
            case BodyAttr.RightToLeftColumns:
                // Whenever a value is stored, this writes a boolean in both cases: true for
                // right-to-left columns and false otherwise.
                xmlWriter.WriteBoolAttribute(EncryptedStrings.Get(-746341065), bodyProperties.GetColumnDirection() == DmlDirection.RightToLeft);
                return;
            case BodyAttr.ForceAntiAlias:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339632), value);
                return;
            case BodyAttr.FromWordArt:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339660), value);
                return;
            case BodyAttr.Upright:
                // Unlike RightToLeftColumns, this writes the attribute only when IsUpright is
                // true, even if a value is stored.
                xmlWriter.WriteAttributeIfTrue(EncryptedStrings.Get(-746339642), bodyProperties.IsUpright());
                return;
            case BodyAttr.Rotation:
                xmlWriter.WriteAngleAttribute(EncryptedStrings.Get(-746344391), ((DmlAngle)value).GetValue());
                return;
            case BodyAttr.ColumnSpacing:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746341084), value);
                return;
            case BodyAttr.HorizontalOverflow:
                xmlWriter.WriteAttribute(EncryptedStrings.Get(-746339697), DmlEnumConverter.HorizontalOverflowToString(bodyProperties.GetHorizontalOverflow()));
                return;
            case BodyAttr.VerticalOverflow:
                xmlWriter.WriteAttribute(EncryptedStrings.Get(-746339718), DmlEnumConverter.VerticalOverflowToString(bodyProperties.GetVerticalOverflow()));
                return;
            case BodyAttr.VerticalType:
                xmlWriter.WriteAttribute(EncryptedStrings.Get(-745970473), DmlEnumConverter.VerticalTypeToString(bodyProperties.GetVerticalType()));
                return;
            case BodyAttr.Wrap:
                xmlWriter.WriteAttribute(EncryptedStrings.Get(-746339603), DmlEnumConverter.WrapToString(bodyProperties.GetWrap()));
                return;
            case BodyAttr.CompatibleLineSpacing:
                xmlWriter.WriteAttributeIfSet(EncryptedStrings.Get(-746339674), value);
                return;
            default:
                return;
        }
    }

    private static void DumpLanguage(string name, RunAttr attribute, DmlRunProperties runProperties, IXmlWriter xmlWriter)
    {
        // The stored value must be a boxed int, because the cast unboxes it. It is written as a
        // language tag converted by LocaleConverter.
        object value = runProperties.GetValue(attribute);
        if (value != null)
        {
            xmlWriter.WriteAttribute(name, LocaleConverter.ToLanguageTag((int)value));
        }
    }
}
