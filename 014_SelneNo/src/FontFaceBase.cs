/*
 * Base class for font faces built from font metrics and a requested style. The static Create picks
 * a concrete face by compression kind. The shared members scale metrics to 1000 units per em and
 * report a bold or italic as synthetic when it is requested but missing from the font. The
 * constructor builds the face's full name once.
 */
using System;
using System.Drawing;

internal abstract class FontFaceBase : ContentBlock
{
    private System.Drawing.FontStyle style;

    protected FontMetrics2 metrics;

    private CompressionKind kind;

    protected string fullName;

    protected bool substituted;

    protected FontFaceBase
    (
        RenderContext3 context, 
        FontStyle style, 
        FontMetrics2 metrics,
        CompressionKind kind
    ) : base(context)
    {
        this.style = style;
        this.metrics = metrics;
        this.kind = kind;
        // With the base BuildName, substituted is still false at this point, so the name gets the
        // subset tag prefix; later SetSubstituted calls do not rebuild it.
        this.fullName = this.BuildName();
    }

    [PortingFlag(true)]
    public virtual void WriteData(System.IO.Stream stream)
    {
    }
    
    /// <summary>
    /// Default, Normal and Sans produce a TextLayoutFont, which also receives the layout options;
    /// Mono produces a TrackingTextFormatter; any other kind throws.
    /// </summary>
    public static FontFaceBase Create(RenderContext3 context, FontStyle style, FontMetrics2 metrics, CompressionKind kind, TextLayoutOptions options)
    {
        switch (kind)
        {
            case CompressionKind.Default:
            case CompressionKind.Normal:
            case CompressionKind.Sans:
                return new TextLayoutFont(context, style, metrics, kind, options);
            
            case CompressionKind.Mono:
                return new TrackingTextFormatter(context, style, metrics, kind);
        }

        throw new InvalidOperationException("ToyFontFace type '{0}' is not valid at this time");
    }

    /// <summary>
    /// Converts font units to 1000 units per em with truncating integer division; e.g. 1638 with an
    /// em size of 2048 gives 799.
    /// </summary>
    protected int ScaleToEm(int value)
    {
        return value * 1000 / this.metrics.EmSize();
    }

    /// <summary>
    /// True when italic is requested but the font's own style lacks it.
    /// </summary>
    public bool IsSyntheticItalic()
    {
        return (this.style & FontStyle.Italic) != 0 && 
			(this.metrics.Style() & FontStyle.Italic) == 0;
    }

    public bool IsSyntheticBold()
    {
        return (this.style & FontStyle.Bold) != 0 && 
			(this.metrics.Style() & FontStyle.Bold) == 0;
    }

    public string GetFullName()
    {
        return this.fullName;
    }

    /// <summary>
    /// Negated so that a positive WinDescent is reported as a negative value.
    /// </summary>
    public int GetDescent()
    {
        return -this.ScaleToEm(this.metrics.WinDescent());
    }

    public int GetAscent()
    {
        return this.ScaleToEm(this.metrics.WinAscent());
    }

    public int GetEmWidth()
    {
        return this.ScaleToEm(this.metrics.LineGap());
    }

    /// <summary>
    /// The value 32 is always set; 64 is added for an italic font and 262144 for a bold one, so a
    /// bold italic font gives 262240.
    /// </summary>
    public int GetFlags()
    {
        return 32 | 
            ((this.metrics.Style() & FontStyle.Italic) != 0 ? 64 : 0) | 
            ((this.metrics.Style() & FontStyle.Bold) != 0 ? 262144 : 0);
    }

    /// <summary>
    /// Each component is scaled to em units; the third and fourth are differences of raw metric
    /// values taken before scaling.
    /// </summary>
    public RectangleF GetBounds()
    {
        return new RectangleF
        (
            this.ScaleToEm(this.metrics.MinLeftSideBearing()), 
            this.ScaleToEm(this.metrics.AdvanceWidthMax()),
            this.ScaleToEm(this.metrics.ItalicAngle() - this.metrics.MinLeftSideBearing()), 
            this.ScaleToEm(this.metrics.NumGlyphs() - this.metrics.AdvanceWidthMax())
        );
    }

    public float GetScale()
    {
        return this.metrics.Scale();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ResourceType FontKind()
    {
        return ResourceType.Font;
    }

    internal CompressionKind GetFormat()
    {
        return this.kind;
    }

    internal bool IsSubstituted()
    {
        return this.substituted;
    }

    internal void SetSubstituted(bool value)
    {
        this.substituted = value;
    }

    /// <summary>
    /// Falls back to the PostScript name, with spaces turned into hyphens, when the full name is
    /// null.
    /// </summary>
    protected string GetRawName()
    {
        var name = this.metrics.FullName();

        if (name == null)
        {
            name = this.metrics.PostScriptName().Replace(" ", "-");
        }

        return name;
    }

    /// <summary>
    /// Produces the subset tag and "+", then the raw name, then ":b,i", ":b" or ":i" for synthetic
    /// styles, with all spaces removed at the end; e.g. "My Font" with synthetic bold ends in
    /// "+MyFont:b".
    /// </summary>
    protected virtual string BuildName()
    {
        var builder = new System.Text.StringBuilder();
        
        if (!this.IsSubstituted())
        {
            builder.Append(this.SubsetTag);
            builder.Append('+');
        }

        builder.Append(this.GetRawName());

        if (this.IsSyntheticBold() && this.IsSyntheticItalic())
        {
            builder.Append(":b,i");
        }
        else if (this.IsSyntheticBold())
        {
            builder.Append(":b");
        }
        else if (this.IsSyntheticItalic())
        {
            builder.Append(":i");
        }

        return builder.Replace(" ", string.Empty).ToString();
    }
}
