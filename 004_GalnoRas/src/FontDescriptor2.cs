using System;
using System.Text;

/// <summary>
/// Holds the description of a font
/// </summary>
internal sealed class FontDescriptor2
{
    /// <summary>
    /// Indicates whether the font is an OpenType font
    /// </summary>
    private bool isOpenType;
    /// <summary>
    /// Indicates whether the font is embedded
    /// </summary>
    private bool isEmbedded;
    /// <summary>
    /// Indicates whether the font is a subset
    /// </summary>
    private bool isSubset;
    /// <summary>
    /// Family name
    /// </summary>
    private string familyName;
    /// <summary>
    /// Style name
    /// </summary>
    private string styleName;
    /// <summary>
    /// Full name
    /// </summary>
    private string fullName;
    /// <summary>
    /// PostScript name
    /// </summary>
    private string postScriptName;
    /// <summary>
    /// Glyph map
    /// </summary>
    private EntryIndex glyphMap;
    /// <summary>
    /// Font style
    /// </summary>
    private System.Drawing.FontStyle style;
    /// <summary>
    /// Units per em
    /// </summary>
    private int unitsPerEm;
    /// <summary>
    /// Ascent
    /// </summary>
    private int ascent;
    /// <summary>
    /// Descent
    /// </summary>
    private int descent;
    /// <summary>
    /// Cap height
    /// </summary>
    private int capHeight;
    /// <summary>
    /// X height
    /// </summary>
    private int xHeight;
    /// <summary>
    /// Weight
    /// </summary>
    private int weight;
    /// <summary>
    /// Stem width
    /// </summary>
    private int stemWidth;
    /// <summary>
    /// Italic angle
    /// </summary>
    private int italicAngle;
    /// <summary>
    /// Underline position
    /// </summary>
    private int underlinePosition;
    /// <summary>
    /// Underline thickness
    /// </summary>
    private int underlineThickness;
    /// <summary>
    /// Minimal X coordinate
    /// </summary>
    private int minX;
    /// <summary>
    /// Minimal Y coordinate
    /// </summary>
    private int minY;
    /// <summary>
    /// Maximal X coordinate
    /// </summary>
    private int maxX;
    /// <summary>
    /// Point size
    /// </summary>
    private float pointSize;
    /// <summary>
    /// Source of the font data
    /// </summary>
    private IEntryProvider source;
    /// <summary>
    /// Indicates whether the font is subsetted
    /// </summary>
    private bool isSubsetted;
    /// <summary>
    /// Kerning pairs
    /// </summary>
    private ChainedDictionary<GridPosition> kerningPairs;
    /// <summary>
    /// Indicates whether the font may be embedded
    /// </summary>
    private bool isEmbeddable;
    /// <summary>
    /// Index of the font
    /// </summary>
    private int index;
    /// <summary>
    /// Cache key
    /// </summary>
    private string cacheKey;
    /// <summary>
    /// Character set
    /// </summary>
    private SortedValueList<int> characterSet;
    /// <summary>
    /// Indicates whether the font is hinted
    /// </summary>
    private bool isHinted;
    /// <summary>
    /// Indicates whether the font is fixed pitch
    /// </summary>
    private bool isFixedPitch;
    /// <summary>
    /// Indicates whether the font is symbolic
    /// </summary>
    private bool isSymbolic;
    /// <summary>
    /// Kerning table
    /// </summary>
    private FontBounds kerningTable;
    /// <summary>
    /// Name table
    /// </summary>
    private IndexTriple nameTable;
    /// <summary>
    /// OS/2 table
    /// </summary>
    private IndexTriple os2Table;
    /// <summary>
    /// Metrics table
    /// </summary>
    private IndexTriple metricsTable;
    /// <summary>
    /// Indicates whether the font is vertical
    /// </summary>
    private bool isVertical;
    /// <summary>
    /// Flags
    /// </summary>
    private short flags;
    /// <summary>
    /// Mac style
    /// </summary>
    private short macStyle;
    /// <summary>
    /// Indicates whether the font has CFF outlines
    /// </summary>
    private bool isCffOutlined;
    /// <summary>
    /// Indicates whether the font is loaded
    /// </summary>
    private bool isLoaded;
    /// <summary>
    /// Indicates whether the font is enabled
    /// </summary>
    private bool isEnabled = true;

