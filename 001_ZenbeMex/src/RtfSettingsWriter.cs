/*
 * Writes a document's settings through the RTF emitter and then reports DataLoss warnings for
 * settings it lists. WriteDocument takes the document, its settings state and the emitter from the
 * writer context, then calls each private writer in one fixed sequence and finishes with mail
 * merge. Because every helper writes to the same emitter, output order follows call order, and
 * moving a call moves its output. Most helpers map one property to one emitter call. Many booleans
 * are passed negated, so the value written is true when the option is off. Warnings reach the
 * caller only when a callback is supplied.
 */
using ZenbeMex;
using ZenbeMex.Notes;
using ZenbeMex.Settings;

/// <summary>
/// Writes a document header.
/// </summary>
internal sealed class RtfSettingsWriter
{
    /// <summary>
    /// Writes document header.
    /// </summary>
    internal static void WriteDocument(RtfDocumentWriter4 message, IWarningCallback warningCallback)
    {
        // The document comes from the document context here, whereas WriteMathProperties and
        // WriteFontSettings read message.GetDocument() instead.
        Document doc = message.GetDocumentContext().dgjf;
        DocumentSettingsState settings = doc.fcyf();
        Emitter writer = message.GetRtfWriter();

        writer.cbsl();

        // Math properties come first, ahead of all other settings, and are enclosed in their own
        // cbsl(name)/cbss() pair.
        WriteMathProperties(message);

        writer.cbsl();
        WriteFormShading(settings, writer);
        WriteDocumentSettings(settings, writer);
        WriteViewOptions(doc.ViewOptions, writer);
        WriteFootnoteSettings(message, doc);
        WritePageLayout(settings, writer);
        // ficr on the save options decides whether WriteCompatibility also writes its final eleven
        // flags.
        WriteCompatibility(settings, writer, message.GetSaveOptions().ficr());
        WriteWordWrapSettings(settings, writer);
        WriteDocumentProtection(settings, writer);
        // Receives the WriteProtection held in bybr, not the ProtectionSettings that
        // WriteDocumentProtection reads from WritingStyleData.
        WriteReadOnlyRecommendation(settings.bybr, writer);
        WritePrintSettings(settings, writer);
        WriteFontSettings(message);
        WriteWordPerfectSettings(settings, writer);
        WriteGridSettings(settings, writer);
        WriteAutoSpaceSettings(settings, writer);
        // The default page count is written only when fidv on the save options is true.
        if (message.GetSaveOptions().fidv())
        {
            writer.cbsk(StringTable2.Lookup(-2076608654), settings.DefaultPageCount);
        }

        writer.cbsl();
        MailMergeWriter2.WriteMailMerge(settings.MailMergeOptions, writer);

        // Warnings are raised after all output has been written. The checks still run with a null
        // callback, but nothing is reported.
        WarnAboutLostData(settings, warningCallback);
    }

