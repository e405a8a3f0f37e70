/*
 * Converts DrawingML text markup into the library's text model by walking the DmlXmlReader held in
 * a DmlReadContext. It covers chart text, text bodies with their paragraphs, list style and body
 * properties, and each paragraph's runs, fields, line breaks and math, down to the run, paragraph,
 * bullet, spacing, tab and font settings. Nearly every method follows one pattern: it reads the
 * current element's attributes with MoveToNextAttribute, then loops over its children with
 * ReadChild. Names are matched against StringTable entries, and unmatched ones go to IgnoreElement
 * or IgnoreAttribute. Coordinate and percentage parsers receive the context's WarningSink. Preset
 * text warps are first filled from a stored definition string parsed by a second reader, and only
 * then from the document's own children.
 */
using System;
using System.Collections.Generic;

namespace ZenbeMex.Drawing.Core.Dml
{
    /// <summary>
    /// Reads DrawingML text bodies, paragraphs, runs and their formatting.
    /// </summary>
    internal sealed class DmlTextReader : DmlReaderBase
    {
        /// <summary>
        /// Holds the provider of preset text-warp definition strings. It stays null until
        /// GetPresetDefinitions first needs it; that one instance then serves every later call.
        /// </summary>
        private static IPresetDefinitionProvider presetDefinitions;

        /// <summary>
        /// All members are static, so the constructor is private and no instance is ever created.
        /// </summary>
        private DmlTextReader()
        {
        }

        /// <summary>
        /// Reads a chart text element into a new DmlChartText. The reader must already be
        /// positioned on that element, because the same name is used for the guard and for the
        /// child loop.
        /// </summary>
        internal static DmlChartText ReadText(DmlReadContext context)
        {
            DmlXmlReader reader = context.Reader;
            WarningSink warningSink = context.WarningSink;
            // A call on any other element returns null before anything is read, so callers can
            // treat the text as absent.
            if (reader.LocalName != StringTable.Get(-746344673))
                return null;

            DmlChartText text = new DmlChartText();
            while (reader.ReadChild(StringTable.Get(-746344673)))
            {
                string name = reader.LocalName;
                // A rich-text child is read as a full text body into the existing RichText object,
                // with its own name passed as the element whose children ReadTextBody walks. For
                // the second name only its presence is recorded, as HasValue. A string reference
                // replaces any earlier one.
                if (name == StringTable.Get(-746340908))
                    ReadTextBody(context, text.RichText, StringTable.Get(-746340908));
                else if (name == StringTable.Get(-746341038))
                    text.HasValue = true;
                else if (name == StringTable.Get(-746348592))
                    text.StringReference = DmlStringReferenceReader.Read(reader, warningSink);
                else
                    IgnoreElement(reader);
            }
            return text;
        }

        /// <summary>
        /// Fills an existing text body from the children of the element named elementName. Because
        /// the name is a parameter, one loop serves any wrapper element, such as the rich-text
        /// child handled by ReadText.
        /// </summary>
        internal static void ReadTextBody(DmlReadContext context, DmlTextBody textBody, string elementName)
        {
            DmlXmlReader reader = context.Reader;
            while (reader.ReadChild(elementName))
            {
                string name = reader.LocalName;
                // Paragraphs are appended in document order. List style and body properties are
                // read into objects the body already owns, not replaced, so repeated elements add
                // to the same settings.
                if (name == StringTable.Get(-745837290))
                    textBody.AddParagraph(ReadParagraph(context));
                else if (name == StringTable.Get(-746348913))
                    ReadListStyle(context, textBody.ListStyle);
                else if (name == StringTable.Get(-746348902))
                    ReadBodyProperties(context, textBody.BodyProperties, context.WarningSink);
                else
                    IgnoreElement(reader);
            }
        }

