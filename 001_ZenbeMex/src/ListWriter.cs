/*
 * Copies run formatting from a collection of named property values onto a PropertyBag4 target.
 * WriteRunProperties walks the values three times, matching each name against fixed strings and
 * passing the value to a helper that converts it and calls setters on the target. Between the
 * first and second pass it adds shading, bookmarks and context from the document writer, and after
 * the third pass it adds the document's chain. Helpers write nothing when a value is missing,
 * unset or not in a form they read.
 */
using System;
using System.Text;
using System.Drawing;
using ZenbeMex;

internal sealed class ListWriter
{
    internal ListWriter(DocumentStyleWriter document, IDocumentSource3 statCache)
    {
        this.document = document;
        this.statCache = statCache;
    }


    /// <summary>
    /// wasStyle affects only the opening write and the font name's script hint, isListLevel also
    /// gates shading, and isTocLevel turns off the document-derived writes but turns shading on.
    /// Writes happen in pass order, so anything a later pass sets reaches the target after an
    /// earlier pass's write.
    /// </summary>
    internal void WriteRunProperties(PropertyBag4 writer, PropertyBag2 matches, bool wasStyle, bool isListLevel, bool isTocLevel)
    {
        // The opening write happens only for non-style, non-TOC output while the document stack
        // holds something and no field is left open.
        if (!wasStyle && !isTocLevel && !document.IsStackEmpty() && !document.HasOpenUnclosedField())
        {
            writer.dhcj(StringTable.cgza(1247023730));
        }
        foreach (PropertyValue value in matches)
        {
            string name = value.bmls();
            // Values without a name are skipped in every pass.
            if (name == null)
            {
                continue;
            }
            if (name == StringTable.cgza(1247103138))
            {
                // The parameters shift here: the helper's wasStyle receives wasStyle &&
                // isListLevel and its isListLevel receives isTocLevel, so the ASCII script hint is
                // written for a style list level or for any TOC level.
                this.WriteFontName(writer, matches, wasStyle && isListLevel, isTocLevel);
            }
            else if (name == StringTable.cgza(1247207591))
            {
                // In this pass the paired helpers get true for both flags, so each value goes
                // through both of their setters; the second pass uses one setter at a time.
                WriteBoolState(writer, matches, value.bmls(), true, true);
            }
            else if (name == StringTable.cgza(1247102994))
            {
                WriteSpacing(writer, value);
            }
            else if (name == StringTable.cgza(1247612037))
            {
                // The raw value is wrapped so the RelationHolder overload reads it as a subscript,
                // superscript, baseline or offset.
                Write(writer, new RelationHolder(value.bmlt()));
            }
            else if (name == StringTable.cgza(1247104974))
            {
                // isListLevel is passed as addShadingElement, so shading from a value is written
                // only for list levels or TOC levels.
                WriteShading(writer, new FontAttributeWriter(value), isListLevel, isTocLevel);
            }
            else if (name == StringTable.cgza(1247139333))
            {
                Write(writer, value);
            }
            else if (name == StringTable.cgza(1247103544))
            {
                WriteFontSize(writer, value, true, true);
            }
            else if (name == StringTable.cgza(1247207573))
            {
                WriteFieldState(writer, matches, value.bmls(), true, true);
            }
            else if (name == StringTable.cgza(1247612072))
            {
                WriteTextEffects(writer, value);
            }
        }
        // Document-derived formatting is added only outside TOC levels and while the stack holds
        // something; because isTocLevel is false here, the snapshot's shading is written only for
        // list levels.
        if (!isTocLevel && !document.IsStackEmpty())
        {
            FontAttributeWriter attributes = new FontAttributeWriter(document.GetEventSnapshot().dcni());
            WriteShading(writer, attributes, isListLevel, isTocLevel);
            Write(writer, document.GetBookmarks());
            Write(writer, document.PeekContext());
        }
        // The second pass writes the single-setter variants, theme font names, languages, kerning
        // and the on/off flag; pair indices are handed unchanged to the target's eekw.
        foreach (PropertyValue value in matches)
        {
            string name = value.bmls();
            if (name == null)
            {
                continue;
            }
            if (name == StringTable.cgza(1247614147))
            {
                this.WriteThemeFontName(writer, matches, value.bmls(), 230);
            }
            else if (name == StringTable.cgza(1247611185))
            {
                this.WriteThemeFontName(writer, matches, value.bmls(), 240);
            }
            else if (name == StringTable.cgza(1247614100))
            {
                this.WriteThemeFontName(writer, matches, value.bmls(), 270);
            }
            else if (name == StringTable.cgza(1247614022))
            {
                // WriteBoolState with (false, true) uses only the dhbz setter, while (true, false)
                // below uses only dhbq.
                WriteBoolState(writer, matches, value.bmls(), false, true);
            }
            else if (name == StringTable.cgza(1247611264))
            {
                WriteLanguage(writer, value, 390);
            }
            else if (name == StringTable.cgza(1247614206))
            {
                WriteBoolState(writer, matches, value.bmls(), true, false);
            }
            else if (name == StringTable.cgza(1247614171))
            {
                WriteLanguage(writer, value, 380);
            }
            else if (name == StringTable.cgza(1247613987))
            {
                WriteLanguage(writer, value, 340);
            }
            else if (name == StringTable.cgza(1247614249))
            {
                WriteFontSize(writer, value, true, false);
            }
            else if (name == StringTable.cgza(1247614065))
            {
                WriteFontSize(writer, value, false, true);
            }
            else if (name == StringTable.cgza(1247614224))
            {
                WriteFieldState(writer, matches, value.bmls(), true, false);
            }
            else if (name == StringTable.cgza(1247614040))
            {
                WriteFieldState(writer, matches, value.bmls(), false, true);
            }
            else if (name == StringTable.cgza(1247611302))
            {
                this.WriteThemeFontName(writer, matches, value.bmls(), 235);
            }
            else if (name == StringTable.cgza(1247611360))
            {
                Write(writer, value);
            }
            else if (name == StringTable.cgza(1247611208))
            {
                WriteKerning(writer, value);
            }
            else if (name == StringTable.cgza(1247611130))
            {
                WriteOnOff(writer, value);
            }
        }
        // Flag-based theme font references use the same pair indices as the name-based ones from
        // the second pass, so for a given index the flag reference is written after the name
        // reference.
        foreach (PropertyValue value in matches)
        {
            string name = value.bmls();
            if (name != null) {
                if (name == StringTable.cgza(1247614127)) {
                    WriteThemeFont(writer, value, 230);
                    continue;
                }
                if (name == StringTable.cgza(1247611245)) {
                    WriteThemeFont(writer, value, 235);
                    continue;
                }
                if (name == StringTable.cgza(1247611165))
                {
                    WriteThemeFont(writer, value, 240);
                    continue;
                }
                if (name == StringTable.cgza(1247613963))
                {
                    WriteThemeFont(writer, value, 270);
                }
            }
        }
        Write(writer, document.PeekChain());
    }