    /// <summary>
    /// Get family name
    /// </summary>
    public string GetFamilyName()
    {
        return familyName;
    }

    /// <summary>
    /// Get style name
    /// </summary>
    public string GetStyleName()
    {
        return styleName;
    }

    /// <summary>
    /// Get PostScript name
    /// </summary>
    public string GetPostScriptName()
    {
        return fullName;
    }

    /// <summary>
    /// Get full name
    /// </summary>
    public string GetFullName()
    {
        return postScriptName;
    }

    /// <summary>
    /// Get file name of the font
    /// </summary>
    public string GetFileName()
    {
        // Returns null only when there is no source. A source that can name its own path wins; any
        // other source gets a name built from the font names and style.
        if (GetSource() == null)
        {
            return null;
        }

        var nameProvider = GetSource() as INameProvider;
        if (nameProvider != null)
        {
            return nameProvider.FilePath();
        }

        return CreateFileName();
    }

    /// <summary>
    /// Get file bytes of the font
    /// </summary>
    public byte[] GetFileBytes()
    {
        // Returns null both when there is no source and when the source cannot give bytes, so
        // callers cannot tell those two cases apart.
        if (GetSource() == null)
        {
            return null;
        }

        var byteSource = GetSource() as IByteSource;
        if (byteSource != null)
        {
            return byteSource.GetBytes();
        }

        return null;
    }

    /// <summary>
    /// Get glyph map
    /// </summary>
    public EntryIndex GetGlyphMap()
    {
        return glyphMap;
    }

    /// <summary>
    /// Set glyph map
    /// </summary>
    public void SetGlyphMap(EntryIndex value)
    {
        glyphMap = value;
    }

    /// <summary>
    /// Get font style
    /// </summary>
    public System.Drawing.FontStyle GetStyle()
    {
        return style;
    }

    /// <summary>
    /// Set font style
    /// </summary>
    public void SetStyle(System.Drawing.FontStyle value)
    {
        style = value;
    }

    /// <summary>
    /// Whether bold style is set
    /// </summary>
    public bool IsBold()
    {
        // This is a flag test, so a style of Bold | Italic makes both IsBold and IsItalic true.
        return (style & System.Drawing.FontStyle.Bold) != 0;
    }

    /// <summary>
    /// Whether italic style is set
    /// </summary>
    public bool IsItalic()
    {
        return (style & System.Drawing.FontStyle.Italic) != 0;
    }

    /// <summary>
    /// Get units per em
    /// </summary>
    public int GetUnitsPerEm()
    {
        return unitsPerEm;
    }

    /// <summary>
    /// Set units per em
    /// </summary>
    public void SetUnitsPerEm(int value)
    {
        unitsPerEm = value;
    }

    /// <summary>
    /// Ascent from the metrics table
    /// </summary>
    public int GetMetricAscent()
    {
        // These read metricsTable, not the ascent and descent fields changed by SetAscent and
        // SetDescent. The two sets of values are independent, and metricsTable must be set first.
        return metricsTable.GetFirstValue();
    }

    /// <summary>
    /// Descent from the metrics table
    /// </summary>
    public int GetMetricDescent()
    {
        return metricsTable.GetSecondValue();
    }

    /// <summary>
    /// Line height from the metrics table
    /// </summary>
    public int GetLineHeight()
    {
        // This is the plain sum of the first two table values, for example 800 + 200 = 1000.
        return GetMetricAscent() + GetMetricDescent();
    }

    /// <summary>
    /// Leading from the metrics table
    /// </summary>
    public int GetMetricLeading()
    {
        return metricsTable.GetThirdValue();
    }

    /// <summary>
    /// Get ascent
    /// </summary>
    public int GetAscent()
    {
        return ascent;
    }

    /// <summary>
    /// Set ascent
    /// </summary>
    public void SetAscent(int value)
    {
        ascent = value;
    }

    /// <summary>
    /// Get cap height
    /// </summary>
    public int GetCapHeight()
    {
        return capHeight;
    }

    /// <summary>
    /// Set cap height
    /// </summary>
    public void SetCapHeight(int value)
    {
        capHeight = value;
    }

