/*
 * Base for writers that emit character-formatting markup through ElementWriter3.
 * WriteRunProperties makes one pass over a FontProperties list, stores each recognised key's value
 * in a local, and keeps a count of the entries that will produce output. It writes anything only
 * when that count is non-zero or forceWrite is set, and then emits the locals in a fixed order.
 * The context's partial-export flag chooses between two sets of element names and decides which
 * keys count. Derived classes supply ShouldWriteNode and WriteBorder, and WriteMathRunProperties
 * uses WriteBorder.
 */
using ZenbeMex;
using ZenbeMex.Themes;

/// <summary>
/// Common base class for writers of character formatting.
/// </summary>
internal abstract class NodeWriter4
{
    protected abstract bool ShouldWriteNode(IDocumentContext context);

    /// <summary>
    /// Called only when the properties carry a math character spec.
    /// </summary>
    protected abstract void WriteBorder(MathCharacterSpec spec, ElementWriter3 writer);

    protected NodeWriter4()
    {
    } // ctor

    // Writes the math run properties element when there are any properties.
    private void WriteMathRunProperties(IDocumentContext context, FontProperties props)
    {
        ElementWriter3 writer = context.GetLoader();
        // An empty property list writes nothing at all.
        if (props.bfvw() > 0)
        {
            writer.efsg(StringTable2.Lookup(-2076270389));
            writer.cmva(StringTable2.Lookup(-2076270393), props.afgd());
            writer.cmva(StringTable2.Lookup(-2076270349), props.afgw());

            MathVariant variant = props.afiv();
            // A default MathVariant is left out, so only non-default variants are written.
            if (variant != default(MathVariant))
                writer.cmuy(StringTable2.Lookup(-2076270353), EnumStringConverter.FormatParagraphAlignment(variant));

            FontStyle2 style = props.afiw();
            // Italic is omitted, while Plain, Bold and BoldItalic are written.
            if (style != FontStyle2.Italic)
                writer.cmuy(StringTable2.Lookup(-2076269797), EnumStringConverter.FormatSectionStartType(style));

            if (props.afix() != null)
                WriteBorder(props.afix(), writer);

            writer.cmva(StringTable2.Lookup(-2076422613), props.afgn());
            writer.efsh(StringTable2.Lookup(-2076270389));
        }
    } // WriteMathRunProperties

