/*
 * Reads document-wide setting tokens and stores them in the parser context's document settings
 * state, its section properties and its note property map. TryApplySetting gives each token to a
 * fixed chain of group handlers, and the first handler that recognises the keyword consumes it.
 * Each handler compares the token's keyword with strings from StringTable2 and returns false when
 * nothing matches, so the chain goes on to the next group. Most handlers are static and receive
 * the shared DocumentSettingsState. The note, page and math handlers are instance methods because
 * they also call into the context through GetContext.
 */
using System;
using ZenbeMex;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Settings;

/// <summary>
/// Turns setting tokens into assignments on the shared settings state. It keeps no fields of its
/// own, so all results live in the context and its document.
/// </summary>
internal sealed class DocumentSettingsReader : ElementReaderBase
{
    /// <summary>
    /// Building the reader already changes the document: UseLegacyLineBreaks is set to true before
    /// any token is read, even if no setting token ever follows.
    /// </summary>
    internal DocumentSettingsReader(ParserContext context) : base(context)
    {
        GetContext().GetDocument().GetSettingsState().UseLegacyLineBreaks = true;
    }

    /// <summary>
    /// Returns true when some group handler consumed the token and false when none did. The
    /// handlers run in this fixed order, so a keyword that two groups could match goes to whichever
    /// comes first; moving a call changes which setting wins.
    /// </summary>
    protected override bool TryApplySetting(ByteBuffer3 token)
    {
        // While the reader is skipping, every token is reported as not consumed and no setting is
        // touched.
        if (IsSkipping())
            return false;

        // The settings state is fetched once and passed to the static handlers, which each read
        // and write it directly.
        DocumentSettingsState settings = GetContext().GetDocument().GetSettingsState();

        if (TryApplyGeneralSetting(settings, token, GetContext()))
            return true;
        if (TryApplyHyphenationSetting(settings, token))
            return true;
        if (TryApplyViewSetting(settings, token))
            return true;
        // Note settings go into the settings' ShapeOptions, cast to PropertyMap, and are stored
        // under numeric property keys rather than named properties.
        if (this.TryApplyNoteSetting((PropertyMap)settings.ShapeOptions, token))
            return true;
        if (TryApplyStyleLinkSetting(settings, token))
            return true;
        // The page handler reads the settings state through the context itself, so no settings
        // argument is passed here.
        if (this.TryApplyPageSetting(token))
            return true;
        if (TryApplyCompatibilitySetting(settings, token))
            return true;
        if (TryApplyFormSetting(settings, token))
            return true;
        if (TryApplyProtectionSetting(settings, token))
            return true;
        if (TryApplyWriteProtectionSetting(settings, token))
            return true;
        if (TryApplyProofingSetting(settings, token))
            return true;
        if (TryApplyMiscSetting(settings, token))
            return true;
        if (TryApplyStyleSetting(settings, token))
            return true;
        if (TryApplyWindowSetting(settings, token))
            return true;
        if (TryApplyDirectionSetting(settings, token))
            return true;
        // When a token reaches this call, the earlier page call has already returned false for the
        // same keyword.
        if (this.TryApplyPageSetting(token))
            return true;
        // Math is the last group. A token unmatched here makes TryApplySetting return false.
        if (TryApplyMathSetting(settings, token))
            return true;
        return false;
    }