        /// <summary>
        /// Reads body properties in two passes: every attribute of the current element, then its
        /// children. The child loop uses the fixed body-properties name rather than a captured
        /// LocalName, so the reader must be on that element when this runs, as ReadTextBody
        /// ensures.
        /// </summary>
        internal static void ReadBodyProperties(DmlReadContext context, DmlBodyProperties bodyProperties, WarningSink warningSink)
        {
            DmlXmlReader reader = context.Reader;
            string name;
            // Attributes are matched by LocalName, and an unmatched one goes to IgnoreAttribute so
            // the loop can move on to the next.
            while (reader.MoveToNextAttribute())
            {
                name = reader.LocalName;
                // Anchor, wrap, overflow and vertical-text values are converted by
                // DmlEnumConverter. The four insets are read as coordinates, with problems
                // reported to warningSink, and narrowed with NumberUtil.ToInt32. Rotation wraps a
                // long in DmlAngle. Column order maps true to RightToLeft and false to
                // LeftToRight.
                if (name == StringTable.Get(-746342842))
                    bodyProperties.Anchor = DmlEnumConverter.ToTextAnchor(reader.Value);
                else if (name == StringTable.Get(-746341079))
                    bodyProperties.AnchorCenter = reader.ValueAsBool;
                else if (name == StringTable.Get(-746341095))
                    bodyProperties.BottomInset = NumberUtil.ToInt32(reader.ReadCoordinate(warningSink));
                else if (name == StringTable.Get(-746341108))
                    bodyProperties.LeftInset = NumberUtil.ToInt32(reader.ReadCoordinate(warningSink));
                else if (name == StringTable.Get(-746339593))
                    bodyProperties.TopInset = NumberUtil.ToInt32(reader.ReadCoordinate(warningSink));
                else if (name == StringTable.Get(-746339590))
                    bodyProperties.RightInset = NumberUtil.ToInt32(reader.ReadCoordinate(warningSink));
                else if (name == StringTable.Get(-746339632))
                    bodyProperties.ForceAntiAlias = reader.ValueAsBool;
                else if (name == StringTable.Get(-746339660))
                    bodyProperties.FromWordArt = reader.ValueAsBool;
                else if (name == StringTable.Get(-746344391))
                    bodyProperties.Rotation = new DmlAngle(reader.ValueAsLong);
                else if (name == StringTable.Get(-746341054))
                    bodyProperties.ColumnCount = reader.ValueAsInt;
                else if (name == StringTable.Get(-746341065))
                    bodyProperties.ColumnOrder = reader.ValueAsBool ? DmlColumnOrder.RightToLeft : DmlColumnOrder.LeftToRight;
                else if (name == StringTable.Get(-746341084))
                    bodyProperties.ColumnSpacing = reader.ValueAsInt;
                else if (name == StringTable.Get(-746339674))
                    bodyProperties.CompatibleLineSpacing = reader.ValueAsBool;
                else if (name == StringTable.Get(-746339696))
                    bodyProperties.SpaceFirstLastParagraph = reader.ValueAsBool;
                else if (name == StringTable.Get(-746339697))
                    bodyProperties.HorizontalOverflow = DmlEnumConverter.ToHorizontalOverflow(reader.Value);
                else if (name == StringTable.Get(-746339642))
                    bodyProperties.Upright = reader.ValueAsBool;
                else if (name == StringTable.Get(-745970473))
                    bodyProperties.VerticalText = DmlEnumConverter.ToVerticalText(reader.Value);
                else if (name == StringTable.Get(-746339718))
                    bodyProperties.VerticalOverflow = DmlEnumConverter.ToVerticalOverflow(reader.Value);
                else if (name == StringTable.Get(-746339603))
                    bodyProperties.Wrap = DmlEnumConverter.ToTextWrap(reader.Value);
                else
                    IgnoreAttribute(reader);
            }

            while (reader.ReadChild(StringTable.Get(-746348902)))
            {
                name = reader.LocalName;
                if (name == StringTable.Get(-746339755))
                {
                    // Each autofit child assigns Autofit outright, so when several appear the last
                    // one read is kept.
                    bodyProperties.Autofit = new DmlNoAutofit();
                }
                else if (name == StringTable.Get(-746339787))
                {
                    DmlNormalAutofit autofit = new DmlNormalAutofit();
                    // A missing attribute reaches the percentage parsers as an empty string. The
                    // font scale uses Parse with 1d as its second argument, while the line-spacing
                    // reduction uses ParseInt.
                    autofit.FontScale = DmlPercentage.Parse(reader.ReadAttribute(StringTable.Get(-746339824), string.Empty), 1d, warningSink);
                    autofit.LineSpacingReduction = DmlPercentage.ParseInt(reader.ReadAttribute(StringTable.Get(-746339840), string.Empty), warningSink);
                    bodyProperties.Autofit = autofit;
                }
                else if (name == StringTable.Get(-746339771))
                {
                    bodyProperties.Autofit = new DmlShapeAutofit();
                }
                else if (name == StringTable.Get(-746339801))
                {
                    // The preset warp has its own method because it reads a stored preset
                    // definition as well as the element's own children.
                    ReadPresetTextWarp(bodyProperties, reader, warningSink);
                }
                else if (name == StringTable.Get(-746349007))
                {
                    // Scene and shape 3D settings are read by DmlScene3DReader with the shared
                    // context and warningSink, and each replaces any earlier value.
                    bodyProperties.Scene3D = DmlScene3DReader.ReadScene3D(context, warningSink);
                }
                else if (name == StringTable.Get(-746348563))
                {
                    bodyProperties.Shape3D = DmlScene3DReader.ReadShape3D(context, warningSink);
                }
                else if (name == StringTable.Get(-746349773))
                {
                    bodyProperties.Extensions = DmlExtensionListReader.Read(context);
                }
                else if (name == StringTable.Get(-746342831))
                {
                    // This one child is passed to SkipElement, whereas unrecognised children go to
                    // IgnoreElement.
                    SkipElement(reader);
                }
                else
                {
                    IgnoreElement(reader);
                }
            }
        }

