using System;
using System.Drawing;
using System.IO;
using System.Text;

/// <summary>
/// Base class for font resources.
/// </summary>
internal abstract class FontResource : ContentNodeBase
{
    private FontStyle fontStyle;
    protected FontDescriptor2 fontData;
    private FontCategory category;
    protected string name;
    protected bool embedded;

    /// <summary>
    /// The name is built once, here. The embedded field is still false at this point, so a later
    /// SetEmbedded call does not change the stored name.
    /// </summary>
    protected FontResource(RenderContext2 context, FontStyle style, FontDescriptor2 fontData, FontCategory category) : base(context)
    {
        this.fontStyle = style;
        this.fontData = fontData;
        this.category = category;
        this.name = BuildName();
    }

    [PortingHint(true)]
    public virtual void WriteContent(Stream stream)
    {
    }

    /// <summary>
    /// Creates font instance
    /// </summary>
    /// <param name="context">Rendering context.</param><param name="style">Font style</param><param name="fontData">Font properties</param><param name="category">Font category</param><param name="flags">Font flags</param>
    public static FontResource Create(RenderContext2 context, FontStyle style, FontDescriptor2 fontData, FontCategory category, FontFlags flags)
    {
        // Standard, imported and embedded fonts share one builder. Simulated fonts ignore the
        // flags. Any other category throws.
        switch (category)
        {
            case FontCategory.Standard:
            case FontCategory.Imported:
            case FontCategory.Embedded:
                return new TrueTypeFontBuilder(context, style, fontData, category, flags);
            case FontCategory.Simulated:
                return new StyledTextFormatter(context, style, fontData, category);
        }
        throw new InvalidOperationException(StringDecoder.DecodeString(312834092));
    }

    /// <summary>
    /// Converts font units to a 1000-unit em with integer truncation. For example, 1854 at EmHeight
    /// 2048 gives 905. An EmHeight of zero throws DivideByZeroException.
    /// </summary>
    protected int ScaleToEm(int emSize)
    {
        return emSize * 1000 / this.fontData.EmHeight;
    }

    /// <summary>
    /// Determines whether bold is requested but missing from the font data.
    /// </summary>
    public bool IsBold()
    {
        // True only when bold is requested and the font data lacks it, meaning the bold has to be
        // produced by other means.
        if ((fontStyle & FontStyle.Bold) != FontStyle.Bold)
        {
            return false;
        }
        return (fontData.Style & FontStyle.Bold) != FontStyle.Bold;
    }

    /// <summary>
    /// Determines whether italic is requested but missing from the font data.
    /// </summary>
    public bool IsItalic()
    {
        if ((fontStyle & FontStyle.Italic) != FontStyle.Italic)
        {
            return false;
        }
        return (fontData.Style & FontStyle.Italic) != FontStyle.Italic;
    }

    /// <summary>
    /// Gets the name of the font.
    /// </summary>
    public string GetDisplayName()
    {
        return name;
    }

    /// <summary>
    /// Gets the descent.
    /// </summary>
    public int GetDescender()
    {
        // A positive Descent comes back negative. For example, 434 at EmHeight 2048 gives -211.
        return -ScaleToEm(fontData.Descent);
    }

    /// <summary>
    /// Gets the ascent.
    /// </summary>
    public int GetAscender()
    {
        return ScaleToEm(fontData.Ascent);
    }

    /// <summary>
    /// Gets the height of the cap.
    /// </summary>
    public int GetCapHeight()
    {
        return ScaleToEm(fontData.CapHeight);
    }

    /// <summary>
    /// Gets the flags.
    /// </summary>
    public int GetDescriptorFlags()
    {
        // Bit 32 is always set. 64 is added for italic font data and 262144 for bold. Bold italic
        // gives 262240.
        return 32 | ((fontData.Style & FontStyle.Italic) != 0 ? 64 : 0) | ((fontData.Style & FontStyle.Bold) != 0 ? 262144 : 0);
    }

    /// <summary>
    /// Gets the bounding box.
    /// </summary>
    public RectangleF GetBoundingBox()
    {
        // Width and height are scaled from XMax - XMin and YMax - YMin, not from the scaled
        // corners, so truncation happens once per term.
        return new RectangleF(ScaleToEm(fontData.XMin), ScaleToEm(fontData.YMin), ScaleToEm(fontData.XMax - fontData.XMin), ScaleToEm(fontData.YMax - fontData.YMin));
    }

    /// <summary>
    /// Gets the angle of italic.
    /// </summary>
    public float GetItalicAngle()
    {
        return fontData.ItalicAngle;
    }

    internal override ResourceKind GetKind()
    {
        return ResourceKind.Font;
    }

    internal FontCategory GetOptions()
    {
        return category;
    }

    internal bool IsEmbedded()
    {
        return embedded;
    }

    internal void SetEmbedded(bool value)
    {
        embedded = value;
    }

    protected string GetBaseName()
    {
        string baseName = fontData.PostscriptName;
        // FullFontName is used only when there is no PostScript name, and it must not be null
        // then.
        if (baseName == null)
        {
            baseName = fontData.FullFontName.Replace(StringDecoder.DecodeString(312691584), StringDecoder.DecodeString(312835930));
        }
        return baseName;
    }

    protected virtual string BuildName()
    {
        StringBuilder builder = new StringBuilder();
        if (!IsEmbedded())
        {
            builder.Append(cont);
            builder.Append('+');
        }
        builder.Append(GetBaseName());
        // A style suffix is added only for a style that is requested but missing from the font
        // data.
        if (IsBold() && IsItalic())
        {
            builder.Append(StringDecoder.DecodeString(312835920));
        }
        else if (IsBold())
        {
            builder.Append(StringDecoder.DecodeString(312835966));
        }
        else if (IsItalic())
        {
            builder.Append(StringDecoder.DecodeString(312835954));
        }
        // The replacement runs over the whole name, including the prefix.
        return builder.Replace(StringDecoder.DecodeString(312691584), string.Empty).ToString();
    }
}