    /// <summary>
    /// Null, or a BorderInfo whose bsfz() is true, writes nothing; otherwise bsfm writes it onto
    /// the target cast to BorderStyleTarget, with the argument 360.
    /// </summary>
    static void Write(PropertyBag4 writer, BorderInfo align)
    {
        if (align == null)
        {
            return;
        }
        if (!align.bsfz())
        {
            align.bsfm((BorderStyleTarget) writer, 360);
        }
    }
    

    /// <summary>
    /// Returns at once unless either flag is set; a fresh Shading is filled and written only when
    /// background.ennf() reports something to copy.
    /// </summary>
    static void WriteShading(PropertyBag4 writer, FontAttributeWriter background, bool addShadingElement, bool isTocLevel)
    {
        if (!(addShadingElement || isTocLevel))
        {
            return;
        }
        if (background.ennf())
        {
            Shading shading = new Shading();
            background.ennf(shading);
            writer.dhbq(shading);
        }
    }


    static void Write(PropertyBag4 writer, PropertyValue run)
    {
        // A kind-0 value whose text, lowered by ASCII rules, equals one fixed string writes the
        // ColorValue.azgt constant, so this match ignores ASCII letter case.
        if (run.bmlr((ValueKind4) 0) && StringHelper.ToLowerAsciiString(((EncodableObject)(object) run.bmlt().cssi()).bvzj()) == StringTable.cgza(1247027765))
        {
            writer.dhbr(ColorValue.azgt);
            return;
        }
        // Any other value writes its csse() colour, or nothing when that is null.
        ColorValue color = run.bmlt().csse();
        if (color != null)
        {
            writer.dhbr(color);
        }
    }


