using System;
using System.Collections;
using System.Drawing;

/// <summary>
/// Font metrics holder.
/// </summary>
internal sealed class FontMetrics2
{
    #region Fields

    /// <summary>
    /// The bold flag.
    /// </summary>
    private bool _isBold;

    /// <summary>
    /// The italic flag.
    /// </summary>
    private bool _isItalic;

    /// <summary>
    /// The vertical flag.
    /// </summary>
    private bool _isVertical;

    /// <summary>
    /// The font data.
    /// </summary>
    private CharacterMapTable _fontData;

    /// <summary>
    /// The family names.
    /// </summary>
    private string[] _familyNames;

    /// <summary>
    /// The font family.
    /// </summary>
    private string _fontFamily;

    /// <summary>
    /// The font name.
    /// </summary>
    private string _fontName;

    /// <summary>
    /// The PostScript name.
    /// </summary>
    private string _postScriptName;

    /// <summary>
    /// The full name.
    /// </summary>
    private string _fullName;

    /// <summary>
    /// The glyph map.
    /// </summary>
    private CharacterMap2 _glyphMap;

    /// <summary>
    /// The styles.
    /// </summary>
    private FontStyle _styles;

    /// <summary>
    /// The em size.
    /// </summary>
    private int _emSize;

    /// <summary>
    /// The windows ascent.
    /// </summary>
    private int _winAscent;

    /// <summary>
    /// The windows descent.
    /// </summary>
    private int _winDescent;

    /// <summary>
    /// The typographic ascender.
    /// </summary>
    private int _typoAscender;

    /// <summary>
    /// The typographic descender.
    /// </summary>
    private int _typoDescender;

    /// <summary>
    /// The units per em.
    /// </summary>
    private int _unitsPerEm;

    /// <summary>
    /// The cap height.
    /// </summary>
    private int _capHeight;

    /// <summary>
    /// The underline offset.
    /// </summary>
    private int _underlineOffset;

    /// <summary>
    /// The underline thickness.
    /// </summary>
    private int _underlineThickness;

    /// <summary>
    /// The strikeout size.
    /// </summary>
    private int _strikeoutSize;

    /// <summary>
    /// The minimal left side bearing.
    /// </summary>
    private int _minLeftSideBearing;

    /// <summary>
    /// The maximal advance width.
    /// </summary>
    private int _advanceWidthMax;

    /// <summary>
    /// The italic angle.
    /// </summary>
    private int _italicAngle;

    /// <summary>
    /// The number of glyphs.
    /// </summary>
    private int _numGlyphs;

    /// <summary>
    /// The line gap.
    /// </summary>
    private int _lineGap;

    /// <summary>
    /// The number of horizontal metrics.
    /// </summary>
    private int _numberOfHMetrics;

    /// <summary>
    /// The scale.
    /// </summary>
    private float _scale;

    /// <summary>
    /// The kerning table.
    /// </summary>
    private FontDataSource _kerningTable;

    /// <summary>
    /// The raw data.
    /// </summary>
    private byte[] _data;

    /// <summary>
    /// The weight class.
    /// </summary>
    private short _weightClass;

    /// <summary>
    /// The width class.
    /// </summary>
    private short _widthClass;

    /// <summary>
    /// The selection flags.
    /// </summary>
    private short _fsSelection;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="FontMetrics2"/> class.
    /// </summary>
    public FontMetrics2()
    {
    }

    /// <summary>
    /// Gets the font family.
    /// </summary>
    public string FontFamily()
    {
        return _fontFamily;
    }

    /// <summary>
    /// Gets the font name.
    /// </summary>
    public string FontName()
    {
        return _fontName;
    }

    /// <summary>
    /// Gets the PostScript name.
    /// </summary>
    public string PostScriptName()
    {
        return _postScriptName;
    }

    /// <summary>
    /// Gets the full name.
    /// </summary>
    public string FullName()
    {
        return _fullName;
    }

    /// <summary>
    /// Gets the file path of the source or a synthetic name.
    /// </summary>
    public string GetFallbackName()
    {
        // With no data source there is no name. A file source gives its path, and any other source
        // gives a synthetic name.
        if (KerningTable() == null)
        {
            return null;
        }

        var fileSource = KerningTable() as FileStreamSource;

        if (fileSource == null)
        {
            return BuildSyntheticName();
        }

        return fileSource.GetPath();
    }

    /// <summary>
    /// Gets the glyph map.
    /// </summary>
    public CharacterMap2 GlyphMap()
    {
        return _glyphMap;
    }