    /// <summary>
    /// Get x height
    /// </summary>
    public int GetXHeight()
    {
        return xHeight;
    }

    /// <summary>
    /// Set x height
    /// </summary>
    public void SetXHeight(int value)
    {
        xHeight = value;
    }

    /// <summary>
    /// Get weight
    /// </summary>
    public int GetWeight()
    {
        return weight;
    }

    /// <summary>
    /// Set weight
    /// </summary>
    public void SetWeight(int value)
    {
        weight = value;
    }

    /// <summary>
    /// Get stem width
    /// </summary>
    public int GetStemWidth()
    {
        return stemWidth;
    }

    /// <summary>
    /// Set stem width
    /// </summary>
    public void SetStemWidth(int value)
    {
        stemWidth = value;
    }

    /// <summary>
    /// Get descent
    /// </summary>
    public int GetDescent()
    {
        return descent;
    }

    /// <summary>
    /// Set descent
    /// </summary>
    public void SetDescent(int value)
    {
        descent = value;
    }

    /// <summary>
    /// Get italic angle
    /// </summary>
    public int GetItalicAngle()
    {
        return italicAngle;
    }

    /// <summary>
    /// Set italic angle
    /// </summary>
    public void SetItalicAngle(int value)
    {
        italicAngle = value;
    }

    /// <summary>
    /// Get underline position
    /// </summary>
    public int GetUnderlinePosition()
    {
        return underlinePosition;
    }

    /// <summary>
    /// Set underline position
    /// </summary>
    public void SetUnderlinePosition(int value)
    {
        underlinePosition = value;
    }

    /// <summary>
    /// Get underline thickness
    /// </summary>
    public int GetUnderlineThickness()
    {
        return underlineThickness;
    }

    /// <summary>
    /// Set underline thickness
    /// </summary>
    public void SetUnderlineThickness(int value)
    {
        underlineThickness = value;
    }

    /// <summary>
    /// Get minimal X coordinate
    /// </summary>
    public int GetMinX()
    {
        return minX;
    }

    /// <summary>
    /// Set minimal X coordinate
    /// </summary>
    public void SetMinX(int value)
    {
        minX = value;
    }

    /// <summary>
    /// Get minimal Y coordinate
    /// </summary>
    public int GetMinY()
    {
        return minY;
    }

    /// <summary>
    /// Set minimal Y coordinate
    /// </summary>
    public void SetMinY(int value)
    {
        minY = value;
    }

    /// <summary>
    /// Get maximal X coordinate
    /// </summary>
    public int GetMaxX()
    {
        return maxX;
    }

    /// <summary>
    /// Set maximal X coordinate
    /// </summary>
    public void SetMaxX(int value)
    {
        maxX = value;
    }

    /// <summary>
    /// Get point size
    /// </summary>
    public float GetPointSize()
    {
        return pointSize;
    }

    /// <summary>
    /// Set point size
    /// </summary>
    public void SetPointSize(float value)
    {
        pointSize = value;
    }

    /// <summary>
    /// Get advance of the glyph
    /// </summary>
    internal int GetGlyphAdvance(int glyph)
    {
        // glyphMap must be set before the per-glyph lookups are used.
        return glyphMap.FindItemOrDefault(glyph).GetOriginY();
    }

    /// <summary>
    /// Get bearing of the glyph
    /// </summary>
    internal int GetGlyphBearing(int glyph)
    {
        return glyphMap.FindItemOrDefault(glyph).GetHeight();
    }

    /// <summary>
    /// Half of units per em
    /// </summary>
    public int GetHalfEm()
    {
        // Integer division truncates, so 2048 gives 1024 and 1001 gives 500.
        return GetUnitsPerEm() / 2;
    }

    /// <summary>
    /// Converts value to design units
    /// </summary>
    public float ToDesignUnits(float value, float size)
    {
        // ratio is unitsPerEm / size in float arithmetic. With 1000 units and size 10 the ratio is
        // 100, so a value of 500 gives 5. A size of 0 does not throw, because float division
        // yields infinity or NaN.
        float ratio = GetUnitsPerEm() / size;
        return value / ratio;
    }