    /// <summary>
    /// Resolves the font name through statCache, and an empty result writes nothing. The name is
    /// written through two setters, and through a third only when statCache finds regular-style
    /// properties whose renderer reports audk().
    /// </summary>
    void WriteFontName(PropertyBag4 writer, PropertyBag2 matches, bool wasStyle, bool isListLevel)
    {
        string fontName = matches.byxt((ThemeResolver)null, statCache);
        if (!StringHelper.HasContent(fontName))
        {
            return;
        }
        writer.dhbr(fontName);
        writer.dhca(fontName);
        TextRunProperties properties = statCache.aksj(fontName, FontStyle.Regular);
        if (properties != null && properties.GetRenderer().audk())
        {
            writer.dhcc(fontName);
        }
        if (wasStyle || isListLevel)
        {
            writer.dhbq(ScriptClass.Ascii);
        }
    }


    /// <summary>
    /// The flags choose the setters: (true, true) writes through both dhcq and dhcb, and a single
    /// true flag writes through just one; a size that MathUtil.adyr flags writes nothing.
    /// </summary>
    static void WriteFontSize(PropertyBag4 writer, PropertyValue run, bool wasStyle, bool isListLevel)
    {
        double size = BorderHelper2.GetWidthOrMin(run.bmlt());
        if (MathUtil.adyr(size))
        {
            return;
        }
        int halfPoints = UnitConverter4.dosm(size);
        if (wasStyle)
        {
            writer.dhcq(halfPoints);
        }
        if (isListLevel)
        {
            writer.dhcb(halfPoints);
        }
    }


    static void WriteFieldState(PropertyBag4 writer, PropertyBag2 matches, string formattingName, bool wasStyle, bool isListLevel)
    {
        // States that TriStateConverter.HasValue reports as unset write nothing; state 1 writes
        // bdni, and every other set state writes bdnh.
        FontFlagValue state = BorderHelper2.ReadFieldState(matches, formattingName);
        if (TriStateConverter.HasValue(state))
        {
            BoolValue flag = (state == (FontFlagValue)1) ? BoolValue.bdni : BoolValue.bdnh;
            if (wasStyle)
            {
                writer.dhbr(flag);
            }
            if (isListLevel)
            {
                writer.dhcb(flag);
            }
        }
    }


    static void WriteBoolState(PropertyBag4 writer, PropertyBag2 matches, string formattingName, bool wasStyle, bool isListLevel)
    {
        // Uses the same mapping as WriteFieldState, but reads with ReadBoolState and writes
        // through dhbq and dhbz instead of dhbr and dhcb.
        FontFlagValue state = BorderHelper2.ReadBoolState(matches, formattingName);
        if (TriStateConverter.HasValue(state))
        {
            BoolValue flag = (state == (FontFlagValue)1) ? BoolValue.bdni : BoolValue.bdnh;
            if (wasStyle)
            {
                writer.dhbq(flag);
            }
            if (isListLevel)
            {
                writer.dhbz(flag);
            }
        }
    }