    // Writes the run properties; returns false when there was nothing to write.
    private static bool WriteRunProperties(FontProperties props, IPropertyStore store, bool allowStyle, bool wrapInParent, bool forceWrite, IDocumentContext context, bool isStyle)
    {
        // A null list writes nothing and returns false, even with forceWrite set.
        if (props == null)
            return false;

        bool isPartial = context.IsPartialExport();
        // Scaling is converted only in partial export under strict compatibility.
        bool convertScaling = isPartial && context.GetResolver() == CompatMode.Strict;
        // Raised for every entry and lowered again for each entry that will produce no output. A
        // hidden flag plus key 470 ends at 1, which is enough to write the element.
        int writtenCount = 0;

        string styleName = null;
        FontInfo4 asciiFont = null;
        FontInfo4 otherFont = null;
        FontInfo4 farEastFont = null;
        FontInfo4 bidiFont = null;
        string hint = null;
        object bold = null;
        object boldBi = null;
        object italic = null;
        object italicBi = null;
        object caps = null;
        object smallCaps = null;
        object strike = null;
        object doubleStrike = null;
        object outline = null;
        object shadow = null;
        object emboss = null;
        object imprint = null;
        object noProofing = null;
        object snapToGrid = null;
        object hidden = null;
        object webHidden = null;
        object color = null;
        object themeColor = null;
        object themeTint = null;
        object themeShade = null;
        object spacing = null;
        object scaling = null;
        object kerning = null;
        object position = null;
        object size = null;
        object sizeBi = null;
        string highlight = null;
        string underline = null;
        string underlineColor = null;
        string textEffect = null;
        Border border = null;
        Shading shading = null;
        IntPoint fitText = null;
        string verticalAlign = null;
        object rightToLeft = null;
        object complexScript = null;
        string emphasisMark = null;
        string revisionValue = null;
        string revisionKind = null;
        string localeId = null;
        string localeIdFarEast = null;
        string localeIdBidi = null;
        LayoutState6 layout = null;
        object specialVanish = null;
        object extraValue = null;
        object extraFirst = null;
        object extraSecond = null;
        bool markerSet = false;

        // Read once; the full-export font branch uses it to resolve names through eidm.
        Theme theme = context.GetSourceDocument().fcle();

        for (int i = 0; i < props.bfvw(); i++)
        {
            int key = props.bfwe(i);
            object value = props.bfwd(i);
            // Counted before the switch. Each case that ends with a decrement, and the fall-out
            // after the switch for unlisted keys, takes the count back down.
            writtenCount++;

            switch (key)
            {
                // These keys store no value but stay counted, so on their own they still lead to
                // the element being written.
                case 810:
                case 815:
                case 820:
                case 825:
                case 830:
                case 835:
                case 840:
                case 850:
                case 855:
                case 860:
                case 865:
                case 870:
                case 10010:
                    continue;
                case 50:
                    {
                        int styleIndex = (int)value;
                        // The style is used only when styles are allowed and the index passes
                        // IsWithinLimit. Otherwise it is cleared and uncounted, so a later
                        // rejected style entry also clears an earlier accepted one.
                        if (allowStyle && DocumentHelpers.IsWithinLimit(styleIndex))
                        {
                            styleName = context.afcb(styleIndex);
                            continue;
                        }
                        styleName = null;
                        writtenCount--;
                        continue;
                    }
                case 230:
                    asciiFont = (FontInfo4)value;
                    // A theme font counts only in partial export, where GetThemeFontName writes
                    // it. In full export it is uncounted but still stored and later passed to
                    // eidm.
                    if (isPartial || !asciiFont.eidp())
                        continue;
                    writtenCount--;
                    continue;
                case 235:
                    farEastFont = (FontInfo4)value;
                    if (isPartial || !farEastFont.eidp())
                        continue;
                    writtenCount--;
                    continue;
                case 240:
                    otherFont = (FontInfo4)value;
                    if (isPartial || !otherFont.eidp())
                        continue;
                    writtenCount--;
                    continue;
                case 270:
                    bidiFont = (FontInfo4)value;
                    if (isPartial || !bidiFont.eidp())
                        continue;
                    writtenCount--;
                    continue;
                case 400:
                    hint = EnumTextMapper.FormatScriptType((ScriptKind)value, isPartial);
                    continue;
                case 140:
                    underline = EnumTextMapper.FormatUnderline((Underline)value, isPartial);
                    continue;
                case 450:
                    underlineColor = ValueConverter8.ColorToHex((ColorValue2)value);
                    continue;
                case 521:
                case 522:
                case 523:
                    // Keys 521 to 523 count only in partial export, and no value is stored for
                    // them.
                    if (isPartial)
                        continue;
                    writtenCount--;
                    continue;
                case 470:
                    writtenCount--;
                    continue;
                case 460:
                    // The revision kind is kept only in full export, the only mode whose revision
                    // block is written below.
                    if (isPartial)
                    {
                        writtenCount--;
                        continue;
                    }
                    revisionKind = EnumTextMapper.FormatRevisionType((RevisionKind2)value);
                    continue;
                case 380:
                    localeId = GetLanguageName((int)value, isPartial);
                    // A name that fails StringHelper.IsValid is dropped and uncounted. The value
                    // 127 is the exception: it keeps the count and whatever GetLanguageName
                    // returned.
                    if (StringHelper.IsValid(localeId) || (int)value == 127)
                        continue;
                    writtenCount--;
                    localeId = null;
                    continue;
                case 390:
                    localeIdFarEast = GetLanguageName((int)value, isPartial);
                    if (StringHelper.IsValid(localeIdFarEast) || (int)value == 127)
                        continue;
                    writtenCount--;
                    localeIdFarEast = null;
                    continue;
                case 340:
                    localeIdBidi = GetLanguageName((int)value, isPartial);
                    if (StringHelper.IsValid(localeIdBidi) || (int)value == 127)
                        continue;
                    writtenCount--;
                    localeIdBidi = null;
                    continue;
                case 60:
                    // Toggle values go through BoolValueWrapper.dhmf with the store and key, so
                    // the written value can depend on the store.
                    bold = ConvertValue(value, store, key);
                    continue;
                case 250:
                    boldBi = ConvertValue(value, store, key);
                    continue;
                case 70:
                    italic = ConvertValue(value, store, key);
                    continue;
                case 260:
                    italicBi = ConvertValue(value, store, key);
                    continue;
                case 120:
                    caps = ConvertValue(value, store, key);
                    continue;
                case 110:
                    smallCaps = ConvertValue(value, store, key);
                    continue;
                case 80:
                    strike = ConvertValue(value, store, key);
                    continue;
                case 300:
                    doubleStrike = ConvertValue(value, store, key);
                    continue;
                case 100:
                    shadow = ConvertValue(value, store, key);
                    continue;
                case 170:
                    emboss = ConvertValue(value, store, key);
                    continue;
                case 180:
                    imprint = ConvertValue(value, store, key);
                    continue;
                case 440:
                    noProofing = ConvertValue(value, store, key);
                    continue;
                case 90:
                    outline = ConvertValue(value, store, key);
                    continue;
                case 265:
                    rightToLeft = ConvertValue(value, store, key);
                    continue;
                case 268:
                    complexScript = ConvertValue(value, store, key);
                    continue;
                case 130:
                    hidden = ConvertValue(value, store, key);
                    continue;
                case 10:
                    specialVanish = ConvertValue(value, store, key);
                    continue;
                case 330:
                    snapToGrid = ConvertValue(value, store, key);
                    continue;
                case 132:
                    webHidden = ConvertValue(value, store, key);
                    continue;
                case 190:
                    // Numeric values are kept as given. Only scaling is converted before writing,
                    // and only when convertScaling is set.
                    size = value;
                    continue;
                case 350:
                    sizeBi = value;
                    continue;
                case 220:
                    kerning = value;
                    continue;
                case 150:
                    spacing = value;
                    continue;
                case 200:
                    position = value;
                    continue;
                case 290:
                    scaling = value;
                    continue;
                case 360:
                    border = (Border)value;
                    // The border counts only when fcjx is false, but it is kept and passed to the
                    // writer either way.
                    if (!border.fcjx())
                        continue;
                    writtenCount--;
                    continue;
                case 370:
                    shading = (Shading)value;
                    if (!shading.fikh())
                        continue;
                    writtenCount--;
                    continue;
                case 160:
                    color = value;
                    continue;
                case 500:
                    // Theme colour parts are kept only in partial export, the only mode whose
                    // colour element lists them.
                    if (isPartial)
                    {
                        themeColor = value;
                        continue;
                    }
                    writtenCount--;
                    continue;
                case 510:
                    if (isPartial)
                    {
                        themeTint = value;
                        continue;
                    }
                    writtenCount--;
                    continue;
                case 520:
                    if (isPartial)
                    {
                        themeShade = value;
                        continue;
                    }
                    writtenCount--;
                    continue;
                case 20:
                    highlight = EnumTextMapper.FormatHighlightColor((ColorValue2)value, isPartial);
                    continue;
                case 310:
                    textEffect = EnumTextMapper.FormatTextEffect((TextEffect)value, isPartial);
                    continue;
                case 210:
                    verticalAlign = EnumTextMapper.FormatScriptPosition((FontEmphasis)value);
                    continue;
                case 12:
                case 13:
                case 14:
                case 15:
                    // Keys 12 to 15 count only for styles or paragraph stores, and no value is
                    // stored for them here.
                    if (isStyle || store is Paragraph)
                        continue;
                    writtenCount--;
                    continue;
                case 45:
                    writtenCount--;
                    continue;
                case 760:
                    // Only the key's presence matters; the value is ignored, and markerSet is
                    // written only in partial export.
                    markerSet = true;
                    continue;
                case 770:
                    emphasisMark = EnumTextMapper.FormatEmphasisMark((EmphasisMark)value, isPartial);
                    continue;
                case 780:
                    layout = (LayoutState6)value;
                    continue;
                case 880:
                    fitText = (IntPoint)value;
                    continue;
            }
            // Unlisted keys fall out of the switch uncounted, so unknown entries alone never cause
            // the element to be written.
            writtenCount--;
        }

        // With forceWrite, the element is written even when every entry was uncounted or the list
        // was empty.
        if (writtenCount == 0 && !forceWrite)
            return false;

        ElementWriter3 writer = context.GetLoader();
        if (wrapInParent)
            writer.efsg(StringTable2.Lookup(-2076421779));
        writer.efsg(StringTable2.Lookup(-2076270369));

        // The four mark entries, each with a fresh id from NextId, are written only for paragraph
        // stores outside styles, and each only when its own atih, atig, atij or atik check is
        // true.
        if (!isStyle && store is Paragraph)
        {
            if (props.atih())
                writer.arat(props.atin(), context.NextId());
            if (props.atig())
                writer.arat(props.atim(), context.NextId());
            if (props.atij())
                writer.arat(props.atio(), context.NextId());
            if (props.atik())
                writer.arat(props.atip(), context.NextId());
        }

        writer.cmuy(StringTable2.Lookup(-2076269801), styleName);

        // Partial export writes the four fonts as name and theme-name pairs. Because GetFontName
        // and GetThemeFontName split on eidp, at most one side of each pair is non-null.
        if (isPartial)
        {
            writer.cmva(StringTable2.Lookup(-2076269824), markerSet);
            writer.cmuy(StringTable2.Lookup(-2076269774), new object[]
            {
                StringTable2.Lookup(-2076269789), GetFontName(asciiFont),
                StringTable2.Lookup(-2076414352), GetFontName(farEastFont),
                StringTable2.Lookup(-2076269731), GetFontName(otherFont),
                StringTable2.Lookup(-2076269745), GetThemeFontName(asciiFont),
                StringTable2.Lookup(-2076269700), GetThemeFontName(farEastFont),
                StringTable2.Lookup(-2076269722), GetThemeFontName(otherFont),
                StringTable2.Lookup(-2076269685), GetFontName(bidiFont),
                StringTable2.Lookup(-2076269696), GetThemeFontName(bidiFont),
                StringTable2.Lookup(-2076269648), hint
            });
        }
        else
        {
            // Full export resolves every font through eidm with the document theme instead.
            writer.cmuy(StringTable2.Lookup(-2076269774), new object[]
            {
                StringTable2.Lookup(-2076269789), FontInfo4.eidm((object)asciiFont, theme),
                StringTable2.Lookup(-2076269661), FontInfo4.eidm((object)farEastFont, theme),
                StringTable2.Lookup(-2076269613), FontInfo4.eidm((object)otherFont, theme),
                StringTable2.Lookup(-2076269685), FontInfo4.eidm((object)bidiFont, theme),
                StringTable2.Lookup(-2076269648), hint
            });
        }

        writer.cmuy(StringTable2.Lookup(-2076269620), bold);
        // The complex-script bold, italic and size entries use a different table name in each
        // export mode.
        writer.cmuy(isPartial ? StringTable2.Lookup(-2076269579) : StringTable2.Lookup(-2076269574), boldBi);
        writer.cmuy(StringTable2.Lookup(-2076269599), italic);
        writer.cmuy(isPartial ? StringTable2.Lookup(-2076270070) : StringTable2.Lookup(-2076270049), italicBi);
        writer.cmuy(StringTable2.Lookup(-2076270074), caps);
        writer.cmuy(StringTable2.Lookup(-2076270031), smallCaps);
        writer.cmuy(StringTable2.Lookup(-2076270041), strike);
        writer.cmuy(StringTable2.Lookup(-2076270000), doubleStrike);
        writer.cmuy(StringTable2.Lookup(-2076270016), outline);
        writer.cmuy(StringTable2.Lookup(-2076262844), shadow);
        writer.cmuy(StringTable2.Lookup(-2076269968), emboss);
        writer.cmuy(StringTable2.Lookup(-2076269983), imprint);
        writer.cmuy(StringTable2.Lookup(-2076269935), noProofing);
        writer.cmuy(StringTable2.Lookup(-2076267920), snapToGrid);
        writer.cmuy(StringTable2.Lookup(-2076269951), hidden);
        writer.cmuy(StringTable2.Lookup(-2076269902), webHidden);

        if (isPartial)
        {
            writer.cmuy(StringTable2.Lookup(-2076401595), new object[]
            {
                StringTable2.Lookup(-2076420148), color,
                StringTable2.Lookup(-2076424275), themeColor,
                StringTable2.Lookup(-2076424238), themeTint,
                StringTable2.Lookup(-2076424249), themeShade
            });
        }
        else
        {
            writer.cmuy(StringTable2.Lookup(-2076401595), color);
        }

        writer.cmuy(StringTable2.Lookup(-2076267931), spacing);

        // The stored value must be a boxed int here, because it is unboxed directly before being
        // passed as a double to ElementWriter3.cmuy.
        if (scaling != null && convertScaling)
            writer.cmuy(StringTable2.Lookup(-2076271313), ElementWriter3.cmuy((double)(int)scaling));
        else
            writer.cmuy(StringTable2.Lookup(-2076271313), scaling);

        writer.cmuy(StringTable2.Lookup(-2076269920), kerning);
        writer.cmuy(StringTable2.Lookup(-2076269869), position);
        writer.cmuy(StringTable2.Lookup(-2076262819), size);
        writer.cmuy(isPartial ? StringTable2.Lookup(-2076269828) : StringTable2.Lookup(-2076269886), sizeBi);
        writer.cmuy(StringTable2.Lookup(-2076269841), highlight);
        writer.cmuy(StringTable2.Lookup(-2076269283), new object[]
        {
            StringTable2.Lookup(-2076420148), underline,
            StringTable2.Lookup(-2076401595), underlineColor
        });
        writer.cmuy(StringTable2.Lookup(-2076269301), textEffect);
        writer.cmuy(StringTable2.Lookup(-2076269308), border);
        // Shading goes through aras instead of cmuy, and is passed even when null or uncounted.
        writer.aras(shading);

        // Fit-text is written only when an entry supplied it, as its X and Y values.
        if (fitText != null)
        {
            writer.cmuy(StringTable2.Lookup(-2076269264), new object[]
            {
                StringTable2.Lookup(-2076420148), fitText.GetX(),
                StringTable2.Lookup(-2076401022), fitText.GetY()
            });
        }

        writer.cmuy(StringTable2.Lookup(-2076269280), verticalAlign);
        writer.cmuy(StringTable2.Lookup(-2076269226), rightToLeft);
        writer.cmuy(StringTable2.Lookup(-2076269685), complexScript);
        writer.cmuy(StringTable2.Lookup(-2076269246), emphasisMark);

        if (!isPartial)
        {
            writer.cmuy(StringTable2.Lookup(-2076269185), new object[]
            {
                StringTable2.Lookup(-2076420148), revisionValue,
                StringTable2.Lookup(-2076269208), revisionKind
            });
        }

        // The language block is emitted only when at least one of the three names survived the
        // checks above, and each name is added only when it is non-null.
        if (localeId != null || localeIdFarEast != null || localeIdBidi != null)
        {
            writer.efsg(StringTable2.Lookup(-2076264979));
            if (localeId != null)
                writer.efsh(StringTable2.Lookup(-2076420148), localeId);
            if (localeIdFarEast != null)
                writer.efsh(isPartial ? StringTable2.Lookup(-2076414352) : StringTable2.Lookup(-2076269661), localeIdFarEast);
            if (localeIdBidi != null)
                writer.efsh(StringTable2.Lookup(-2076414361), localeIdBidi);
            writer.efsg();
        }

        if (layout != null)
            WriteLayoutState(writer, layout, isPartial);

        writer.cmuy(StringTable2.Lookup(-2076269157), specialVanish);

        // Called for every element that gets written, after the other properties and before the
        // full-export extras.
        context.HandleStyleNoOp(context, props);

        if (!isPartial)
        {
            writer.cmuy(StringTable2.Lookup(-2076267699), extraValue);
            writer.cmuy(StringTable2.Lookup(-2076269176), new object[]
            {
                StringTable2.Lookup(-2076267699), extraFirst,
                StringTable2.Lookup(-2076269125), extraSecond
            });
        }

        // True means the element was written, whether because of counted entries or because of
        // forceWrite.
        return true;
    } // WriteRunProperties

