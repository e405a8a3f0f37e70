/*
 * Pairs a text string with a list of glyph handles from a FontFile, one handle per UTF-16 char,
 * plus layout flags and widths. One constructor looks up glyph ids directly from the characters.
 * The other does the same for a shaped run and also attaches each char's cluster offset. Both end
 * in Initialize, which stores the font and clears the reversed and vertical flags and both widths.
 * The layout stays null until SetLayout is called.
 */
using global::System.Collections.Generic;

internal sealed class GlyphRun
{
    internal GlyphRun( string characters, FontFile fontFile )
    {
        glyphs = new List<ResourceHandle>();
        text = characters;

        // foreach over a string yields chars, so a surrogate pair produces two lookups and two
        // handles.
        foreach (var codePointIndex  in  characters)
        {
            glyphs.Add( new ResourceHandle( ( (LayerBase)fontFile ).FontFormat().GetGlyphId( codePointIndex ) ) );
        }

        Initialize( fontFile );
    }

    internal GlyphRun(TextShaper.ShapedRun run, FontFile fontFile)
    {
        glyphs = new List<ResourceHandle>();
        text = run.GetText();
        
        // The cluster offset list needs at least as many entries as the text has chars, or the
        // indexing throws.
        for ( var i = 0; i < run.GetText().Length; i++ )
        {
            glyphs.Add(
                new ResourceHandle(
                    ( (LayerBase)fontFile ).FontFormat().GetGlyphId( run.GetText()[i] ),
                    (ulong)run.GetClusterOffsets()[i] ) );
        }

        Initialize( fontFile );
    }

    private void Initialize(FontFile fontFile)
    {
        font = fontFile;
        reversed = false;
        SetVertical(false);
        SetMinWidth(0);
        SetMaxWidth(0);
    }

    public List<ResourceHandle> GetGlyphs()
    {
        return glyphs;
    }

    public ResourceHandle GetGlyph( int index )
    {
        return glyphs[index];
    }

    public int GetGlyphCount()
    {
        return glyphs.Count;
    }

    /// <summary>
    /// Only the glyph order changes; the text keeps its original order.
    /// </summary>
    internal void SwapGlyphs( int first, int second )
    {
        var temp = glyphs[first];
        glyphs[first] = glyphs[second];
        glyphs[second] = temp;
    }

    public string GetText()
    {
        return text;
    }

    internal bool IsReversed()
    {
        return reversed;
    }

    internal void SetReversed( bool value )
    {
        reversed = value;
    }

    internal bool IsVertical()
    {
        return vertical;
    }

    internal void SetVertical( bool value )
    {
        vertical = value;
    }

    internal ushort GetMinWidth()
    {
        return minWidth;
    }

    internal void SetMinWidth( ushort value )
    {
        minWidth = value;
    }

    internal ushort GetMaxWidth()
    {
        return maxWidth;
    }

    internal void SetMaxWidth( ushort value )
    {
        maxWidth = value;
    }

    public FontFile GetTypeface()
    {
        return font;
    }

    internal IndexTable GetLayout()
    {
        return layout;
    }

    internal void SetLayout( IndexTable value )
    {
        layout = value;
    }

    private List<ResourceHandle> glyphs;
    private string text;
    private bool reversed;
    private ushort minWidth;
    private ushort maxWidth;
    private IndexTable layout;
    private bool vertical;
    private FontFile font;
}