        /// <summary>
        /// Builds the preset text warp on the body properties in a fixed order. It sets the shape
        /// type from the preset attribute, then fills WarpGeometry from the stored definition for
        /// that preset if one exists, and only then reads the element's own children. The
        /// document's adjust values therefore reach WarpGeometry.Data after the preset's.
        /// </summary>
        private static void ReadPresetTextWarp(DmlBodyProperties bodyProperties, DmlXmlReader reader, WarningSink warningSink)
        {
            // A missing preset attribute becomes an empty string, which is then passed both to
            // ToShapeType and to the definition lookup.
            string preset = reader.ReadAttribute(StringTable.Get(-746061708), string.Empty);
            DmlPresetTextWarp textWarp = new DmlPresetTextWarp();
            textWarp.ShapeType = DmlEnumConverter.ToShapeType(preset);
            // The warp is attached to the body properties before any geometry is read.
            bodyProperties.PresetTextWarp = textWarp;

            string definition = GetPresetDefinitions().GetDefinition(preset);
            // The definition is parsed only when StringUtil.HasChars accepts it. Otherwise the
            // warp keeps just its shape type and whatever the document's own children supply.
            if (StringUtil.HasChars(definition))
            {
                // A separate reader walks the definition string so that the document reader's
                // position is left untouched.
                DmlXmlReader definitionReader = new DmlXmlReader(definition, (IDictionary<string, string>)null);
                // The preset name is passed as the element name, so the definition's root element
                // must carry that name for its children to be walked. isPreset is true here.
                ReadPresetDefinition(preset, true, bodyProperties, definitionReader, warningSink);
            }

            // The document's own adjust-value children are read with isPreset false, after the
            // preset definition has been applied.
            while (reader.ReadChild(StringTable.Get(-746339801)))
            {
                if (reader.LocalName == StringTable.Get(-746061749))
                    DmlGeometryReader.ReadAdjustValues(bodyProperties.WarpGeometry.Data, false, reader);
                else
                    IgnoreElement(reader);
            }
        }

        /// <summary>
        /// Walks one geometry definition and sends guides, adjust values and paths into
        /// bodyProperties.WarpGeometry. isPreset is forwarded to the geometry reader so it can tell
        /// preset data from document data.
        /// </summary>
        private static void ReadPresetDefinition(string elementName, bool isPreset, DmlBodyProperties bodyProperties, DmlXmlReader reader, WarningSink warningSink)
        {
            while (reader.ReadChild(elementName))
            {
                string name = reader.LocalName;
                if (name == StringTable.Get(-746061755))
                    ReadGuides(bodyProperties, reader, warningSink);
                else if (name == StringTable.Get(-746061749))
                    DmlGeometryReader.ReadAdjustValues(bodyProperties.WarpGeometry.Data, isPreset, reader);
                else if (name == StringTable.Get(-746061761))
                    ReadPaths(isPreset, bodyProperties, reader);
                else if (name == StringTable.Get(-746061789))
                    SkipElement(reader);
                else
                    IgnoreElement(reader);
            }
        }

        /// <summary>
        /// Reads each guide child with DmlGuideReader and appends it with AddGuide, so guides keep
        /// their document order.
        /// </summary>
        private static void ReadGuides(DmlBodyProperties bodyProperties, DmlXmlReader reader, WarningSink warningSink)
        {
            while (reader.ReadChild(StringTable.Get(-746061755)))
            {
                if (reader.LocalName == StringTable.Get(-745917352))
                {
                    DmlGuide guide = DmlGuideReader.Read(reader, warningSink);
                    bodyProperties.WarpGeometry.AddGuide(guide);
                }
                else
                {
                    IgnoreElement(reader);
                }
            }
        }

        /// <summary>
        /// Reads each path child into WarpGeometry.Data, passing false as the first argument and
        /// forwarding isPreset.
        /// </summary>
        private static void ReadPaths(bool isPreset, DmlBodyProperties bodyProperties, DmlXmlReader reader)
        {
            while (reader.ReadChild(StringTable.Get(-746061761)))
            {
                if (reader.LocalName == StringTable.Get(-746061371))
                    DmlGeometryReader.ReadPath(false, bodyProperties.WarpGeometry.Data, isPreset, reader);
                else
                    IgnoreElement(reader);
            }
        }

        /// <summary>
        /// Reads a list style into the existing DmlListStyle: one default slot and nine numbered
        /// level slots. Unknown children are passed to reader.Skip.
        /// </summary>
        internal static void ReadListStyle(DmlReadContext context, DmlListStyle listStyle)
        {
            DmlXmlReader reader = context.Reader;
            while (reader.ReadChild(StringTable.Get(-746348913)))
            {
                string name = reader.LocalName;
                // Each name selects which existing paragraph-properties object to fill, so a
                // repeated level element adds to the same object.
                if (name == StringTable.Get(-746339331))
                    ReadParagraphProperties(listStyle.DefaultParagraphProperties, context);
                else if (name == StringTable.Get(-746339358))
                    ReadParagraphProperties(listStyle.Level1ParagraphProperties, context);
                else if (name == StringTable.Get(-746339376))
                    ReadParagraphProperties(listStyle.Level2ParagraphProperties, context);
                else if (name == StringTable.Get(-746339386))
                    ReadParagraphProperties(listStyle.Level3ParagraphProperties, context);
                else if (name == StringTable.Get(-746339404))
                    ReadParagraphProperties(listStyle.Level4ParagraphProperties, context);
                else if (name == StringTable.Get(-746339398))
                    ReadParagraphProperties(listStyle.Level5ParagraphProperties, context);
                else if (name == StringTable.Get(-746339416))
                    ReadParagraphProperties(listStyle.Level6ParagraphProperties, context);
                else if (name == StringTable.Get(-746339426))
                    ReadParagraphProperties(listStyle.Level7ParagraphProperties, context);
                else if (name == StringTable.Get(-746339444))
                    ReadParagraphProperties(listStyle.Level8ParagraphProperties, context);
                else if (name == StringTable.Get(-746339470))
                    ReadParagraphProperties(listStyle.Level9ParagraphProperties, context);
                else
                    reader.Skip();
            }
        }

