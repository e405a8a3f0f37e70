/*
 * Represents a pattern fill built from a PatternType and two ColorSource values, foreground and
 * background. When a colour has not been set, its getter creates a HexColorBrush for it. The
 * colours are resolved against a bounds source's theme and colour map, or become ColorValue.Empty
 * when the source is null. GetBackShading and GetDefaultValue combine the pattern with both
 * resolved colours, passing the background first. In the fore/back accessors, ForeFormat,
 * ApplyForeFormat and GetForeColor use the background colour, while BackFormat and ApplyBackFormat
 * use the foreground colour.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.XAttr;

// Represents a shading filled with a pattern of a foreground and a background color.
internal sealed class PatternShading : FillFormat2
{
    [XField]
    private ColorSource foregroundColor;

    private PatternType pattern;

    [XField]
    private ColorSource backgroundColor;

    internal override Shading GetBackShading(IBoundsSource source)
    {
        ColorValue backColor = ResolveBackgroundColor(source);
        ColorValue foreColor = ResolveForegroundColor(source);

        // The argument order is pattern, then background, then foreground, the same order used for
        // the HatchBrush in GetDefaultValue.
        return ShadingFactory.Create(GetPattern(), backColor, foreColor);
    }

    public override void ApplyColorSource(ColorSource colorSource)
    {
        // The same source is copied into both colours, so the two end up alike.
        GetBackgroundColor().CopyFrom(colorSource);
        GetForegroundColor().CopyFrom(colorSource);
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
            return false;

        // The cast runs only after base.Equals has returned true. Equality then also requires the
        // same pattern and equal foreground and background colours.
        PatternShading other = (PatternShading)obj;

        return other.GetPattern() == GetPattern() && object.Equals(other.GetForegroundColor(), GetForegroundColor()) && object.Equals(other.GetBackgroundColor(), GetBackgroundColor());
    }

    public override int GetHashCode()
    {
        // The getters create missing colours, so hashing can assign HexColorBrush instances to
        // unset fields.
        return base.GetHashCode()
            ^ GetPattern().GetHashCode() ^ GetForegroundColor().GetHashCode() ^ GetBackgroundColor().GetHashCode();
    }

    /// <summary>
    /// Returns a deep copy of this instance.
    /// </summary>
    internal override FillFormat2 Copy()
    {
        PatternShading copy = new PatternShading();
        copy.SetPattern(GetPattern());

        // The colours go through Clone instead of being shared by reference. Only the pattern and
        // the two colours are set on the new instance.
        copy.SetForegroundColor(GetForegroundColor().Clone());
        copy.SetBackgroundColor(GetBackgroundColor().Clone());

        return copy;
    }

    internal override AnchorResult GetDefaultValue(IBoundsSource source)
    {
        ColorValue backColor = ResolveBackgroundColor(source);
        ColorValue foreColor = ResolveForegroundColor(source);

        // The pattern is mapped to a hatch style through FillMappings.
        return new HatchBrush(FillMappings.HatchStyleFromPattern(GetPattern()), backColor, foreColor);
    }

    internal override ColorValue GetForeColor(IBoundsSource source)
    {
        // This resolves the background colour, not the foreground.
        return ResolveBackgroundColor(source);
    }

    private ColorValue ResolveBackgroundColor(IBoundsSource source)
    {
        if (source == null)
            return ColorValue.Empty;

        return GetBackgroundColor().Resolve(source.GetTheme(), source.GetColorMap());
    }

    private ColorValue ResolveForegroundColor(IBoundsSource source)
    {
        if (source == null)
            return ColorValue.Empty;

        return GetForegroundColor().Resolve(source.GetTheme(), source.GetColorMap());
    }

    public override ToneKind TileMode()
    {
        return ToneKind.Pattern;
    }

    internal override TextRunKind FillKind()
    {
        return TextRunKind.Pattern;
    }

    /// <summary>
    /// Represents the type of the pattern used for the shading.
    /// </summary>
    internal PatternType GetPattern()
    {
        return pattern;
    }

    internal void SetPattern(PatternType value)
    {
        pattern = value;
    }

    [XAccessor]
    internal ColorSource GetForegroundColor()
    {
        // The colour is created on first read, so the getter never returns null.
        if (foregroundColor == null)
            foregroundColor = new HexColorBrush();

        return foregroundColor;
    }

    internal void SetForegroundColor(ColorSource value)
    {
        foregroundColor = value;
    }

    [XAccessor]
    internal ColorSource GetBackgroundColor()
    {
        if (backgroundColor == null)
            backgroundColor = new HexColorBrush();

        return backgroundColor;
    }

    internal void SetBackgroundColor(ColorSource value)
    {
        backgroundColor = value;
    }

    internal override ColorSource ForeFormat()
    {
        return GetBackgroundColor();
    }

    internal override void ApplyForeFormat(ColorSource value)
    {
        SetBackgroundColor(value);
    }

    internal override ColorSource BackFormat()
    {
        return GetForegroundColor();
    }

    internal override void ApplyBackFormat(ColorSource value)
    {
        SetForegroundColor(value);
    }
}
