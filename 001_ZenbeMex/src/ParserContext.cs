/*
 * Core state of the RTF parser, tying the target document and its load options to the parsing
 * tables, the scope stack, the code page settings and a font name cache. The constructor builds
 * all of these and seeds every default font slot with the library default name. SetProperty sends
 * each property both to a pending section property set and to the current scope's formatting.
 * Warnings reach the callback from the load options when one is set.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Loading;

internal sealed partial class ParserContext : IValueTable
{
    int styleCode;
    int defaultFontId;

    LayoutState6 currentFormat; LayoutState6 pendingFormat;

    internal bool hasBorders;
    internal bool isBorderOpen;
    internal FontProperties defaultFontProperties;

    readonly Document document;
    readonly RtfStyleTable styleTable;
    readonly RtfColorTable colorTable;
    readonly RtfCharStyleTable charStyleTable;
    readonly DocumentWriter4 textHandler;
    readonly ContextStack contextStack;
    readonly ShadingTable shadingTable;
    readonly CodePageSettings codePageSettings;
    readonly FontNameCache fontNameCache;
    readonly List<Border> borders = new List<Border>();
    readonly SectionProperties pendingProperties = new SectionProperties();
    int idCounter;

    internal ParserContext(Document doc, LoadOptions options)
    {
        document = doc;

        // Options that are not RTF options are wrapped in a new RtfLoadOptions, so loadOptions is
        // never null after construction.
        loadOptions = options as ZenbeMex.Loading.RtfLoadOptions;
        if (loadOptions == null) loadOptions = new ZenbeMex.Loading.RtfLoadOptions(options);

        RtfStyleTable newStyleTable = new RtfStyleTable(false);
        styleTable = newStyleTable;
        RtfColorTable newColorTable = new RtfColorTable(false);
        colorTable = newColorTable;
		RtfCharStyleTable newCharStyleTable = new RtfCharStyleTable();
        charStyleTable = newCharStyleTable;

        DocumentWriter4 writer = new DocumentWriter4(this);
        textHandler = writer;
        ContextStack stack = new ContextStack(this);
        contextStack = stack;

        ShadingTable shading = new ShadingTable();
        shadingTable = shading;
        CodePageSettings settings = new CodePageSettings();
        codePageSettings = settings;
        // The font cache uses the document code page taken from the settings built just above.
        FontNameCache fonts = new FontNameCache(doc.FontInfos, settings.GetDocumentCodePage());
        fontNameCache = fonts;

        currentText = string.Empty;

        defaultFontProperties = new FontProperties();

        // All four slots start with the library default font name; ApplyDocumentDefaults later
        // clears and replaces them.
        defaultFontProperties.SetAsciiFont(FontInfo4.Create(FontProperties.GetDefaultFontName()));
        defaultFontProperties.SetHighAnsiFont(FontInfo4.Create(FontProperties.GetDefaultFontName()));
        defaultFontProperties.SetFarEastFont(FontInfo4.Create(FontProperties.GetDefaultFontName()));
        defaultFontProperties.SetBidiFont(FontInfo4.Create(FontProperties.GetDefaultFontName()));
    }

    internal void RaiseWarning(WarningType type, string message)
    {
        // Does nothing when no callback is set.
        if (loadOptions != null && loadOptions.WarningCallback != null)
        {
            loadOptions.WarningCallback.Warning(new WarningInfo(type, WarningSource.Rtf, message));
        }
    }
    internal void RaiseMinorFormattingLoss(string name)
    {
        RaiseWarning(WarningType.MinorFormattingLoss, string.Format(StringTable2.Lookup(-2076633151), name));
    }

    /// <summary>
    /// The callback from GetWarningCallback is passed on as is, even when it is null.
    /// </summary>
    internal void RaiseWarningWithArgs(string message, object[] args)
    {
        WarningReporter2.WarnUnexpectedContent(GetWarningCallback(), WarningSource.Rtf, message, args);
    }

    readonly IndexedList<string> fontNames = new IndexedList<string>();
    /// <summary>
    /// Clearing first means GetBorders returns only the Border objects from the latest ApplyBorder
    /// or ApplyBorders call.
    /// </summary>
    internal void ApplyBorder(PropertyMap properties, int key)
    {
        borders.Clear();
        AddBorder(properties, key);
    }
    internal void ApplyBorders(PropertyMap properties, int[] keys)
    {
        borders.Clear();
        foreach (int key in keys)
            AddBorder(properties, key);
    }

    /// <summary>
    /// Each call makes one new Border, stores it in the property map under the key and adds it to
    /// the list, so a repeated key adds a second Border to the list.
    /// </summary>
    void AddBorder(PropertyMap properties, int key)
    {
        Border border = new Border();
        properties.SetValue(key, border);
        borders.Add(border);
    }

    /// <summary>
    /// Pre-increment, so the first id handed out is 1.
    /// </summary>
    internal int NextId()
    {
        return ++idCounter;
    }
    internal string GetFontName(int fontId)
    {
        return fontNameCache.GetFontName(fontId);
    }
    /// <summary>
    /// Non-zero flags from the cache take precedence, and the name is then not used.
    /// </summary>
    internal FontInfo4 GetFontInfo(int fontId)
    {
        string name = GetFontName(fontId);
        FontSlot2 flags = fontNameCache.GetFontFlags(fontId);
        if ((int)flags == 0)
        {
            return FontInfo4.Create(name);
        }
        else
        {
            return FontInfo4.Create(flags);
        }
    }

    /// <summary>
    /// For keys 2260 and 2270 only the low 16 bits are kept, e.g. 0x12345 becomes 0x2345; these
    /// keys need a boxed int, since the unboxing cast fails for any other type. The value then goes
    /// into the pending section properties and into the current scope's formatting.
    /// </summary>
    internal void SetProperty(int key, object value)
    {
        if (key == 2260 || key == 2270) value = (int)value & 0xFFFF;

        pendingProperties.SetValue(key, value);
        GetDestinationHandler().GetCurrent().GetFormatting().SetValue(key, value);
    }
    /// <summary>
    /// Copies the entries gathered by SetProperty into target.
    /// </summary>
    internal void ApplyPendingProperties(SectionProperties target)
    {
        pendingProperties.CopyEntriesTo(target);
    }

    internal Document GetDocument()
    {
        return document;
    }
    /// <summary>
    /// Returns the RtfStyleTable built in the constructor.
    /// </summary>
    internal RtfStyleTable GetTokenBuffer()
    {
        return styleTable;
    }
    /// <summary>
    /// Returns the RtfColorTable built in the constructor.
    /// </summary>
    internal RtfColorTable GetListTable()
    {
        return colorTable;
    }
    /// <summary>
    /// Returns the RtfCharStyleTable built in the constructor.
    /// </summary>
    internal RtfCharStyleTable GetFontTable()
    {
        return charStyleTable;
    }
    internal FontNameCache GetFontResolver()
    {
        return fontNameCache;
    }
    internal IndexedList<string> GetFontNames()
    {
        return fontNames;
    }

    internal DocumentWriter4 GetTextHandler()
    {
        return textHandler;
    }

    bool inField;
    internal bool IsInFieldState()
    {
        return inField;
    }
    internal void SetInField(bool value)
    {
        inField = value;
    }

    string currentText;
    internal string GetCurrentText()
    {
        return currentText;
    }
    internal void SetCurrentText(string value)
    {
        currentText = value;
    }

    System.DateTime creationDate = System.DateTime.MinValue;
    internal System.DateTime GetCreationDate()
    {
        return creationDate;
    }
    internal void SetCreationDate(System.DateTime value)
    {
        creationDate = value;
    }

    internal ContextStack GetDestinationHandler()
    {
        return contextStack;
    }

    internal System.Collections.Generic.IList<Border> GetBorders()
    {
        return borders;
    }

    internal CodePageSettings GetCharsetMapper()
    {
        return codePageSettings;
    }

    string pendingFontName = string.Empty;
    internal string GetPendingFontName()
    {
        return pendingFontName;
    }
    internal void SetPendingFontName(string value)
    {
        pendingFontName = value;
    }

    string styleNameBuffer = string.Empty;
    internal string GetStyleNameBuffer()
    {
        return styleNameBuffer;
    }
    internal void SetStyleNameBuffer(string value)
    {
        styleNameBuffer = value;
    }

    internal ShadingTable GetShadingTable()
    {
        return shadingTable;
    }

    /// <summary>
    /// True only when the current scope's node is a footnote, a comment or a header/footer.
    /// </summary>
    internal bool IsInNoteOrHeader()
    {
        if (GetDestinationHandler() == null) return false;

        NodeKind4 kind = GetDestinationHandler().GetCurrent().GetNode().GetNodeKind();
        return kind == NodeKind4.Footnote || kind == NodeKind4.Comment || kind == NodeKind4.HeaderFooter;
    }

    internal IWarningCallback GetWarningCallback()
    {
        if (loadOptions == null) return null;
        return loadOptions.WarningCallback;
    }
}