    /// <summary>
    /// Converts value to pixels
    /// </summary>
    public int ToPixels(float value, float size)
    {
        // This multiplies by the same ratio that ToDesignUnits divides by: with 1000 units and
        // size 10, a value of 5 gives 500, then rounds to an int.
        float ratio = GetUnitsPerEm() / size;
        return FloatComparer.RoundToInt(value * ratio);
    }

    /// <summary>
    /// Loads names from the name table
    /// </summary>
    internal void LoadNames(FontNameTable names)
    {
        // The PostScript name falls back to the full name when the table's PostScript name has no
        // text.
        familyName = names.GetFamilyName();
        styleName = names.GetSubfamilyName();
        fullName = names.GetFullName();
        postScriptName = TextUtilities.HasText(names.GetPostScriptName()) ? names.GetPostScriptName() : names.GetFullName();
    }

    /// <summary>
    /// Whether the font is a subset
    /// </summary>
    internal bool IsSubset()
    {
        return isSubset;
    }

    /// <summary>
    /// Set whether the font is a subset
    /// </summary>
    internal void SetSubset(bool value)
    {
        isSubset = value;
    }

    /// <summary>
    /// Whether the font is an OpenType font
    /// </summary>
    public bool IsOpenType()
    {
        return isOpenType;
    }

    /// <summary>
    /// Set whether the font is an OpenType font
    /// </summary>
    public void SetOpenType(bool value)
    {
        isOpenType = value;
    }

    /// <summary>
    /// Whether the font is embedded
    /// </summary>
    internal bool IsEmbedded()
    {
        return isEmbedded;
    }

    /// <summary>
    /// Set whether the font is embedded
    /// </summary>
    internal void SetEmbedded(bool value)
    {
        isEmbedded = value;
    }

    /// <summary>
    /// Get character set
    /// </summary>
    internal SortedValueList<int> GetCharacterSet()
    {
        return characterSet;
    }

    /// <summary>
    /// Set character set
    /// </summary>
    internal void SetCharacterSet(SortedValueList<int> value)
    {
        characterSet = value;
    }

    /// <summary>
    /// Get source of the font data
    /// </summary>
    public IEntryProvider GetSource()
    {
        return source;
    }

    /// <summary>
    /// Set source of the font data
    /// </summary>
    public void SetSource(IEntryProvider value)
    {
        source = value;
    }

    /// <summary>
    /// Whether the font is subsetted
    /// </summary>
    public bool IsSubsetted()
    {
        return isSubsetted;
    }

    /// <summary>
    /// Set whether the font is subsetted
    /// </summary>
    public void SetSubsetted(bool value)
    {
        isSubsetted = value;
    }

    /// <summary>
    /// Whether the font has CFF outlines
    /// </summary>
    public bool IsCffOutlined()
    {
        return isCffOutlined;
    }

    /// <summary>
    /// Set whether the font has CFF outlines
    /// </summary>
    public void SetCffOutlined(bool value)
    {
        isCffOutlined = value;
    }

    /// <summary>
    /// Whether the font is loaded
    /// </summary>
    public bool IsLoaded()
    {
        return isLoaded;
    }

    /// <summary>
    /// Set whether the font is loaded
    /// </summary>
    public void SetLoaded(bool value)
    {
        isLoaded = value;
    }

    /// <summary>
    /// Get kerning pairs
    /// </summary>
    internal ChainedDictionary<GridPosition> GetKerningPairs()
    {
        return kerningPairs;
    }

    /// <summary>
    /// Set kerning pairs
    /// </summary>
    internal void SetKerningPairs(ChainedDictionary<GridPosition> value)
    {
        kerningPairs = value;
    }

    /// <summary>
    /// Whether the font may be embedded
    /// </summary>
    internal bool IsEmbeddable()
    {
        return isEmbeddable;
    }

    /// <summary>
    /// Set whether the font may be embedded
    /// </summary>
    internal void SetEmbeddable(bool value)
    {
        isEmbeddable = value;
    }

    /// <summary>
    /// Get index of the font
    /// </summary>
    public int GetIndex()
    {
        return index;
    }

    /// <summary>
    /// Set index of the font
    /// </summary>
    public void SetIndex(int value)
    {
        index = value;
    }

