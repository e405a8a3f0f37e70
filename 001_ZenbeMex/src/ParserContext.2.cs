/*
 * Part of the RTF parser state that works out which code page applies to text in the current
 * scope, and holds settings the parser reads and writes while loading. ResolveCodePage starts from
 * the current frame's font charset, may switch to the frame's far-east font, and under far-east
 * layout passes the result through AdjustForBidi, where a language setting can override it.
 * Several fields use -1 for unset and then fall back to the code page settings.
 * ApplyDocumentDefaults rebuilds the default font slots from those settings.
 */
using ZenbeMex;
using ZenbeMex.Loading;

internal sealed partial class ParserContext : IValueTable
{
    /// <summary>
    /// SeriesIndexMap marks absent keys with a value that IsMissing detects, so any such key yields
    /// defaultValue.
    /// </summary>
    public int GetValue(object key, int defaultValue)
    {
        int value = valueTable[key];
        return (!SeriesIndexMap<object>.IsMissing(value)) ? value : defaultValue;
    }
    public void SetValue(object key, int value)
    {
        valueTable[key] = value;
    }

    readonly SeriesIndexMap<object> valueTable = new SeriesIndexMap<object>();
    readonly IndexedList<string> styleNames = new IndexedList<string>();

    internal void SetStyleName(int index, string name)
    {
        styleNames[index] = name;
    }
    /// <summary>
    /// An index with no stored name returns an empty string rather than null.
    /// </summary>
    internal string GetStyleName(int index)
    {
        string name = styleNames[index];
        return (name == null) ? string.Empty : name;
    }

    /// <summary>
    /// A frame without a font (index -1) uses the fallback code page. Under far-east layout, a font
    /// with charset 0 gives way to the frame's far-east font when that font's charset is a far-east
    /// one, and AdjustForBidi gets hasCharset true unless the final charset is still 0.
    /// </summary>
    internal int ResolveCodePage()
    {
        ScopeFrame frame = GetDestinationHandler().GetCurrent();
        if (frame.GetFontIndex() == -1)
            return GetFallbackCodePage();

        int charset = fontNameCache.GetCharset(frame.GetFontIndex());
        int codePage = ResolveCharsetCodePage(charset, frame.GetFontIndex());
        if (frame.GetLayoutFlags().IsFarEast())
        {
            if (charset == 0 && frame.GetFarEastFontIndex() != -1)
            {
                int farEastCharset = fontNameCache.GetCharset(frame.GetFarEastFontIndex());
                if (CharsetHelper.IsFarEastCharset(farEastCharset))
                {
                    charset = farEastCharset;
                    codePage = ResolveCharsetCodePage(charset, frame.GetFarEastFontIndex());
                }
            }

            return AdjustForBidi(codePage, charset != 0);
        }
        else
        {
            return codePage;
        }
    }

    /// <summary>
    /// int.MinValue is the not-found marker for CharsetHelper. An unmapped charset 1 uses the
    /// current culture's ANSI code page when the mapper is customized and the font name is not
    /// kept; every other unmapped charset uses the mapper default.
    /// </summary>
    int ResolveCharsetCodePage(int charset, int fontIndex)
    {
        int codePage = CharsetHelper.GetCodePage(charset, int.MinValue);
        if (codePage != int.MinValue)
            return codePage;

        if (GetCharsetMapper().IsCustomized() && charset == 1 && !FontUtilities.ShouldKeepFontName(fontNameCache.GetFontName(fontIndex)))
            return CultureLookup.GetCurrentCulture().TextInfo.ANSICodePage;

        return GetCharsetMapper().GetDefaultCodePage();
    }

    /// <summary>
    /// The mapper's resolved code page is the starting language, replaced by the frame's bidi
    /// language, or else its language id, when property 340 is present. A bidi code page wins when
    /// the language was explicit or there is no charset, e.g. a Hebrew language with charset 0
    /// returns 1255. Otherwise a non-bidi language turns a bidi code page into 1252, and any other
    /// language turns a non-bidi code page into its own bidi page, or 1256 when it has none.
    /// </summary>
    int AdjustForBidi(int codePage, bool hasCharset)
    {
        int language = GetCharsetMapper().GetResolvedCodePage();
        ScopeFrame frame = GetDestinationHandler().GetCurrent();

        bool hasLanguage = frame.GetProperties().HasKey(340);
        if (hasLanguage)
            language = (frame.GetBidiLanguage() != -1) ? frame.GetBidiLanguage() : frame.GetProperties().GetLanguageId();

        int bidiCodePage = GetBidiCodePage(language);
        if (bidiCodePage != 0 && (hasLanguage || hasCharset == false))
            return bidiCodePage;

        if (PropertyHelper.IsNonBidiLanguage(language))
        {
            if (CharsetHelper.IsBidiCodePage(codePage))
                return 1252;
        }
        else
        {
            if (CharsetHelper.IsBidiCodePage(codePage) == false)
            {
                return (bidiCodePage == 0) ? 1256 : bidiCodePage;
            }
        }

        return codePage;
    }

