/*
 * Reads a WordML document-properties element and applies each child element to the loaded
 * document's settings, view, compatibility and hyphenation options, note properties and variables.
 * ParseWordDocumentPropertyGroup first sets a group of defaults, then walks the children and sends
 * each one by local name either to a direct assignment or to a helper. Some helpers read
 * attributes (zoom, proof state, protection, line breaks) and others read nested elements
 * (compatibility, variables, note properties). Note separators are parsed into new separator
 * stories added to the document. Paragraphs or tables found among the properties are parsed into a
 * body under the reader's current parent, and that parent is restored afterwards. Unrecognized
 * children are passed to SkipElement.
 */
using System;
using ZenbeMex.Notes;
using ZenbeMex.Settings;

namespace ZenbeMex.Loading
{
    /// <summary>
    /// Holds only constants and static methods, so each call works on the reader and target objects
    /// passed in and shares nothing else between calls.
    /// </summary>
    internal static class WordMLDocumentPropertyParser
    {
        /// <summary>
        /// Keys into the note attribute collection for the four footnote settings stored by
        /// ReadNotePr; each endnote counterpart is the same key plus EndnoteKeyOffset.
        /// </summary>
        private const int NoteNumberStyleKey = 2500;
        private const int NoteRestartRuleKey = 2510;
        private const int NoteStartNumberKey = 2520;
        private const int NotePositionKey = 2530;
        /// <summary>
        /// Added to every note key when reading endnote properties, so footnote and endnote values
        /// share one collection without clashing: the number style key is 2500 for footnotes and
        /// 2600 for endnotes. The offset must stay larger than the spread of the base keys (2500 to
        /// 2530), or an endnote key could land on a footnote key.
        /// </summary>
        private const int EndnoteKeyOffset = 100;

