/*
 * Holds font attributes read from one of two binary layouts and turns them into a TextFont.
 * ReadFromBinary reads 16-bit fields and a name in the charset's encoding. ReadFromExtended reads
 * 32-bit fields, an index and a Unicode name. Both then adjust the name and height through
 * ProcessFontName. CreateFont combines the face name, a size derived from height and a style
 * derived from weight and the flags.
 */
using System.Drawing;
using System.Text;
using System;

internal sealed class FontDescriptor : IVersionedItem
{
    private int fontIndex;

    private FontStyle fontStyle;

    private int height;

    private int photometricInterpretation;

    private int size;

    private bool strikeOut;

    private bool underline;

    private bool italic;

    private int weight;

    private string fontName;

    /// <summary>
    /// The constructor sets a regular style and the StringTable default face name, so CreateFont
    /// has values even before any read.
    /// </summary>
    internal FontDescriptor()
    {
        this.height = 0;
        this.weight = 0;
        this.size = 0;
        this.fontStyle = FontStyle.Regular;
        this.italic = false;
        this.underline = false;
        this.strikeOut = false;
        this.fontName = StringTable.GetString(1523014845);
    }

    /// <summary>
    /// The charset byte is read before the name, and GetEncoding depends on it, so this order
    /// decides how the name is decoded; the discarded reads still advance the reader.
    /// </summary>
    internal void ReadFromBinary(ImageBinaryReader streamSource)
    {
        this.height = streamSource.ReadInt16();
        streamSource.ReadInt16();
        this.size = streamSource.ReadInt16();
        streamSource.ReadInt16();
        this.weight = streamSource.ReadInt16();
        this.italic = streamSource.ReadBoolean();
        this.underline = streamSource.ReadBoolean();
        this.strikeOut = streamSource.ReadBoolean();
        this.photometricInterpretation = streamSource.ReadByte();
        streamSource.ReadByte();
        streamSource.ReadByte();
        streamSource.ReadByte();
        streamSource.ReadByte();
        this.fontName = PuaCharCodec.MapFontName(streamSource.ReadString(32, this.GetEncoding()));
        this.ProcessFontName();
    }

    /// <summary>
    /// Reads the same field order as ReadFromBinary but with 32-bit values, a leading font index
    /// that serves as the version, and a name read as Unicode.
    /// </summary>
    internal void ReadFromExtended(GraphicsBinaryReader imageData)
    {
        this.fontIndex = imageData.ReadInt32();
        this.height = imageData.ReadInt32();
        imageData.ReadInt32();
        this.size = imageData.ReadInt32();
        imageData.ReadInt32();
        this.weight = imageData.ReadInt32();
        this.italic = imageData.ReadBoolean();
        this.underline = imageData.ReadBoolean();
        this.strikeOut = imageData.ReadBoolean();
        this.photometricInterpretation = imageData.ReadByte();
        imageData.ReadByte();
        imageData.ReadByte();
        imageData.ReadByte();
        imageData.ReadByte();
        this.fontName = PuaCharCodec.MapFontName(imageData.ReadUnicodeString(32));
        this.ProcessFontName();
    }

    internal TextFont CreateFont()
    {
         return FontFactory2.bajj().qky(this.fontName, this.FontSize(), this.GetFontStyle(), StringTable.GetString(1523014845));
    }

    FontKind IVersionedItem.GetTag()
    {
        return FontKind.Font;
    }

    private float FontSize()
    {
        // A height of 0 falls back to 12; any other height is used by magnitude, so -16 and 16
        // both give 16.
        if (this.height != 0)
        {
            return Math.Abs(this.height);
        }

        return 12f;
    }

    private System.Drawing.FontStyle GetFontStyle()
    {
        // A nonzero style is returned as is, so once any flag has been set, later calls skip the
        // checks below; a weight of 700 or more adds Bold.
        if (this.fontStyle != 0)
        {
            return this.fontStyle;
        }

        if (this.weight >= 700)
        {
            this.fontStyle = this.fontStyle |= System.Drawing.FontStyle.Bold;
        }

        if (this.italic)
        {
            this.fontStyle = this.fontStyle |= System.Drawing.FontStyle.Italic;
        }

        if (this.underline)
        {
            this.fontStyle = this.fontStyle |= System.Drawing.FontStyle.Underline;
        }

        if (this.strikeOut)
        {
            this.fontStyle = this.fontStyle |= System.Drawing.FontStyle.Strikeout;
        }

        return this.fontStyle;
    }

    internal Encoding GetEncoding()
    {
        // The charset is passed as the code page, with 1252 as the default for CodePageOrDefault.
        return EncodingHelper.GetEncodingByCodePage(TextEncodingDetector.CodePageOrDefault(this.GetCharset(), 1252));
    }

    public int GetVersion()
    {
        return this.fontIndex;
    }

    public void SetVersion(int value)
    {
        this.fontIndex = value;
    }

    internal float GetSpacing()
    {
        // size is divided by 10, so 120 gives 12.
        return this.size / 10f;
    }

    internal string GetFaceName()
    {
        return this.fontName;
    }

    internal void SetFaceName(string fontName)
    {
        this.fontName = fontName;
    }

    internal int GetCharset()
    {
        return this.photometricInterpretation;
    }

    private void ProcessFontName()
    {
        // A name that starts with the StringTable prefix loses its first character, and its height
        // is scaled by 0.8, so 20 becomes 16.
        if (this.fontName.StartsWith(StringTable.GetString(1522928705)))
        {
            this.height = (int)Math.Round(this.height * 0.8);
            this.fontName = this.fontName.Substring(1, this.fontName.Length - 1);
        }
    }
}