    /// <summary>
    /// Maps the settings state and its hyphenation options to emitter calls in a fixed order.
    /// Several calls take an extra integer beside the value (720, 360, 0, 1, 12287), and the
    /// hyphenation-zone call also passes true.
    /// </summary>
    private static void WriteDocumentSettings(DocumentSettingsState settings, Emitter writer)
    {
        writer.cbsk(StringTable2.Lookup(-2076609827), settings.bybs, 720);
        HyphenationOptions hyphenOptions = settings.bybt;
        writer.cbsk(StringTable2.Lookup(-2076609480), hyphenOptions.HyphenationZone, 360, true);
        writer.cbsk(StringTable2.Lookup(-2076609496), hyphenOptions.ConsecutiveHyphenLimit, 0);
        // Negated, so the value written is true when capitals are not hyphenated.
        writer.cbsk(StringTable2.Lookup(-2076654121), !hyphenOptions.HyphenateCaps);
        // Automatic hyphenation has no value form: the bare name is written only when it is on.
        if (hyphenOptions.AutoHyphenation)
            writer.cbsk(StringTable2.Lookup(-2076654138));
        writer.cbsk(StringTable2.Lookup(-2076609799), settings.byam);
        writer.cbsl(StringTable2.Lookup(-2076654091), settings.DefaultTableStyle);
        writer.cbsk(StringTable2.Lookup(-2076609841), settings.byal);
        // These three names are written with no value and no condition, for every document.
        writer.cbsk(StringTable2.Lookup(-2076654565));
        writer.cbsk(StringTable2.Lookup(-2076654584));
        writer.cbsk(StringTable2.Lookup(-2076654541));
        writer.cbsk(StringTable2.Lookup(-2076609272), (int)settings.bybi, 0);
        writer.cbsk(StringTable2.Lookup(-2076654553), settings.byem);
        // byck goes through EnumParser.eegt, the same mapper WriteFootnotePosition uses for its
        // first position value.
        writer.cbsk(EnumParser.eegt(settings.byck));
        writer.cbsk(StringTable2.Lookup(-2076609223), settings.WidowControlDefault);
        // Negated, so the value written is true when blank lines are kept.
        writer.cbsk(StringTable2.Lookup(-2076654505), !settings.SuppressBlankLines);
        writer.cbsk(StringTable2.Lookup(-2076654471), settings.byda);
        writer.cbsk(StringTable2.Lookup(-2076654483), settings.byde);
        writer.cbsk(StringTable2.Lookup(-2076654454), settings.UseAutoSpaceForHan);
        writer.cbsk(StringTable2.Lookup(-2076609116), settings.SuppressSpaceBeforeAfter);
        writer.cbsl(StringTable2.Lookup(-2076654413), settings.DefaultLanguageName);
        writer.cbsk(StringTable2.Lookup(-2076609144), settings.UseSubFontBySize);
        writer.cbsk(StringTable2.Lookup(-2076609102), settings.DisplayBackgroundShape);
        // A bzlh value of 20516 writes nothing. Any other value is cast to short and written
        // between cbsl(name) and cbss().
        if (settings.bybd.bzlh() != 20516)
        {
            writer.cbsl(StringTable2.Lookup(-2076654420));
            writer.cbsk((short)settings.bybd.bzlh());
            writer.cbss();
        }

        // The list kind is converted with WordEnumMappings.MapListKindToInt before it is written.
        writer.cbsk(StringTable2.Lookup(-2076609068), WordEnumMappings.MapListKindToInt(settings.bybe), 1);
        // Uses cbsm, and only when bycs is true, so a false bycs writes nothing at all.
        if (settings.bycs)
        {
            writer.cbsm(StringTable2.Lookup(-2076609816), settings.bycs);
        }

        writer.cbsk(StringTable2.Lookup(-2076609050), settings.byby, 12287);
        writer.cbsk(StringTable2.Lookup(-2076609517), settings.CharacterSpacingControl, 0);
        writer.cbsk(StringTable2.Lookup(-2076609027), settings.byak);
    }

    private static void WriteViewOptions(ViewOptions viewOptions, Emitter writer)
    {
        // The view type and zoom type are enums cast to int, with 4 and 0 passed as the extra
        // integers.
        writer.cbsk(StringTable2.Lookup(-2076609458), (int)viewOptions.ViewType, 4);
        writer.cbsk(StringTable2.Lookup(-2076609410), viewOptions.ZoomPercent);
        writer.cbsk(StringTable2.Lookup(-2076609427), (int)viewOptions.ZoomType, 0);
        writer.cbsk(StringTable2.Lookup(-2076654379), viewOptions.DisplayBackgroundShape);
        writer.cbsk(StringTable2.Lookup(-2076654396), viewOptions.DoNotDisplayPageBoundaries);
    }