    static void WriteSpacing(PropertyBag4 writer, PropertyValue run)
    {
        // Only a value whose cssb() is 1 is read; TextSymbol014 counts as 0 spacing, and any other
        // item is measured by GetLineWidth and converted with dosp.
        if (run.bmlt().cssb() != 1)
        {
            return;
        }
        Value2 item = run.bmlt().cssi();
        double spacing = item.MatchesValue(Value2.TextSymbol014) ? 0 : BorderHelper2.GetLineWidth(item);
        if (MathUtil.adyr(spacing))
        {
            return;
        }
        writer.dhco(UnitConverter4.dosp(spacing));
    }


    static void WriteTextEffects(PropertyBag4 writer, PropertyValue run)
    {
        DefaultValues values = (object) run.bmlt() as DefaultValues;
        if (values == null)
        {
            return;
        }
        // When ajom() holds, four properties are forced to false or None and the method returns,
        // so ajop() and ajon() are not checked; otherwise those two are checked independently and
        // both may write.
        if (values.ajom())
        {
            writer.SetBorderLeft(BoolValue.bdnh);
            writer.dhbq(Underline.None);
            writer.dhda(BoolValue.bdnh);
            writer.dhbq(TextEffect.None);
            return;
        }
        if (values.ajop())
        {
            writer.SetBorderLeft(BoolValue.bdni);
        }
        if (values.ajon())
        {
            writer.dhbq(Underline.Single);
        }
    }

    static void Write(PropertyBag4 writer, ElementContext font)
    {
        // -1 marks an unset flag and writes nothing; 1 maps to Single or bdni, and any other value
        // maps to None or bdnh.
        if (font.dzjm() != (FontFlagValue)(-1))
        {
            writer.dhbq((font.dzjm() == (FontFlagValue)1) ? Underline.Single : Underline.None);
        }
        if (font.dzjo() != (FontFlagValue)(-1))
        {
            writer.SetBorderLeft((font.dzjo() == (FontFlagValue)1) ? BoolValue.bdni : BoolValue.bdnh);
        }
    }


    static void Write(PropertyBag4 writer, RelationHolder position)
    {
        MergeResult mapping = position.GetMapping();
        // Nothing is written unless a mapping exists and its cssb() is 1.
        if (mapping == null || mapping.cssb() != 1)
        {
            return;
        }
        Value2 item = position.GetMapping().cssi();
        // A kind-0 item must match one of three symbols, and any other kind-0 item writes nothing;
        // an item of another kind is treated as an offset and converted with dosm.
        if ((int) item.GetKind() == 0)
        {
            if (item.MatchesValue(Value2.TextSymbol033))
            {
                writer.dhbq(QyrKind.Subscript);
                return;
            }
            if (item.MatchesValue(Value2.TextSymbol034))
            {
                writer.dhbq(QyrKind.Superscript);
                return;
            }
            if (item.MatchesValue(Value2.TextSymbol032))
            {
                writer.dhbq(QyrKind.Baseline);
                return;
            }
        }
        else {
            double offset = BorderHelper2.GetLineWidth(item);
            if (!MathUtil.adyr(offset))
            {
                writer.dhcs(UnitConverter4.dosm(offset));
            }
        }
    }


    void WriteThemeFontName(PropertyBag4 writer, PropertyBag2 matches, string formattingName, int pairIndex)
    {
        // Resolves the font named by formattingName and stores a name-based theme font reference
        // at pairIndex; an empty name writes nothing.
        string fontName = matches.byxt(formattingName, (ThemeResolver)null, statCache);
        if (!StringHelper.HasContent(fontName))
        {
            return;
        }
        writer.eekw(pairIndex, (object) ThemeFontReference.FromName(fontName));
    }


    static void WriteThemeFont(PropertyBag4 writer, PropertyValue run, int pairIndex)
    {
        // Only kind-0 values are read; text that ParseThemeFontFlags does not recognise still
        // writes a reference built from flags 0.
        if (!run.bmlr((ValueKind4) 0))
        {
            return;
        }
        PropertyId flags = ParseThemeFontFlags(((EncodableObject)(object) run.bmlt().cssi()).bvzj());
        writer.eekw(pairIndex, (object) ThemeFontReference.FromFlags(flags));
    }


