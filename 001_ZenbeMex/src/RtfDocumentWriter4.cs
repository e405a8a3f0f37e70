/*
 * Holds the shared state for writing one document as RTF: the output emitter, the helper writers
 * that each receive this object, the style, character-style and color tables, and the flags the
 * helpers set and read while writing (footnote, list, paragraph, field). Font handling carries the
 * main logic. Named fonts map to table indices through the document's font collection. When the
 * default run font is an East Asian theme font, theme fonts instead get indices from 31500 upward,
 * in the order LoadThemeFonts registers them. ApplyCharset keeps the emitter's text encoding in
 * step with the charset of the current font and switches only when the code page changes.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;

internal sealed class RtfDocumentWriter4
{
    private readonly SaveContext context;

    private readonly Emitter emitter;

    [ZenbeMex.XAttr.Link]
    private readonly RtfDocumentWriter2 structureContext;

    private readonly RtfDocumentWriter paragraphWriter;

    private readonly DocPropertyEmitter runWriter;

    private readonly TableCellWriter shapeWriter;

    private readonly RowPropertyWriter tableWriter;

    private readonly FormFieldWriter listWriter;

    private readonly RtfFieldWriter fieldWriter;

    private readonly RtfStyleTable styleTable;
    private readonly RtfCharStyleTable charStyleTable;
    private readonly RtfColorTable colorTable;

    // State
    private bool isInFootnote;
    private int currentListLevel;
    private int currentListId;
    private bool isInList;
    private bool isInParagraph;
    private bool isInField;
    /// <summary>
    /// Code page the emitter is currently encoding with. It starts at 1252, and ApplyCharset
    /// compares against it so the encoding is reset only on a change.
    /// </summary>
    private int currentCodePage;
    private ZenbeMex.Fonts.FontInfoCollection fontInfos;
    private readonly StringCollection fontNames = new StringCollection();
    /// <summary>
    /// Theme font records are stored at the integer value of their slot, so lookups go by slot, not
    /// by registration order.
    /// </summary>
    private readonly IndexedList<ZenbeMex.Fonts.FontInfo> themeFontInfos = new IndexedList<ZenbeMex.Fonts.FontInfo>();
    /// <summary>
    /// Slots in registration order; a slot's position in this list is its offset from 31500 in the
    /// font index.
    /// </summary>
    private readonly List<FontSlot2> themeFontKeys = new List<FontSlot2>();

    internal RtfDocumentWriter4(SaveContext context, RtfDocumentWriter2 structureContext, IOutputWriter output)
    {
        this.context = context;
        // The context is assigned on the line before because GetSaveOptions reads it.
        this.fontInfos = EmbeddedFontFactory.CreateFontInfos(context.SourceDocument, this.GetSaveOptions().AllowEmbeddingPostScriptFonts);
        this.structureContext = structureContext;
        this.emitter = new Emitter(output, context.saveOptions.PrettyFormat);
        // Each helper receives this object and reaches the shared tables, emitter and flags
        // through the getters below.
        this.paragraphWriter = new RtfDocumentWriter(this);
        this.runWriter = new DocPropertyEmitter(this);
        this.shapeWriter = new TableCellWriter(this);
        this.tableWriter = new RowPropertyWriter(this);
        this.listWriter = new FormFieldWriter(this);
        this.fieldWriter = new RtfFieldWriter(this);
        this.styleTable = new RtfStyleTable(true);
        this.colorTable = new RtfColorTable(true);
        this.charStyleTable = new RtfCharStyleTable();
        this.currentCodePage = 1252;
        // Runs last because it reads the document through the context. It leaves themeFontKeys
        // empty unless the default run font is an East Asian theme font.
        this.LoadThemeFonts();
    }

    internal void ApplyCharset(FontInfo4 d)
    {
        // A font with neither a theme slot nor a valid name leaves the encoding unchanged.
        if (d.IsThemeFont() || StringHelper.IsValid(d.GetName()))
        {
            // A theme font uses its registered slot record when theme fonts were loaded. Otherwise
            // it is resolved to a name through the theme settings, with the default font name as
            // fallback, and looked up in the document's fonts like any named font.
            ZenbeMex.Fonts.FontInfo fontInfo = d.IsThemeFont() && this.themeFontKeys.Count != 0 ? this.themeFontInfos[(int)d.GetThemeFont()] : this.context.SourceDocument.FontInfos[d.IsThemeFont() ? FontInfo4.GetName(d, this.GetDocument().GetThemeSettings(), FontProperties.GetDefaultFontName()) : d.GetName()];
            // A missing font falls back to 1252, and 1252 is also passed as the default to the
            // charset mapping. Example: a font whose charset maps to 1251 while 1252 is current
            // switches the encoding; the next run in that font finds 1251 already set and does
            // nothing.
            int codePage = fontInfo != null ? CharsetHelper.GetCodePage(fontInfo.Charset, 1252) : 1252;
            if (codePage != this.currentCodePage)
            {
                this.GetRtfWriter().SetEncoding(Encoding.GetEncoding(codePage));
                this.currentCodePage = codePage;
            }
        }
    }

    internal int GetFontIndex(string d)
    {
        return this.context.SourceDocument.FontInfos.GetIndex(d);
    }

    internal int GetThemeFontIndex(FontSlot2 d)
    {
        // Example: MajorAscii, registered first, gets 31500, and MinorHAnsi, registered eighth,
        // gets 31507. An unregistered slot makes IndexOf return -1, which gives 31499.
        return 31500 + this.themeFontKeys.IndexOf(d);
    }

    internal int GetRunFontIndex(FontInfo4 d)
    {
        return this.ResolveFontIndex(d, FontProperties.GetDefaultFontName());
    }

    internal int ResolveFontIndex(FontInfo4 d, string e)
    {
        if (d.IsThemeFont())
        {
            // With no registered slots the 31500 range is not in use, so the theme font is
            // resolved to a name through the theme settings, with e passed as the fallback name,
            // and indexed like a named font.
            if (this.themeFontKeys.Count == 0)
            {
                return this.GetFontIndex(FontInfo4.GetName(d, this.GetDocument().GetThemeSettings(), e));
            }
            return this.GetThemeFontIndex(d.GetThemeFont());
        }
        return this.GetFontIndex(d.GetName());
    }

    internal bool HasThemeFonts()
    {
        FontProperties properties = this.GetDocument().Styles.GetDefaultRunProperties();
        if (!properties.Contains(235))
        {
            return false;
        }
        FontInfo4 font = (FontInfo4)properties[235];
        // Only the script bits of the slot are compared, so major and minor East Asian slots both
        // qualify. A missing property 235 means no theme fonts.
        return font.IsThemeFont() && (font.GetThemeFont() & FontSlot2.ScriptMask) == FontSlot2.EastAsia;
    }

    internal void LoadThemeFonts()
    {
        if (this.HasThemeFonts())
        {
            ZenbeMex.Themes.Theme theme = this.GetDocument().Theme;
            // These eight calls fix the index order from 31500 to 31507, and reordering them
            // changes every theme font index written. The East Asian slots fall back to a name
            // from the string table instead of the default font name.
            this.AddThemeFont(FontSlot2.MajorAscii, theme, FontProperties.GetDefaultFontName());
            this.AddThemeFont(FontSlot2.MajorEastAsia, theme, StringTable2.Lookup(-2076888949));
            this.AddThemeFont(FontSlot2.MajorComplexScript, theme, FontProperties.GetDefaultFontName());
            this.AddThemeFont(FontSlot2.MajorHAnsi, theme, FontProperties.GetDefaultFontName());
            this.AddThemeFont(FontSlot2.MinorAscii, theme, FontProperties.GetDefaultFontName());
            this.AddThemeFont(FontSlot2.MinorEastAsia, theme, StringTable2.Lookup(-2076888949));
            this.AddThemeFont(FontSlot2.MinorComplexScript, theme, FontProperties.GetDefaultFontName());
            this.AddThemeFont(FontSlot2.MinorHAnsi, theme, FontProperties.GetDefaultFontName());
        }
    }

    internal void AddThemeFont(FontSlot2 slot, ZenbeMex.Themes.Theme theme, string defaultName)
    {
        // The key is added before the name is resolved, so the slot takes up an index even when
        // the theme gives no name. A null theme or an invalid name uses defaultName.
        this.themeFontKeys.Add(slot);
        string name = theme != null ? ((IThemeResolver)theme).ResolveName(slot) : string.Empty;
        if (!StringHelper.IsValid(name))
        {
            name = defaultName;
        }
        this.themeFontInfos.Set((int)slot, new ZenbeMex.Fonts.FontInfo(name));
    }

    internal int GetStyleIndex(ColorValue2 d)
    {
        return this.GetStyleTable().GetIndex(d);
    }

    internal ZenbeMex.Document GetDocument()
    {
        return this.context.SourceDocument;
    }

    internal RtfStyleTable GetStyleTable()
    {
        return this.styleTable;
    }

    internal StringCollection GetFontNames()
    {
        return this.fontNames;
    }

    internal RtfCharStyleTable GetCharStyleTable()
    {
        return this.charStyleTable;
    }

    internal RtfColorTable GetColorTable()
    {
        return this.colorTable;
    }

    internal SaveContext GetDocumentContext()
    {
        return this.context;
    }

    internal ZenbeMex.Saving.RtfSaveOptions GetSaveOptions()
    {
        return (ZenbeMex.Saving.RtfSaveOptions)this.context.saveOptions;
    }

    internal Emitter GetRtfWriter()
    {
        return this.emitter;
    }

    internal RtfDocumentWriter2 GetStructureContext()
    {
        return this.structureContext;
    }

    internal RtfDocumentWriter GetParagraphWriter()
    {
        return this.paragraphWriter;
    }

    internal DocPropertyEmitter GetRunWriter()
    {
        return this.runWriter;
    }

    internal TableCellWriter GetShapeWriter()
    {
        return this.shapeWriter;
    }

    internal RowPropertyWriter GetTableWriter()
    {
        return this.tableWriter;
    }

    internal FormFieldWriter GetListWriter()
    {
        return this.listWriter;
    }

    internal RtfFieldWriter GetFieldWriter()
    {
        return this.fieldWriter;
    }

    internal bool GetIsInFootnote()
    {
        return this.isInFootnote;
    }

    internal void SetIsInFootnote(bool d)
    {
        this.isInFootnote = d;
    }

    internal int GetCurrentListLevel()
    {
        return this.currentListLevel;
    }

    internal void SetCurrentListLevel(int d)
    {
        this.currentListLevel = d;
    }

    internal int GetCurrentListId()
    {
        return this.currentListId;
    }

    internal void SetCurrentListId(int d)
    {
        this.currentListId = d;
    }

    internal bool GetIsInList()
    {
        return this.isInList;
    }

    internal void SetIsInList(bool d)
    {
        this.isInList = d;
    }

    internal bool GetIsInParagraph()
    {
        return this.isInParagraph;
    }

    internal void SetIsInParagraph(bool d)
    {
        this.isInParagraph = d;
    }

    internal ZenbeMex.Fonts.FontInfoCollection GetFontInfos()
    {
        return this.fontInfos;
    }

    internal void SetFontInfos(ZenbeMex.Fonts.FontInfoCollection d)
    {
        // Replaces the collection built in the constructor. GetFontIndex and ApplyCharset read the
        // document's own FontInfos, not this one.
        this.fontInfos = d;
    }

    internal bool GetIsInField()
    {
        return this.isInField;
    }

    internal void SetIsInField(bool d)
    {
        this.isInField = d;
    }

    internal IndexedList<ZenbeMex.Fonts.FontInfo> GetThemeFontInfos()
    {
        return this.themeFontInfos;
    }

    internal List<FontSlot2> GetThemeFontKeys()
    {
        return this.themeFontKeys;
    }
}