    /// <summary>
    /// Handles general layout and typography settings. Some keywords set a flag to true just by
    /// being present, while others take the token's integer or boolean parameter.
    /// </summary>
    private static bool TryApplyGeneralSetting(DocumentSettingsState settings, ByteBuffer3 token, ParserContext context)
    {
        // EnumParser returns int.MinValue when the keyword is not a justification mode. Any other
        // value is cast straight to JustificationMode, so this check runs before the string
        // comparisons.
        int justification = EnumParser.ParseJustificationMode(token.GetKeyword());
        if (justification != int.MinValue)
        {
            settings.JustificationMode = (JustificationMode)justification;
            return true;
        }

        string keyword = token.GetKeyword();
        // The parameter's meaning varies by branch: SuppressBlankLines stores the inverted
        // boolean, so a true parameter leaves it false. ListKind maps the integer through
        // WordEnumMappings. The two character-spacing values go through context.ResolveValue, with
        // 12287 and 0 as their second arguments. The last comparison is negated, so that keyword
        // is accepted and consumed without changing anything, and only a keyword matching none of
        // the branches returns false.
        if (keyword == StringTable2.Lookup(-2076609827))
            settings.DefaultTabStop = token.GetIntParameter();
        else if (keyword == StringTable2.Lookup(-2076609799))
            settings.UseFractionalWidths = true;
        else if (keyword == StringTable2.Lookup(-2076609841))
            settings.PrintPostScriptOverText = true;
        else if (keyword == StringTable2.Lookup(-2076609272))
            settings.MeasurementUnit = (DisplayUnit)token.GetIntParameter();
        else if (keyword == StringTable2.Lookup(-2076609223))
            settings.WidowControlDefault = token.GetBoolParameter();
        else if (keyword == StringTable2.Lookup(-2076609248))
            settings.SuppressBlankLines = !token.GetBoolParameter();
        else if (keyword == StringTable2.Lookup(-2076609205))
            settings.AllowSpaceBreak = token.GetBoolParameter();
        else if (keyword == StringTable2.Lookup(-2076609160))
            settings.UseAsianLineBreakControl = token.GetBoolParameter();
        else if (keyword == StringTable2.Lookup(-2076609178))
            settings.UseAutoSpaceForHan = token.GetBoolParameter();
        else if (keyword == StringTable2.Lookup(-2076609116))
            settings.SuppressSpaceBeforeAfter = token.GetBoolParameter();
        else if (keyword == StringTable2.Lookup(-2076609144))
            settings.UseSubFontBySize = true;
        else if (keyword == StringTable2.Lookup(-2076609102))
            settings.DisplayBackgroundShape = true;
        else if (keyword == StringTable2.Lookup(-2076609068))
            settings.ListKind = WordEnumMappings.MapIntToListKind(token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076609816))
            settings.RtlGutter = token.GetBoolParameter();
        else if (keyword == StringTable2.Lookup(-2076609050))
            settings.AlternateCharacterSpacing = context.ResolveValue(token.GetIntParameter(), 12287);
        else if (keyword == StringTable2.Lookup(-2076609517))
            settings.CharacterSpacingControl = context.ResolveValue(token.GetIntParameter(), 0);
        else if (keyword == StringTable2.Lookup(-2076609027))
            settings.RemovePersonalInformation = true;
        else if (keyword != StringTable2.Lookup(-2076609249))
            return false;
        // This is reached by every matched branch, including the keyword that changes nothing.
        return true;
    }

    /// <summary>
    /// Hyphenation settings are written to the HyphenationOptions object of the settings. The limit
    /// and zone go through setter methods, and the other two are assigned as booleans.
    /// </summary>
    private static bool TryApplyHyphenationSetting(DocumentSettingsState settings, ByteBuffer3 token)
    {
        string keyword = token.GetKeyword();
        // The consecutive-hyphen limit and the hyphenation zone take the integer parameter.
        // AutoHyphenation and HyphenateCaps take the boolean parameter.
        if (keyword == StringTable2.Lookup(-2076609528))
            settings.HyphenationOptions.AutoHyphenation = token.GetBoolParameter();
        else if (keyword == StringTable2.Lookup(-2076609480))
            settings.HyphenationOptions.SetConsecutiveHyphenLimit(token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076609496))
            settings.HyphenationOptions.SetHyphenationZone(token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076609442))
            settings.HyphenationOptions.HyphenateCaps = token.GetBoolParameter();
        else
            return false;
        return true;
    }

    /// <summary>
    /// View settings go to ViewOptions. The integer parameter is cast directly to ViewType and
    /// ZoomType, while ZoomPercent keeps the raw integer.
    /// </summary>
    private static bool TryApplyViewSetting(DocumentSettingsState settings, ByteBuffer3 token)
    {
        string keyword = token.GetKeyword();
        // ViewOptions.DisplayBackgroundShape follows the token's boolean. This differs from the
        // general handler, where settings.DisplayBackgroundShape is only ever set to true.
        if (keyword == StringTable2.Lookup(-2076609458))
            settings.ViewOptions.ViewType = (ViewType)token.GetIntParameter();
        else if (keyword == StringTable2.Lookup(-2076609410))
            settings.ViewOptions.ZoomPercent = token.GetIntParameter();
        else if (keyword == StringTable2.Lookup(-2076609427))
            settings.ViewOptions.ZoomType = (ZoomType)token.GetIntParameter();
        else if (keyword == StringTable2.Lookup(-2076609377))
            settings.ViewOptions.DisplayBackgroundShape = token.GetBoolParameter();
        else if (keyword == StringTable2.Lookup(-2076609393))
            settings.ViewOptions.DoNotDisplayPageBoundaries = token.GetBoolParameter();
        else
            return false;
        return true;
    }

    /// <summary>
    /// Tries six enum parsers in turn and then three plain keywords. Each parser returns
    /// int.MinValue when it does not match, and the first match writes one property and returns
    /// true.
    /// </summary>
    private bool TryApplyNoteSetting(PropertyMap properties, ByteBuffer3 token)
    {
        // Each footnote property key has an endnote counterpart 100 higher: 2500 and 2600, 2510
        // and 2610, 2530 and 2630, and the plain keywords below use 2520 and 2620.
        int value = EnumParser.ParseFootnotePosition(token.GetKeyword());
        if (value != int.MinValue)
        {
            properties.SetValue(2500, (FootnotePosition)value);
            return true;
        }

        value = EnumParser.ParseEndnotePosition(token.GetKeyword());
        if (value != int.MinValue)
        {
            properties.SetValue(2600, (EndnotePosition)value);
            return true;
        }

        value = EnumParser.ParseFootnoteNumberingRule(token.GetKeyword());
        if (value != int.MinValue)
        {
            properties.SetValue(2510, (FootnoteNumberingRule)value);
            return true;
        }

        value = EnumParser.ParseEndnoteNumberingRule(token.GetKeyword());
        if (value != int.MinValue)
        {
            properties.SetValue(2610, (FootnoteNumberingRule)value);
            return true;
        }

        value = EnumParser.ParseFootnoteNumberStyle(token.GetKeyword());
        if (value != int.MinValue)
        {
            properties.SetValue(2530, (NumberStyle)value);
            return true;
        }

        value = EnumParser.ParseEndnoteNumberStyle(token.GetKeyword());
        if (value != int.MinValue)
        {
            properties.SetValue(2630, (NumberStyle)value);
            return true;
        }

        // Once every enum parser has failed, the keyword is compared with three fixed strings.
        string keyword = token.GetKeyword();
        if (keyword == StringTable2.Lookup(-2076609348))
        {
            properties.SetValue(2520, token.GetIntParameter());
        }
        else if (keyword == StringTable2.Lookup(-2076609364))
        {
            properties.SetValue(2620, token.GetIntParameter());
        }
        else if (keyword == StringTable2.Lookup(-2076609325))
        {
            // The layout value is not stored. Only whether it is at most 2 reaches the context:
            // for example, 2 sets the flag true and 3 sets it false. Negative values also count as
            // at most 2.
            int layout = token.GetIntParameter();
            GetContext().SetNoteLayoutFlag(layout <= 2);
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A single keyword that only ever sets LinkStylesOnOpen to true; any other keyword is passed
    /// on.
    /// </summary>
    private static bool TryApplyStyleLinkSetting(DocumentSettingsState settings, ByteBuffer3 token)
    {
        if (token.GetKeyword() == StringTable2.Lookup(-2076609336))
            settings.LinkStylesOnOpen = true;
        else
            return false;
        return true;
    }

    /// <summary>
    /// Handles page-layout keywords. Some write to the document settings, and others write section
    /// properties through the context, keyed by integers.
    /// </summary>
    private bool TryApplyPageSetting(ByteBuffer3 token)
    {
        DocumentSettingsState settings = GetContext().GetDocument().GetSettingsState();
        string keyword = token.GetKeyword();

        // The multiple-pages keywords each overwrite MultiplePagesType, so when several appear,
        // the last one read decides the type. MultiplePagesEnabled is set by its own keyword and
        // is independent of the type.
        if (keyword == StringTable2.Lookup(-2076609282))
        {
            settings.SplitPageBreakAndParagraphMark = true;
        }
        else if (keyword == StringTable2.Lookup(-2076609297))
        {
            settings.MultiplePagesType = MultiplePagesType.MirrorMargins;
        }
        else if (keyword == StringTable2.Lookup(-2076608739))
        {
            settings.MultiplePagesEnabled = true;
        }
        else if (keyword == StringTable2.Lookup(-2076608756))
        {
            settings.WidowControl = true;
        }
        else if (keyword == StringTable2.Lookup(-2076608734))
        {
            settings.MultiplePagesType = MultiplePagesType.TwoPagesPerSheet;
        }
        else if (keyword == StringTable2.Lookup(-2076608686))
        {
            settings.MultiplePagesType = MultiplePagesType.BookFoldPrinting;
        }
        else if (keyword == StringTable2.Lookup(-2076608670))
        {
            settings.MultiplePagesType = MultiplePagesType.BookFoldPrintingReverse;
        }
        else if (keyword == StringTable2.Lookup(-2076608617))
        {
            // DrawingGridValue stores the integer parameter without any range check here.
            settings.DrawingGridValue = token.GetIntParameter();
        }
        else if (keyword == StringTable2.Lookup(-2076608583)
            || keyword == StringTable2.Lookup(-2076608597)
            || keyword == StringTable2.Lookup(-2076608603)
            || keyword == StringTable2.Lookup(-2076608553)
            || keyword == StringTable2.Lookup(-2076608574)
            || keyword == StringTable2.Lookup(-2076608515)
            || keyword == StringTable2.Lookup(-2076608536))
        {
            // Seven keywords share this branch. The section property key comes from parsing the
            // keyword itself through ExtensionIdParser, and the value is the token's integer
            // parameter.
            int key = ExtensionIdParser.Parse(token.GetKeyword());
            // A key that BookmarkIds reports as reserved aborts parsing with
            // InvalidOperationException instead of being written as a section property.
            if (BookmarkIds.IsReserved(key))
                throw new InvalidOperationException();
            // The key comes from the keyword and the value from the parameter, so one branch
            // serves all seven keywords.
            GetContext().SetSectionProperty(key, token.GetIntParameter());
        }
        else if (keyword == StringTable2.Lookup(-2076608717))
        {
            // Presence of this keyword alone sets section property 2210 to landscape, with no
            // parameter read.
            GetContext().SetSectionProperty(2210, Orientation.Landscape);
        }
        else if (keyword == StringTable2.Lookup(-2076608702))
        {
            // Only a positive parameter is stored under section property 2200. A value of 0 or
            // less is consumed but leaves the property as it was.
            int pageValue = token.GetIntParameter();
            if (pageValue > 0)
                GetContext().SetSectionProperty(2200, pageValue);
        }
        else if (keyword == StringTable2.Lookup(-2076608654))
        {
            // DefaultPageCount takes the raw parameter, with no positivity check unlike the branch
            // above.
            GetContext().GetDocument().GetSettingsState().DefaultPageCount = token.GetIntParameter();
        }
        else
        {
            return false;
        }
        // Reached for every recognised page keyword, including a non-positive page value that was
        // ignored.
        return true;
    }

    /// <summary>
    /// Each compatibility keyword sets one fixed value on CompatibilityOptions, some to false and
    /// some to true, no matter what its parameter is. UICompat97To2003 is the exception: one
    /// keyword always clears it, and another stores the inverse of its boolean parameter, so the
    /// later of the two in the input wins.
    /// </summary>
    private static bool TryApplyCompatibilitySetting(DocumentSettingsState settings, ByteBuffer3 token)
    {
        // All writes in this method go through the options object taken from the settings.
        CompatibilityOptions options = settings.CompatibilityOptions;
        string keyword = token.GetKeyword();

        // Each keyword here maps to exactly one option, so adding a keyword means adding one
        // branch before the final else.
        if (keyword == StringTable2.Lookup(-2076608997))
            options.AllowSpaceOfSameStyleInTable = false;
        else if (keyword == StringTable2.Lookup(-2076608893))
            options.SpaceForUL = false;
        else if (keyword == StringTable2.Lookup(-2076608841))
            options.AdjustLineHeightInTable = false;
        else if (keyword == StringTable2.Lookup(-2076608793))
            options.AlignTablesRowByRow = false;
        else if (keyword == StringTable2.Lookup(-2076612193))
            options.LayoutTableRowsApart = false;
        else if (keyword == StringTable2.Lookup(-2076612583))
            options.GrowAutofit = false;
        else if (keyword == StringTable2.Lookup(-2076612496))
            options.AutoSpaceLikeWord95 = true;
        else if (keyword == StringTable2.Lookup(-2076612211))
            options.BalanceSingleByteDoubleByteWidth = false;
        else if (keyword == StringTable2.Lookup(-2076612476))
            options.UseSingleBorderforContiguousCells = true;
        else if (keyword == StringTable2.Lookup(-2076609016))
            options.DoNotLeaveBackslashAlone = false;
        else if (keyword == StringTable2.Lookup(-2076612509))
            options.WPJustification = true;
        else if (keyword == StringTable2.Lookup(-2076611828))
            options.NoTabHangInd = true;
        else if (keyword == StringTable2.Lookup(-2076608963))
            options.NoSpaceRaiseLower = true;
        else if (keyword == StringTable2.Lookup(-2076611652))
            options.NoLeading = true;
        else if (keyword == StringTable2.Lookup(-2076611780))
            options.DoNotWrapTextWithPunct = false;
        else if (keyword == StringTable2.Lookup(-2076611748))
            options.NoColumnBalance = true;
        else if (keyword == StringTable2.Lookup(-2076612427))
            options.TransparentMetafiles = true;
        else if (keyword == StringTable2.Lookup(-2076608990))
            options.DoNotBreakWrappedTables = false;
        else if (keyword == StringTable2.Lookup(-2076612330))
            options.NoExtraLineSpacing = true;
        else if (keyword == StringTable2.Lookup(-2076611716))
            options.DoNotExpandShiftReturn = false;
        else if (keyword == StringTable2.Lookup(-2076611616))
            options.DoNotSnapToGridInCell = false;
        else if (keyword == StringTable2.Lookup(-2076608805))
            options.DoNotUseEastAsianBreakRules = false;
        else if (keyword == StringTable2.Lookup(-2076611796))
            options.DoNotUseHTMLParagraphAutoSpacing = false;
        else if (keyword == StringTable2.Lookup(-2076612173))
            options.UlTrailSpace = false;
        else if (keyword == StringTable2.Lookup(-2076612442))
            options.SpacingInWholePoints = true;
        else if (keyword == StringTable2.Lookup(-2076612347))
            options.ForgetLastTabAlignment = false;
        else if (keyword == StringTable2.Lookup(-2076612191))
            options.ShapeLayoutLikeWW8 = false;
        else if (keyword == StringTable2.Lookup(-2076608937))
            options.FootnoteLayoutLikeWW8 = false;
        else if (keyword == StringTable2.Lookup(-2076608817))
            options.LayoutRawTableWidth = false;
        else if (keyword == StringTable2.Lookup(-2076608956))
            options.LineWrapLikeWord6 = true;
        else if (keyword == StringTable2.Lookup(-2076612393))
            options.PrintBodyTextBeforeHeader = true;
        else if (keyword == StringTable2.Lookup(-2076612416))
            options.PrintColBlack = true;
        else if (keyword == StringTable2.Lookup(-2076612088))
            options.SelectFldWithFirstOrLastChar = false;
        else if (keyword == StringTable2.Lookup(-2076612008))
            options.WPSpaceWidth = true;
        else if (keyword == StringTable2.Lookup(-2076611666))
            options.ShowBreaksInFrames = true;
        else if (keyword == StringTable2.Lookup(-2076612596))
            options.SubFontBySize = true;
        else if (keyword == StringTable2.Lookup(-2076612367))
            options.SuppressBottomSpacing = true;
        else if (keyword == StringTable2.Lookup(-2076612382))
            options.SuppressTopSpacing = true;
        else if (keyword == StringTable2.Lookup(-2076611821))
            options.SuppressSpacingAtTopOfPage = true;
        else if (keyword == StringTable2.Lookup(-2076611764))
            options.SuppressTopSpacingWP = true;
        else if (keyword == StringTable2.Lookup(-2076611732))
            options.SuppressSpBfAfterPgBrk = true;
        else if (keyword == StringTable2.Lookup(-2076611624))
            options.SwapBordersFacingPgs = true;
        else if (keyword == StringTable2.Lookup(-2076612450))
            options.ConvMailMergeEsc = true;
        else if (keyword == StringTable2.Lookup(-2076612012))
            options.TruncateFontHeightsLikeWP6 = true;
        else if (keyword == StringTable2.Lookup(-2076611638))
            options.MWSmallCaps = true;
        else if (keyword == StringTable2.Lookup(-2076612553))
            options.ApplyBreakingRules = true;
        else if (keyword == StringTable2.Lookup(-2076612300))
            options.UsePrinterMetrics = true;
        else if (keyword == StringTable2.Lookup(-2076612518))
            options.UseWord2002TableStyleRules = false;
        else if (keyword == StringTable2.Lookup(-2076612137))
            options.DoNotSuppressParagraphBorders = true;
        else if (keyword == StringTable2.Lookup(-2076612261))
            options.UseWord97LineBreakRules = false;
        else if (keyword == StringTable2.Lookup(-2076611684))
            options.WrapTrailSpaces = true;
        else if (keyword == StringTable2.Lookup(-2076612155))
            options.UICompat97To2003 = false;
        else if (keyword == StringTable2.Lookup(-2076611982))
            options.UICompat97To2003 = !token.GetBoolParameter();
        else if (keyword == StringTable2.Lookup(-2076612278))
            options.SplitPgBreakAndParaMark = false;
        else if (keyword == StringTable2.Lookup(-2076608919))
            options.DoNotUseIndentAsNumberingTabStop = false;
        else if (keyword == StringTable2.Lookup(-2076612231))
            options.UseAnsiKerningPairs = false;
        else if (keyword == StringTable2.Lookup(-2076611943))
            options.UseNormalStyleForList = false;
        else if (keyword == StringTable2.Lookup(-2076612117))
            options.UseAltKinsokuLineBreakRules = false;
        else if (keyword == StringTable2.Lookup(-2076612531))
            options.DoNotSuppressIndentation = false;
        else if (keyword == StringTable2.Lookup(-2076608866))
            options.DoNotAutofitConstrainedTables = false;
        else if (keyword == StringTable2.Lookup(-2076611644))
            options.AutofitToFirstFixedWidthCell = false;
        else if (keyword == StringTable2.Lookup(-2076612471))
            options.UnderlineTabInNumList = false;
        else if (keyword == StringTable2.Lookup(-2076611594))
            options.DisplayHangulFixedWidth = false;
        else if (keyword == StringTable2.Lookup(-2076611700))
            options.DoNotVertAlignCellWithSp = false;
        else if (keyword == StringTable2.Lookup(-2076612048))
            options.DoNotBreakConstrainedForcedTable = false;
        else if (keyword == StringTable2.Lookup(-2076612248))
            options.DoNotVertAlignInTxbx = false;
        else if (keyword == StringTable2.Lookup(-2076608781))
            options.CachedColBalance = false;
        else
            return false;
        // Reached by all of the branches above that matched.
        return true;
    }

    /// <summary>
    /// Form keywords: one clears UseDefaultFormatting and the other sets PrintFormsData. Neither
    /// reads the parameter.
    /// </summary>
    private static bool TryApplyFormSetting(DocumentSettingsState settings, ByteBuffer3 token)
    {
        string keyword = token.GetKeyword();
        if (keyword == StringTable2.Lookup(-2076611968))
            settings.UseDefaultFormatting = false;
        else if (keyword == StringTable2.Lookup(-2076611913))
            settings.PrintFormsData = true;
        else
            return false;
        return true;
    }

    /// <summary>
    /// Protection settings are kept in the settings' WritingStyleData. The four protection-type
    /// keywords each overwrite the current type, so the last one read wins.
    /// </summary>
    private static bool TryApplyProtectionSetting(DocumentSettingsState settings, ByteBuffer3 token)
    {
        ProtectionSettings protection = settings.WritingStyleData;
        string keyword = token.GetKeyword();

        // Each of these four branches sets the protection type without reading a parameter.
        if (keyword == StringTable2.Lookup(-2076611930))
        {
            protection.SetProtectionType(ProtectionType.AllowOnlyRevisions);
        }
        else if (keyword == StringTable2.Lookup(-2076611881))
        {
            protection.SetProtectionType(ProtectionType.AllowOnlyComments);
        }
        else if (keyword == StringTable2.Lookup(-2076611868))
        {
            protection.SetProtectionType(ProtectionType.AllowOnlyFormFields);
        }
        else if (keyword == StringTable2.Lookup(-2076611308))
        {
            protection.SetProtectionType(ProtectionType.ReadOnly);
        }
        else if (keyword == StringTable2.Lookup(-2076611898))
        {
            // The default type from the parameter is applied only while the type is still
            // NoProtection. For example, if the keyword for AllowOnlyComments came first, this
            // keyword is consumed but has no effect.
            if (protection.GetProtectionType() == ProtectionType.NoProtection)
                protection.SetDefaultProtectionType((ProtectionType)token.GetIntParameter());
        }
        else if (keyword == StringTable2.Lookup(-2076611324))
        {
            // Enforcement follows the boolean parameter, while locking and revision locking below
            // can only be switched on.
            protection.SetEnforced(token.GetBoolParameter());
        }
        else if (keyword == StringTable2.Lookup(-2076611851))
        {
            protection.SetLocked(true);
        }
        else if (keyword == StringTable2.Lookup(-2076611293))
        {
            // This reaches the same WritingStyleData as the protection variable above, through
            // settings.
            settings.WritingStyleData.SetRevisionsLocked(true);
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The only keyword here sets ReadOnlyRecommended to true on WriteProtection, whatever the
    /// parameter.
    /// </summary>
    private static bool TryApplyWriteProtectionSetting(DocumentSettingsState settings, ByteBuffer3 token)
    {
        if (token.GetKeyword() == StringTable2.Lookup(-2076611244))
            settings.WriteProtection.ReadOnlyRecommended = true;
        else
            return false;
        return true;
    }

    /// <summary>
    /// HideGrammaticalErrors is true only when the integer parameter is 0. For example, 1 or any
    /// other non-zero value leaves it false. MirrorMargins and HideSpellingErrors are simply
    /// switched on.
    /// </summary>
    private static bool TryApplyProofingSetting(DocumentSettingsState settings, ByteBuffer3 token)
    {
        string keyword = token.GetKeyword();
        if (keyword == StringTable2.Lookup(-2076611215))
            settings.MirrorMargins = true;
        else if (keyword == StringTable2.Lookup(-2076611232))
            settings.HideGrammaticalErrors = token.GetIntParameter() == 0;
        else if (keyword == StringTable2.Lookup(-2076611191))
            settings.HideSpellingErrors = true;
        else
            return false;
        return true;
    }

    /// <summary>
    /// A single keyword that only clears UseWordPerfectStyles.
    /// </summary>
    private static bool TryApplyStyleSetting(DocumentSettingsState settings, ByteBuffer3 token)
    {
        if (token.GetKeyword() == StringTable2.Lookup(-2076611137))
            settings.UseWordPerfectStyles = false;
        else
            return false;
        return true;
    }

    /// <summary>
    /// Window and grid measurements store the raw integer parameter. The field names give twips for
    /// four of them, and no conversion happens here.
    /// </summary>
    private static bool TryApplyWindowSetting(DocumentSettingsState settings, ByteBuffer3 token)
    {
        string keyword = token.GetKeyword();
        // AutoHyphenate is set to true by its keyword alone. It is a separate field from
        // HyphenationOptions.AutoHyphenation, which the hyphenation handler sets.
        if (keyword == StringTable2.Lookup(-2076611165))
            settings.DefaultLeftIndent = token.GetIntParameter();
        else if (keyword == StringTable2.Lookup(-2076611117))
            settings.DefaultTopIndent = token.GetIntParameter();
        else if (keyword == StringTable2.Lookup(-2076611085))
            settings.PageWidthTwips = token.GetIntParameter();
        else if (keyword == StringTable2.Lookup(-2076611102))
            settings.PageHeightTwips = token.GetIntParameter();
        else if (keyword == StringTable2.Lookup(-2076611567))
            settings.HorizontalGridTwips = token.GetIntParameter();
        else if (keyword == StringTable2.Lookup(-2076611582))
            settings.VerticalGridTwips = token.GetIntParameter();
        else if (keyword == StringTable2.Lookup(-2076611133))
            settings.AutoHyphenate = true;
        else
            return false;
        return true;
    }

    /// <summary>
    /// Direction keywords set fixed values: two clear locale and user-defined right-to-left
    /// defaults, and one turns on right-to-left layout.
    /// </summary>
    private static bool TryApplyDirectionSetting(DocumentSettingsState settings, ByteBuffer3 token)
    {
        string keyword = token.GetKeyword();
        if (keyword == StringTable2.Lookup(-2076611533))
            settings.UseLocaleDefaults = false;
        else if (keyword == StringTable2.Lookup(-2076611551))
            settings.ForceRtlUserDefined = false;
        else if (keyword == StringTable2.Lookup(-2076611497))
            settings.ApplyRtlLayout = true;
        else
            return false;
        return true;
    }

    /// <summary>
    /// Math formatting options are read from the settings' TableOptions and changed only through
    /// setters. The method is not static because the argument separator needs a font lookup from
    /// the context.
    /// </summary>
    private bool TryApplyMathSetting(DocumentSettingsState settings, ByteBuffer3 token)
    {
        // Several enum-typed setters receive the integer parameter cast directly to
        // HyphenationKind, MathAlignment, OfficeMathJustification or ScriptLayoutKind.
        MathFormatOptions math = settings.TableOptions;
        string keyword = token.GetKeyword();

        // Two keywords both cast to ScriptLayoutKind but feed different setters, SetLimitLocation
        // and SetLimitType.
        if (keyword == StringTable2.Lookup(-2076611515))
            math.SetScriptType((HyphenationKind)token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076611440))
            math.SetFractionType((MathAlignment)token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076611366))
            math.SetJustification((OfficeMathJustification)token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076611386))
            math.SetShowPlaceholder(token.GetBoolParameter());
        else if (keyword == StringTable2.Lookup(-2076611338))
            math.SetLeftMargin(token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076611466))
            math.SetLimitLocation((ScriptLayoutKind)token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076611354))
            math.SetRowSpacing(token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076610794))
            math.SetColumnSpacing(token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076610778))
            math.SetArgumentSeparator(GetContext().GetFontName(token.GetIntParameter()));
        else if (keyword == StringTable2.Lookup(-2076610810))
            math.SetLimitType((ScriptLayoutKind)token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076611481))
            math.SetLeftSpacing(token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076611372))
            math.SetRightSpacing(token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076610762))
            math.SetColumnGap(token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076611450))
            math.SetIsHidden(token.GetBoolParameter());
        else if (keyword == StringTable2.Lookup(-2076610731))
            math.SetMaxWidth(token.GetIntParameter());
        else if (keyword == StringTable2.Lookup(-2076611404))
            math.SetIsStretched(token.GetBoolParameter());
        else
            return false;
        // Reached for any recognised math keyword.
        return true;
    }

    /// <summary>
    /// AutoFormatEnabled stores the inverted boolean parameter, so a true parameter disables it.
    /// </summary>
    private static bool TryApplyMiscSetting(DocumentSettingsState settings, ByteBuffer3 token)
    {
        if (token.GetKeyword() == StringTable2.Lookup(-2076610694))
            settings.AutoFormatEnabled = !token.GetBoolParameter();
        else
            return false;
        return true;
    }

    /// <summary>
    /// No token is reported as an ignored setting by this reader; every call returns false whatever
    /// the token is.
    /// </summary>
    protected override bool TryApplyIgnoredSetting(ByteBuffer3 token)
    {
        return false;
    }
}