        /// <summary>
        /// Creates a fresh paragraph and fills it through ReadParagraphContent.
        /// </summary>
        internal static DmlParagraph ReadParagraph(DmlReadContext context)
        {
            DmlParagraph paragraph = new DmlParagraph();
            ReadParagraphContent(paragraph, context);
            return paragraph;
        }

        /// <summary>
        /// Fills a paragraph the caller already holds. Runs are appended in document order, while
        /// paragraph and end-of-paragraph run properties are read into the objects the paragraph
        /// owns.
        /// </summary>
        internal static void ReadParagraphContent(DmlParagraph paragraph, DmlReadContext context)
        {
            DmlXmlReader reader = context.Reader;
            while (reader.ReadChild(StringTable.Get(-745837290)))
            {
                string name = reader.LocalName;
                // These four names are exactly the ones ReadRun dispatches on, so the null that
                // ReadRun returns for other names is never reached from here.
                if (name == StringTable.Get(-746002592) ||
                    name == StringTable.Get(-746339488) ||
                    name == StringTable.Get(-745837306) ||
                    name == StringTable.Get(-745837250))
                    paragraph.AddRun(ReadRun(context));
                else if (name == StringTable.Get(-746339478))
                    ReadParagraphProperties(paragraph.ParagraphProperties, context);
                else if (name == StringTable.Get(-746339492))
                    ReadRunProperties(paragraph.EndParagraphRunProperties, context);
                else
                    IgnoreElement(reader);
            }
        }

        /// <summary>
        /// Picks the run reader from the current element's name: line break, field, text run or
        /// math. Any other element is ignored and null is returned.
        /// </summary>
        internal static DmlTextRunBase ReadRun(DmlReadContext context)
        {
            string name = context.Reader.LocalName;
            if (name == StringTable.Get(-746002592))
                return ReadLineBreak(context);
            if (name == StringTable.Get(-746339488))
                return ReadField(context);
            if (name == StringTable.Get(-745837306))
                return ReadTextRun(context);
            if (name == StringTable.Get(-745837250))
                return DmlTextMathReader.Read(context);

            IgnoreElement(context.Reader);
            return null;
        }

        /// <summary>
        /// Builds a text run from its text children and its run properties.
        /// </summary>
        private static DmlTextRun ReadTextRun(DmlReadContext context)
        {
            DmlXmlReader reader = context.Reader;
            DmlTextRun run = new DmlTextRun();
            while (reader.ReadChild(StringTable.Get(-745837306)))
            {
                string name = reader.LocalName;
                // Text children are concatenated in order. For example, children "Hel" and "lo"
                // give "Hello". The first append works from a null Text, because C# string
                // concatenation treats null as empty.
                if (name == StringTable.Get(-745835786))
                    run.Text = run.Text + reader.ReadElementText();
                else if (name == StringTable.Get(-746340997))
                    ReadRunProperties(run.RunProperties, context);
                else
                    IgnoreElement(reader);
            }
            return run;
        }