    /// <summary>
    /// Writes the list state, the six separator blocks, and then footnote and endnote values read
    /// from the settings' ShapeOptions map.
    /// </summary>
    private static void WriteFootnoteSettings(RtfDocumentWriter4 message, Document doc)
    {
        Emitter writer = message.GetRtfWriter();
        // GetListState reduces the writer's current list id and level to 0, 1 or 2.
        writer.cbsk(StringTable2.Lookup(-2076609325), GetListState(message));
        // The order is fixed: footnote separator, continuation separator and continuation notice,
        // then the same three for endnotes. WriteSeparator skips any that are missing.
        WriteSeparator(message, StringTable2.Lookup(-2076654360), doc.FootnoteSeparators[FootnoteSeparatorType.FootnoteSeparator]);
        WriteSeparator(message, StringTable2.Lookup(-2076653800), doc.FootnoteSeparators[FootnoteSeparatorType.FootnoteContinuationSeparator]);
        WriteSeparator(message, StringTable2.Lookup(-2076653809), doc.FootnoteSeparators[FootnoteSeparatorType.FootnoteContinuationNotice]);
        WriteSeparator(message, StringTable2.Lookup(-2076653768), doc.FootnoteSeparators[FootnoteSeparatorType.EndnoteSeparator]);
        WriteSeparator(message, StringTable2.Lookup(-2076653777), doc.FootnoteSeparators[FootnoteSeparatorType.EndnoteContinuationSeparator]);
        WriteSeparator(message, StringTable2.Lookup(-2076653731), doc.FootnoteSeparators[FootnoteSeparatorType.EndnoteContinuationNotice]);

        PropertyMap notesInView = doc.fcyf().ShapeOptions;

        WriteFootnotePosition(writer, doc, notesInView);
        // This map is read through both the indexer and GetValue. Each of these two values is
        // written only when non-null and is unboxed to int, so an entry that is not a boxed int
        // throws at the cast.
        object obj = notesInView[2520];
        if (obj != null)
        {
            writer.cbsk(StringTable2.Lookup(-2076609348), (int)obj, 1);
        }

        obj = notesInView.GetValue(2620);
        if (obj != null)
        {
            writer.cbsk(StringTable2.Lookup(-2076609364), (int)obj, 1);
        }

        // Unlike 2520 and 2620 above, these four values go to their EnumParser mappers with no
        // null check.
        writer.cbsk(EnumParser.eegv(notesInView[2510]));
        writer.cbsk(EnumParser.eegw(notesInView[2610]));
        writer.cbsk(EnumParser.eegx(notesInView[2530]));
        writer.cbsk(EnumParser.eegy(notesInView[2630]));
    }

    /// <summary>
    /// Looks for a footnote node whose FootnoteType is Footnote and stops at the first match, so
    /// endnotes alone leave the flag false.
    /// </summary>
    private static void WriteFootnotePosition(Emitter writer, Document doc, PropertyMap notesInView)
    {
        bool doesContainFootnotes = false;
        foreach (Node child in doc.GetChildNodes(NodeType.Footnote, true))
        {
            if (((Footnote)child).FootnoteType == FootnoteType.Footnote)
            {
                doesContainFootnotes = true;
                break;
            }
        }

        // The footnote check only chooses the accessor for 2500: GetValueOrDefault when a footnote
        // exists, GetValue otherwise. 2600 is read through the indexer in either case.
        writer.cbsk(EnumParser.eegt(doesContainFootnotes ? notesInView.GetValueOrDefault(2500) : notesInView.GetValue(2500)));
        writer.cbsk(EnumParser.eegu(notesInView[2600]));
    }

    /// <summary>
    /// A null separator writes nothing. Otherwise the name opens a cbsl/cbss pair. If fcog returns
    /// a Paragraph, the structure context visits its start, then its first child only when that
    /// child is a SpecialChar, then its end. No other child is visited.
    /// </summary>
    private static void WriteSeparator(RtfDocumentWriter4 message, string name, FootnoteSeparator header)
    {
        if (header == null)
            return;
        message.GetRtfWriter().cbsl(name);
        var para = header.fcog() as Paragraph;
        if (para != null)
        {
            message.GetStructureContext().VisitParagraphStart(para);
            var specialChar = para.FirstChild as SpecialChar;
            if (specialChar != null)
            {
                message.GetStructureContext().VisitSpecialChar(specialChar);
            }
            message.GetStructureContext().VisitParagraphEnd(para);
        }
        message.GetRtfWriter().cbss();
    }

