/*
 * Holds a string with one ProfileContext entry per UTF-16 char, each built from the glyph index
 * the font's char map gives for that char. Entries from shaped text also carry that char's code.
 * Both constructors fill the list and then call Initialize, which stores the font and clears the
 * flags and metrics that callers set later.
 */
using System.Collections.Generic;

internal sealed class GlyphRun2
{
    private string text;
    private List<ProfileContext> glyphs = new List<ProfileContext>();
    private bool marked;
    private FontFile5 font;
    private bool ready;
    private ushort ascender;
    private ushort descender;
    private UshortListRecord layout;

    internal GlyphRun2(string str, FontFile5 format)
    {
        text = str;
        // A surrogate pair yields two entries, and each half is looked up on its own.
        foreach (var c in str)
        {
            glyphs.Add(new ProfileContext(format.GetCharMap().GetGlyphIndex(c)));
        }
        Initialize(format);
    }

    internal GlyphRun2(GlyphSource.ShapedText content, FontFile5 format)
    {
        text = content.GetText();
        // Char i is paired with code i, so GetCodes() must have at least as many elements as the
        // text has chars.
        for (int i = 0; i < content.GetText().Length; i++)
        {
            glyphs.Add(new ProfileContext(format.GetCharMap().GetGlyphIndex(content.GetText()[i]), (ulong)content.GetCodes()[i]));
        }
        Initialize(format);
    }

    private void Initialize(FontFile5 format)
    {
        font = format;
        marked = false;
        // Layout is not reset here and stays null until SetLayout is called.
        SetReady(false);
        SetAscender(0);
        SetDescender(0);
    }

    /// <summary>
    /// Returns the internal list itself, so changes a caller makes to it change this run.
    /// </summary>
    public List<ProfileContext> GetGlyphs()
    {
        return glyphs;
    }

    public ProfileContext GetGlyph(int index)
    {
        return glyphs[index];
    }

    public int GetCount()
    {
        return glyphs.Count;
    }

    /// <summary>
    /// Both indices must be in the range 0 to Count-1, or the list indexer throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    internal void Swap(int index, int newIndex)
    {
        ProfileContext nf = glyphs[index];
        glyphs[index] = glyphs[newIndex];
        glyphs[newIndex] = nf;
    }

    public string GetText()
    {
        return text;
    }

    internal bool IsMarked()
    {
        return marked;
    }

    internal void SetMarked(bool value)
    {
        marked = value;
    }

    internal bool IsReady()
    {
        return ready;
    }

    internal void SetReady(bool value)
    {
        ready = value;
    }

    internal ushort GetAscender()
    {
        return ascender;
    }

    internal void SetAscender(ushort value)
    {
        ascender = value;
    }

    internal ushort GetDescender()
    {
        return descender;
    }

    internal void SetDescender(ushort value)
    {
        descender = value;
    }

    public FontFile5 GetFont()
    {
        return this.font;
    }

    internal UshortListRecord GetLayout()
    {
        return layout;
    }

    internal void SetLayout(UshortListRecord value)
    {
        layout = value;
    }
}
