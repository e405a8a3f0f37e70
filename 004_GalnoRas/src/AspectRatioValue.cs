/*
 * Represents a CSS aspect-ratio media feature as a kind byte plus a Ratio. Kind 0 is plain
 * aspect-ratio, 1 is min-aspect-ratio and 2 is max-aspect-ratio, and only the three static
 * factories set the kind. Key joins the feature name from GetFeatureName with the ratio text from
 * Namespace. Equality and hashing both use the kind and the ratio together.
 */
using System;

internal struct AspectRatioValue : IKeyedValue, IKeyedBase, System.IEquatable<IKeyedBase>, System.IEquatable<AspectRatioValue>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte kind;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly GalnoRas.Editor.HtmlCss.Css.DataTypes.Ratio ratio;

    private AspectRatioValue(byte kind, GalnoRas.Editor.HtmlCss.Css.DataTypes.Ratio ratio)
    {
        this.kind = kind;
        this.ratio = ratio;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsValid()
    {
        return this.kind == 1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsEmptyValue()
    {
        return this.kind == 2;
    }

    private string GetFeatureName()
    {
        if (this.kind == 1)
        {
            return "min-aspect-ratio";
        }

        if (this.kind == 2)
        {
            return "max-aspect-ratio";
        }

        return "aspect-ratio";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string Namespace()
    {
        return this.ratio.SerializeDefault();
    }

    public string Key()
    {
        // For a min value whose ratio serializes as R, this yields "min-aspect-ratio: R"; kind 0
        // yields "aspect-ratio: R".
        return this.GetFeatureName() + ": " + this.Namespace();
    }

    public bool Equals(IKeyedBase other)
    {
        if (other is AspectRatioValue)
        {
            return this.Equals((AspectRatioValue)other);
        }

        return false;
    }

    public bool Equals(AspectRatioValue other)
    {
        return this.kind == other.kind && this.ratio == other.ratio;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (obj is AspectRatioValue)
        {
            return this.Equals((AspectRatioValue)obj);
        }

        return false;
    }

    public override int GetHashCode()
    {
        byte b = this.kind;

        // The ratio hash is multiplied by 397 before the XOR, because multiplication binds
        // tighter. The same ratio with kinds 1 and 2 therefore still gets different hashes.
        return this.ratio.GetHashCode() * 397 ^ b.GetHashCode();
    }

    public static AspectRatioValue CreateAspectRatio(GalnoRas.Editor.HtmlCss.Css.DataTypes.Ratio ratio)
    {
        return new AspectRatioValue((byte)0, ratio);
    }

    public static AspectRatioValue CreateMinAspectRatio(GalnoRas.Editor.HtmlCss.Css.DataTypes.Ratio ratio)
    {
        return new AspectRatioValue((byte)1, ratio);
    }

    public static AspectRatioValue CreateMaxAspectRatio(GalnoRas.Editor.HtmlCss.Css.DataTypes.Ratio ratio)
    {
        return new AspectRatioValue((byte)2, ratio);
    }
}