    /// <summary>
    /// Returns 0 when the current list id is 0 or less, 1 when there is a list but its level is 0
    /// or less, and 2 otherwise. For example, id 5 with level 2 gives 2, and id 5 with level 0
    /// gives 1.
    /// </summary>
    private static int GetListState(RtfDocumentWriter4 writer)
    {
        if (writer.GetCurrentListId() > 0)
        {
            if (writer.GetCurrentListLevel() > 0)
            {
                return 2;
            }
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Every layout flag compares the same MultiplePagesType against a different value, so at most
    /// one of mirror margins, two pages per sheet and the two book-fold kinds is written as true.
    /// </summary>
    private static void WritePageLayout(DocumentSettingsState settings, Emitter writer)
    {
        bool isBookFoldPrinting = settings.MultiplePagesType == MultiplePagesType.BookFoldPrinting;
        bool isBookFoldPrintingReverse = settings.MultiplePagesType == MultiplePagesType.BookFoldPrintingReverse;

        writer.cbsk(StringTable2.Lookup(-2076609282), settings.SplitPageBreakAndParagraphMark);
        writer.cbsk(StringTable2.Lookup(-2076609297), settings.MultiplePagesType == MultiplePagesType.MirrorMargins);
        writer.cbsk(StringTable2.Lookup(-2076608739), settings.MultiplePagesEnabled);
        writer.cbsk(StringTable2.Lookup(-2076608756), settings.byen);
        writer.cbsk(StringTable2.Lookup(-2076608734), settings.MultiplePagesType == MultiplePagesType.TwoPagesPerSheet);
        writer.cbsk(StringTable2.Lookup(-2076608686), isBookFoldPrinting);
        writer.cbsk(StringTable2.Lookup(-2076608670), isBookFoldPrintingReverse);
        // byca is written only for the two book-fold kinds.
        if (isBookFoldPrinting || isBookFoldPrintingReverse)
        {
            writer.cbsk(StringTable2.Lookup(-2076608617), settings.byca);
        }
    }

    private static void WriteFormShading(DocumentSettingsState settings, Emitter writer)
    {
        writer.cbsk(StringTable2.Lookup(-2076609336), settings.byba);
    }

    /// <summary>
    /// Writes compatibility flags in a fixed order, many of them negated. The first group is always
    /// written, and the last eleven only when isMswWriter is true.
    /// </summary>
    private static void WriteCompatibility(DocumentSettingsState settings, Emitter writer, bool isMswWriter)
    {
        CompatibilityOptions internalCompatibility = settings.CompatibilityOptions;

        writer.cbsk(StringTable2.Lookup(-2076608997), !internalCompatibility.AllowSpaceOfSameStyleInTable);
        writer.cbsk(StringTable2.Lookup(-2076608893), !internalCompatibility.SpaceForUL);
        writer.cbsk(StringTable2.Lookup(-2076608841), !internalCompatibility.AdjustLineHeightInTable);
        writer.cbsk(StringTable2.Lookup(-2076608793), !internalCompatibility.AlignTablesRowByRow);
        writer.cbsk(StringTable2.Lookup(-2076612193), !internalCompatibility.LayoutTableRowsApart);
        writer.cbsk(StringTable2.Lookup(-2076612583), !internalCompatibility.GrowAutofit);
        writer.cbsk(StringTable2.Lookup(-2076612496), internalCompatibility.AutoSpaceLikeWord95);
        writer.cbsk(StringTable2.Lookup(-2076612211), !internalCompatibility.BalanceSingleByteDoubleByteWidth);
        writer.cbsk(StringTable2.Lookup(-2076612476), internalCompatibility.UseSingleBorderforContiguousCells);
        writer.cbsk(StringTable2.Lookup(-2076609016), !internalCompatibility.DoNotLeaveBackslashAlone);
        writer.cbsk(StringTable2.Lookup(-2076612509), internalCompatibility.WPJustification);
        writer.cbsk(StringTable2.Lookup(-2076611828), internalCompatibility.NoTabHangInd);
        writer.cbsk(StringTable2.Lookup(-2076608963), internalCompatibility.NoSpaceRaiseLower);
        writer.cbsk(StringTable2.Lookup(-2076611652), internalCompatibility.NoLeading);
        writer.cbsk(StringTable2.Lookup(-2076611780), !internalCompatibility.DoNotWrapTextWithPunct);
        writer.cbsk(StringTable2.Lookup(-2076611748), internalCompatibility.NoColumnBalance);
        writer.cbsk(StringTable2.Lookup(-2076612427), internalCompatibility.TransparentMetafiles);
        writer.cbsk(StringTable2.Lookup(-2076608990), !internalCompatibility.DoNotBreakWrappedTables);
        writer.cbsk(StringTable2.Lookup(-2076612330), internalCompatibility.NoExtraLineSpacing);
        writer.cbsk(StringTable2.Lookup(-2076611716), !internalCompatibility.DoNotExpandShiftReturn);
        writer.cbsk(StringTable2.Lookup(-2076611616), !internalCompatibility.DoNotSnapToGridInCell);
        writer.cbsk(StringTable2.Lookup(-2076608805), !internalCompatibility.DoNotUseEastAsianBreakRules);
        writer.cbsk(StringTable2.Lookup(-2076611796), !internalCompatibility.DoNotUseHTMLParagraphAutoSpacing);
        writer.cbsk(StringTable2.Lookup(-2076612173), !internalCompatibility.UlTrailSpace);
        writer.cbsk(StringTable2.Lookup(-2076612442), internalCompatibility.SpacingInWholePoints);
        writer.cbsk(StringTable2.Lookup(-2076612347), !internalCompatibility.ForgetLastTabAlignment);
        writer.cbsk(StringTable2.Lookup(-2076612191), !internalCompatibility.ShapeLayoutLikeWW8);
        writer.cbsk(StringTable2.Lookup(-2076608937), !internalCompatibility.FootnoteLayoutLikeWW8);
        writer.cbsk(StringTable2.Lookup(-2076608817), !internalCompatibility.LayoutRawTableWidth);
        writer.cbsk(StringTable2.Lookup(-2076608956), internalCompatibility.LineWrapLikeWord6);
        writer.cbsk(StringTable2.Lookup(-2076612393), internalCompatibility.PrintBodyTextBeforeHeader);
        writer.cbsk(StringTable2.Lookup(-2076612416), internalCompatibility.PrintColBlack);
        writer.cbsk(StringTable2.Lookup(-2076612088), !internalCompatibility.SelectFldWithFirstOrLastChar);
        writer.cbsk(StringTable2.Lookup(-2076612008), internalCompatibility.WPSpaceWidth);
        writer.cbsk(StringTable2.Lookup(-2076611666), internalCompatibility.ShowBreaksInFrames);
        writer.cbsk(StringTable2.Lookup(-2076612596), internalCompatibility.SubFontBySize);
        writer.cbsk(StringTable2.Lookup(-2076612367), internalCompatibility.SuppressBottomSpacing);
        writer.cbsk(StringTable2.Lookup(-2076612382), internalCompatibility.SuppressTopSpacing);
        writer.cbsk(StringTable2.Lookup(-2076611821), internalCompatibility.SuppressSpacingAtTopOfPage);
        writer.cbsk(StringTable2.Lookup(-2076611764), internalCompatibility.SuppressTopSpacingWP);
        writer.cbsk(StringTable2.Lookup(-2076611732), internalCompatibility.SuppressSpBfAfterPgBrk);
        writer.cbsk(StringTable2.Lookup(-2076611624), internalCompatibility.SwapBordersFacingPgs);
        writer.cbsk(StringTable2.Lookup(-2076612450), internalCompatibility.ConvMailMergeEsc);
        writer.cbsk(StringTable2.Lookup(-2076612012), internalCompatibility.TruncateFontHeightsLikeWP6);
        writer.cbsk(StringTable2.Lookup(-2076611638), internalCompatibility.MWSmallCaps);
        writer.cbsk(StringTable2.Lookup(-2076612553), internalCompatibility.ApplyBreakingRules);
        writer.cbsk(StringTable2.Lookup(-2076612300), internalCompatibility.UsePrinterMetrics);
        writer.cbsk(StringTable2.Lookup(-2076612518), !internalCompatibility.UseWord2002TableStyleRules);
        writer.cbsk(StringTable2.Lookup(-2076612137), internalCompatibility.DoNotSuppressParagraphBorders);
        writer.cbsk(StringTable2.Lookup(-2076612261), !internalCompatibility.UseWord97LineBreakRules);
        writer.cbsk(StringTable2.Lookup(-2076611684), internalCompatibility.WrapTrailSpaces);
        // UICompat97To2003 is written negated twice, under two different names.
        writer.cbsk(StringTable2.Lookup(-2076612155), !internalCompatibility.UICompat97To2003);
        writer.cbsk(StringTable2.Lookup(-2076653747), !internalCompatibility.UICompat97To2003);

        writer.cbsk(StringTable2.Lookup(-2076612278), !internalCompatibility.SplitPgBreakAndParaMark);
        writer.cbsk(StringTable2.Lookup(-2076612231), !internalCompatibility.UseAnsiKerningPairs);
        writer.cbsk(StringTable2.Lookup(-2076608919), !internalCompatibility.DoNotUseIndentAsNumberingTabStop);

        if (isMswWriter)
        {
            // This extra group is all negated and appears only when the save options' ficr flag is
            // true.
            writer.cbsk(StringTable2.Lookup(-2076611943), !internalCompatibility.UseNormalStyleForList);
            writer.cbsk(StringTable2.Lookup(-2076612117), !internalCompatibility.UseAltKinsokuLineBreakRules);
            writer.cbsk(StringTable2.Lookup(-2076612531), !internalCompatibility.DoNotSuppressIndentation);
            writer.cbsk(StringTable2.Lookup(-2076608866), !internalCompatibility.DoNotAutofitConstrainedTables);
            writer.cbsk(StringTable2.Lookup(-2076611644), !internalCompatibility.AutofitToFirstFixedWidthCell);
            writer.cbsk(StringTable2.Lookup(-2076612471), !internalCompatibility.UnderlineTabInNumList);
            writer.cbsk(StringTable2.Lookup(-2076611594), !internalCompatibility.DisplayHangulFixedWidth);
            writer.cbsk(StringTable2.Lookup(-2076611700), !internalCompatibility.DoNotVertAlignCellWithSp);
            writer.cbsk(StringTable2.Lookup(-2076612048), !internalCompatibility.DoNotBreakConstrainedForcedTable);
            writer.cbsk(StringTable2.Lookup(-2076612248), !internalCompatibility.DoNotVertAlignInTxbx);
            writer.cbsk(StringTable2.Lookup(-2076608781), !internalCompatibility.CachedColBalance);
        }
    }

    private static void WriteWordWrapSettings(DocumentSettingsState settings, Emitter writer)
    {
        // byci is written negated and byan as it is.
        writer.cbsk(StringTable2.Lookup(-2076611968), !settings.byci);
        writer.cbsk(StringTable2.Lookup(-2076611913), settings.byan);
    }

    /// <summary>
    /// Has two independent parts. When csfn is not NoProtection, csfp chooses the names to write,
    /// and the true flag and csfn's integer code follow. Then, when csfq is true, further names and
    /// csfs are written.
    /// </summary>
    private static void WriteDocumentProtection(DocumentSettingsState settings, Emitter writer)
    {
        ProtectionSettings writeProtection = settings.WritingStyleData;
        bool printFormsPassword = false;
        if (writeProtection.csfn() != ProtectionType.NoProtection)
        {
            // The switch reads csfp, while the guard and the code written below read csfn. A value
            // not listed writes no name but still gets the two writes after the switch.
            switch (writeProtection.csfp())
            {
                case ProtectionType.AllowOnlyRevisions:
                    writer.cbsk(StringTable2.Lookup(-2076611930));
                    break;

                case ProtectionType.AllowOnlyComments:
                    writer.cbsk(StringTable2.Lookup(-2076611881));
                    // AllowOnlyComments and ReadOnly write the same name and set
                    // printFormsPassword, which the csfo branch later reads.
                    printFormsPassword = true;
                    break;

                case ProtectionType.AllowOnlyFormFields:
                    writer.cbsk(StringTable2.Lookup(-2076611868));
                    break;

                case ProtectionType.ReadOnly:
                    writer.cbsk(StringTable2.Lookup(-2076611881));
                    printFormsPassword = true;
                    writer.cbsk(StringTable2.Lookup(-2076611308));
                    break;
            }

            writer.cbsk(StringTable2.Lookup(-2076653717), true);
            writer.cbsk(StringTable2.Lookup(-2076611898), (int)writeProtection.csfn());
        }

        if (writeProtection.csfq())
        {
            if (writeProtection.csfo())
            {
                // Passes false when the first part has already written this name, and true
                // otherwise. For example, ReadOnly protection with csfo true gives false.
                writer.cbsk(StringTable2.Lookup(-2076611881), !printFormsPassword);
                writer.cbsk(StringTable2.Lookup(-2076611324));
            }

            writer.cbsk(StringTable2.Lookup(-2076611851));
            writer.cbsk(StringTable2.Lookup(-2076653665));
            writer.cbsk(StringTable2.Lookup(-2076611293), settings.WritingStyleData.csfs());
        }
    }

    private static void WriteReadOnlyRecommendation(WriteProtection protection, Emitter writer)
    {
        writer.cbsk(StringTable2.Lookup(-2076611244), protection.ReadOnlyRecommended);
        // fijs runs before fijr is read and written as a record, so the record reflects whatever
        // fijs does.
        protection.fijs();
        RecordWriter4.WriteRecord(writer, StringTable2.Lookup(-2076653690), protection.fijr());
    }

    private static void WritePrintSettings(DocumentSettingsState settings, Emitter writer)
    {
        writer.cbsk(StringTable2.Lookup(-2076611215), settings.MirrorMargins);
        // The second name is written, with value 0, only when MirrorMargins and
        // HideGrammaticalErrors are both true.
        if (settings.MirrorMargins && settings.HideGrammaticalErrors)
        {
            writer.cbsk(StringTable2.Lookup(-2076611232), 0);
        }
    }

    private static void WriteWordPerfectSettings(DocumentSettingsState settings, Emitter writer)
    {
        // Negated, so the value written is true when WordPerfect styles are not used.
        writer.cbsk(StringTable2.Lookup(-2076611137), !settings.UseWordPerfectStyles);
    }

    private static void WriteGridSettings(DocumentSettingsState settings, Emitter writer)
    {
        // Each of the first four sizes is written with an extra integer and true (120, 120, 1701,
        // 1984). bycd and byce pass 3 and 0 instead.
        writer.cbsk(StringTable2.Lookup(-2076611165), settings.DefaultLeftIndent, 120, true);
        writer.cbsk(StringTable2.Lookup(-2076611117), settings.bycc, 120, true);

        writer.cbsk(StringTable2.Lookup(-2076611085), settings.PageWidthTwips, 1701, true);
        writer.cbsk(StringTable2.Lookup(-2076611102), settings.bych, 1984, true);

        writer.cbsk(StringTable2.Lookup(-2076611567), settings.bycd, 3);
        writer.cbsk(StringTable2.Lookup(-2076611582), settings.byce, 0);
        writer.cbsk(StringTable2.Lookup(-2076611133), settings.AutoHyphenate);
    }

    private static void WriteAutoSpaceSettings(DocumentSettingsState settings, Emitter writer)
    {
        // byat and ForceRtlUserDefined are written negated, and byas as it is.
        writer.cbsk(StringTable2.Lookup(-2076611533), !settings.byat);
        writer.cbsk(StringTable2.Lookup(-2076611551), !settings.ForceRtlUserDefined);
        writer.cbsk(StringTable2.Lookup(-2076611497), settings.byas);
    }

    /// <summary>
    /// Reads the math options from the document settings' TableOptions and writes them inside one
    /// cbsl(name)/cbss() pair. Enum values are cast to int, the three booleans go through cbsm, and
    /// the argument separator is first converted by FontInfos.fftw.
    /// </summary>
    private static void WriteMathProperties(RtfDocumentWriter4 message)
    {
        Emitter writer = message.GetRtfWriter();
        MathFormatOptions options = message.GetDocument().fcyf().TableOptions;
        writer.cbsl(StringTable2.Lookup(-2076653651));
        writer.cbsk(StringTable2.Lookup(-2076611515), (int)options.GetScriptType());
        writer.cbsk(StringTable2.Lookup(-2076611440), (int)options.GetFractionType());
        writer.cbsk(StringTable2.Lookup(-2076611366), (int)options.GetJustification());
        writer.cbsm(StringTable2.Lookup(-2076611386), options.GetShowPlaceholder());
        writer.cbsk(StringTable2.Lookup(-2076611338), options.GetLeftMargin());
        writer.cbsk(StringTable2.Lookup(-2076611466), (int)options.GetLimitLocation());
        writer.cbsk(StringTable2.Lookup(-2076611354), options.GetRowSpacing());
        writer.cbsk(StringTable2.Lookup(-2076610794), options.GetColumnSpacing());
        writer.cbsk(StringTable2.Lookup(-2076610778), message.GetDocument().FontInfos.fftw(options.GetArgumentSeparator()));
        writer.cbsk(StringTable2.Lookup(-2076610810), (int)options.GetLimitType());
        writer.cbsk(StringTable2.Lookup(-2076611481), options.GetLeftSpacing());
        writer.cbsk(StringTable2.Lookup(-2076611372), options.GetRightSpacing());
        writer.cbsk(StringTable2.Lookup(-2076610762), options.GetColumnGap());
        writer.cbsm(StringTable2.Lookup(-2076611450), options.GetIsHidden());
        writer.cbsk(StringTable2.Lookup(-2076610731), options.GetMaxWidth());
        writer.cbsm(StringTable2.Lookup(-2076611404), options.GetIsStretched());
        writer.cbss();
    }

    /// <summary>
    /// Raises one DataLoss warning for each listed setting that is set, non-zero or non-empty, plus
    /// one warning for every document. Each warning goes through WarnRemoved, whose dataLoss flag
    /// picks the message format.
    /// </summary>
    private static void WarnAboutLostData(DocumentSettingsState settings, IWarningCallback message)
    {
        if (settings.byak)
        {
            WarnRemoved(StringTable2.Lookup(-2076653602), message, true);
        }

        // Both enums are cast to int so that either one being non-zero triggers the same single
        // warning.
        if ((int)settings.TabStops != 0 || (int)settings.byay != 0)
        {
            WarnRemoved(StringTable2.Lookup(-2076653572), message, false);
        }

        // string != compares by value, so a null byco also counts as different from empty and
        // warns. The same holds for TitleText and KeywordsText below.
        if (settings.byco != string.Empty)
        {
            WarnRemoved(StringTable2.Lookup(-2076653598), message, false);
        }

        if (settings.TitleText != string.Empty)
        {
            WarnRemoved(StringTable2.Lookup(-2076654066), message, false);
        }

        if (settings.FootnoteOptions.avzd() > 0)
        {
            WarnRemoved(StringTable2.Lookup(-2076654037), message, true);
        }

        // Inverted: this warns when bybl is false.
        if (!settings.bybl)
        {
            WarnRemoved(StringTable2.Lookup(-2076654043), message, true);
        }

        if (settings.bybu)
        {
            WarnRemoved(StringTable2.Lookup(-2076654005), message, false);
        }

        if (settings.bycl)
        {
            WarnRemoved(StringTable2.Lookup(-2076653953), message, true);
        }

        if (settings.KeywordsText != string.Empty)
        {
            WarnRemoved(StringTable2.Lookup(-2076653923), message, false);
        }

        if (settings.PrintColorsAsBlack)
        {
            WarnRemoved(StringTable2.Lookup(-2076640959), message, false);
        }

        if (settings.UseAutoSpaceForAsian)
        {
            WarnRemoved(StringTable2.Lookup(-2076640922), message, false);
        }

        if (settings.bydd)
        {
            WarnRemoved(StringTable2.Lookup(-2076640883), message, false);
        }

        if (settings.PrintReverseOrder)
        {
            WarnRemoved(StringTable2.Lookup(-2076640847), message, false);
        }

        // Unconditional: this warning is raised every time the header is written.
        WarnRemoved(StringTable2.Lookup(-2076640811), message, true);

        if (settings.UseLegacyPunctuation)
        {
            WarnRemoved(StringTable2.Lookup(-2076640782), message, false);
        }

        if (settings.UseLegacyNumbering)
        {
            WarnRemoved(StringTable2.Lookup(-2076641249), message, false);
        }
    }

    private static void WriteFontSettings(RtfDocumentWriter4 message)
    {
        // Writes nothing unless fftz on the font infos is true. The value passed is the negation
        // of byap from the document settings.
        if (message.GetFontInfos().fftz())
        {
            message.GetRtfWriter().cbsl(StringTable2.Lookup(-2076610694), !message.GetDocument().fcyf().byap);
        }
    }

    /// <summary>
    /// The setting text fills {0} in whichever format dataLoss selects; the warning type is
    /// DataLoss either way.
    /// </summary>
    private static void WarnRemoved(string message, IWarningCallback callback, bool dataLoss)
    {
        Warn(WarningType.DataLoss, dataLoss ? string.Format(StringTable2.Lookup(-2076641193), message) : string.Format(StringTable2.Lookup(-2076641223), message), callback);
    }

    /// <summary>
    /// A null callback silently drops the warning. Every warning is tagged with WarningSource.Rtf.
    /// </summary>
    private static void Warn(WarningType type, string message, IWarningCallback callback)
    {
        if (callback != null)
        {
            callback.Warning(new WarningInfo(type, WarningSource.Rtf, message));
        }
    }
}
