/// <summary>
/// Abstract base for glyph sources that keeps a FontMatch and leaves the glyph ranges to
/// subclasses. GetWidths returns one width per code from first to last inclusive, so 32 to 126
/// gives 95 entries. A code gets 0 when its low byte does not map in Windows-1252 or HasCodePoint
/// refuses it. Otherwise its font advance is scaled with font.adcc().
/// </summary>
internal abstract class IImageProvider
{
    private readonly FontMatch font;

    internal abstract bool HasGlyphs();
    internal abstract void AddRange(int first, int last);
    internal abstract void AddRangeMap(int first, int[] map);
    internal abstract IntervalData GetGlyphSet();
    protected abstract bool HasCodePoint(int codePoint);
    internal abstract void AddSymbol(IBinaryWriter writer);

    protected IImageProvider(FontMatch font)
    {
        this.font = font;
    }

    protected int[] GetWidths(int first, int last)
    {
        int[] widths = new int[last - first + 1];
        for (int code = first; code <= last; code++)
        {
            int advance = GetAdvance(code);
            int width = ScaleWidth(advance);
            widths[code - first] = width;
        }
        return widths;
    }

    private int GetAdvance(int code)
    {
        if (!Windows1252Codec.IsMappableByte((byte)code))
            return 0;

        int charCode = Windows1252Codec.ToCharCode((byte)code);
        if (!HasCodePoint(charCode)) return 0;
        return font.adbx().bhkp(charCode).aoop();
    }

    private int ScaleWidth(int advance)
    {
        return DrawEntry.elzb(advance, font.adcc());
    }

    public FontMatch GetFont()
    {
        return font;
    }
}