    /// <summary>
    /// A language of -1 gives 0. Hebrew gives 1255, a language that ByteMask.SameByte matches with
    /// 1 gives 1256, and anything else gives 0.
    /// </summary>
    static int GetBidiCodePage(int language)
    {
        if (language != -1)
        {
            if (PropertyHelper.IsHebrewLanguage(language))
                return 1255;
            if (ByteMask.SameByte(language, 1))
                return 1256;
        }
        return 0;
    }

    readonly ZenbeMex.Loading.RtfLoadOptions loadOptions;
    internal ZenbeMex.Loading.RtfLoadOptions GetLoadOptions()
    {
        return loadOptions;
    }

    internal int GetStyleCode()
    {
        return styleCode;
    }
    internal void SetStyleCode(int value)
    {
        styleCode = value;
    }

    int sectionCodePage = -1;
    internal int GetSectionCodePage()
    {
        return sectionCodePage;
    }
    internal void SetSectionCodePage(int value)
    {
        sectionCodePage = value;
    }

    internal int GetDefaultFontId()
    {
        return defaultFontId;
    }
    internal void SetDefaultFontId(int value)
    {
        defaultFontId = value;
    }

    internal LayoutState6 GetCurrentFormat()
    {
        return currentFormat;
    }
    internal void SetCurrentFormat(LayoutState6 value)
    {
        currentFormat = value;
    }

    internal LayoutState6 GetPendingFormat()
    {
        return pendingFormat;
    }
    internal void SetPendingFormat(LayoutState6 value)
    {
        pendingFormat = value;
    }

    /// <summary>
    /// The far-east slot takes the document font only when that font is non-empty and available in
    /// the document's font factory. Each style default slot uses GetFontInfo on the matching mapper
    /// value, or a fixed FontSlot2 value when that mapper value is -1.
    /// </summary>
    internal void ApplyDocumentDefaults()
    {
        defaultFontProperties.Clear();
        FontInfo4 defaultFont = GetFontInfo(GetCharsetMapper().GetDocumentCodePage());

        defaultFontProperties.SetAsciiFont(defaultFont);
        defaultFontProperties.SetHighAnsiFont(defaultFont);
        if (!defaultFont.IsEmpty() && FontUtilities.IsFontAvailable(GetDocument().GetFontFactory(), defaultFont.GetName()))
            defaultFontProperties.SetFarEastFont(defaultFont);
        defaultFontProperties.SetBidiFont(defaultFont);

        FontProperties styleDefaults = GetDocument().Styles.GetDefaultFontProperties();
        styleDefaults.SetAsciiFont((GetCharsetMapper().AnsiCodePage != -1) ? GetFontInfo(GetCharsetMapper().AnsiCodePage) : FontInfo4.Create((FontSlot2)131073));
        styleDefaults.SetHighAnsiFont((GetCharsetMapper().MacCodePage != -1) ? GetFontInfo(GetCharsetMapper().MacCodePage) : FontInfo4.Create((FontSlot2)131076));
        styleDefaults.SetBidiFont((GetCharsetMapper().SymbolCodePage != -1) ? GetFontInfo(GetCharsetMapper().SymbolCodePage) : FontInfo4.Create((FontSlot2)131074));
        styleDefaults.SetFarEastFont((GetCharsetMapper().OemCodePage != -1) ? GetFontInfo(GetCharsetMapper().OemCodePage) : FontInfo4.Create((FontSlot2)131075));
    }

    internal void DisableFELayoutIfNeeded(string fontName)
    {
        if (!FontUtilities.IsFontAvailable(GetDocument().GetFontFactory(), fontName))
            GetDocument().GetSettings().CompatibilityOptions.UseFELayout = false;
    }

    int fallbackCodePage = -1;
    internal void SetFallbackCodePage(int value)
    {
        fallbackCodePage = value;
    }
    /// <summary>
    /// A fallback of -1 means none was set, so the mapper default applies.
    /// </summary>
    int GetFallbackCodePage()
    {
        return (fallbackCodePage == -1) ? GetCharsetMapper().GetDefaultCodePage() : fallbackCodePage;
    }
    bool isSkipping;
    internal bool IsSkipping()
    {
        return isSkipping;
    }
    internal void SetSkipping(bool value)
    {
        isSkipping = value;
    }

    ListDefinition3 listContext;
    /// <summary>
    /// Created on first use with the next list id from the document; later calls return that same
    /// instance.
    /// </summary>
    internal ListDefinition3 GetListContext()
    {
        if (listContext == null)
        {
            listContext = new ListDefinition3(GetDocument(), GetDocument().Lists.NextListId(), ListTemplateKind.MultiLevel, 0);
        }
        return listContext;
    }
}