        /// <summary>
        /// Reads run properties into an existing object, attributes first and then children. It
        /// serves any run-properties element, such as a run's properties, the end-of-paragraph
        /// properties or a paragraph's default run properties.
        /// </summary>
        internal static void ReadRunProperties(DmlRunProperties runProperties, DmlReadContext context)
        {
            string name;
            DmlXmlReader reader = context.Reader;
            // The element name is captured before the attribute loop. Once MoveToNextAttribute
            // runs, LocalName reports attribute names, yet the child loop still needs the
            // element's own name.
            string elementName = reader.LocalName;
            WarningSink warningSink = context.WarningSink;

            while (reader.MoveToNextAttribute())
            {
                name = reader.LocalName;
                // Bold, italic and underline are matched by the literal names "b", "i" and "u".
                // Both language attributes go through LanguageConverter.FromName and a cast to
                // LanguageId. Kerning and size wrap a plain int in DmlIntValue, while spacing is
                // read with ReadTextPoint. Baseline is parsed as an integer percentage.
                if (name == StringTable.Get(-746339507))
                    runProperties.AlternativeLanguage = (LanguageId)LanguageConverter.FromName(reader.Value);
                else if (name == "b")
                    runProperties.Bold = reader.ValueAsBool;
                else if (name == StringTable.Get(-745723293))
                    runProperties.Baseline = DmlPercentage.ParseInt(reader.Value, warningSink);
                else if (name == StringTable.Get(-746339577))
                    runProperties.Bookmark = reader.Value;
                else if (name == StringTable.Get(-746340418))
                    runProperties.Capitalization = DmlEnumConverter.ToCapitalization(reader.Value);
                else if (name == StringTable.Get(-746340123))
                    runProperties.IsDirty = reader.ValueAsBool;
                else if (name == StringTable.Get(-746339575))
                    runProperties.HasSpellingError = reader.ValueAsBool;
                else if (name == "i")
                    runProperties.Italic = reader.ValueAsBool;
                else if (name == StringTable.Get(-746340131))
                    runProperties.Kerning = new DmlIntValue(reader.ValueAsInt);
                else if (name == StringTable.Get(-746339551))
                    runProperties.Kumimoji = reader.ValueAsBool;
                else if (name == StringTable.Get(-746347276))
                    runProperties.Language = (LanguageId)LanguageConverter.FromName(reader.Value);
                else if (name == StringTable.Get(-746339533))
                    runProperties.NoProofing = reader.ValueAsBool;
                else if (name == StringTable.Get(-746340160))
                    runProperties.NormalizeHeight = reader.ValueAsBool;
                else if (name == StringTable.Get(-746339568))
                    runProperties.SmartTagClean = reader.ValueAsBool;
                else if (name == StringTable.Get(-746340119))
                    runProperties.SmartTagId = reader.ValueAsUInt;
                else if (name == StringTable.Get(-746340109))
                    runProperties.Spacing = new DmlIntValue(reader.ReadTextPoint(warningSink));
                else if (name == StringTable.Get(-746340175))
                    runProperties.Strike = DmlEnumConverter.ToStrike(reader.Value);
                else if (name == StringTable.Get(-745723766))
                    runProperties.Size = new DmlIntValue(reader.ValueAsInt);
                else if (name == "u")
                    runProperties.Underline = DmlEnumConverter.ToUnderline(reader.Value);
                else
                    IgnoreAttribute(reader);
            }

            while (reader.ReadChild(elementName))
            {
                name = reader.LocalName;
                // All six fill names go to DmlFillReader.ReadFill, which works out the fill kind
                // from the current element. A later fill replaces an earlier one.
                if (name == StringTable.Get(-746348930) ||
                    name == StringTable.Get(-746348947) ||
                    name == StringTable.Get(-746348964) ||
                    name == StringTable.Get(-746348989) ||
                    name == StringTable.Get(-746349017) ||
                    name == StringTable.Get(-746349036))
                {
                    runProperties.Fill = DmlFillReader.ReadFill(context);
                }
                else if (name == StringTable.Get(-746348572))
                {
                    runProperties.Outline = DmlOutlineReader.Read(context);
                }
                else if (name == StringTable.Get(-746340204))
                {
                    // Each child of the highlight element is read as a color and assigned to
                    // Highlight, so when there is more than one child the last is kept.
                    while (reader.ReadChild(StringTable.Get(-746340204)))
                        runProperties.Highlight = DmlColorReader.ReadColorElement(reader, warningSink);
                }
                else if (name == StringTable.Get(-745852668))
                {
                    // The four font slots share ReadFont, which reads only the attributes of the
                    // current element.
                    runProperties.ComplexScriptFont = ReadFont(reader);
                }
                else if (name == StringTable.Get(-746340220))
                {
                    runProperties.EastAsianFont = ReadFont(reader);
                }
                else if (name == StringTable.Get(-746340211))
                {
                    runProperties.SymbolFont = ReadFont(reader);
                }
                else if (name == StringTable.Get(-746340233))
                {
                    runProperties.LatinFont = ReadFont(reader);
                }
                else if (name == StringTable.Get(-746349052))
                {
                    // The two effect containers both fill Effects and differ only in the third
                    // argument to DmlEffectsReader.Read.
                    runProperties.Effects = DmlEffectsReader.Read(context, false, false);
                }
                else if (name == StringTable.Get(-746348556))
                {
                    runProperties.Effects = DmlEffectsReader.Read(context, false, true);
                }
                else if (name == StringTable.Get(-746343323))
                {
                    runProperties.HyperlinkClick = DmlHyperlinkReader.Read(context);
                }
                else if (name == StringTable.Get(-746340269))
                {
                    runProperties.HyperlinkMouseOver = DmlHyperlinkReader.Read(context);
                }
                else if (name == StringTable.Get(-746340229))
                {
                    // The underline fill is read through its own loop, which accepts the same six
                    // fill names.
                    runProperties.UnderlineFill = ReadUnderlineFill(context);
                }
                else if (name == StringTable.Get(-746340186))
                {
                    // This flag and the two following ones are set from the mere presence of their
                    // elements; their content is not read here.
                    runProperties.UnderlineFillFollowsText = true;
                }
                else if (name == StringTable.Get(-746340835))
                {
                    runProperties.UnderlineOutline = DmlOutlineReader.Read(context);
                }
                else if (name == StringTable.Get(-746340241))
                {
                    runProperties.UnderlineOutlineFollowsText = true;
                }
                else if (name == StringTable.Get(-745827336))
                {
                    runProperties.RightToLeft = true;
                }
                else if (name == StringTable.Get(-746349773))
                {
                    runProperties.Extensions = DmlExtensionListReader.Read(context);
                }
                else
                {
                    IgnoreElement(reader);
                }
            }
        }