    static PropertyId ParseThemeFontFlags(string name)
    {
        // Lowering with the invariant culture makes the six comparisons case-insensitive.
        string lowered = name.ToLowerInvariant();
        if (lowered == StringTable.cgza(1247739247))
        {
            return (PropertyId) 131076;
        }
        if (lowered == StringTable.cgza(1247739229))
        {
            return (PropertyId) 131074;
        }
        if (lowered == StringTable.cgza(1247739212))
        {
            return (PropertyId) 131075;
        }
        if (lowered == StringTable.cgza(1247739184))
        {
            return (PropertyId) 65540;
        }
        if (lowered == StringTable.cgza(1247739174))
        {
            return (PropertyId) 65538;
        }
        if (lowered == StringTable.cgza(1247739157))
        {
            return (PropertyId) 65539;
        }
        return (PropertyId) 0;
    }


    static void WriteLanguage(PropertyBag4 writer, PropertyValue run, int pairIndex)
    {
        if (run.bmlt().cssb() != 1)
        {
            return;
        }
        // 127 is the no-language result from every reader below, so it is never written as a
        // language.
        int languageId = ReadLanguageId(run.bmlt().cssi());
        if (languageId == 127)
        {
            return;
        }
        writer.eekw(pairIndex, (object) languageId);
    }


    static int ReadLanguageId(Value2 item)
    {
        // Kind-2 text is parsed as hex, kind-0 and kind-1 text go through CodeFallback.exwi, and
        // any other kind yields 127.
        if (item.GetKind() == (ValueKind4) 2)
        {
            return ParseHexLanguageId(((ColorValue4)(object) item).egjx());
        }
        if ((int) item.GetKind() == 0)
        {
            return ResolveLanguageId(((EncodableObject)(object) item).bvzj());
        }
        if (item.GetKind() == (ValueKind4) 1)
        {
            return ResolveLanguageId(((ArgumentValue)(object) item).bkue());
        }
        return 127;
    }


    static int ParseHexLanguageId(string color)
    {
        // Only exactly four characters are parsed, and only results from 0 to 65535 are kept:
        // "00FF" gives 255, while "FF" or a negative parse result gives 127.
        if (color.Length == 4)
        {
            int languageId = FormatHelper.TryParseHexInt(color);
            if (languageId >= 0 && languageId <= 65535)
            {
                return languageId;
            }
        }
        return 127;
    }


    static int ResolveLanguageId(string color)
    {
        return CodeFallback.exwi(color);
    }


    static void WriteKerning(PropertyBag4 writer, PropertyValue latin)
    {
        // TextSymbol002 and values that MathUtil.adyp accepts both write 0, and values that
        // MathUtil.adyr flags write nothing; the rest pass through MathUtil.adye with the
        // arguments 1 and 1638 before dosm converts them.
        if (latin.bmlt().cssb(Value2.TextSymbol002))
        {
            writer.dhcx(0);
            return;
        }
        double kerning = BorderHelper2.GetWidthOrMin(latin.bmlt());
        if (MathUtil.adyr(kerning))
        {
            return;
        }
        if (MathUtil.adyp(kerning))
        {
            writer.dhcx(0);
            return;
        }
        kerning = MathUtil.adye(kerning, 1, 1638);
        writer.dhcx(UnitConverter4.dosm(kerning));
    }


    static void WriteOnOff(PropertyBag4 writer, PropertyValue run)
    {
        // TextSymbol185 writes bdni and TextSymbol186 writes bdnh through dhbw; any other value
        // writes nothing.
        if (run.bmlt().cssb(Value2.TextSymbol185))
        {
            writer.dhbw(BoolValue.bdni);
            return;
        }
        if (run.bmlt().cssb(Value2.TextSymbol186))
        {
            writer.dhbw(BoolValue.bdnh);
        }
    }


    /// <summary>
    /// statCache serves font name resolution and font property lookup; document supplies the stack
    /// state, snapshot, bookmarks, context and chain.
    /// </summary>
    readonly IDocumentSource3 statCache;
    readonly DocumentStyleWriter document;
}
