/// <summary>
/// Writes a bag of run properties through the context's writer, in two modes picked by
/// context.blug(), called extended below. WriteProperties makes one pass over the bag, parking each
/// recognized key's value in a local slot and counting the entries that justify output. When none
/// count and writeEmpty is false, it returns false without writing. Otherwise it emits the slots in
/// a fixed order, independent of bag order, with names, groupings and value forms varying by mode.
/// WriteFontElement writes a smaller font element and hands the bag's field node to the subclass's
/// WriteRunFormatting.
/// </summary>
internal abstract class FormatWriter
{
    protected abstract bool ReadFormatting(ExportContext2 node);
    /// <summary>
    /// Subclass hook that writes formatting for a field node while WriteFontElement is between its
    /// brdo and brdp calls.
    /// </summary>
    protected abstract void WriteRunFormatting(IFormatNode os, ElementWriter4 writer);
    private void WriteFontElement(ExportContext2 context, PropertyBag4 props)
    {
        ElementWriter4 writer = context.bluf();
        // An empty bag produces no font element at all.
        if (props.bedi() > 0)
        {
            writer.brdo(StringTable.cgza(1247773773));
            writer.eyco(StringTable.cgza(1247773753), props.Bold());
            writer.eyco(StringTable.cgza(1247773749), props.Italic());
            ExtentUnit unit = props.Roman();
            // A unit whose integer value is 0 is left out.
            if ((int)unit != 0)
            {
                writer.eycm(StringTable.cgza(1247773729), EnumTextMaps.FormatExtentUnit(unit));
            }
            FontSlant slant = props.Ital();
            // FontSlant.Italic is the one slant left out, and every other slant is written through
            // FormatTableStyleKind.
            if (slant != FontSlant.Italic)
            {
                writer.eycm(StringTable.cgza(1247773725), EnumTextMaps.FormatTableStyleKind(slant));
            }
            if (props.Field() != null)
            {
                WriteRunFormatting(props.Field(), writer);
            }
            writer.eyco(StringTable.cgza(1247633543), props.Underlined());
            // The same name goes to brdo at the start and to brdp here, bracketing every call in
            // between.
            writer.brdp(StringTable.cgza(1247773773));
        }
    }
    /// <summary>
    /// Returns true once it has started writing. writeLocale lets key 50 supply a culture,
    /// withWrapper adds an outer element, writeEmpty forces output when no entry counts, and
    /// skipParagraphItems turns off the paragraph-only items.
    /// </summary>
    private static bool WriteProperties(PropertyBag4 props, IItemStore owner, bool writeLocale, bool withWrapper, bool writeEmpty, ExportContext2 context, bool skipParagraphItems)
    {
        // A null bag writes nothing and reports false.
        if (props == null)
        {
            return false;
        }
        int name;
        ElementWriter4 writer;
        object obj;
        object value290;
        // extended decides, throughout the method, which keys are kept, which names are used and
        // how values are grouped.
        bool extended = context.blug();
        string locale380, locale390, locale340;
        ThemeFontReference font230, font240, font235, font270;
        int value;
        FitTextInfo fitText;
        ZenbeMex.Themes.Theme theme;
        string culture;
        string scriptKind;
        object value160;
        ZenbeMex.Border border;
        ZenbeMex.Shading shading;
        BorderSettings borderSettings;
        object value60;
        object value250;
        object value70;
        object value260;
        object value120;
        object value110;
        object value80;
        object value300;
        object value90;
        object value100;
        object value170;
        object value180;
        object value440;
        object value330;
        object value130;
        object value132;
        object value500;
        object value510;
        object value520;
        object value150;
        object value220;
        object value200;
        object value190;
        object value350;
        string color20;
        string underline;
        string color450;
        string textEffect;
        string scriptPosition;
        object value265;
        object value268;
        string emphasisMark;
        string revisionType;
        object value10;
        bool flag760;
        int num2;
        // allWide holds only in extended mode with a Disjoint export, and it changes how key 290
        // is written.
        bool allWide = extended && context.bluh() == ExportMode3.Disjoint;
        // num starts at 0, gains one per entry and loses one for each entry that is filtered out,
        // so it ends as the number of entries that justify output.
        int num = 0;
        culture = null;
        font230 = null;
        font240 = null;
        font235 = null;
        font270 = null;
        scriptKind = null;
        value60 = null;
        value250 = null;
        value70 = null;
        value260 = null;
        value120 = null;
        value110 = null;
        value80 = null;
        value300 = null;
        value90 = null;
        value100 = null;
        value170 = null;
        value180 = null;
        value440 = null;
        value330 = null;
        value130 = null;
        value132 = null;
        value160 = null;
        value500 = null;
        value510 = null;
        value520 = null;
        value150 = null;
        value290 = null;
        value220 = null;
        value200 = null;
        value190 = null;
        value350 = null;
        color20 = null;
        underline = null;
        color450 = null;
        textEffect = null;
        border = null;
        shading = null;
        fitText = null;
        scriptPosition = null;
        value265 = null;
        value268 = null;
        emphasisMark = null;
        string revisionValue = null;
        revisionType = null;
        locale380 = null;
        locale390 = null;
        locale340 = null;
        borderSettings = null;
        value10 = null;
        object emptyValue1 = null;
        object emptyValue2 = null;
        object emptyValue3 = null;
        flag760 = false;
        // The theme is fetched once up front, and only the non-extended font output resolves
        // references against it.
        theme = context.blue().fcrz();
        for (num2 = 0; num2 < props.bedi(); num2++)
        {
            // bedq gives the entry's integer key and bedp its value. Keys not matched below fall
            // through to the decrement after the switch.
            name = props.bedq(num2);
            obj = props.bedp(num2);
            num++;
            switch (name)
            {
                // These keys are skipped without being stored but keep their count, so a bag
                // holding only them still produces an empty properties element.
                case 810:
                    continue;
                case 815:
                    continue;
                case 820:
                    continue;
                case 825:
                    continue;
                case 830:
                    continue;
                case 835:
                    continue;
                case 840:
                    continue;
                case 850:
                    continue;
                case 855:
                    continue;
                case 860:
                    continue;
                case 865:
                    continue;
                case 870:
                    continue;
                case 10010:
                    continue;
                // Key 50 sets the culture only when writeLocale is true and CharacterScripts.awec
                // accepts the value. Otherwise the culture is cleared and the entry is uncounted.
                case 50:
                    value = (int)obj;
                    if (writeLocale && CharacterScripts.awec(value))
                    {
                        culture = context.blue(value);
                        continue;
                    }
                    culture = null;
                    num--;
                    continue;
                case 230:
                    font230 = (ThemeFontReference)obj;
                    // In non-extended mode a theme font reference does not count on its own, yet
                    // it is still stored and later resolved against the theme.
                    if (!extended && font230.IsThemeReference())
                    {
                        num--;
                    }
                    continue;
                case 235:
                    font235 = (ThemeFontReference)obj;
                    if (!extended && font235.IsThemeReference())
                    {
                        num--;
                    }
                    continue;
                case 240:
                    font240 = (ThemeFontReference)obj;
                    if (!extended && font240.IsThemeReference())
                    {
                        num--;
                    }
                    continue;
                case 270:
                    font270 = (ThemeFontReference)obj;
                    if (!extended && font270.IsThemeReference())
                    {
                        num--;
                    }
                    continue;
                // Keys 400 and 140 are mapped to strings with the mode passed in, while key 450
                // goes through ContentFormatter.bphj regardless of mode.
                case 400:
                    scriptKind = FormatMapper.FormatScriptKind((ScriptClass)obj, extended);
                    continue;
                case 140:
                    underline = FormatMapper.FormatUnderline((ZenbeMex.Underline)obj, extended);
                    continue;
                case 450:
                    color450 = ContentFormatter.bphj((ColorValue)obj);
                    continue;
                // Keys 521 to 523 are never stored. They only add to the count, and only in
                // extended mode.
                case 521:
                    if (!extended)
                    {
                        num--;
                    }
                    continue;
                case 522:
                    if (!extended)
                    {
                        num--;
                    }
                    continue;
                case 523:
                    if (!extended)
                    {
                        num--;
                    }
                    continue;
                // Key 470 is never counted or written.
                case 470:
                    num--;
                    continue;
                case 460:
                    // Revision type is taken only in non-extended mode. In extended mode key 460
                    // is dropped from the count and its value is ignored.
                    if (extended)
                    {
                        num--;
                    }
                    else
                    {
                        revisionType = FormatMapper.FormatRevisionType((RevisionKind)obj);
                    }
                    continue;
                case 380:
                    locale380 = FormatLocale((int)obj, extended);
                    // A locale whose formatted text dwlf rejects is dropped and uncounted, except
                    // raw id 127, which keeps whatever text FormatLocale returned.
                    if (!StringHelper.dwlf(locale380) && (int)obj != 127)
                    {
                        num--;
                        locale380 = null;
                    }
                    continue;
                case 390:
                    locale390 = FormatLocale((int)obj, extended);
                    if (!StringHelper.dwlf(locale390) && (int)obj != 127)
                    {
                        num--;
                        locale390 = null;
                    }
                    continue;
                case 340:
                    locale340 = FormatLocale((int)obj, extended);
                    if (!StringHelper.dwlf(locale340) && (int)obj != 127)
                    {
                        num--;
                        locale340 = null;
                    }
                    continue;
                // Keys from 60 to 132 go through ResolveValue, which needs a BoolValue and
                // resolves it against the owner and the key.
                case 60:
                    value60 = ResolveValue(obj, owner, name);
                    continue;
                case 250:
                    value250 = ResolveValue(obj, owner, name);
                    continue;
                case 70:
                    value70 = ResolveValue(obj, owner, name);
                    continue;
                case 260:
                    value260 = ResolveValue(obj, owner, name);
                    continue;
                case 120:
                    value120 = ResolveValue(obj, owner, name);
                    continue;
                case 110:
                    value110 = ResolveValue(obj, owner, name);
                    continue;
                case 80:
                    value80 = ResolveValue(obj, owner, name);
                    continue;
                case 300:
                    value300 = ResolveValue(obj, owner, name);
                    continue;
                case 100:
                    value100 = ResolveValue(obj, owner, name);
                    continue;
                case 170:
                    value170 = ResolveValue(obj, owner, name);
                    continue;
                case 180:
                    value180 = ResolveValue(obj, owner, name);
                    continue;
                case 440:
                    value440 = ResolveValue(obj, owner, name);
                    continue;
                case 90:
                    value90 = ResolveValue(obj, owner, name);
                    continue;
                case 265:
                    value265 = ResolveValue(obj, owner, name);
                    continue;
                case 268:
                    value268 = ResolveValue(obj, owner, name);
                    continue;
                case 130:
                    value130 = ResolveValue(obj, owner, name);
                    continue;
                case 10:
                    value10 = ResolveValue(obj, owner, name);
                    continue;
                case 330:
                    value330 = ResolveValue(obj, owner, name);
                    continue;
                case 132:
                    value132 = ResolveValue(obj, owner, name);
                    continue;
                // These keys keep the raw bag value and reach the writer unchanged, except 290,
                // which allWide mode converts later.
                case 190:
                    value190 = obj;
                    continue;
                case 350:
                    value350 = obj;
                    continue;
                case 220:
                    value220 = obj;
                    continue;
                case 150:
                    value150 = obj;
                    continue;
                case 200:
                    value200 = obj;
                    continue;
                case 290:
                    value290 = obj;
                    continue;
                case 360:
                    border = (ZenbeMex.Border)obj;
                    // A border whose fcqs() is true stays stored and is still written below but
                    // does not count on its own. Shading with fire() true is handled the same way.
                    if (!border.fcqs())
                    {
                        continue;
                    }
                    num--;
                    continue;
                case 370:
                    shading = (ZenbeMex.Shading)obj;
                    if (!shading.fire())
                    {
                        continue;
                    }
                    num--;
                    continue;
                case 160:
                    value160 = obj;
                    continue;
                case 500:
                    // Keys 500, 510 and 520 are used only in extended mode, where they join key
                    // 160 in one grouped element.
                    if (!extended)
                    {
                        num--;
                    }
                    else
                    {
                        value500 = obj;
                    }
                    continue;
                case 510:
                    if (!extended)
                    {
                        num--;
                    }
                    else
                    {
                        value510 = obj;
                    }
                    continue;
                case 520:
                    if (!extended)
                    {
                        num--;
                    }
                    else
                    {
                        value520 = obj;
                    }
                    continue;
                case 20:
                    color20 = FormatMapper.FormatColor((ColorValue)obj, extended);
                    continue;
                case 310:
                    textEffect = FormatMapper.FormatTextEffect((ZenbeMex.TextEffect)obj, extended);
                    continue;
                case 210:
                    scriptPosition = FormatMapper.FormatScriptPosition((QyrKind)obj);
                    continue;
                case 12:
                case 13:
                case 14:
                case 15:
                    // Keys 12 to 15 count only when skipParagraphItems is set or the owner is a
                    // Paragraph. Their values are read later straight from the bag, not from this
                    // entry.
                    if (!skipParagraphItems && !(owner is ZenbeMex.Paragraph))
                    {
                        num--;
                    }
                    continue;
                case 45:
                    num--;
                    continue;
                case 760:
                    // Only the presence of key 760 matters. Its value is ignored, and the flag is
                    // written only in extended mode.
                    flag760 = true;
                    continue;
                case 770:
                    emphasisMark = FormatMapper.FormatEmphasisMark((ZenbeMex.EmphasisMark)obj, extended);
                    continue;
                case 780:
                    borderSettings = (BorderSettings)obj;
                    continue;
                case 880:
                    fitText = (FitTextInfo)obj;
                    continue;
            }
            // Reached only by keys with no case above, because every matched case leaves through
            // continue, so unknown keys never count.
            num--;
        }
        // A bag holding only keys 470 and 45 takes num from 1 to 0 twice and ends at 0, so false
        // is returned with nothing written unless writeEmpty is set.
        if (num == 0 && !writeEmpty)
        {
            return false;
        }
        // The writer is fetched only after the count check, so nothing reaches it when the method
        // returns false.
        writer = context.bluf();
        if (withWrapper)
        {
            writer.brdo(StringTable.cgza(1247639353));
        }
        writer.brdo(StringTable.cgza(1247773777));
        // Paragraph items are written only for a Paragraph owner while skipParagraphItems is
        // false. Each is guarded by its own aqx check and written with context.blui().
        if (!skipParagraphItems && owner is ZenbeMex.Paragraph)
        {
            if (props.aqxr())
            {
                writer.akov(props.aqxx(), context.blui());
            }
            if (props.aqxq())
            {
                writer.akov(props.aqxw(), context.blui());
            }
            if (props.aqxt())
            {
                writer.akov(props.aqxy(), context.blui());
            }
            if (props.aqxu())
            {
                writer.akov(props.aqxz(), context.blui());
            }
        }
        writer.eycm(StringTable.cgza(1247773705), culture);
        // Extended mode writes a name only for a concrete reference and theme flags only for a
        // theme reference, so each slot yields at most one of the two. It also labels the second
        // font with a different key than non-extended mode.
        if (extended)
        {
            writer.eyco(StringTable.cgza(1247771642), flag760);
            writer.eycm(StringTable.cgza(1247771636), new object[]
            {
                StringTable.cgza(1247771621),
                GetFontName(font230),
                StringTable.cgza(1247625292),
                GetFontName(font235),
                StringTable.cgza(1247771607),
                GetFontName(font240),
                StringTable.cgza(1247771585),
                GetThemeFlags(font230),
                StringTable.cgza(1247771574),
                GetThemeFlags(font235),
                StringTable.cgza(1247771544),
                GetThemeFlags(font240),
                StringTable.cgza(1247771533),
                GetFontName(font270),
                StringTable.cgza(1247771514),
                GetThemeFlags(font270),
                StringTable.cgza(1247771498),
                scriptKind
            });
        }
        else
        {
            // Non-extended mode passes each of the four references through
            // ThemeFontReference.Resolve with the theme fetched before the loop.
            writer.eycm(StringTable.cgza(1247771636), new object[]
            {
                StringTable.cgza(1247771621),
                ThemeFontReference.Resolve(font230, theme),
                StringTable.cgza(1247771493),
                ThemeFontReference.Resolve(font235, theme),
                StringTable.cgza(1247771477),
                ThemeFontReference.Resolve(font240, theme),
                StringTable.cgza(1247771533),
                ThemeFontReference.Resolve(font270, theme),
                StringTable.cgza(1247771498),
                scriptKind
            });
        }
        writer.eycm(StringTable.cgza(1247771462), value60);
        // Keys 250, 260 and 350 are written under names that differ between the two modes.
        writer.eycm(extended ? StringTable.cgza(1247771439) : StringTable.cgza(1247771452), value250);
        writer.eycm(StringTable.cgza(1247771419), value70);
        writer.eycm(extended ? StringTable.cgza(1247771404) : StringTable.cgza(1247771409), value260);
        writer.eycm(StringTable.cgza(1247771384), value120);
        writer.eycm(StringTable.cgza(1247771371), value110);
        writer.eycm(StringTable.cgza(1247771353), value80);
        writer.eycm(StringTable.cgza(1247771338), value300);
        writer.eycm(StringTable.cgza(1247771322), value90);
        writer.eycm(StringTable.cgza(1247778494), value100);
        writer.eycm(StringTable.cgza(1247771306), value170);
        writer.eycm(StringTable.cgza(1247771291), value180);
        writer.eycm(StringTable.cgza(1247771275), value440);
        writer.eycm(StringTable.cgza(1247773354), value330);
        writer.eycm(StringTable.cgza(1247771259), value130);
        writer.eycm(StringTable.cgza(1247771252), value132);
        // Extended mode groups key 160 with 500, 510 and 520 in one element. Non-extended mode
        // writes 160 by itself, since the loop drops 500 to 520 there.
        if (extended)
        {
            writer.eycm(StringTable.cgza(1247643217), new object[]
            {
                StringTable.cgza(1247635672),
                value160,
                StringTable.cgza(1247631609),
                value500,
                StringTable.cgza(1247631598),
                value510,
                StringTable.cgza(1247631571),
                value520
            });
        }
        else
        {
            writer.eycm(StringTable.cgza(1247643217), value160);
        }
        writer.eycm(StringTable.cgza(1247773343), value150);
        // In allWide mode the value must be a boxed int, which is widened to double and formatted
        // through the static ElementWriter4.eycm. Otherwise the raw value is passed on.
        if (value290 != null & allWide)
        {
            writer.eycm(StringTable.cgza(1247785383), ElementWriter4.eycm((double)(int)value290));
        }
        else
        {
            writer.eycm(StringTable.cgza(1247785383), value290);
        }
        writer.eycm(StringTable.cgza(1247771226), value220);
        writer.eycm(StringTable.cgza(1247771221), value200);
        writer.eycm(StringTable.cgza(1247778519), value190);
        writer.eycm(extended ? StringTable.cgza(1247771190) : StringTable.cgza(1247771204), value350);
        writer.eycm(StringTable.cgza(1247771169), color20);
        // Underline from key 140 and its color from key 450 share one element.
        writer.eycm(StringTable.cgza(1247771159), new object[]
        {
            StringTable.cgza(1247635672),
            underline,
            StringTable.cgza(1247643217),
            color450
        });
        writer.eycm(StringTable.cgza(1247771149), textEffect);
        writer.eycm(StringTable.cgza(1247771134), border);
        writer.akow(shading);
        // Fit-text is written only when key 880 was present, as its two parts.
        if (fitText != null)
        {
            writer.eycm(StringTable.cgza(1247771114), new object[]
            {
                StringTable.cgza(1247635672),
                fitText.cqnc(),
                StringTable.cgza(1247642654),
                fitText.cqnd()
            });
        }
        writer.eycm(StringTable.cgza(1247771098), scriptPosition);
        writer.eycm(StringTable.cgza(1247771080), value265);
        writer.eycm(StringTable.cgza(1247771533), value268);
        writer.eycm(StringTable.cgza(1247771076), emphasisMark);
        // The revision element is written only in non-extended mode, the only mode in which key
        // 460 is stored.
        if (!extended)
        {
            writer.eycm(StringTable.cgza(1247771057), new object[]
            {
                StringTable.cgza(1247635672),
                revisionValue,
                StringTable.cgza(1247771042),
                revisionType
            });
        }
        // The language group appears only if at least one of keys 380, 390 and 340 survived the
        // filter, and the key used for 390 differs by mode.
        if (locale380 != null || locale390 != null || locale340 != null)
        {
            writer.brdo(StringTable.cgza(1247775015));
            if (locale380 != null)
            {
                writer.brdp(StringTable.cgza(1247635672), locale380);
            }
            if (locale390 != null)
            {
                writer.brdp(extended ? StringTable.cgza(1247625292) : StringTable.cgza(1247771493), locale390);
            }
            if (locale340 != null)
            {
                writer.brdp(StringTable.cgza(1247625267), locale340);
            }
            writer.brdo();
        }
        // Border settings are written only when key 780 was present.
        if (borderSettings != null)
        {
            WriteBorderSettings(writer, borderSettings, extended);
        }
        writer.eycm(StringTable.cgza(1247771037), value10);
        context.blue(context, props);
        if (!extended)
        {
            writer.eycm(StringTable.cgza(1247773639), emptyValue1);
            writer.eycm(StringTable.cgza(1247771010), new object[]
            {
                StringTable.cgza(1247773639),
                emptyValue2,
                StringTable.cgza(1247771005),
                emptyValue3
            });
        }
        return true;
    }
    /// <summary>
    /// Extended mode maps id 0 to a fixed table string and other ids through CodeFallback.exwh.
    /// Non-extended mode uses CodeFallback.exwi for every id.
    /// </summary>
    private static string FormatLocale(int value, bool exportCompatibilityInfo)
    {
        if (exportCompatibilityInfo && value == 0)
        {
            return StringTable.cgza(1247650040);
        }
        if (!exportCompatibilityInfo)
        {
            return CodeFallback.exwi(value);
        }
        return CodeFallback.exwh(value);
    }
    /// <summary>
    /// Returns a name only for a concrete reference, and null or theme references give null, the
    /// reverse of GetThemeFlags.
    /// </summary>
    private static string GetFontName(ThemeFontReference thi)
    {
        if (thi == null || thi.IsThemeReference())
        {
            return null;
        }
        return thi.GetName();
    }
    /// <summary>
    /// Returns formatted flags only for a theme reference, and null or concrete references give
    /// null.
    /// </summary>
    private static string GetThemeFlags(ThemeFontReference thi)
    {
        if (thi == null || !thi.IsThemeReference())
        {
            return null;
        }
        return FormatMapper.FormatFlags(thi.GetFlags());
    }
    /// <summary>
    /// Writes one element from five settings values. The element name and three of the keys change
    /// with the mode, and the line style goes through FormatLineStyle.
    /// </summary>
    private static void WriteBorderSettings(ElementWriter4 writer, BorderSettings settings, bool extended)
    {
        writer.eycm((extended ? StringTable.cgza(1247770963) : StringTable.cgza(1247770991)), new object[]
        {
            StringTable.cgza(1247642654),
            settings.bkdz(),
            StringTable.cgza(1247770939),
            settings.bkdv(),
            (extended ? StringTable.cgza(1247770904) : StringTable.cgza(1247770934)),
            settings.bkdy(),
            StringTable.cgza(1247770883),
            settings.bkdw(),
            (extended ? StringTable.cgza(1247770842) : StringTable.cgza(1247770867)),
            FormatMapper.FormatLineStyle(settings.bkdx())
        });
    }
    /// <summary>
    /// The cast throws InvalidCastException unless the stored value is a BoolValue, so every key
    /// routed here must hold one.
    /// </summary>
    private static object ResolveValue(object value, IItemStore store, int key)
    {
        return ((BoolValue)value).bdnm(store, key);
    }
}