        /// <summary>
        /// Returns the fill found among the underline-fill element's children, or null when there
        /// is none. With several fills, the last one read is kept.
        /// </summary>
        private static DmlFill ReadUnderlineFill(DmlReadContext context)
        {
            DmlFill fill = null;
            DmlXmlReader reader = context.Reader;
            while (reader.ReadChild(StringTable.Get(-746340229)))
            {
                string name = reader.LocalName;
                if (name == StringTable.Get(-746348930) ||
                    name == StringTable.Get(-746348947) ||
                    name == StringTable.Get(-746348989) ||
                    name == StringTable.Get(-746348964) ||
                    name == StringTable.Get(-746349017) ||
                    name == StringTable.Get(-746349036))
                    fill = DmlFillReader.ReadFill(context);
                else
                    IgnoreElement(reader);
            }
            return fill;
        }

        /// <summary>
        /// Builds a font from the current element's attributes only; no children are read. Any
        /// attribute that is absent leaves that field at its default.
        /// </summary>
        private static DmlTextFont ReadFont(DmlXmlReader reader)
        {
            DmlTextFont font = new DmlTextFont();
            while (reader.MoveToNextAttribute())
            {
                string name = reader.LocalName;
                if (name == StringTable.Get(-746340280))
                    font.Charset = reader.ValueAsInt;
                else if (name == StringTable.Get(-746340290))
                    font.Panose = reader.Value;
                else if (name == StringTable.Get(-746340317))
                    font.PitchFamily = reader.ValueAsInt;
                else if (name == StringTable.Get(-746340323))
                    font.Typeface = reader.Value;
                else
                    IgnoreAttribute(reader);
            }
            return font;
        }

        /// <summary>
        /// Reads a text field. The id defaults to Guid.Empty and the field type to an empty string
        /// when their attributes are missing. Text children are concatenated as in ReadTextRun.
        /// </summary>
        private static DmlTextField ReadField(DmlReadContext context)
        {
            DmlXmlReader reader = context.Reader;
            DmlTextField field = new DmlTextField();
            field.Id = reader.ReadAttributeGuid(StringTable.Get(-745882630), Guid.Empty);
            field.FieldType = reader.ReadAttribute(StringTable.Get(-745881819), string.Empty);
            while (reader.ReadChild(StringTable.Get(-746339488)))
            {
                string name = reader.LocalName;
                if (name == StringTable.Get(-746340997))
                    ReadRunProperties(field.RunProperties, context);
                else if (name == StringTable.Get(-746339478))
                    ReadParagraphProperties(field.ParagraphProperties, context);
                else if (name == StringTable.Get(-745835786))
                    field.Text = field.Text + reader.ReadElementText();
                else
                    IgnoreElement(reader);
            }
            return field;
        }

