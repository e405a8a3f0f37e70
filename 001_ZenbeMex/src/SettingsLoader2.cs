/*
 * Reads a WordML settings element into the document's settings state and its view, compatibility
 * and hyphenation options. ReadDocumentSettings first applies defaults, then walks each child
 * element, matching its local name against string-table lookups and handing it to a setter or to a
 * private helper. ReadZoom, ReadTextWithLanguage, ReadTabSettings and ReadProtection consume
 * attributes. ReadCompatibility, ReadVariables and ReadPropertyValues loop over nested child
 * elements, and ReadPropertyValues hands separator children to ReadSeparator. ReadBodyContent
 * switches the writer's current container so body blocks can be read, then restores the original
 * container so the settings loop can continue.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Notes;
using ZenbeMex.Settings;

//ReSharper disable InconsistentNaming

//Entry for the WordML settings read methods
internal static class SettingsLoader2
{
    /// <summary>
    /// Reads the settings element.
    /// </summary>
    internal static void ReadDocumentSettings(WordMlReader node)
    {
        // Declared once outside the loop and reassigned for every child element, so each
        // comparison in the chain sees the current child's local name.
        string name;
        // The reader, document and settings sub-objects are fetched once up front, and every
        // branch below writes through these locals.
        ReaderBase2 ctx = node.GetReader();
        DocumentBase doc = node.GetDocumentBase();
        DocumentSettingsState settings = doc.GetSettingsState();
        ViewOptions options = settings.ViewOptions;
        CompatibilityOptions compatibilityOptions = settings.CompatibilityOptions;
        HyphenationOptions hyphenationOptions = settings.HyphenationOptions;
        // The layout is fetched here only to be passed to ReadBodyContent, which uses it to read
        // block content.
        DocumentLayout layout = NodeListener.GetDocumentLayout();
        // Defaults to true. A matching child element later sets it to the inverse of its toggle,
        // so if that element is absent the flag stays true.
        settings.SettingFlag1 = true;

        // The shift keeps only the upper 16 bits of Version. For example, 0x000B0000 gives 11, so
        // DoNotBreakWrappedTables below becomes true, while 0x000C0000 gives 12 and makes it
        // false.
        int vers = doc.GetOwnerDocument().BuiltInDocumentProperties.Version >> 16;
        compatibilityOptions.DoNotBreakWrappedTables = vers < 12;
        // These defaults must be assigned before the loop. ReadCompatibility may later overwrite
        // some of them with inverted toggles; assigning the defaults after the loop would erase
        // the values read from the file.
        compatibilityOptions.DoNotSnapToGridInCell = true;
        compatibilityOptions.DoNotWrapTextWithPunct = true;
        compatibilityOptions.DoNotUseEastAsianBreakRules = true;
        compatibilityOptions.GrowAutofit = true;
        compatibilityOptions.SplitPgBreakAndParaMark = true;
        // ReadCompatibility never assigns this flag or the three after it, so for these four the
        // true values set here are final.
        compatibilityOptions.DoNotUseIndentAsNumberingTabStop = true;
        compatibilityOptions.DoNotVertAlignInTxbx = true;
        compatibilityOptions.AutofitToFirstFixedWidthCell = true;
        compatibilityOptions.DoNotVertAlignCellWithSp = true;

        // The loop body runs once for each child that ReadNextChild yields under the named element
        // and stops when it returns false.
        while (ctx.ReadNextChild(StringTable2.Lookup(-2076315323)))
        {
            // Only the local name is compared, and the first matching branch wins. A child that
            // matches no branch reaches SkipToEnd, so the reader moves past unknown elements
            // instead of misreading their content.
            name = ctx.GetLocalName();

            // Most branches read a toggle, an integer or a string, and only a few invert the
            // toggle (SettingFlag1, HyphenateCaps, AutoHyphenate). The branches that pass node to
            // ParseMultiplePages, ReadPropertyValues and ReadBodyContent cast it to
            // DocumentWriter3, so they require node to be one. The two names routed to
            // ReadPropertyValues pass the child's own local name, which decides footnote or
            // endnote handling. The TitleText and SecondaryTitleText branches both call
            // ReadTextWithLanguage, which also writes StyleSheetData.
            if (name == StringTable2.Lookup(-2076409141))
                settings.PrintColorsAsBlack = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076409109))
                settings.WidowControlDefault = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076408469))
                settings.WritingStyleData.SetFormattingFlag(ctx.ReadToggle());
            else if (name == StringTable2.Lookup(-2076408758) || name == StringTable2.Lookup(-2076408014)
                || name == StringTable2.Lookup(-2076408026) || name == StringTable2.Lookup(-2076408640))
                SettingsReader.ParseMultiplePages((DocumentWriter3)node, settings);
            else if (name == StringTable2.Lookup(-2076407854))
                settings.SettingValue1 = ctx.ReadIntValue();
            else if (name == StringTable2.Lookup(-2076658623))
                settings.SettingFlag1 = !ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076408261))
                settings.SettingFlag3 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076408225))
                settings.SettingFlag4 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076408565))
                settings.SettingFlag2 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076395177))
                settings.SettingFlag5 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076658579))
                settings.SettingFlag6 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076658515))
                settings.UseAutoSpaceForHan = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076408430))
                settings.SettingFlag7 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076408113))
                settings.SuppressSpaceBeforeAfter = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076658480))
                settings.DefaultLanguageName = ctx.GetAttribute(StringTable2.Lookup(-2076657858), string.Empty);
            else if (name == StringTable2.Lookup(-2076395409))
                options.ViewType = SettingsConverter.ParseViewType(ctx.ReadValueString());
            else if (name == StringTable2.Lookup(-2076317205))
                ReadZoom(options, ctx);
            else if (name == StringTable2.Lookup(-2076658182))
                options.DoNotDisplayPageBoundaries = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076407811))
                options.DisplayBackgroundShape = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076395045))
                settings.SettingFlag8 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076408391))
                settings.EmbedTrueTypeFonts = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076409223))
                settings.SaveSubsetFonts = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076407990))
                settings.SettingFlag9 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076395420))
                settings.SettingFlag10 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076658662))
                settings.SettingFlag11 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076658630))
                settings.ForceRtlUserDefined = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076658438))
                settings.SuppressBlankLines = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076395445))
                settings.MultiplePagesEnabled = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076395276))
                ReadTabSettings(settings, ctx);
            else if (name == StringTable2.Lookup(-2076395399))
                options.FormsDesign = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076408732))
                settings.DefaultTableStyle = ctx.ReadValueString();
            else if (name == StringTable2.Lookup(-2076394725))
                settings.SettingFlag12 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076395196))
                settings.StoredMode = SettingsConverter.ParseStoredMode(ctx.ReadValueString());
            else if (name == StringTable2.Lookup(-2076394742))
                NodeListener.GetMailMergeReader().ReadMailMerge(node, settings.MailMergeOptions);
            else if (name == StringTable2.Lookup(-2076394720))
                settings.IdentifierSettings.SetValue(ValueConverter8.ParseHexInt(ctx.ReadValueString()));
            else if (name == StringTable2.Lookup(-2076395036))
                settings.MirrorMargins = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076408416))
                ReadProtection(settings.WritingStyleData, ctx);
            else if (name == StringTable2.Lookup(-2076395505))
                settings.SettingValue2 = ctx.ReadIntValue();
            else if (name == StringTable2.Lookup(-2076409195))
                hyphenationOptions.AutoHyphenation = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076408296))
                hyphenationOptions.SetConsecutiveLimitRaw(ctx.ReadIntValue());
            else if (name == StringTable2.Lookup(-2076409153))
                hyphenationOptions.SetZoneRaw(ctx.ReadIntValue());
            else if (name == StringTable2.Lookup(-2076408369))
                hyphenationOptions.HyphenateCaps = !ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076408073))
                settings.SplitPageBreakAndParagraphMark = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076394604))
                settings.DefaultLeftIndent = ctx.ReadIntValue();
            else if (name == StringTable2.Lookup(-2076408860))
                settings.SettingValue4 = ctx.ReadIntValue();
            else if (name == StringTable2.Lookup(-2076394583))
                settings.SettingValue5 = ctx.ReadIntValue();
            else if (name == StringTable2.Lookup(-2076394559))
                settings.SettingValue6 = ctx.ReadIntValue();
            else if (name == StringTable2.Lookup(-2076657893))
                settings.AutoHyphenate = !ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076394959))
                settings.PageWidthTwips = ctx.ReadIntValue();
            else if (name == StringTable2.Lookup(-2076408533))
                settings.SettingValue3 = ctx.ReadIntValue();
            else if (name == StringTable2.Lookup(-2076408330))
                settings.SettingFlag13 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076658598))
                settings.UseWordPerfectStyles = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076408199))
                settings.JustificationMode = SettingsConverter.ParseJustificationMode(ctx.ReadValueString());
            else if (name == StringTable2.Lookup(-2076408165))
                settings.SettingFlag14 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076395233))
                settings.TitleText = ReadTextWithLanguage(ctx, settings);
            else if (name == StringTable2.Lookup(-2076408803))
                settings.SecondaryTitleText = ReadTextWithLanguage(ctx, settings);
            else if (name == StringTable2.Lookup(-2076409054) || name == StringTable2.Lookup(-2076409007))
                ReadPropertyValues((DocumentWriter3)node, ctx.GetLocalName(), (PropertyMap)doc.GetSettingsState().ShapeOptions);
            else if (name == StringTable2.Lookup(-2076394699))
                ReadCompatibility(compatibilityOptions, ctx);
            else if (name == StringTable2.Lookup(-2076394921))
                ReadVariables(doc.GetVariableCollection(), ctx);
            else if (name == StringTable2.Lookup(-2076397930))
                settings.ExpandLayoutLines = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076397891))
                settings.SettingFlag15 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076397976))
                settings.SettingFlag16 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076397907))
                settings.SettingFlag17 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076658551))
                settings.ShowFieldShading = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076397849))
                settings.ShowLineNumbers = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076401405))
                settings.ShowBookmarks = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076401361))
                settings.SettingValue7 = ctx.ReadIntValue();
            else if (name == StringTable2.Lookup(-2076397872))
                settings.CompatibilityLevel = WordEnumMappings.ParseNumberingKind(ctx.ReadValueString());
            else if (name == StringTable2.Lookup(-2076408828))
                settings.UseLegacyPunctuation = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076394676))
                settings.UseLegacyNumbering = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076408609))
                VariableReader.ReadVariables(ctx, (IDictionary<string, LayoutMetrics4>)node.VariableMap);
            else if (name == StringTable2.Lookup(-2076395257))
                node.ExtraSettingValue1 = ctx.ReadValueString();
            else if (name == StringTable2.Lookup(-2076395217))
                node.ExtraSettingValue2 = ctx.ReadValueString();
            else if (name == StringTable2.Lookup(-2076394883))
                SettingsReader.ParseLayoutSettings(ctx, settings);
            else if (name == StringTable2.Lookup(-2076887490) || name == StringTable2.Lookup(-2076395956))
                ReadBodyContent((DocumentWriter3)node, doc, layout);
            else
                ctx.SkipToEnd();
        }
    }

    /// <summary>
    /// Walks the attributes of the current element and sets the zoom type through the converter and
    /// the zoom percent as an integer. Any other attribute is passed over without a warning.
    /// </summary>
    private static void ReadZoom(ViewOptions options, ReaderBase2 ctx)
    {
        // The loop ends only when HasAttributes returns false. The body calls only name and value
        // getters, so moving from one attribute to the next is left to HasAttributes.
        while (ctx.HasAttributes())
        {
            string name = ctx.GetLocalName();
            // This lookup key also identifies the value attribute read in ReadTextWithLanguage and
            // ReadVariables.
            if (name == StringTable2.Lookup(-2076800189))
                options.ZoomType = SettingsConverter.ParseZoomType(ctx.GetValue());
            else if (name == StringTable2.Lookup(-2076887727))
                options.ZoomPercent = ctx.ValueInt();
        }
    }

    /// <summary>
    /// Returns the value attribute of the current element and, as a side effect, stores any
    /// language attribute into settings.StyleSheetData. Because two settings branches call it, the
    /// last language attribute read wins.
    /// </summary>
    private static string ReadTextWithLanguage(ReaderBase2 ctx, DocumentSettingsState settings)
    {
        // Starts empty, so an element without a value attribute yields an empty string rather than
        // null.
        string value = string.Empty;

        while (ctx.HasAttributes())
        {
            string name = ctx.GetLocalName();
            // Any attribute other than these two raises an UnexpectedContent warning whose text is
            // the attribute's value, not its name.
            if (name == StringTable2.Lookup(-2076800189))
                value = ctx.GetValue();
            else if (name == StringTable2.Lookup(-2076327480))
                settings.StyleSheetData = (LanguageId)IdentifierLookup.GetSecondaryCode(ctx.GetValue());
            else
                ctx.EmitWarning(WarningType.UnexpectedContent, WarningSource.WordML, ctx.GetValue());
        }

        // If the value attribute appears more than once, only the last occurrence is returned.
        return value;
    }

    /// <summary>
    /// Sets the two tab-stop settings by passing each attribute's string value through ParseToggle.
    /// Unknown attributes are ignored without a warning.
    /// </summary>
    private static void ReadTabSettings(DocumentSettingsState settings, ReaderBase2 ctx)
    {
        while (ctx.HasAttributes())
        {
            string name = ctx.GetLocalName();
            // Each attribute is matched independently, so either setting may be missing and then
            // keeps its earlier value.
            if (name == StringTable2.Lookup(-2076393697))
                settings.TabStops = SettingsConverter.ParseToggle(ctx.GetValue());
            else if (name == StringTable2.Lookup(-2076393720))
                settings.TabStopsAlternate = SettingsConverter.ParseToggle(ctx.GetValue());
        }
    }

    /// <summary>
    /// Fills the protection object from attributes. SetProtection is fed either a parsed protection
    /// type or a boolean, and SetEnforcement either a boolean or a hex integer parsed from the
    /// value's last eight characters.
    /// </summary>
    private static void ReadProtection(ProtectionSettings protection, ReaderBase2 ctx)
    {
        while (ctx.HasAttributes())
        {
            string name = ctx.GetLocalName();
            // When related attributes occur on the same element, the one read last makes the last
            // call to its setter.
            if (name == StringTable2.Lookup(-2076393688))
                protection.SetProtection(SettingsConverter.ParseProtectionType(ctx.GetValue()));
            else if (name == StringTable2.Lookup(-2076325394))
                protection.SetProtection(ctx.ValueBool());
            else if (name == StringTable2.Lookup(-2076393691))
                protection.SetEnforcement(ctx.ValueBool());
            else if (name == StringTable2.Lookup(-2076657877))
                protection.SetEnforcement(ValueConverter8.ParseHexInt(GetLastEightChars(ctx.GetValue())));
        }
    }

    /// <summary>
    /// Reads the compatibility child elements into the options object. UICompat97To2003 is set to
    /// true whenever this element is present, before any child is read.
    /// </summary>
    private static void ReadCompatibility(CompatibilityOptions compatibilityOptions, ReaderBase2 ctx)
    {
        compatibilityOptions.UICompat97To2003 = true;

        // Uses the same lookup key as the branch in ReadDocumentSettings that calls this method,
        // so the loop covers that element's own children.
        while (ctx.ReadNextChild(StringTable2.Lookup(-2076394699)))
        {
            string name = ctx.GetLocalName();

            // Most children map straight to a toggle. DoNotBreakWrappedTables,
            // DoNotSnapToGridInCell, DoNotWrapTextWithPunct, DoNotUseEastAsianBreakRules and
            // GrowAutofit store the inverse of the toggle, overriding the defaults set in
            // ReadDocumentSettings. For example, a toggle reading true makes GrowAutofit false.
            // Unmatched children are skipped.
            if (name == StringTable2.Lookup(-2076657837))
                compatibilityOptions.UseSingleBorderforContiguousCells = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396083))
                compatibilityOptions.WPJustification = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396535))
                compatibilityOptions.NoTabHangInd = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396519))
                compatibilityOptions.NoLeading = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396356))
                compatibilityOptions.SpaceForUL = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396069))
                compatibilityOptions.NoColumnBalance = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076397539))
                compatibilityOptions.BalanceSingleByteDoubleByteWidth = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076657703))
                compatibilityOptions.TransparentMetafiles = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076397127))
                compatibilityOptions.NoExtraLineSpacing = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396622))
                compatibilityOptions.DoNotLeaveBackslashAlone = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396482))
                compatibilityOptions.UlTrailSpace = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396797))
                compatibilityOptions.DoNotExpandShiftReturn = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396265))
                compatibilityOptions.SpacingInWholePoints = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396189))
                compatibilityOptions.LineWrapLikeWord6 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396464))
                compatibilityOptions.PrintBodyTextBeforeHeader = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396432))
                compatibilityOptions.PrintColBlack = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396509))
                compatibilityOptions.WPSpaceWidth = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076397105))
                compatibilityOptions.ShowBreaksInFrames = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396444))
                compatibilityOptions.SubFontBySize = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076397019))
                compatibilityOptions.SuppressBottomSpacing = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076397066))
                compatibilityOptions.SuppressTopSpacing = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076657722))
                compatibilityOptions.SuppressSpacingAtTopOfPage = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396228))
                compatibilityOptions.SuppressTopSpacingWP = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396684))
                compatibilityOptions.SuppressSpBfAfterPgBrk = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396649))
                compatibilityOptions.SwapBordersFacingPgs = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076397406))
                compatibilityOptions.ConvMailMergeEsc = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076657798))
                compatibilityOptions.TruncateFontHeightsLikeWP6 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396209))
                compatibilityOptions.MWSmallCaps = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396109))
                compatibilityOptions.UsePrinterMetrics = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076658126))
                compatibilityOptions.DoNotSuppressParagraphBorders = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396041))
                compatibilityOptions.WrapTrailSpaces = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396999))
                compatibilityOptions.FootnoteLayoutLikeWW8 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076397152))
                compatibilityOptions.ShapeLayoutLikeWW8 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076393821))
                compatibilityOptions.AlignTablesRowByRow = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396727))
                compatibilityOptions.ForgetLastTabAlignment = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076393927))
                compatibilityOptions.AdjustLineHeightInTable = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076393783))
                compatibilityOptions.AutoSpaceLikeWord95 = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396149))
                compatibilityOptions.NoSpaceRaiseLower = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076397489))
                compatibilityOptions.DoNotUseHTMLParagraphAutoSpacing = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076393737))
                compatibilityOptions.LayoutRawTableWidth = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396822))
                compatibilityOptions.LayoutTableRowsApart = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076658105))
                compatibilityOptions.UseWord97LineBreakRules = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076657823))
                compatibilityOptions.DoNotBreakWrappedTables = !ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076658167))
                compatibilityOptions.DoNotSnapToGridInCell = !ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076658139))
                compatibilityOptions.SelectFldWithFirstOrLastChar = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076397166))
                compatibilityOptions.ApplyBreakingRules = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076657695))
                compatibilityOptions.DoNotWrapTextWithPunct = !ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076657784))
                compatibilityOptions.DoNotUseEastAsianBreakRules = !ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396319))
                compatibilityOptions.UseWord2002TableStyleRules = ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076657737))
                compatibilityOptions.GrowAutofit = !ctx.ReadToggle();
            else if (name == StringTable2.Lookup(-2076396163))
                compatibilityOptions.UseFELayout = ctx.ReadToggle();
            else
                ctx.SkipToEnd();
        }
    }

    /// <summary>
    /// Adds a name/value pair to the collection for each matching child element. Children with any
    /// other name are skipped.
    /// </summary>
    private static void ReadVariables(VariableCollection variableCollection, ReaderBase2 ctx)
    {
        // Uses the same lookup key as the calling branch, so only that element's children are
        // visited.
        while (ctx.ReadNextChild(StringTable2.Lookup(-2076394921)))
        {
            if (ctx.GetLocalName() == StringTable2.Lookup(-2076395688))
            {
                // Both start as null so the check after the attribute loop can tell whether a name
                // attribute was present. A variable without a value attribute is still added, with
                // a null value.
                string name = null;
                string value = null;

                while (ctx.HasAttributes())
                {
                    string attrName = ctx.GetLocalName();
                    // The name and value attributes may come in either order. A repeated attribute
                    // keeps its last value.
                    if (attrName == StringTable2.Lookup(-2076914704))
                        name = ctx.GetValue();
                    else if (attrName == StringTable2.Lookup(-2076800189))
                        value = ctx.GetValue();
                }

                // A child without a name attribute is dropped silently.
                if (name != null)
                    variableCollection.Add(name, value);
            }
            else
                ctx.SkipToEnd();
        }
    }

    /// <summary>
    /// Reads footnote or endnote properties into the given property map.
    /// </summary>
    internal static void ReadPropertyValues(DocumentWriter3 writer, string elementName, PropertyMap properties)
    {
        // Which of the two element names routed here from ReadDocumentSettings decides the mode.
        // Endnote keys are the footnote keys plus 100, so 2500 becomes 2600 and 2530 becomes 2630.
        bool isEndnote = elementName == StringTable2.Lookup(-2076409007);
        int offset = isEndnote ? 100 : 0;
        // The reader comes from the writer, because ReadSeparator needs the writer itself and not
        // just the reader.
        ReaderBase2 ctx = writer.GetReader();

        // Passing the element name lets one loop read the children of either the footnote or the
        // endnote element.
        while (ctx.ReadNextChild(elementName))
        {
            string name = ctx.GetLocalName();

            // Both operands are cast to object because the two parsers return different types and
            // the conditional operator needs a common type. The two separator branches below
            // choose the footnote type from the child's own name, not from isEndnote.
            if (name == StringTable2.Lookup(-2076769932))
                properties.SetValue(2500 + offset, isEndnote
                    ? (object)DocumentEnumMapper.ParseEndnotePosition(ctx.ReadValueString())
                    : (object)DocumentEnumMapper.ParseFootnotePosition(ctx.ReadValueString()));
            else if (name == StringTable2.Lookup(-2076322747))
                properties.SetValue(2530 + offset, FractionParser.ParseNumberStyle(ctx.ReadValueString()));
            else if (name == StringTable2.Lookup(-2076395592))
                properties.SetValue(2520 + offset, ctx.ReadIntValue());
            else if (name == StringTable2.Lookup(-2076395607))
                properties.SetValue(2510 + offset, DocumentEnumMapper.ParseFootnoteNumbering(ctx.ReadValueString()));
            else if (name == StringTable2.Lookup(-2076404528))
                ReadSeparator(writer, FootnoteType.Footnote);
            else if (name == StringTable2.Lookup(-2076404543))
                ReadSeparator(writer, FootnoteType.Endnote);
            else
                ctx.SkipToEnd();
        }
    }

    /// <summary>
    /// Builds a footnote or endnote separator from the current element's attribute and reads its
    /// content through the layout. It adds the separator to the document unless the attribute is
    /// missing or has the one value that marks it absent.
    /// </summary>
    private static void ReadSeparator(DocumentWriter3 writer, FootnoteType footnoteType)
    {
        FootnoteSeparatorType separatorType = FootnoteSeparatorType.FootnoteSeparator;
        // Starting as true means an element with no recognised attribute adds nothing.
        bool isAbsent = true;
        ReaderBase2 ctx = writer.GetReader();

        while (ctx.HasAttributes())
        {
            if (ctx.GetLocalName() == StringTable2.Lookup(-2076907344))
            {
                // The same attribute value is parsed differently for endnotes, via the isEndnote
                // flag, and is then compared to decide whether the separator is absent.
                bool isEndnote = footnoteType == FootnoteType.Endnote;
                separatorType = FractionParser.ParseSeparatorType(ctx.GetValue(), isEndnote);
                isAbsent = ctx.GetValue() == StringTable2.Lookup(-2076939930);
            }
            else
            {
                // Unlike ReadTextWithLanguage, this warning goes through the writer and names the
                // unexpected attribute instead of its value.
                writer.AddWarning(WarningType.UnexpectedContent, WarningSource.WordML,
                    string.Format(StringTable2.Lookup(-2076794710), ctx.GetLocalName()));
            }
        }

        if (isAbsent)
            return;

        // The separator is filled by ReadContainer before it is added, so its content is complete
        // when it reaches FootnoteSeparators.
        FootnoteSeparator separator = new FootnoteSeparator(writer.GetDocumentBase(), separatorType);
        NodeListener.GetDocumentLayout().ReadContainer(writer, separator);
        writer.GetDocumentBase().FootnoteSeparators.AddSeparator(separator);
    }

    /// <summary>
    /// Reads block content into the current container's Body child, or into a newly pushed Section
    /// and Body when there is none. It then restores the saved container so settings parsing
    /// continues where it was.
    /// </summary>
    private static void ReadBodyContent(DocumentWriter3 writer, DocumentBase doc, DocumentLayout layout)
    {
        // Saved before any container change, because the last step of the method switches back to
        // it.
        CompositeNode current = writer.GetCurrentContainer();
        CompositeNode body = (CompositeNode)current.GetChild(NodeType.Body, 0, true);

        // With no existing Body, a Section is pushed before a Body. This gives that nesting order
        // for the blocks read below.
        if (body == null)
        {
            writer.PushContainer(new Section(doc));
            writer.PushContainer(new Body(doc));
        }
        else
        {
            // An existing Body becomes the target, so the blocks are added to it.
            writer.SetCurrentContainer(body);
        }

        // ReadBlocks reads into whichever container the writer now has as current, which is why
        // the switch above has to come first.
        layout.ReadBlocks(writer);
        // Restores the saved container, not merely the previous one, so both branches above end in
        // the same state.
        writer.SetCurrentContainer(current);
    }

    /// <summary>
    /// Returns null, or any string of eight or fewer characters, unchanged. Otherwise it keeps only
    /// the last eight characters; for example, "0123456789ABCDEF" (length 16) gives Substring(8,
    /// 8), which is "89ABCDEF".
    /// </summary>
    private static string GetLastEightChars(string value)
    {
        if (value == null || value.Length <= 8)
            return value;

        return value.Substring(value.Length - 8, 8);
    }
    //ReSharper restore InconsistentNaming
}
