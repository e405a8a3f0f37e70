/*
 * Holds the shared state for writing a document's fonts and the writers that use it. The
 * constructor creates colour-table, style-sheet, list-table, header, paragraph and revision
 * writers, each given this instance, and getters expose them along with numbering, shape and
 * object-tracking helpers. The class also maps run fonts to font-table indexes and keeps the
 * formatter's encoding in step with the current font's charset. When the default run font is a
 * theme font in the East Asia slot, theme fonts get their own indexes starting at 31500; otherwise
 * they are resolved to real font names and looked up by name.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using ZenbeMex;
using ZenbeMex.Fonts;
using ZenbeMex.Saving;
using ZenbeMex.Themes;

internal sealed class RtfFontTableWriter
{
    private readonly ConversionContext mContext;
    private readonly RtfFormatter mFormatter;
    private readonly RtfWriterContext mWriterContext;
    private readonly ColorTableWriter mColorTableWriter;
    private readonly StyleSheetWriter mStyleSheetWriter;
    private readonly ListTableWriter mListTableWriter;
    private readonly HeaderWriter2 mHeaderWriter;
    private readonly ParagraphWriter mParagraphWriter;
    private readonly RevisionWriter mRevisionWriter;
    private readonly NumberingWriter mNumberingWriter;
    private readonly ObjectTracker mObjectTracker;
    private readonly ShapeWriter mShapeWriter;
    private bool mTableStarted;
    private int mFontIndexValue;
    private int mFontCount;
    private bool mEmbeddingEnabled;
    private bool mUnicodeFlag;
    private bool mDirtyFlag;
    /// <summary>
    /// Last code page handed to the formatter, starting at 1252; it lets UpdateEncodingForFont skip
    /// redundant SetEncoding calls.
    /// </summary>
    private int mCodePage;
    private FontInfoCollection mFontInfos;
    private readonly StringCollection mPendingStrings = new StringCollection();
    /// <summary>
    /// Theme font entries keyed by the integer value of their LanguageId slot.
    /// </summary>
    private readonly IndexedList<FontInfo> mThemeFonts = new IndexedList<FontInfo>();
    /// <summary>
    /// Slots in the order they were added; a slot's position here sets its index in
    /// GetThemeFontIndex. The list stays empty when theme fonts were not initialized.
    /// </summary>
    private readonly List<LanguageId> mThemeFontSlots = new List<LanguageId>();

    internal RtfFontTableWriter(ConversionContext context, RtfWriterContext writerContext, FormattingOptions options)
    {
        mContext = context;
        // GetSaveOptions reads mContext, so mContext must be assigned before this line. The cast
        // inside it requires SaveOptions to be an RtfSaveOptions.
        mFontInfos = FontInfoLoader.Load(context.Document, GetSaveOptions().AllowEmbeddingPostScriptFonts);
        mWriterContext = writerContext;
        mFormatter = new RtfFormatter(options, context.SaveOptions.PrettyFormat);
        mColorTableWriter = new ColorTableWriter(this);
        mStyleSheetWriter = new StyleSheetWriter(this);
        mListTableWriter = new ListTableWriter(this);
        mHeaderWriter = new HeaderWriter2(this);
        mParagraphWriter = new ParagraphWriter(this);
        mRevisionWriter = new RevisionWriter(this);
        mNumberingWriter = new NumberingWriter(true);
        mShapeWriter = new ShapeWriter(true);
        mObjectTracker = new ObjectTracker();
        mCodePage = 1252;
        // Reads the document through mContext and fills the two theme-font lists, which their
        // field initializers have already created.
        InitializeThemeFonts();
    }

    internal void UpdateEncodingForFont(FlagValue font)
    {
        // A font with neither a theme slot nor a name leaves the encoding unchanged.
        if (font.IsThemeFont() || TextUtilities.HasContent(font.GetFontName()))
        {
            // When theme slots exist, a theme font's entry comes from mThemeFonts. Otherwise a
            // theme font is resolved to a concrete name against the document theme or the default.
            // It is then looked up like a plain name in the document's FontInfos, not in
            // mFontInfos.
            FontInfo fontInfo = font.IsThemeFont() && mThemeFontSlots.Count != 0 ? mThemeFonts[(int)font.GetThemeFont()] : mContext.Document.FontInfos[font.IsThemeFont() ? FlagValue.ResolveFontName(font, GetDocument().GetThemeOrDefault(), RunFormat.GetDefaultFontName()) : font.GetFontName()];
            // A missing font info and an unmapped charset both fall back to code page 1252.
            int codePage = fontInfo != null ? CharsetMapper.GetCodePage(fontInfo.Charset, 1252) : 1252;
            // Only a change of code page reaches the formatter, so consecutive fonts sharing one
            // charset call SetEncoding at most once.
            if (codePage != mCodePage)
            {
                GetFormatter().SetEncoding(Encoding.GetEncoding(codePage));
                mCodePage = codePage;
            }
        }
    }

    internal int GetFontIndex(string name)
    {
        return mContext.Document.FontInfos.IndexOfName(name);
    }

    internal int GetThemeFontIndex(LanguageId slot)
    {
        // With the eight slots from InitializeThemeFonts, MajorAscii maps to 31500 and MinorHAnsi
        // to 31507.
        return 31500 + mThemeFontSlots.IndexOf(slot);
    }

    internal int GetFontIndexForRun(FlagValue font)
    {
        return GetFontIndexWithDefault(font, RunFormat.GetDefaultFontName());
    }

    internal int GetFontIndexWithDefault(FlagValue font, string defaultName)
    {
        if (font.IsThemeFont())
        {
            // No slots means theme fonts were not initialized. The theme font is then resolved to
            // a real font name and indexed by name like any other font.
            if (mThemeFontSlots.Count == 0)
            {
                return GetFontIndex(FlagValue.ResolveFontName(font, GetDocument().GetThemeOrDefault(), defaultName));
            }
            return GetThemeFontIndex(font.GetThemeFont());
        }
        return GetFontIndex(font.GetFontName());
    }

    internal bool IsThemeFontStyle()
    {
        RunFormat defaults = GetDocument().Styles.GetDefaultRunFormat();
        // Without property 235 in the document's default run format, theme-font numbering is not
        // used.
        if (!defaults.HasProperty(235))
        {
            return false;
        }
        FlagValue font = (FlagValue)defaults[235];
        // The theme value is masked with SlotMask before the comparison, so any value whose masked
        // bits equal EastAsiaSlot qualifies.
        return font.IsThemeFont() && (font.GetThemeFont() & LanguageId.SlotMask) == LanguageId.EastAsiaSlot;
    }

    internal void InitializeThemeFonts()
    {
        if (IsThemeFontStyle())
        {
            Theme theme = GetDocument().Theme;
            // The order of these eight calls fixes the indexes 31500 to 31507 that
            // GetThemeFontIndex returns. The East Asia slots fall back to a different default name
            // than the others.
            AddThemeFont(LanguageId.MajorAscii, theme, RunFormat.GetDefaultFontName());
            AddThemeFont(LanguageId.MajorEastAsia, theme, StringTable.GetString(1247023566));
            AddThemeFont(LanguageId.MajorBidi, theme, RunFormat.GetDefaultFontName());
            AddThemeFont(LanguageId.MajorHAnsi, theme, RunFormat.GetDefaultFontName());
            AddThemeFont(LanguageId.MinorAscii, theme, RunFormat.GetDefaultFontName());
            AddThemeFont(LanguageId.MinorEastAsia, theme, StringTable.GetString(1247023566));
            AddThemeFont(LanguageId.MinorBidi, theme, RunFormat.GetDefaultFontName());
            AddThemeFont(LanguageId.MinorHAnsi, theme, RunFormat.GetDefaultFontName());
        }
    }

    internal void AddThemeFont(LanguageId slot, Theme theme, string defaultName)
    {
        mThemeFontSlots.Add(slot);
        // With no theme, or when the theme gives no name for the slot, the passed default name is
        // used.
        string name = theme != null ? ((IThemeColorMap)theme).ToColorName(slot) : string.Empty;
        if (!TextUtilities.HasContent(name))
        {
            name = defaultName;
        }
        // Stored under the slot's integer value, the same key UpdateEncodingForFont uses to read
        // it back.
        mThemeFonts.Set((int)slot, new FontInfo(name));
    }

    internal int GetElementIndex(ColorValue color)
    {
        // Delegates to the single NumberingWriter created in the constructor, so every caller
        // shares its indexes.
        return GetNumberingWriter().GetIndex(color);
    }

    internal Document GetDocument()
    {
        return mContext.Document;
    }

    internal NumberingWriter GetNumberingWriter()
    {
        return mNumberingWriter;
    }

    internal StringCollection GetPendingStrings()
    {
        return mPendingStrings;
    }

    internal ObjectTracker GetObjectTracker()
    {
        return mObjectTracker;
    }

    internal ShapeWriter GetShapeWriter()
    {
        return mShapeWriter;
    }

    internal ConversionContext GetSource()
    {
        return mContext;
    }

    internal RtfSaveOptions GetSaveOptions()
    {
        // The cast throws InvalidCastException if the context holds any other SaveOptions type.
        return (RtfSaveOptions)mContext.SaveOptions;
    }

    internal RtfFormatter GetFormatter()
    {
        return mFormatter;
    }

    internal RtfWriterContext GetWriterContext()
    {
        return mWriterContext;
    }

    internal ColorTableWriter GetColorTableWriter()
    {
        return mColorTableWriter;
    }

    internal StyleSheetWriter GetStyleSheetWriter()
    {
        return mStyleSheetWriter;
    }

    internal ListTableWriter GetListTableWriter()
    {
        return mListTableWriter;
    }

    internal HeaderWriter2 GetHeaderWriter()
    {
        return mHeaderWriter;
    }

    internal ParagraphWriter GetParagraphWriter()
    {
        return mParagraphWriter;
    }

    internal RevisionWriter GetRevisionWriter()
    {
        return mRevisionWriter;
    }

    internal bool IsTableStarted()
    {
        return mTableStarted;
    }

    internal void SetTableStarted(bool value)
    {
        mTableStarted = value;
    }

    internal int GetFontIndexValue()
    {
        return mFontIndexValue;
    }

    internal void SetFontIndexValue(int value)
    {
        mFontIndexValue = value;
    }

    internal int GetFontCount()
    {
        return mFontCount;
    }

    internal void SetFontCount(int value)
    {
        mFontCount = value;
    }

    internal bool IsEmbeddingEnabled()
    {
        return mEmbeddingEnabled;
    }

    internal void SetEmbeddingEnabled(bool value)
    {
        mEmbeddingEnabled = value;
    }

    internal bool IsUnicodeFlag()
    {
        return mUnicodeFlag;
    }

    internal void SetUnicodeFlag(bool value)
    {
        mUnicodeFlag = value;
    }

    internal FontInfoCollection GetFontInfos()
    {
        return mFontInfos;
    }

    /// <summary>
    /// Replaces the collection loaded in the constructor. UpdateEncodingForFont and GetFontIndex
    /// read the document's FontInfos instead, so they are unaffected.
    /// </summary>
    internal void SetFontInfos(FontInfoCollection value)
    {
        mFontInfos = value;
    }

    internal bool IsDirtyFlag()
    {
        return mDirtyFlag;
    }

    internal void SetDirtyFlag(bool value)
    {
        mDirtyFlag = value;
    }

    internal IndexedList<FontInfo> GetThemeFonts()
    {
        return mThemeFonts;
    }

    /// <summary>
    /// Returns the live list rather than a copy, so changes made by callers alter the indexes
    /// GetThemeFontIndex produces.
    /// </summary>
    internal List<LanguageId> GetThemeFontSlots()
    {
        return mThemeFontSlots;
    }
}