    /// <summary>
    /// Get cache key of the font
    /// </summary>
    public string GetCacheKey()
    {
        // The key is built once and cached, so later changes to the names or style do not change
        // it. A cached empty string counts as missing and is rebuilt. The parts are the
        // PostScript-name getter, the family name and the formatted style number, joined with '-'.
        if (!TextUtilities.HasText(cacheKey))
        {
            cacheKey = JoinParts(new string[] { GetPostScriptName(), GetFamilyName(), NumberFormatter.Format((int)GetStyle()) });
        }

        return cacheKey;
    }

    /// <summary>
    /// Whether the font is enabled
    /// </summary>
    public bool IsEnabled()
    {
        return isEnabled;
    }

    /// <summary>
    /// Set whether the font is enabled
    /// </summary>
    public void SetEnabled(bool value)
    {
        isEnabled = value;
    }

    /// <summary>
    /// Whether the font is hinted
    /// </summary>
    public bool IsHinted()
    {
        return isHinted;
    }

    /// <summary>
    /// Set whether the font is hinted
    /// </summary>
    public void SetHinted(bool value)
    {
        isHinted = value;
    }

    /// <summary>
    /// Whether the font is fixed pitch
    /// </summary>
    public bool IsFixedPitch()
    {
        return isFixedPitch;
    }

    /// <summary>
    /// Set whether the font is fixed pitch
    /// </summary>
    public void SetFixedPitch(bool value)
    {
        isFixedPitch = value;
    }

    /// <summary>
    /// Whether the font is symbolic
    /// </summary>
    public bool IsSymbolic()
    {
        return isSymbolic;
    }

    /// <summary>
    /// Set whether the font is symbolic
    /// </summary>
    public void SetSymbolic(bool value)
    {
        isSymbolic = value;
    }

    /// <summary>
    /// Get name table
    /// </summary>
    public IndexTriple GetNameTable()
    {
        return nameTable;
    }

    /// <summary>
    /// Set name table
    /// </summary>
    public void SetNameTable(IndexTriple value)
    {
        nameTable = value;
    }

    /// <summary>
    /// Get OS/2 table
    /// </summary>
    public IndexTriple GetOs2Table()
    {
        return os2Table;
    }

    /// <summary>
    /// Set OS/2 table
    /// </summary>
    public void SetOs2Table(IndexTriple value)
    {
        os2Table = value;
    }

    /// <summary>
    /// Get metrics table
    /// </summary>
    public IndexTriple GetMetricsTable()
    {
        return metricsTable;
    }

    /// <summary>
    /// Set metrics table
    /// </summary>
    public void SetMetricsTable(IndexTriple value)
    {
        metricsTable = value;
    }

    /// <summary>
    /// Whether the font is vertical
    /// </summary>
    public bool IsVertical()
    {
        return isVertical;
    }

    /// <summary>
    /// Set whether the font is vertical
    /// </summary>
    public void SetVertical(bool value)
    {
        isVertical = value;
    }

    /// <summary>
    /// Get kerning table
    /// </summary>
    public FontBounds GetKerningTable()
    {
        return kerningTable;
    }

    /// <summary>
    /// Set kerning table
    /// </summary>
    public void SetKerningTable(FontBounds value)
    {
        kerningTable = value;
    }

    /// <summary>
    /// Get flags
    /// </summary>
    public short GetFlags()
    {
        return flags;
    }

    /// <summary>
    /// Set flags
    /// </summary>
    public void SetFlags(short value)
    {
        flags = value;
    }

    /// <summary>
    /// Get mac style
    /// </summary>
    public short GetMacStyle()
    {
        return macStyle;
    }

    /// <summary>
    /// Set mac style
    /// </summary>
    public void SetMacStyle(short value)
    {
        macStyle = value;
    }

    /// <summary>
    /// Encodes text with the glyph map
    /// </summary>
    public string EncodeGlyphs(string text)
    {
        var builder = new StringBuilder();
        foreach (int codePoint in new CodePointEnumerator(text))
        {
            LayoutMetrics metrics = GetGlyphMap().HasItem(codePoint, false) ? null : GetGlyphMap().FindItem(codePoint);
            // When no metrics are obtained, the code point is emitted unchanged.
            int value = metrics != null ? metrics.GetPosition() : codePoint;
            builder.Append(CodePoints.FromCodePoint(value));
        }

        return builder.ToString();
    }