    /// <summary>
    /// Sets the glyph map.
    /// </summary>
    public void SetGlyphMap(CharacterMap2 glyphMap)
    {
        this._glyphMap = glyphMap;
    }

    /// <summary>
    /// Gets the style.
    /// </summary>
    public FontStyle Style()
    {
        return _styles;
    }

    /// <summary>
    /// Sets the style.
    /// </summary>
    public void SetStyle(FontStyle fontStyle)
    {
        _styles = fontStyle;
    }

    /// <summary>
    /// Gets the em size.
    /// </summary>
    public int EmSize()
    {
        return _emSize;
    }

    /// <summary>
    /// Sets the em size.
    /// </summary>
    public void SetEmSize(int value)
    {
        _emSize = value;
    }

    /// <summary>
    /// Gets the windows ascent.
    /// </summary>
    public int WinAscent()
    {
        return _winAscent;
    }

    /// <summary>
    /// Sets the windows ascent.
    /// </summary>
    public void SetWinAscent(int value)
    {
        _winAscent = value;
    }

    /// <summary>
    /// Gets the windows descent.
    /// </summary>
    public int WinDescent()
    {
        return _winDescent;
    }

    /// <summary>
    /// Sets the windows descent.
    /// </summary>
    public void SetWinDescent(int value)
    {
        _winDescent = value;
    }

    /// <summary>
    /// Gets the line height.
    /// </summary>
    public int LineHeight()
    {
        // The line height here is ascent plus descent only, and the line gap is not added.
        return _winAscent + _winDescent;
    }

    /// <summary>
    /// Gets the typographic ascender.
    /// </summary>
    public int TypoAscender()
    {
        return _typoAscender;
    }

    /// <summary>
    /// Sets the typographic ascender.
    /// </summary>
    public void SetTypoAscender(int value)
    {
        _typoAscender = value;
    }

    /// <summary>
    /// Gets the typographic descender.
    /// </summary>
    public int TypoDescender()
    {
        return _typoDescender;
    }

    /// <summary>
    /// Sets the typographic descender.
    /// </summary>
    public void SetTypoDescender(int value)
    {
        _typoDescender = value;
    }

    /// <summary>
    /// Gets the cap height.
    /// </summary>
    public int CapHeight()
    {
        return _capHeight;
    }

    /// <summary>
    /// Sets the cap height.
    /// </summary>
    public void SetCapHeight(int value)
    {
        _capHeight = value;
    }

    /// <summary>
    /// Gets the underline offset.
    /// </summary>
    public int UnderlineOffset()
    {
        return _underlineOffset;
    }

    /// <summary>
    /// Sets the underline offset.
    /// </summary>
    public void SetUnderlineOffset(int value)
    {
        _underlineOffset = value;
    }

    /// <summary>
    /// Gets the underline thickness.
    /// </summary>
    public int UnderlineThickness()
    {
        return _underlineThickness;
    }

    /// <summary>
    /// Sets the underline thickness.
    /// </summary>
    public void SetUnderlineThickness(int value)
    {
        _underlineThickness = value;
    }

    /// <summary>
    /// Gets the strikeout size.
    /// </summary>
    public int StrikeoutSize()
    {
        return _strikeoutSize;
    }

    /// <summary>
    /// Sets the strikeout size.
    /// </summary>
    public void SetStrikeoutSize(int value)
    {
        _strikeoutSize = value;
    }

    /// <summary>
    /// Gets the units per em.
    /// </summary>
    public int UnitsPerEm()
    {
        return _unitsPerEm;
    }

    /// <summary>
    /// Sets the units per em.
    /// </summary>
    public void SetUnitsPerEm(int value)
    {
        _unitsPerEm = value;
    }

    /// <summary>
    /// Gets the minimal left side bearing.
    /// </summary>
    public int MinLeftSideBearing()
    {
        return _minLeftSideBearing;
    }

    /// <summary>
    /// Sets the minimal left side bearing.
    /// </summary>
    public void SetMinLeftSideBearing(int value)
    {
        _minLeftSideBearing = value;
    }

    /// <summary>
    /// Gets the maximal advance width.
    /// </summary>
    public int AdvanceWidthMax()
    {
        return _advanceWidthMax;
    }

    /// <summary>
    /// Sets the maximal advance width.
    /// </summary>
    public void SetAdvanceWidthMax(int value)
    {
        _advanceWidthMax = value;
    }

    /// <summary>
    /// Gets the italic angle.
    /// </summary>
    public int ItalicAngle()
    {
        return _italicAngle;
    }