    // Gets the name of a language identifier.
    private static string GetLanguageName(int languageId, bool isPartial)
    {
        // In partial export an id of zero maps to a fixed table string. Otherwise partial export
        // uses the primary name and full export the secondary name, so a zero id in full export
        // still goes to the lookup.
        if (isPartial && languageId == 0)
            return StringTable2.Lookup(-2076405844);

        if (!isPartial)
            return IdentifierLookup.GetSecondaryName(languageId);

        return IdentifierLookup.GetPrimaryName(languageId);
    } // GetLanguageName

    // Gets the font name unless the font refers to a theme.
    private static string GetFontName(FontInfo4 font)
    {
        // No font, or a theme font, gives no plain name.
        if (font == null || font.eidp())
            return null;

        return font.eidm();
    } // GetFontName

    // Gets the theme font name when the font refers to a theme.
    private static string GetThemeFontName(FontInfo4 font)
    {
        if (font == null || !font.eidp())
            return null;

        // Only theme fonts get a name here, formatted from eidn.
        return EnumTextMapper.FormatAlignmentKind(font.eidn());
    } // GetThemeFontName

    private static void WriteLayoutState(ElementWriter3 writer, LayoutState6 layout, bool isPartial)
    {
        // Three of the five attribute names differ by export mode, and the last value is formatted
        // from dero.
        writer.cmuy(isPartial ? StringTable2.Lookup(-2076269095) : StringTable2.Lookup(-2076269131), new object[]
        {
            StringTable2.Lookup(-2076401022), layout.derq(),
            StringTable2.Lookup(-2076269119), layout.derm(),
            isPartial ? StringTable2.Lookup(-2076269082) : StringTable2.Lookup(-2076269060), layout.derp(),
            StringTable2.Lookup(-2076269559), layout.dern(),
            isPartial ? StringTable2.Lookup(-2076269536) : StringTable2.Lookup(-2076269511), EnumTextMapper.FormatSpacingKind(layout.dero())
        });
    } // WriteLayoutState

    private static object ConvertValue(object value, IPropertyStore store, int key)
    {
        // The value must be a BoolValueWrapper; any other type throws InvalidCastException, and
        // null throws NullReferenceException at the call.
        return ((BoolValueWrapper)value).dhmf(store, key);
    } // ConvertValue
} // NodeWriter4
