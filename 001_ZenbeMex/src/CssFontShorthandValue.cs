/*
 * Holds the parts of a CSS font shorthand: optional style, variant and weight, a size with
 * optional line height, and a family. The constructor passes the non-null parts to the base class
 * in written order via CollectComponents and keeps each in a field. TUwiFe later writes them as
 * space-separated text.
 */
using System.Text;

internal sealed class CssFontShorthandValue : TUw
{
    private readonly VU9 style;
    private readonly VU9 variant;
    private readonly VU9 weight;
    private readonly VU9 size;
    private readonly VU9 lineHeight;
    private readonly VU9 family;

    internal CssFontShorthandValue(VU9 style, VU9 variant, VU9 weight, VU9 size, VU9 lineHeight, VU9 family)
        : base(CollectComponents(style, variant, weight, size, lineHeight, family))
    {
        this.style = style;
        this.variant = variant;
        this.weight = weight;
        this.size = size;
        this.lineHeight = lineHeight;
        this.family = family;
    }

    /// <summary>
    /// Only size and family are given; the other four stay null and are skipped when collecting and
    /// writing.
    /// </summary>
    internal CssFontShorthandValue(VU9 size, VU9 family)
        : this(null, null, null, size, null, family)
    {
    }

    protected override void TUwiFe(StringBuilder builder)
    {
        // Records whether a leading part was written, so spaces go between parts but never at the
        // start.
        bool hasPrecedingPart = false;
        if (this.style != null)
        {
            this.style.VU9iFd4(builder);
            hasPrecedingPart = true;
        }
        if (this.variant != null)
        {
            if (hasPrecedingPart)
            {
                builder.Append(' ');
            }
            this.variant.VU9iFd4(builder);
            hasPrecedingPart = true;
        }
        if (this.weight != null)
        {
            if (hasPrecedingPart)
            {
                builder.Append(' ');
            }
            this.weight.VU9iFd4(builder);
            hasPrecedingPart = true;
        }

        if (hasPrecedingPart)
        {
            builder.Append(' ');
        }
        this.size.VU9iFd4(builder);
        if (this.lineHeight != null)
        {
            // Line height joins size with a slash and no spaces, e.g. italic, 12px, 1.5, serif
            // gives "italic 12px/1.5 serif".
            builder.Append('/');
            this.lineHeight.VU9iFd4(builder);
        }
        builder.Append(' ');
        this.family.VU9iFd4(builder);
    }

    /// <summary>
    /// Keeps the same order the text is written in and leaves out null optional parts, while size
    /// and family are added without a null check.
    /// </summary>
    private static PC3 CollectComponents(VU9 style, VU9 variant, VU9 weight, VU9 size, VU9 lineHeight, VU9 family)
    {
        PC3 components = new PC3();
        if (style != null)
        {
            components.u(style);
        }
        if (variant != null)
        {
            components.u(variant);
        }
        if (weight != null)
        {
            components.u(weight);
        }
        components.u(size);
        if (lineHeight != null)
        {
            components.u(lineHeight);
        }
        components.u(family);
        return components;
    }
}