    /// <summary>
    /// Creates a file name from the font names and style
    /// </summary>
    private string CreateFileName()
    {
        // A Guid needs 16 bytes, but only the first 12 are written and the last 4 stay zero. The
        // family and full names must be set, or the hashing throws. string.GetHashCode is not
        // guaranteed to be the same across runtimes, so the same font may get a different name
        // elsewhere.
        var bytes = new byte[16];
        ArrayComparer.WriteInt32(GetFamilyName().GetHashCode(), bytes, 0);
        ArrayComparer.WriteInt32((int)GetStyle(), bytes, 4);
        ArrayComparer.WriteInt32(fullName.GetHashCode(), bytes, 8);
        var guid = new Guid(bytes);
        // The "D" format gives the 36-character hyphenated form, for example
        // "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx.ttf".
        string name = guid.ToString("D");
        string extension = isOpenType ? "otf" : "ttf";
        return string.Format("{0}.{1}", name, extension);
    }

    /// <summary>
    /// Creates a renderer for the font
    /// </summary>
    public FontCacheBase CreateRenderer(bool subset, bool openTypeOption, bool exportOption)
    {
        // The subset check comes first, so a subset request gives the subset writer even for
        // OpenType fonts. openTypeOption is used only on the OpenType path, and exportOption only
        // on the last one.
        if (subset)
        {
            return new TrueTypeSubsetFont(this);
        }

        if (IsOpenType())
        {
            return new PostScriptFontWriter(this, openTypeOption);
        }

        return new DocumentExporter(this, exportOption);
    }

    /// <summary>
    /// Creates a renderer for the font with default options
    /// </summary>
    public FontCacheBase CreateSimpleRenderer(bool subset)
    {
        // Same as CreateRenderer with both options false.
        return CreateRenderer(subset, false, false);
    }

    /// <summary>
    /// Creates a legacy renderer for the font
    /// </summary>
    public FontCacheBase CreateLegacyRenderer(bool option)
    {
        // This path never subsets. The option is passed only to the non-OpenType writer, and the
        // OpenType writer always gets false.
        if (IsOpenType())
        {
            return new PostScriptFontWriter(this, false);
        }

        return new TrueTypeFontWriter(this, option);
    }

    /// <summary>
    /// Gets kerning value for a pair of glyphs
    /// </summary>
    public int GetKerningValue(int first, int second)
    {
        // The pair is keyed by the OriginX values of the two glyph-map entries, taken in
        // first-then-second order. glyphMap and kerningPairs must both be set.
        int firstX = glyphMap.FindItemOrDefault(first).GetOriginX();
        int secondX = glyphMap.FindItemOrDefault(second).GetOriginX();
        var key = new GridPosition(firstX, secondX);
        int kerning = kerningPairs[key];
        // The dictionary's not-found value is turned into 0, so a missing pair reads as no
        // kerning.
        if (!ChainedDictionary<GridPosition>.IsNotFoundValue(kerning))
        {
            return kerning;
        }

        return 0;
    }

    /// <summary>
    /// Convert array of strings to string
    /// </summary>
    /// <param name="strings">Array of strings</param>
    /// <returns></returns>
    public static string JoinParts(string[] strings)
    {
        // Puts one '-' between parts and none at the ends, so {"a","b","c"} gives "a-b-c". An
        // empty array gives "", and a null element adds nothing but keeps its separators.
        var builder = new StringBuilder();
        for (int i = 0; i < strings.Length; i++)
        {
            builder.Append(strings[i]);

            if (i < (strings.Length - 1))
            {
                builder.Append('-');
            }
        }

        return builder.ToString();
    }

    /// <summary>
    /// Joins two strings with a dash
    /// </summary>
    /// <param name="fontName">Typeface name</param>
    /// <param name="fontStyle">Style</param>
    /// <returns>Name of the font</returns>
    public static string JoinPair(string fontName, string fontStyle)
    {
        // A null part becomes empty, so (null, "Bold") gives "-Bold".
        return fontName + '-' + fontStyle;
    }

    /// <summary>
    /// Checks whether the kerning table holds the given value
    /// </summary>
    internal bool HasKerningPair(int value)
    {
        // kerningTable must be set before this is called.
        return kerningTable.Contains(value);
    }
}
