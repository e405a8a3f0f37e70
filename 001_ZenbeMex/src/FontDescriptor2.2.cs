/*
 * A mutable record describing a font: names, sizes, flags, raw byte arrays and a glyph dictionary.
 * Each field is read and written through its own Get and Set pair, with no checks and no derived
 * state apart from GetByteCount.
 */
using System.Collections.Generic;

internal sealed class FontDescriptor2
{
    private string fontName;

    private int size;

    private int flags;

    private int bitCount;

    private int offset;

    private byte[] data;

    private byte[] extraData;

    private Dictionary<string, DocumentFormat> glyphs;

    private string familyName;

    private string styleName;

    private bool isEmbedded;

    private byte[] checksum;

    private byte[] signature;

    private string title;

    internal string GetFontName()
    {
        return fontName;
    }

    internal void SetFontName(string d)
    {
        fontName = d;
    }

    internal int GetSize()
    {
        return size;
    }

    internal void SetSize(int d)
    {
        size = d;
    }

    internal int GetFlags()
    {
        return flags;
    }

    internal void SetFlags(int d)
    {
        flags = d;
    }

    internal int GetBitCount()
    {
        return bitCount;
    }

    internal void SetBitCount(int d)
    {
        bitCount = d;
    }

    internal int GetByteCount()
    {
        // Integer division truncates, so a bit count of 12 reports 1 byte and 7 reports 0.
        return GetBitCount() / 8;
    }

    internal int GetOffset()
    {
        return offset;
    }

    internal void SetOffset(int d)
    {
        offset = d;
    }

    internal byte[] GetData()
    {
        return data;
    }

    internal void SetData(byte[] d)
    {
        // The caller's array reference is stored as is, so later changes to that array show
        // through GetData. The other byte-array setters and SetGlyphs behave the same way.
        data = d;
    }

    internal byte[] GetExtraData()
    {
        return extraData;
    }

    internal void SetExtraData(byte[] d)
    {
        extraData = d;
    }

    internal Dictionary<string, DocumentFormat> GetGlyphs()
    {
        // Returns the stored dictionary itself, so adding or removing entries through it changes
        // this descriptor. It is null until SetGlyphs is called.
        return glyphs;
    }

    internal void SetGlyphs(Dictionary<string, DocumentFormat> d)
    {
        glyphs = d;
    }

    internal string GetFamilyName()
    {
        return familyName;
    }

    internal void SetFamilyName(string d)
    {
        familyName = d;
    }

    internal string GetStyleName()
    {
        return styleName;
    }

    internal void SetStyleName(string d)
    {
        styleName = d;
    }

    internal bool IsEmbedded()
    {
        return isEmbedded;
    }

    internal void SetIsEmbedded(bool d)
    {
        isEmbedded = d;
    }

    internal byte[] GetChecksum()
    {
        return checksum;
    }

    internal void SetChecksum(byte[] d)
    {
        checksum = d;
    }

    internal byte[] GetSignature()
    {
        return signature;
    }

    internal void SetSignature(byte[] d)
    {
        signature = d;
    }

    internal string GetTitle()
    {
        return title;
    }

    internal void SetTitle(string d)
    {
        title = d;
    }
}