        /// <summary>
        /// Reads paragraph properties into an existing object, attributes first and then children.
        /// It is used for paragraphs, fields and every list-style level.
        /// </summary>
        private static void ReadParagraphProperties(DmlParagraphProperties paragraphProperties, DmlReadContext context)
        {
            string name;
            DmlXmlReader reader = context.Reader;
            // The name is captured before the attribute loop for the same reason as in
            // ReadRunProperties: after MoveToNextAttribute, LocalName returns attribute names.
            string elementName = reader.LocalName;
            WarningSink warningSink = context.WarningSink;

            while (reader.MoveToNextAttribute())
            {
                name = reader.LocalName;
                // The default tab size is read as a coordinate and narrowed with
                // NumberUtil.ToInt32. Indent and the two margins are read as plain ints.
                if (name == StringTable.Get(-745998266))
                    paragraphProperties.Alignment = DmlEnumConverter.ToParagraphAlignment(reader.Value);
                else if (name == StringTable.Get(-746339846))
                    paragraphProperties.DefaultTabSize = NumberUtil.ToInt32(reader.ReadCoordinate(warningSink));
                else if (name == StringTable.Get(-746339880))
                    paragraphProperties.EastAsianLineBreak = reader.ValueAsBool;
                else if (name == StringTable.Get(-746339890))
                    paragraphProperties.HangingPunctuation = reader.ValueAsBool;
                else if (name == StringTable.Get(-746339863))
                    paragraphProperties.FontAlignment = DmlEnumConverter.ToFontAlignment(reader.Value);
                else if (name == StringTable.Get(-745670844))
                    paragraphProperties.Indent = reader.ValueAsInt;
                else if (name == StringTable.Get(-746339911))
                    paragraphProperties.LatinLineBreak = reader.ValueAsBool;
                else if (name == StringTable.Get(-745970093))
                    paragraphProperties.Level = reader.ValueAsInt;
                else if (name == StringTable.Get(-746340340))
                    paragraphProperties.LeftMargin = reader.ValueAsInt;
                else if (name == StringTable.Get(-746339849))
                    paragraphProperties.RightMargin = reader.ValueAsInt;
                else if (name == StringTable.Get(-745827336))
                    paragraphProperties.RightToLeft = reader.ValueAsBool;
                else
                    IgnoreAttribute(reader);
            }

            while (reader.ReadChild(elementName))
            {
                name = reader.LocalName;
                if (name == StringTable.Get(-746344903))
                {
                    // The flag is set before reading, so it is true even when the default run
                    // properties element is empty.
                    paragraphProperties.HasDefaultRunProperties = true;
                    ReadRunProperties(paragraphProperties.DefaultRunProperties, context);
                }
                else if (name == StringTable.Get(-746340046))
                {
                    // Line spacing, space before and space after all use ReadSpacing, which loops
                    // on the current element's name.
                    paragraphProperties.LineSpacing = ReadSpacing(reader, warningSink);
                }
                else if (name == StringTable.Get(-746339926))
                {
                    paragraphProperties.SpaceBefore = ReadSpacing(reader, warningSink);
                }
                else if (name == StringTable.Get(-746339937))
                {
                    paragraphProperties.SpaceAfter = ReadSpacing(reader, warningSink);
                }
                else if (name == StringTable.Get(-746340054))
                {
                    // Each of the four bullet kinds assigns Bullet, so the last one read wins. The
                    // fourth kind stores a bare DmlBullet.
                    paragraphProperties.Bullet = ReadAutoNumberBullet(reader);
                }
                else if (name == StringTable.Get(-746339956))
                {
                    paragraphProperties.Bullet = ReadPictureBullet(context);
                }
                else if (name == StringTable.Get(-746339983))
                {
                    paragraphProperties.Bullet = ReadCharacterBullet(reader);
                }
                else if (name == StringTable.Get(-746339994))
                {
                    paragraphProperties.Bullet = new DmlBullet();
                }
                else if (name == StringTable.Get(-746340058) || name == StringTable.Get(-746340070))
                {
                    // Two names share ReadBulletColor. Only the first reads a color; the other
                    // stores a DmlBulletColor whose Color is left unset.
                    paragraphProperties.BulletColor = ReadBulletColor(reader, warningSink);
                }
                else if (name == StringTable.Get(-746339989) || name == StringTable.Get(-746338580))
                {
                    // As with bullet color, only the first name reads font attributes; the other
                    // stores an empty DmlBulletFont.
                    paragraphProperties.BulletFont = ReadBulletFont(reader);
                }
                else if (name == StringTable.Get(-746340008) ||
                         name == StringTable.Get(-746340088) ||
                         name == StringTable.Get(-746338562))
                {
                    // The three bullet-size names share ReadBulletSize, which chooses the size
                    // type from the current element's name.
                    paragraphProperties.BulletSize = ReadBulletSize(reader, warningSink);
                }
                else if (name == StringTable.Get(-746340019))
                {
                    // A tab-stops element replaces any earlier collection instead of adding to it.
                    paragraphProperties.TabStops = ReadTabStops(reader, warningSink);
                }
                else if (name == StringTable.Get(-746349773))
                {
                    paragraphProperties.Extensions = DmlExtensionListReader.Read(context);
                }
                else
                {
                    IgnoreAttribute(reader);
                }
            }
        }

        /// <summary>
        /// Collects the tab stops in document order into a new collection, which is empty when no
        /// tab children are present.
        /// </summary>
        private static TabStopCollection ReadTabStops(DmlXmlReader reader, WarningSink warningSink)
        {
            TabStopCollection tabStops = new TabStopCollection();
            while (reader.ReadChild(StringTable.Get(-746340019)))
            {
                if (reader.LocalName == StringTable.Get(-746338605))
                {
                    // These defaults apply when an attribute is missing. For example, a tab stop
                    // with only a position of 1000 becomes TabStop(1000, Center, None).
                    TabAlignment alignment = TabAlignment.Center;
                    int position = 0;
                    while (reader.MoveToNextAttribute())
                    {
                        string name = reader.LocalName;
                        if (name == StringTable.Get(-745998266))
                            alignment = TabAlignmentParser.Parse(reader.Value, warningSink);
                        else if (name == StringTable.Get(-745970154))
                            position = NumberUtil.ToInt32(reader.ReadCoordinate(warningSink));
                        else
                            IgnoreAttribute(reader);
                    }
                    // The leader is always TabLeader.None, because no leader is read.
                    tabStops.Add(new TabStop(position, alignment, TabLeader.None));
                }
                else
                {
                    IgnoreAttribute(reader);
                }
            }
            return tabStops;
        }

