/*
 * Base for font resources built from a style request and font metrics. Create chooses the concrete
 * writer from the header kind, and the constructor then fixes the font name once through
 * BuildDescription. Metric accessors scale raw metric units to a 1000-unit space. Bold or italic
 * is reported only when it is requested but absent from the metrics.
 */
using System;
using System.IO;
using System.Text;

internal abstract class TextStyleBase : ContextualItem
{
    private FontStyle3 style;
    protected TextLayout5 metrics;
    private HeaderKind2 kind;
    protected string fontName;
    protected bool symbolFont;

    protected TextStyleBase(ConversionContext context, FontStyle3 style, TextLayout5 metrics, HeaderKind2 kind) : base(context)
    {
        this.style = style;
        this.metrics = metrics;
        this.kind = kind;
        // This is a virtual call from the base constructor. Subclass fields are not yet set and
        // symbolFont is still false, so the base version always adds the subset prefix here, and
        // later SetSymbolFont calls do not change the stored name.
        fontName = BuildDescription();
    }

    [Portable(true)]
    public virtual void WriteBody(Stream stream)
    {
    }

    public static TextStyleBase Create(ConversionContext context, FontStyle3 style, TextLayout5 metrics, HeaderKind2 kind, ImageFormat6 format)
    {
        // The unsigned comparison sends every kind up to Kind2 to the table writer. A negative
        // value becomes a large unsigned one and falls through to the throw.
        if ((uint)kind <= (uint)HeaderKind2.Kind2)
        {
            return new CharacterTableWriter(context, style, metrics, kind, format);
        }

        if (kind == HeaderKind2.Kind3)
        {
            return new CompressedTextWriter(context, style, metrics, kind);
        }

        throw new InvalidOperationException(ResourceStrings2.GetString(-922787644));
    }

    protected int ToPixels(int value)
    {
        // Scales to 1000 units per scale unit with integer truncation: value 1638 at scale 2048
        // gives 799. A zero scale throws DivideByZeroException.
        return value * 1000 / metrics.GetScale();
    }

    public bool IsItalic()
    {
        if ((style & FontStyle3.Italic) == 0)
        {
            return false;
        }

        // True only when italic is requested in the style but the metrics' options do not already
        // carry it; IsBold follows the same rule.
        return (metrics.GetOptions() & FontStyle3.Italic) == 0;
    }

    public bool IsBold()
    {
        if ((style & FontStyle3.Bold) == 0)
        {
            return false;
        }

        return (metrics.GetOptions() & FontStyle3.Bold) == 0;
    }

    public string FontName()
    {
        return fontName;
    }

    public int Descent()
    {
        return -ToPixels(metrics.GetDescent());
    }

    public int Ascent()
    {
        return ToPixels(metrics.GetAscent());
    }

    public int LineGap()
    {
        return ToPixels(metrics.GetStride());
    }

    public int StyleFlags()
    {
        // 32 is always set, 64 is added for italic metrics and 262144 for bold metrics, so a bold
        // italic font gives 262240.
        int flags = 32 | ((metrics.GetOptions() & FontStyle3.Italic) != 0 ? 64 : 0);
        return flags | ((metrics.GetOptions() & FontStyle3.Bold) != 0 ? 262144 : 0);
    }

    public FloatRect Bounds()
    {
        // Each side is scaled separately; the last two are differences of metric values taken
        // before scaling.
        return new FloatRect(
            ToPixels(metrics.GetWidth()),
            ToPixels(metrics.GetHeight()),
            ToPixels(metrics.GetWeight() - metrics.GetWidth()),
            ToPixels(metrics.GetOffset() - metrics.GetHeight()));
    }

    public float FontSize()
    {
        return metrics.GetRatio();
    }

    internal override ComponentKind2 GetKind()
    {
        return ComponentKind2.Font;
    }

    internal HeaderKind2 GetKind2()
    {
        return kind;
    }

    internal bool IsSymbolFont()
    {
        return symbolFont;
    }

    internal void SetSymbolFont(bool value)
    {
        symbolFont = value;
    }

    protected string ResolveFontName()
    {
        string name = metrics.GetDescription();
        if (name == null)
        {
            name = metrics.GetTertiaryName().Replace(ResourceStrings2.GetString(-923334665), ResourceStrings2.GetString(-922786810));
        }

        return name;
    }

    protected virtual string BuildDescription()
    {
        StringBuilder builder = new StringBuilder();
        // Only non-symbol fonts get the subset tag and '+' prefix.
        if (!IsSymbolFont())
        {
            builder.Append(SubsetTag);
            builder.Append('+');
        }

        builder.Append(ResolveFontName());
        // Bold and italic together take the combined suffix; otherwise at most one single-style
        // suffix is appended.
        if (IsBold() && IsItalic())
        {
            builder.Append(ResourceStrings2.GetString(-922786804));
        }
        else if (IsBold())
        {
            builder.Append(ResourceStrings2.GetString(-922786790));
        }
        else if (IsItalic())
        {
            builder.Append(ResourceStrings2.GetString(-922786322));
        }

        // Every occurrence of the same string that ResolveFontName substitutes is stripped from
        // the final name.
        return builder.Replace(ResourceStrings2.GetString(-923334665), string.Empty).ToString();
    }
}