        /// <summary>
        /// Parses the document properties element and applies the property values to the document.
        /// </summary>
        internal static void ParseWordDocumentPropertyGroup(WordDocumentReader docReader)
        {
            // Local aliases for the objects the switch below writes to; the story parser is
            // fetched once and is used only if body content turns up among the properties.
            WordXmlReader reader = docReader.WordMLReader;
            DocumentBase doc = docReader.Document;
            DocPr settings = doc.DocPr;
            ViewOptions viewOptions = settings.ViewOptions;
            CompatibilityOptions compatOptions = settings.CompatibilityOptions;
            HyphenationOptions hyphenationOptions = settings.HyphenationOptions;
            StoryParser storyParser = WordMLParsers.StoryParser;

            // Set before the loop so that a DoNotEmbedSystemFonts element can turn it off; a
            // document without that element keeps system fonts embedded.
            settings.EmbedSystemFonts = true;

            // Configure some default compat options like in MS Word 2003.
            WordVersion wordVersion = (WordVersion)(doc.FetchDocument().BuiltInDocumentProperties.Version >> 16);
            // The upper 16 bits of the built-in Version value are cast to a WordVersion, and a
            // version below Word2007 makes wrapped tables unbreakable by default. A
            // BreakWrappedTables element inside the compat element later overwrites this value.
            compatOptions.DoNotBreakWrappedTables = wordVersion < WordVersion.Word2007;

            // These defaults must stay ahead of the loop. The compat element's inverted flags
            // (SnapToGridInCell, WrapTextWithPunct, UseAsianBreakRules, DontGrowAutofit) overwrite
            // them, so a document that omits those flags keeps these values and one that states
            // them wins.
            compatOptions.DoNotSnapToGridInCell = true;
            compatOptions.DoNotWrapTextWithPunct = true;
            compatOptions.DoNotUseEastAsianBreakRules = true;
            compatOptions.GrowAutofit = true;
            compatOptions.SplitPgBreakAndParaMark = true;
            compatOptions.DoNotUseIndentAsNumberingTabStop = true;
            compatOptions.DoNotVertAlignInTxbx = true;
            compatOptions.AutofitToFirstFixedWidthCell = true;
            compatOptions.DoNotVertAlignCellWithSp = true;

            // Each pass handles the child element MoveToNextElement has moved to, and the loop
            // ends when that call returns false. For the cases that assign a single property, a
            // repeated element overwrites the value read earlier.
            while (reader.MoveToNextElement(WordML2003Document.DocPrName))
            {
                switch (reader.LocalName)
                {
                    case WordML2003Document.AlwaysMergeEmptyNamespaceName:
                        // ReadValOnOff turns the element's val attribute into a boolean; most
                        // cases below follow this one-line pattern and differ only in the target
                        // property.
                        settings.AlwaysMergeEmptyNamespace = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.AlwaysShowPlaceholderTextName:
                        settings.AlwaysShowPlaceholderText = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.AutoFormatOverrideName:
                        // Stored through a setter on the protection object rather than as a flag
                        // on the settings.
                        settings.DocumentProtection.SetAutoFormatOverride(reader.ReadValOnOff());
                        break;
                    case WordML2003Document.BookFoldPrintingName:
                    case WordML2003Document.BookFoldRevPrintingName:
                    case WordML2003Document.MirrorMarginsName:
                    case WordML2003Document.PrintTwoOnOneName:
                        // All four page-layout elements go to the same helper, which receives the
                        // whole document reader and the settings rather than a parsed value.
                        WordMLDocPrReader.ReadMultiplePages(docReader, settings);
                        break;
                    case WordML2003Document.BookFoldPrintingSheetsName:
                        settings.BookFoldPrintingSheets = reader.ReadValInt();
                        break;
                    case WordML2003Document.DoNotEmbedSystemFontsName:
                        // The element names the negative, so its value is inverted: an "on"
                        // element leaves EmbedSystemFonts false, replacing the true default set
                        // above.
                        settings.EmbedSystemFonts = !reader.ReadValOnOff();
                        break;
                    case WordML2003Document.PrintFractionalCharacterWidthName:
                        settings.PrintFractionalCharacterWidth = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.PrintPostScriptOverTextName:
                        settings.PrintPostScriptOverText = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.RemovePersonalInformationName:
                        settings.RemovePersonalInformation = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.ShowEnvelopeName:
                        settings.ShowEnvelope = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.ValidateAgainstSchemaName:
                        settings.ValidateAgainstSchema = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SaveInvalidXmlName:
                        settings.SaveInvalidXml = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.IgnoreMixedContentName:
                        settings.IgnoreMixedContent = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.UseXsltWhenSavingName:
                        settings.UseXsltWhenSaving = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SaveThroughXsltName:
                        // Unlike the neighbouring cases this reads the xslt attribute, not a val
                        // attribute; when the attribute is absent the setting becomes an empty
                        // string.
                        settings.SaveThroughXslt = reader.ReadAttr(WordML2003Document.XsltAttr, string.Empty);
                        break;
                    case WordML2003Document.ViewName:
                        viewOptions.ViewType = WordMLConverter.ParseViewType(reader.ReadVal());
                        break;
                    case WordML2003Document.ZoomName:
                        // Zoom carries two independent attributes, so a helper reads them instead
                        // of a single val.
                        ReadZoomAttrs(viewOptions, reader);
                        break;
                    case WordML2003Document.DontDisplayPageBoundariesName:
                        viewOptions.DoNotDisplayPageBoundaries = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DisplayBackgroundShapeName:
                        viewOptions.DisplayBackgroundShape = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.PrintFormsDataName:
                        settings.PrintFormsData = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.EmbedTrueTypeFontsName:
                        settings.EmbedTrueTypeFonts = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SaveSubsetFontsName:
                        settings.SaveSubsetFonts = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SaveFormsDataName:
                        settings.SaveFormsData = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.AlignBordersAndEdgesName:
                        settings.AlignBordersAndEdges = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.BordersDontSurroundHeaderName:
                        settings.BordersDontSurroundHeader = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.BordersDontSurroundFooterName:
                        settings.BordersDontSurroundFooter = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DoNotUnderlineInvalidXmlName:
                        settings.DoNotUnderlineInvalidXml = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.GutterAtTopName:
                        settings.GutterAtTop = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.ProofStateName:
                        ReadProofStateAttrs(settings, reader);
                        break;
                    case WordML2003Document.FormsDesignName:
                        viewOptions.FormsDesign = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.AttachedTemplateName:
                        settings.AttachedTemplate = reader.ReadVal();
                        break;
                    case WordML2003Document.LinkStylesName:
                        settings.LinkStyles = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DocumentTypeName:
                        settings.DocumentType = WordMLConverter.ParseDocumentType(reader.ReadVal());
                        break;
                    case WordML2003Document.MailMergeName:
                        // Mail merge has nested content, so its own parser takes the whole
                        // document reader and fills settings.MailMerge.
                        WordMLParsers.MailMergeParser.Parse(docReader, settings.MailMerge);
                        break;
                    case WordML2003Document.IdentifierName:
                        // The identifier is written as hexadecimal text; it is parsed to an
                        // integer and set through the Identifier object's SetValue.
                        settings.Identifier.SetValue(HexConverter.ParseInt(reader.ReadVal()));
                        break;
                    case WordML2003Document.TrackRevisionsName:
                        settings.TrackRevisions = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DocumentProtectionName:
                        ReadDocumentProtectionAttrs(settings.DocumentProtection, reader);
                        break;
                    case WordML2003Document.DefaultTabStopName:
                        settings.DefaultTabStop = reader.ReadValInt();
                        break;
                    case WordML2003Document.AutoHyphenationName:
                        hyphenationOptions.AutoHyphenation = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.ConsecutiveHyphenLimitName:
                        // The two numeric hyphenation values go through setter methods, unlike the
                        // boolean hyphenation flags beside them.
                        hyphenationOptions.SetConsecutiveHyphenLimit(reader.ReadValInt());
                        break;
                    case WordML2003Document.HyphenationZoneName:
                        hyphenationOptions.SetHyphenationZone(reader.ReadValInt());
                        break;
                    case WordML2003Document.DoNotHyphenateCapsName:
                        // Inverted like DoNotEmbedSystemFonts: an "on" element sets HyphenateCaps
                        // to false.
                        hyphenationOptions.HyphenateCaps = !reader.ReadValOnOff();
                        break;
                    case WordML2003Document.EvenAndOddHeadersName:
                        settings.EvenAndOddHeaders = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DrawingGridHorizontalSpacingName:
                        settings.DrawingGridHorizontalSpacing = reader.ReadValInt();
                        break;
                    case WordML2003Document.DrawingGridVerticalSpacingName:
                        settings.DrawingGridVerticalSpacing = reader.ReadValInt();
                        break;
                    case WordML2003Document.DisplayHorizontalDrawingGridEveryName:
                        settings.DisplayHorizontalDrawingGridEvery = reader.ReadValInt();
                        break;
                    case WordML2003Document.DisplayVerticalDrawingGridEveryName:
                        settings.DisplayVerticalDrawingGridEvery = reader.ReadValInt();
                        break;
                    case WordML2003Document.UseMarginsForDrawingGridOriginName:
                        // The element names the positive while the setting names the negative, so
                        // an "on" element stores false.
                        settings.DoNotUseMarginsForDrawingGridOrigin = !reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DrawingGridHorizontalOriginName:
                        settings.DrawingGridHorizontalOrigin = reader.ReadValInt();
                        break;
                    case WordML2003Document.DrawingGridVerticalOriginName:
                        settings.DrawingGridVerticalOrigin = reader.ReadValInt();
                        break;
                    case WordML2003Document.DoNotShadeFormDataName:
                        settings.DoNotShadeFormData = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.PunctuationKerningName:
                        settings.PunctuationKerning = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.CharacterSpacingControlName:
                        settings.CharacterSpacingControl = WordMLConverter.ParseCharacterSpacingControl(reader.ReadVal());
                        break;
                    case WordML2003Document.StrictFirstAndLastCharsName:
                        settings.StrictFirstAndLastChars = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.NoLineBreaksAfterName:
                        // Both line-break elements go through ReadNoLineBreaks, which returns the
                        // characters and also writes the one shared NoLineBreaksLanguage. When
                        // both elements carry a language, the one read last wins.
                        settings.NoLineBreaksAfter = ReadNoLineBreaks(reader, settings);
                        break;
                    case WordML2003Document.NoLineBreaksBeforeName:
                        settings.NoLineBreaksBefore = ReadNoLineBreaks(reader, settings);
                        break;
                    case WordML2003Document.FootnotePrName:
                    case WordML2003Document.EndnotePrName:
                        // Passing the element's own name tells ReadNotePr which element ends its
                        // loop and whether to use endnote keys and parsers. Both kinds are stored
                        // in the same DocPr.NoteAttrs collection.
                        ReadNotePr(docReader, reader.LocalName, doc.DocPr.NoteAttrs);
                        break;
                    case WordML2003Document.CompatName:
                        // The compat element is read after the defaults set above, so any value it
                        // states replaces them.
                        ReadCompatibility(reader, compatOptions);
                        break;
                    case WordML2003Document.DocVarsName:
                        // Variables are collected on the document itself, not in DocPr.
                        ReadDocVar(doc.DocVariables, reader);
                        break;
                    case WordML2003Document.OptimizeForBrowserName:
                        settings.OptimizeForBrowser = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.RelyOnVmlName:
                        settings.RelyOnVml = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.AllowPngName:
                        settings.AllowPng = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DoNotRelyOnCssName:
                        settings.DoNotRelyOnCss = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DoNotSaveWebPagesAsSingleFileName:
                        settings.DoNotSaveWebPagesAsSingleFile = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DoNotOrganizeInFolderName:
                        settings.DoNotOrganizeInFolder = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DoNotUseLongFileNamesName:
                        settings.DoNotUseLongFileNames = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.PixelsPerInchName:
                        settings.PixelsPerInch = reader.ReadValInt();
                        break;
                    case WordML2003Document.TargetScreenSzName:
                        settings.TargetScreenSize = TargetScreenSizeConverter.Parse(reader.ReadVal());
                        break;
                    case WordML2003Document.HideSpellingErrorsName:
                        settings.HideSpellingErrors = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.HideGrammaticalErrorsName:
                        settings.HideGrammaticalErrors = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.HdrShapeDefaultsName:
                        // Shape defaults are written to the document reader rather than to the
                        // settings.
                        WordMLShapeDefaultsReader.Read(reader, docReader.ShapeDefaults);
                        break;
                    case WordML2003Document.ClickAndTypeStyleName:
                        // Only the style name is recorded on the document reader; nothing here
                        // resolves it to a style.
                        docReader.ClickAndTypeStyleName = reader.ReadVal();
                        break;
                    case WordML2003Document.DefaultTableStyleName:
                        docReader.DefaultTableStyleName = reader.ReadVal();
                        break;
                    case WordML2003Document.RsidsName:
                        WordMLDocPrReader.ReadRsids(reader, settings);
                        break;

                    // Body content found among the document properties.
                    case WordML2003Document.ParagraphName:
                    case WordML2003Document.TableName:
                        // A paragraph or table inside the properties element is parsed as body
                        // content instead of being skipped. ParseBodyContent restores the reader's
                        // current parent, so the loop carries on at the properties level.
                        ParseBodyContent(docReader, doc, storyParser);
                        break;

                    default:
                        // Unrecognized children are handed to SkipElement instead of being read,
                        // so they leave no trace in the settings.
                        reader.SkipElement();
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the zoom attributes in any order: val becomes the zoom type through the converter,
        /// and percent becomes the integer zoom percentage. Any other attribute is ignored without
        /// a warning, and a missing attribute leaves its view option unchanged.
        /// </summary>
        private static void ReadZoomAttrs(ViewOptions viewOptions, WordXmlReader reader)
        {
            while (reader.MoveToNextAttribute())
            {
                switch (reader.LocalName)
                {
                    case WordML2003Document.ValAttr:
                        viewOptions.ZoomType = WordMLConverter.ParseZoomType(reader.Value);
                        break;
                    case WordML2003Document.PercentAttr:
                        viewOptions.ZoomPercent = reader.ValueAsInt;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the val attribute text, or an empty string when val is absent, and writes a lang
        /// attribute straight into the settings as a side effect. Any other attribute raises an
        /// UnexpectedContent warning and reading continues. For example, an element carrying only
        /// lang returns an empty string and still updates NoLineBreaksLanguage.
        /// </summary>
        private static string ReadNoLineBreaks(WordXmlReader reader, DocPr settings)
        {
            // Starting from an empty string rather than null keeps the caller's assignment
            // non-null when val is missing.
            string chars = string.Empty;
            while (reader.MoveToNextAttribute())
            {
                switch (reader.LocalName)
                {
                    case WordML2003Document.ValAttr:
                        chars = reader.Value;
                        break;
                    case WordML2003Document.LangAttr:
                        // The language goes to one shared property, not into the returned string.
                        settings.NoLineBreaksLanguage = LanguageConverter.Parse(reader.Value);
                        break;
                    default:
                        reader.Warning(WarningType.UnexpectedContent, WarningSource.WordML, reader.Value);
                        break;
                }
            }

            return chars;
        }

        /// <summary>
        /// Spelling and grammar states come from separate attributes through the same converter.
        /// Other attributes are ignored, and a missing one leaves its state unchanged.
        /// </summary>
        private static void ReadProofStateAttrs(DocPr settings, WordXmlReader reader)
        {
            while (reader.MoveToNextAttribute())
            {
                switch (reader.LocalName)
                {
                    case WordML2003Document.SpellingAttr:
                        settings.SpellingState = WordMLConverter.ParseProofState(reader.Value);
                        break;
                    case WordML2003Document.GrammarAttr:
                        settings.GrammarState = WordMLConverter.ParseProofState(reader.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Applies each protection attribute through a setter as it is met, so attribute order does
        /// not matter. The password attribute is cut to its last eight characters before
        /// hexadecimal parsing, because eight hex digits are the most a 32-bit value holds:
        /// "0000ABCD1234" becomes "ABCD1234".
        /// </summary>
        private static void ReadDocumentProtectionAttrs(DocumentProtectionSettings protection, WordXmlReader reader)
        {
            while (reader.MoveToNextAttribute())
            {
                switch (reader.LocalName)
                {
                    case WordML2003Document.EditAttr:
                        protection.SetProtectionType(WordMLConverter.ParseProtectionType(reader.Value));
                        break;
                    case WordML2003Document.FormattingAttr:
                        // ValueAsOnOff converts the attribute's on/off text to a boolean, as
                        // ReadValOnOff does for val attributes.
                        protection.SetFormatting(reader.ValueAsOnOff);
                        break;
                    case WordML2003Document.EnforcementAttr:
                        protection.SetEnforcement(reader.ValueAsOnOff);
                        break;
                    case WordML2003Document.UnprotectPasswordAttr:
                        protection.SetPasswordHash(HexConverter.ParseInt(TakeLastEightChars(reader.Value)));
                        break;
                }
            }
        }

        /// <summary>
        /// Reads each child of the compat element into the compatibility options. UICompat97To2003
        /// is switched on before any child is read, so the mere presence of a compat element, even
        /// an empty one, sets it. Five children name the opposite of their option and are negated:
        /// a SnapToGridInCell element that reads "on" sets DoNotSnapToGridInCell to false,
        /// replacing the caller's default of true.
        /// </summary>
        private static void ReadCompatibility(WordXmlReader reader, CompatibilityOptions compatibilityOptions)
        {
            compatibilityOptions.UICompat97To2003 = true;

            // Follows the caller's loop pattern, bounded by the compat element's name, with
            // unknown children passed to SkipElement.
            while (reader.MoveToNextElement(WordML2003Document.CompatName))
            {
                switch (reader.LocalName)
                {
                    case WordML2003Document.UseSingleBorderforContiguousCellsName:
                        compatibilityOptions.UseSingleBorderforContiguousCells = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.WPJustificationName:
                        compatibilityOptions.WPJustification = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.NoTabHangIndName:
                        compatibilityOptions.NoTabHangInd = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.NoLeadingName:
                        compatibilityOptions.NoLeading = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SpaceForULName:
                        compatibilityOptions.SpaceForUL = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.NoColumnBalanceName:
                        compatibilityOptions.NoColumnBalance = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.BalanceSingleByteDoubleByteWidthName:
                        compatibilityOptions.BalanceSingleByteDoubleByteWidth = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.TransparentMetafilesName:
                        compatibilityOptions.TransparentMetafiles = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.NoExtraLineSpacingName:
                        compatibilityOptions.NoExtraLineSpacing = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DoNotLeaveBackslashAloneName:
                        compatibilityOptions.DoNotLeaveBackslashAlone = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.UlTrailSpaceName:
                        compatibilityOptions.UlTrailSpace = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DoNotExpandShiftReturnName:
                        compatibilityOptions.DoNotExpandShiftReturn = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SpacingInWholePointsName:
                        compatibilityOptions.SpacingInWholePoints = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.LineWrapLikeWord6Name:
                        compatibilityOptions.LineWrapLikeWord6 = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.PrintBodyTextBeforeHeaderName:
                        compatibilityOptions.PrintBodyTextBeforeHeader = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.PrintColBlackName:
                        compatibilityOptions.PrintColBlack = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.WPSpaceWidthName:
                        compatibilityOptions.WPSpaceWidth = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.ShowBreaksInFramesName:
                        compatibilityOptions.ShowBreaksInFrames = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SubFontBySizeName:
                        compatibilityOptions.SubFontBySize = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SuppressBottomSpacingName:
                        compatibilityOptions.SuppressBottomSpacing = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SuppressTopSpacingName:
                        compatibilityOptions.SuppressTopSpacing = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SuppressSpacingAtTopOfPageName:
                        compatibilityOptions.SuppressSpacingAtTopOfPage = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SuppressTopSpacingWPName:
                        compatibilityOptions.SuppressTopSpacingWP = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SuppressSpBfAfterPgBrkName:
                        compatibilityOptions.SuppressSpBfAfterPgBrk = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SwapBordersFacingPgsName:
                        compatibilityOptions.SwapBordersFacingPgs = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.ConvMailMergeEscName:
                        compatibilityOptions.ConvMailMergeEsc = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.TruncateFontHeightsLikeWP6Name:
                        compatibilityOptions.TruncateFontHeightsLikeWP6 = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.MWSmallCapsName:
                        compatibilityOptions.MWSmallCaps = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.UsePrinterMetricsName:
                        compatibilityOptions.UsePrinterMetrics = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DoNotSuppressParagraphBordersName:
                        compatibilityOptions.DoNotSuppressParagraphBorders = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.WrapTrailSpacesName:
                        compatibilityOptions.WrapTrailSpaces = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.FootnoteLayoutLikeWW8Name:
                        compatibilityOptions.FootnoteLayoutLikeWW8 = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.ShapeLayoutLikeWW8Name:
                        compatibilityOptions.ShapeLayoutLikeWW8 = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.AlignTablesRowByRowName:
                        compatibilityOptions.AlignTablesRowByRow = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.ForgetLastTabAlignmentName:
                        compatibilityOptions.ForgetLastTabAlignment = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.AdjustLineHeightInTableName:
                        compatibilityOptions.AdjustLineHeightInTable = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.AutoSpaceLikeWord95Name:
                        compatibilityOptions.AutoSpaceLikeWord95 = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.NoSpaceRaiseLowerName:
                        compatibilityOptions.NoSpaceRaiseLower = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DoNotUseHTMLParagraphAutoSpacingName:
                        compatibilityOptions.DoNotUseHTMLParagraphAutoSpacing = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.LayoutRawTableWidthName:
                        compatibilityOptions.LayoutRawTableWidth = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.LayoutTableRowsApartName:
                        compatibilityOptions.LayoutTableRowsApart = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.UseWord97LineBreakRulesName:
                        compatibilityOptions.UseWord97LineBreakRules = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.BreakWrappedTablesName:
                        // Inverted, and it replaces the version-based default set by the caller:
                        // "on" makes DoNotBreakWrappedTables false even for a document older than
                        // Word2007.
                        compatibilityOptions.DoNotBreakWrappedTables = !reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SnapToGridInCellName:
                        compatibilityOptions.DoNotSnapToGridInCell = !reader.ReadValOnOff();
                        break;
                    case WordML2003Document.SelectFldWithFirstOrLastCharName:
                        compatibilityOptions.SelectFldWithFirstOrLastChar = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.ApplyBreakingRulesName:
                        compatibilityOptions.ApplyBreakingRules = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.WrapTextWithPunctName:
                        compatibilityOptions.DoNotWrapTextWithPunct = !reader.ReadValOnOff();
                        break;
                    case WordML2003Document.UseAsianBreakRulesName:
                        compatibilityOptions.DoNotUseEastAsianBreakRules = !reader.ReadValOnOff();
                        break;
                    case WordML2003Document.UseWord2002TableStyleRulesName:
                        compatibilityOptions.UseWord2002TableStyleRules = reader.ReadValOnOff();
                        break;
                    case WordML2003Document.DontGrowAutofitName:
                        // DontGrowAutofit is negative and GrowAutofit positive, so "on" turns off
                        // the default of true.
                        compatibilityOptions.GrowAutofit = !reader.ReadValOnOff();
                        break;
                    case WordML2003Document.UseFELayoutName:
                        compatibilityOptions.UseFELayout = reader.ReadValOnOff();
                        break;
                    default:
                        reader.SkipElement();
                        break;
                }
            }
        }

        /// <summary>
        /// Reads each docVar child from its name and val attributes, ignoring other attributes.
        /// Other kinds of children are skipped.
        /// </summary>
        private static void ReadDocVar(VariableCollection variables, WordXmlReader reader)
        {
            while (reader.MoveToNextElement(WordML2003Document.DocVarsName))
            {
                switch (reader.LocalName)
                {
                    case WordML2003Document.DocVarName:
                        // Reset for every docVar, so one variable's attributes never carry over
                        // into the next.
                        string name = null, value = null;
                        while (reader.MoveToNextAttribute())
                        {
                            switch (reader.LocalName)
                            {
                                case WordML2003Document.NameAttr:
                                    name = reader.Value;
                                    break;
                                case WordML2003Document.ValAttr:
                                    value = reader.Value;
                                    break;
                            }
                        }

                        // Only a name is required: a docVar without a name is dropped, while one
                        // without a val is added with a null value.
                        if (name != null)
                            variables.Add(name, value);
                        break;
                    default:
                        reader.SkipElement();
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the footnote or endnote properties into the specified attribute collection.
        /// </summary>
        internal static void ReadNotePr(DocumentReaderBase docReader, string elementName, AttrCollection noteAttrs)
        {
            // Any name other than the endnote properties name is treated as footnote properties,
            // so callers must pass one of the two.
            bool isEndnote = elementName == WordML2003Document.EndnotePrName;
            // With the offset of 100, a numStart of 5 in endnote properties is stored under key
            // 2620, and the same element in footnote properties under key 2520.
            int keyOffset = isEndnote ? EndnoteKeyOffset : 0;
            WordXmlReader reader = docReader.WordMLReader;

            // The loop is bounded by the name passed in, so one method serves both footnote and
            // endnote properties.
            while (reader.MoveToNextElement(elementName))
            {
                switch (reader.LocalName)
                {
                    case WordML2003Document.NumFmtName:
                        // Only the number style needs a converter per note kind; position, start
                        // number and restart rule use the same conversion for both.
                        noteAttrs.SetAttr(NoteNumberStyleKey + keyOffset, isEndnote
                            ? NoteOptionsConverter.ParseEndnoteNumberStyle(reader.ReadVal())
                            : NoteOptionsConverter.ParseFootnoteNumberStyle(reader.ReadVal()));
                        break;
                    case WordML2003Document.PosName:
                        noteAttrs.SetAttr(NotePositionKey + keyOffset, NoteOptionsConverter.ParsePosition(reader.ReadVal()));
                        break;
                    case WordML2003Document.NumStartName:
                        noteAttrs.SetAttr(NoteStartNumberKey + keyOffset, reader.ReadValInt());
                        break;
                    case WordML2003Document.NumRestartName:
                        noteAttrs.SetAttr(NoteRestartRuleKey + keyOffset, NoteOptionsConverter.ParseRestartRule(reader.ReadVal()));
                        break;
                    // These children define separators, and their kind follows the child element
                    // rather than the properties element holding it.
                    case WordML2003Document.FootnoteName:
                        ReadNoteSeparator(docReader, FootnoteType.Footnote);
                        break;
                    case WordML2003Document.EndnoteName:
                        ReadNoteSeparator(docReader, FootnoteType.Endnote);
                        break;
                    default:
                        reader.SkipElement();
                        break;
                }
            }
        }

        /// <summary>
        /// Reads a separator element's attributes and, only when its type attribute names something
        /// other than the normal note value, parses the content into a new separator added to the
        /// document. A missing type, or the normal value, returns without creating anything.
        /// Attributes other than type produce a warning naming the attribute.
        /// </summary>
        private static void ReadNoteSeparator(DocumentReaderBase docReader, FootnoteType noteType)
        {
            FootnoteSeparatorType separatorType = FootnoteSeparatorType.FootnoteSeparator;
            // Starts true so that an element with no type attribute is not turned into a
            // separator.
            bool skip = true;
            WordXmlReader reader = docReader.WordMLReader;

            while (reader.MoveToNextAttribute())
            {
                if (reader.LocalName == WordML2003Document.TypeAttr)
                {
                    bool isEndnote = noteType == FootnoteType.Endnote;
                    // The converter receives the note kind together with the type text. If several
                    // type attributes appear, the last one decides both the kind and whether to
                    // skip.
                    separatorType = NoteOptionsConverter.ParseSeparatorType(reader.Value, isEndnote);
                    skip = reader.Value == WordML2003Document.NormalNoteTypeValue;
                }
                else
                {
                    // Unknown attributes are reported by name, and reading carries on with the
                    // next attribute.
                    docReader.Warning(WarningType.UnexpectedContent, WarningSource.WordML,
                        string.Format(WordMLMessages.UnexpectedAttribute, reader.LocalName));
                }
            }

            if (skip)
                return;

            FootnoteSeparator separator = new FootnoteSeparator(docReader.Document, separatorType);
            // The story is parsed into the separator before it is added to the document's
            // separator list.
            WordMLParsers.StoryParser.ParseInto(docReader, separator);
            docReader.Document.FootnoteSeparators.Add(separator);
        }

        /// <summary>
        /// Parses body content met among the document properties into the first body of the current node.
        /// </summary>
        private static void ParseBodyContent(DocumentReaderBase docReader, DocumentBase doc, StoryParser storyParser)
        {
            // Keeps the current parent so it can be restored after parsing, whichever branch below
            // moves it.
            CompositeNode parent = docReader.CurrentParent;
            // Asks the current parent for its first Body node, with GetChild's third argument set
            // to true.
            CompositeNode body = (CompositeNode)parent.GetChild(NodeType.Body, 0, true);
            if (body == null)
            {
                // With no body found, a new Section and then a new Body are appended and entered
                // in turn, leaving the Body as the current parent for the parse.
                docReader.AppendAndEnter(new Section(doc));
                docReader.AppendAndEnter(new Body(doc));
            }
            else
            {
                // An existing body becomes the target directly, so this content is added to it
                // rather than to a new section.
                docReader.CurrentParent = body;
            }

            // Parses the content at the reader's position into whichever body is now current.
            storyParser.Parse(docReader);
            // Restoring the parent is required; otherwise the reader would keep the body as its
            // current parent after this call returns.
            docReader.CurrentParent = parent;
        }

        /// <summary>
        /// Returns null for null, and the string itself when it has at most eight characters
        /// ("1A2B" stays "1A2B"). Otherwise it returns the final eight characters ("0123456789"
        /// becomes "23456789").
        /// </summary>
        private static string TakeLastEightChars(string value)
        {
            if (value == null || value.Length <= 8)
                return value;

            return value.Substring(value.Length - 8, 8);
        }
    }
}
