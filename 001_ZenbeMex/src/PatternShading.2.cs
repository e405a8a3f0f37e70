/// <summary>
/// Pattern fill built from a pattern type and two color formats, with the background as the primary
/// source and the foreground as the secondary. Given a render context, both formats are resolved
/// against its theme and color mapping and become either a document shading or a hatch brush.
/// Without a context both colors come back Empty. The single-color form of this fill is its
/// background color.
/// </summary>
internal sealed class PatternShading : FillStyle3
{
    [ZenbeMex.XAttr.BackingFieldAttribute] private ColorConverter4 foregroundFormat;
    private ZenbeMex.Drawing.PatternType pattern;
    [ZenbeMex.XAttr.BackingFieldAttribute] private ColorConverter4 backgroundFormat;

    public PatternShading()
    {
    }

    internal override ZenbeMex.Shading ResolveShading(RenderContext6 context)
    {
        ColorValue2 background = ResolveBackground(context);
        ColorValue2 foreground = ResolveForeground(context);
        return ShadingFactory.CreateFromPattern(Pattern(), background, foreground);
    }

    public override void WriteEntry(ColorConverter4 converter)
    {
        // Background is applied to the converter before foreground. Reading either format here
        // creates it if it is still null.
        BackgroundFormat().Apply(converter);
        ForegroundFormat().Apply(converter);
    }

    public override bool Equals(object other)
    {
        if (!base.Equals(other))
        {
            return false;
        }
        // The cast relies on base.Equals having returned false for objects that are not
        // PatternShading.
        PatternShading shading = (PatternShading)other;
        return shading.Pattern() == Pattern() && object.Equals((object)shading.ForegroundFormat(), (object)ForegroundFormat()) && object.Equals((object)shading.BackgroundFormat(), (object)BackgroundFormat());
    }

    public override int GetHashCode()
    {
        // Like Equals, hashing goes through the lazy getters, so hashing a fresh instance creates
        // its two formats.
        return base.GetHashCode() ^ Pattern().GetHashCode() ^ ForegroundFormat().GetHashCode() ^ BackgroundFormat().GetHashCode();
    }

    internal override FillStyle3 Copy()
    {
        PatternShading copy = new PatternShading();
        copy.Pattern(Pattern());
        // The copy receives the result of each format's own Copy rather than the same references.
        copy.ForegroundFormat(ForegroundFormat().Copy());
        copy.BackgroundFormat(BackgroundFormat().Copy());
        return copy;
    }

    internal override FillSource2 ResolveFormat(RenderContext6 context)
    {
        ColorValue2 background = ResolveBackground(context);
        ColorValue2 foreground = ResolveForeground(context);
        return new HatchBrushData(TextureHelper2.HatchStyleFromPattern(Pattern()), background, foreground);
    }

    internal override ColorValue2 ResolveColor(RenderContext6 context)
    {
        return ResolveBackground(context);
    }

    /// <summary>
    /// A null context yields ColorValue2.Empty instead of a resolved color, and the foreground
    /// below behaves the same way.
    /// </summary>
    private ColorValue2 ResolveBackground(RenderContext6 context)
    {
        if (context == null)
        {
            return ColorValue2.Empty;
        }
        return BackgroundFormat().ResolveColor(context.GetTheme(), context.GetColorMapping());
    }

    private ColorValue2 ResolveForeground(RenderContext6 context)
    {
        if (context == null)
        {
            return ColorValue2.Empty;
        }
        return ForegroundFormat().ResolveColor(context.GetTheme(), context.GetColorMapping());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ChoiceSetFourteen GetForeground()
    {
        return ChoiceSetFourteen.FillPattern;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override FillKind GetFillType()
    {
        return FillKind.TexturePatternFill;
    }

    internal ZenbeMex.Drawing.PatternType Pattern()
    {
        return pattern;
    }

    internal void Pattern(ZenbeMex.Drawing.PatternType value)
    {
        pattern = value;
    }

    [ZenbeMex.XAttr.DisplayNameAttribute]
    internal ColorConverter4 ForegroundFormat()
    {
        // Created on first access, so this getter never returns null. The setter may store null
        // again, in which case the next read creates a new one.
        if (foregroundFormat == null)
        {
            foregroundFormat = new LinkNode();
        }
        return foregroundFormat;
    }

    internal void ForegroundFormat(ColorConverter4 value)
    {
        foregroundFormat = value;
    }

    [ZenbeMex.XAttr.DisplayNameAttribute]
    internal ColorConverter4 BackgroundFormat()
    {
        if (backgroundFormat == null)
        {
            backgroundFormat = new LinkNode();
        }
        return backgroundFormat;
    }

    internal void BackgroundFormat(ColorConverter4 value)
    {
        backgroundFormat = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ColorConverter4 GetPrimarySource()
    {
        // Primary maps to the background format and secondary to the foreground format.
        return BackgroundFormat();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override void SetPrimary(ColorConverter4 value)
    {
        BackgroundFormat(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ColorConverter4 GetSecondarySource()
    {
        return ForegroundFormat();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override void SetSecondary(ColorConverter4 value)
    {
        ForegroundFormat(value);
    }
}