        /// <summary>
        /// Builds an auto-number bullet. StartAt is 1 when the attribute is missing, and the scheme
        /// is converted from the type attribute, which is an empty string when absent.
        /// </summary>
        private static DmlBullet ReadAutoNumberBullet(DmlXmlReader reader)
        {
            DmlBullet bullet = new DmlBullet();
            bullet.StartAt = reader.ReadAttributeInt(StringTable.Get(-746338619), 1);
            bullet.AutoNumberScheme = DmlEnumConverter.ToAutoNumberScheme(reader.ReadAttribute(StringTable.Get(-745881819), string.Empty));
            return bullet;
        }

        /// <summary>
        /// Reads the picture bullet's image child through DmlFillReader.ReadBlip. With several such
        /// children, the last one is kept.
        /// </summary>
        private static DmlBullet ReadPictureBullet(DmlReadContext context)
        {
            DmlBullet bullet = new DmlBullet();
            while (context.Reader.ReadChild(StringTable.Get(-746339956)))
            {
                if (context.Reader.LocalName == StringTable.Get(-746343966))
                    bullet.Picture = DmlFillReader.ReadBlip(context);
                else
                    IgnoreAttribute(context.Reader);
            }
            return bullet;
        }

        /// <summary>
        /// The bullet character is taken from an attribute and is an empty string when that
        /// attribute is missing.
        /// </summary>
        private static DmlBullet ReadCharacterBullet(DmlXmlReader reader)
        {
            DmlBullet bullet = new DmlBullet();
            bullet.Character = reader.ReadAttribute(StringTable.Get(-745938230), string.Empty);
            return bullet;
        }

        private static DmlBulletColor ReadBulletColor(DmlXmlReader reader, WarningSink warningSink)
        {
            DmlBulletColor bulletColor = new DmlBulletColor();
            if (reader.LocalName == StringTable.Get(-746340058))
                bulletColor.Color = DmlColorReader.ReadColor(reader, warningSink);
            return bulletColor;
        }

        private static DmlBulletFont ReadBulletFont(DmlXmlReader reader)
        {
            DmlBulletFont bulletFont = new DmlBulletFont();
            if (reader.LocalName == StringTable.Get(-746339989))
                bulletFont.Font = ReadFont(reader);
            return bulletFont;
        }

        /// <summary>
        /// Maps the current element to a size and a kind. The percent form is parsed and then
        /// normalised, and the points form uses ReadValDouble with 1 as its fallback. Any other
        /// name, such as the follow-text element, yields DmlBulletSize(0, FollowText).
        /// </summary>
        private static DmlBulletSize ReadBulletSize(DmlXmlReader reader, WarningSink warningSink)
        {
            double size = 0d;
            DmlBulletSizeType sizeType = DmlBulletSizeType.FollowText;
            string name = reader.LocalName;
            if (name == StringTable.Get(-746340088))
            {
                size = DmlPercentage.Normalize(DmlPercentage.Parse(reader.ReadValString(string.Empty), 1d, warningSink));
                sizeType = DmlBulletSizeType.Percent;
            }
            else if (name == StringTable.Get(-746338562))
            {
                size = reader.ReadValDouble(1d);
                sizeType = DmlBulletSizeType.Points;
            }
            return new DmlBulletSize(size, sizeType);
        }

        /// <summary>
        /// Returns the last spacing child read, or null when none is recognised. The percent form
        /// is parsed from the val string. The points form uses ReadValInt with -1 as its fallback,
        /// so a missing value gives points of -1.
        /// </summary>
        private static DmlTextSpacing ReadSpacing(DmlXmlReader reader, WarningSink warningSink)
        {
            DmlTextSpacing spacing = null;
            string elementName = reader.LocalName;
            while (reader.ReadChild(elementName))
            {
                string name = reader.LocalName;
                if (name == StringTable.Get(-746338613))
                    spacing = new DmlTextSpacingPercent(DmlPercentage.Parse(reader.ReadValString(string.Empty), 1d, warningSink));
                else if (name == StringTable.Get(-746338632))
                    spacing = new DmlTextSpacingPoints(new DmlIntValue(reader.ReadValInt(-1)));
                else
                    IgnoreElement(reader);
            }
            return spacing;
        }

        /// <summary>
        /// A line break carries only run properties, which are read into the break's own object.
        /// </summary>
        private static DmlLineBreak ReadLineBreak(DmlReadContext context)
        {
            DmlLineBreak lineBreak = new DmlLineBreak();
            while (context.Reader.ReadChild(StringTable.Get(-746002592)))
            {
                if (context.Reader.LocalName == StringTable.Get(-746340997))
                    ReadRunProperties(lineBreak.RunProperties, context);
                else
                    IgnoreElement(context.Reader);
            }
            return lineBreak;
        }

        /// <summary>
        /// Creates the preset-definition provider on first use and returns the same cached instance
        /// on every later call.
        /// </summary>
        private static IPresetDefinitionProvider GetPresetDefinitions()
        {
            if (presetDefinitions == null)
                presetDefinitions = new PresetTextWarpDefinitions();
            return presetDefinitions;
        }
    }
}