    /// <summary>
    /// Sets the italic angle.
    /// </summary>
    public void SetItalicAngle(int value)
    {
        _italicAngle = value;
    }

    /// <summary>
    /// Gets the number of glyphs.
    /// </summary>
    public int NumGlyphs()
    {
        return _numGlyphs;
    }

    /// <summary>
    /// Sets the number of glyphs.
    /// </summary>
    public void SetNumGlyphs(int value)
    {
        _numGlyphs = value;
    }

    /// <summary>
    /// Gets the line gap.
    /// </summary>
    public int LineGap()
    {
        return _lineGap;
    }

    /// <summary>
    /// Sets the line gap.
    /// </summary>
    public void SetLineGap(int value)
    {
        _lineGap = value;
    }

    /// <summary>
    /// Gets the number of horizontal metrics.
    /// </summary>
    public int NumberOfHMetrics()
    {
        return _numberOfHMetrics;
    }

    /// <summary>
    /// Sets the number of horizontal metrics.
    /// </summary>
    public void SetNumberOfHMetrics(int value)
    {
        _numberOfHMetrics = value;
    }

    /// <summary>
    /// Gets the scale.
    /// </summary>
    public float Scale()
    {
        return _scale;
    }

    /// <summary>
    /// Sets the scale.
    /// </summary>
    public void SetScale(float value)
    {
        _scale = value;
    }

    /// <summary>
    /// The GetLineWidth.
    /// </summary>
    /// <param name="line">The line<see cref="string"/>.</param>
    /// <param name="unitsPerEm">The fontSize<see cref="float"/>.</param>
    /// <returns>The <see cref="float"/>.</returns>
    public float MeasureString(string line, float unitsPerEm)
    {
        // The line is measured from its start; the third argument is a count, so the whole string
        // is covered.
        return MeasureSubstring(line, 0, line.Length, unitsPerEm);
    }

    /// <summary>
    /// Measures a part of a string.
    /// </summary>
    /// <param name="str">The str<see cref="string"/>.</param>
    /// <param name="start">The start<see cref="int"/>.</param>
    /// <param name="stop">The stop<see cref="int"/>.</param>
    /// <param name="unitsPerEm"></param>
    /// <returns>The <see cref="float"/>.</returns>
    public float MeasureSubstring(string str, int start, int stop, float unitsPerEm)
    {
        // The stop argument acts as a count from start and is clamped to the string end. A start
        // past the end measures nothing.
        int stop2 = (start + stop);
        if (stop2 > str.Length)
        {
            stop2 = str.Length;
        }

        var width = 0;
        for (int i = start; i < stop2; i++)
        {
            // Advance widths come from the glyph map, which uses a fallback glyph for missing
            // characters. The map must be set first, or this throws.
            width += GetAdvanceWidth(str[i]);
        }

        return ScaleWidth(width, unitsPerEm);
    }

    /// <summary>
    /// The GetCharWidth.
    /// </summary>
    /// <param name="c">The c<see cref="char"/>.</param>
    /// <param name="fontSizeInPixel"></param>
    /// <returns>The <see cref="float"/>.</returns>
    public float MeasureChar(char c, float fontSizeInPixel)
    {
        return ScaleWidth(GetAdvanceWidth(c), fontSizeInPixel);
    }

    /// <summary>
    /// The CharWdith.
    /// </summary>
    /// <param name="c">The c<see cref="char"/>.</param>
    /// <returns>The <see cref="int"/>.</returns>
    private int GetAdvanceWidth(char c)
    {
        return _glyphMap.FindOrFallback(c).GetAdvanceWidth();
    }

    /// <summary>
    /// Gets the largest bottom value of the glyphs of a text.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <returns>The largest bottom value, or -1.</returns>
    public short GetMaxLevel(string text)
    {
        var reader = new ChannelReader(this, false);
        foreach (char c in text)
        {
            reader.GetGlyphIndex(c);
        }

        Hashtable table = reader.GetGlyphTable();
        // This stays -1 when the text is empty or no character has a glyph index.
        short maxLevel = -1;
        foreach (char c in text)
        {
            int index = reader.GetGlyphIndex(c);
            if (index >= 0)
            {
                // The table is keyed by glyph index. Every non-negative index is assumed to hold a
                // PathBuilder4 after the first pass.
                var builder = (PathBuilder4)table[index];
                if (builder.GetBottom() > maxLevel)
                {
                    maxLevel = builder.GetBottom();
                }
            }
        }

        return maxLevel;
    }

