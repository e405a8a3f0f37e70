using System;

/// <summary>
/// Dwg Font class
/// Storage text font info for text.
/// </summary>
internal sealed class TextStyle2 : IConfigurable
{
    /// <summary>
    /// The level value.
    /// </summary>
    private int level;

    /// <summary>
    /// Font height; a value of 0 specifies the default size.
    /// </summary>
    private int height;

    /// <summary>
    /// Width factor in tenths.
    /// </summary>
    private int widthFactor;

    /// <summary>
    /// Font weight; 700 and above is bold.
    /// </summary>
    private int weight;

    /// <summary>
    /// The font italic flag
    /// </summary>
    private bool italic;

    /// <summary>
    /// The font underline flag
    /// </summary>
    private bool underline;

    /// <summary>
    /// The font strikeout flag
    /// </summary>
    private bool strikeout;

    /// <summary>
    /// The character set - contains a char set id specifying the character 
    /// set required to render a given character string.
    /// </summary>
    private int charset;

    /// <summary>
    /// The typeface name - name of font family
    /// </summary>
    private string typeface;

    /// <summary>
    /// FontStyle enumeration
    /// </summary>
    private FontStyle3 style;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextStyle2"/> class.
    /// </summary>
    internal TextStyle2()
    {
        // Defaults: height 0 means the default size, the style is regular, and the typeface comes
        // from a resource.
        this.height = 0;
        this.widthFactor = 0;
        this.weight = 0;
        this.style = FontStyle3.Regular;
        this.italic = false;
        this.underline = false;
        this.strikeout = false;
        this.typeface = ResourceStrings2.GetString(-923530629);
    }

    /// <summary>
    /// Reads font data in the legacy format.
    /// </summary>
    /// <param name="reader">Reader with data of object</param> 
    internal void ReadLegacyFormat(ImageDataReader reader)
    {
        // The legacy layout uses 16-bit fields. The values after height and after width are read
        // and discarded to keep the reader aligned.
        this.height = reader.ReadInt16();
        reader.ReadInt16();
        this.widthFactor = reader.ReadInt16();
        reader.ReadInt16();
        this.weight = reader.ReadInt16();
        this.italic = reader.ReadBoolean();
        this.underline = reader.ReadBoolean();
        this.strikeout = reader.ReadBoolean();
        this.charset = reader.ReadByte();
        // These four single bytes are read only to advance the reader.
        reader.ReadByte(); //pitch
        reader.ReadByte(); // familyClassC
        reader.ReadByte(); //out
        reader.ReadByte(); //clip 
        // The typeface is a fixed 32-character field decoded with the charset's encoding, so
        // charset must be read first.
        this.typeface = PrivateUseCharCodec.NormalizeName(reader.ReadNullTerminatedString(32, GetEncoding()));
        this.StripTypefacePrefix();
    }

    /// <summary>
    /// Extracts data from DwgObjectReader
    /// </summary>
    /// <param name="oReader">Reader with data of object</param> 
    internal void ReadModernFormat(ExtendedBinaryReader oReader)
    { 
        // The modern layout starts with level, uses 32-bit fields, and stores the typeface as 32
        // Unicode characters.
        this.level = oReader.ReadInt32();

        this.height = oReader.ReadInt32();
        oReader.ReadInt32();
        this.widthFactor = oReader.ReadInt32();
        oReader.ReadInt32();
        this.weight = oReader.ReadInt32();

        this.italic = oReader.ReadBoolean();
        this.underline = oReader.ReadBoolean();
        this.strikeout = oReader.ReadBoolean();
        this.charset = oReader.ReadByte();
        oReader.ReadByte(); // pitch
        oReader.ReadByte(); // familyClassC
        oReader.ReadByte(); // out
        oReader.ReadByte(); //clip 
        this.typeface = PrivateUseCharCodec.NormalizeName(oReader.ReadUnicodeString(32));
        this.StripTypefacePrefix();
    }

    /// <summary>
    /// Turn intermediate font to Font
    /// </summary>
    /// <returns> Font object</returns>
    internal TextFont2 CreateFont()
    {
        return FontRegistry2.GetInstance().CreateFont(this.typeface, this.GetFontSize(), this.GetFontStyle(), ResourceStrings2.GetString(-923530629)); 
    }
    
    private FontStyle3 GetFontStyle()
    {
        // A style that is already not regular is returned unchanged. Otherwise the flags are OR'd
        // into this.style, so the result persists on the instance.
        if(this.style != FontStyle3.Regular)
            return this.style;

        // A weight of 700 or more counts as bold.
        if (this.weight >= 700)
            style |= FontStyle3.Bold;

        if (this.italic == true)
            style |= FontStyle3.Italic;

        if (this.underline == true)
            style |= FontStyle3.Underline;

        if (this.strikeout == true)
            style |= FontStyle3.Strikeout;
        return this.style;
    }

    private float GetFontSize()
    {
        // Height 0 gives 12. A negative height uses its absolute value, so -16 gives 16.
        return this.height == 0  ? (float) 12 : Math.Abs(this.height);
    }

    FontFamily IConfigurable.GetConfig()
    {
        return (FontFamily)6;
    }

    /// <summary>
    /// Gets the level value.
    /// </summary>
    /// <returns>The level value.</returns>
    public int GetLevel()
    {
        return this.level;
    }

    /// <summary>
    /// Sets the level value.
    /// </summary>
    /// <param name="value">The level value.</param>
    public void SetLevel(int value)
    {
        this.level = value;
    }

    /// <summary>
    /// Gets the encoding for the character set.
    /// </summary>
    /// <returns>The encoding.</returns>
    internal System.Text.Encoding GetEncoding()
    {
        return EncodingHelper2.GetEncoding(EncodingDetector.LookupMapping(this.GetCharset(), 1252));
    }

    /// <summary>
    /// Returns the width factor.
    /// </summary>
    /// <returns>The width factor.</returns>
    internal float GetWidthScale()
    {
        // Stored in tenths, so 10 gives 1.0 and 8 gives 0.8.
        return widthFactor / 10f;
    }

    /// <summary>
    /// Returns TypeFace painter
    /// </summary>
    /// <returns>string name of font family</returns>
    internal string GetTypeface()
    {
        return this.typeface;
    }

    /// <summary>
    /// Sets a Typeface string.
    /// </summary>
    /// <value>
    /// The string name of font family.
    /// </value>
    internal void SetTypeface(string value)
    {
        this.typeface = value;
    }

    internal int GetCharset()
    {
        return this.charset;
    }
    
    private void StripTypefacePrefix()
    {
        // A typeface with this prefix has its first character removed and its height scaled to
        // 80%, so 20 becomes 16.
        if (this.typeface.StartsWith(ResourceStrings2.GetString(-923329230)))
        {
            this.height = (int)Math.Round(this.height * 0.8);
            this.typeface = this.typeface.Substring(1, this.typeface.Length - 1);
        }
    }
}