    /// <summary>
    /// Calculates the width of a string based on the unit measure.
    /// </summary>
    /// <param name="width">The width <see cref="float"/>.</param>
    /// <param name="unitsPerEm">The fontSize<see cref="float"/>.</param>
    /// <returns>The <see cref="float"/></returns>
    public float ScaleWidth(float width, float unitsPerEm)
    {
        // The width is scaled by unitsPerEm divided by the em size. For an em size of 2048, width
        // 1024 and unitsPerEm 12, the result is 6.
        float unitMeasure = EmSize() / unitsPerEm;
        return width / unitMeasure;
    }

    /// <summary>
    /// Loads the names from a name table.
    /// </summary>
    /// <param name="names">The name table.</param>
    public void LoadNames(FontNameTable names)
    {
        // Each field takes whatever the name table returns for its ID, with no fallback when a
        // name is missing.
        _fontFamily = names.GetName(FontNameId.FontFamily);
        _fontName = names.GetName(FontNameId.FontSubfamily);
        _postScriptName = names.GetName(FontNameId.FullFontName);
        _fullName = names.GetLocalizedName(FontNameId.PostScriptName);
        _familyNames = names.GetNames(FontNameId.FontFamily);
    }

    /// <summary>
    /// Checks whether the family names contain the given name.
    /// </summary>
    public bool ContainsFamilyName(string fontName)
    {
        // This throws if LoadNames has not run and the family names are still null.
        foreach (string s in this._familyNames)
        {
            if (GeneralUtils.AreEqual(s, fontName))
            {
                return true;
            }
        }

        return false;
    }

    internal CharacterMapTable FontData() {
        return _fontData;
    }

    internal void SetFontData(CharacterMapTable fontData) {
        _fontData = fontData;
    }

    internal bool IsVertical() {
        return _isVertical;
    }

    internal void SetVertical(bool value) {
        _isVertical = value;
    }

    internal bool IsBold() {
        return _isBold;
    }

    internal void SetBold(bool value) {
        _isBold = value;
    }

    internal bool IsItalic() {
        return _isItalic;
    }

    internal void SetItalic(bool value) {
        _isItalic = value;
    }

    /// <summary>
    /// Gets the kerning table.
    /// </summary>
    public FontDataSource KerningTable()
    {
        return _kerningTable;
    }

    /// <summary>
    /// Sets the kerning table.
    /// </summary>
    public void SetKerningTable(FontDataSource value)
    {
        _kerningTable = value;
    }

    /// <summary>
    /// Gets a value indicating whether the font data has a symbol subtable.
    /// </summary>
    public bool HasTrueTypeTables()
    {
        // This reads the font data, so the data must be set before the call.
        return _fontData.HasSymbolSubtable();
    }

    /// <summary>
    /// Gets the raw data.
    /// </summary>
    public byte[] Data()
    {
        return _data;
    }

    /// <summary>
    /// Sets the raw data.
    /// </summary>
    public void SetData(byte[] value)
    {
        _data = value;
    }

    /// <summary>
    /// Gets the weight class.
    /// </summary>
    public short WeightClass()
    {
        return _weightClass;
    }

    /// <summary>
    /// Sets the weight class.
    /// </summary>
    public void SetWeightClass(short value)
    {
        _weightClass = value;
    }

    private string BuildSyntheticName()
    {
        var bytes = new byte[16];
        // Two fields seed 8 of the 16 bytes and the rest stay zero, so equal family and style give
        // an equal id. String hash codes can differ between runtimes.
        GeneralUtils.WriteInt32(FontFamily().GetHashCode(), bytes, 0);
        GeneralUtils.WriteInt32((int)Style(), bytes, 4);
        var guid = new Guid(bytes);
        string id = guid.ToString(StringTable.GetString(1522990303));
        string suffix = _isBold ? StringTable.GetString(1522883731) : StringTable.GetString(1522883753);
        return string.Format(StringTable.GetString(1523532662), id, suffix);
    }

    /// <summary>
    /// Gets the selection flags.
    /// </summary>
    public short FsSelection()
    {
        return _fsSelection;
    }

    /// <summary>
    /// Sets the selection flags.
    /// </summary>
    public void SetFsSelection(short value)
    {
        _fsSelection = value;
    }

    /// <summary>
    /// Gets the width class.
    /// </summary>
    public short WidthClass()
    {
        return _widthClass;
    }

    /// <summary>
    /// Sets the width class.
    /// </summary>
    public void SetWidthClass(short value)
    {
        _widthClass = value;
    }
}
