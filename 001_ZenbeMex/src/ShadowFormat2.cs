using System;
using System.Runtime.CompilerServices;

using ZenbeMex.Drawing;
using ZenbeMex.XAttr;

/// <summary>
/// Outer shadow with distance, offset, blur angle and a fill whose transparency starts at 0.5.
/// </summary>
internal sealed class ShadowFormat2 : ChildShapeData
{
    private double distance;

    private double offset;

    private ColorConverter4 fill = new RgbColor();

    private Angle blur = new Angle(0.0);

    internal ShadowFormat2()
    {
        fill.fbvb(new InvertibleAlphaBrush());
        fill.fbvc().cbny(0.5);
    }

    [SpecialName]
    internal override bool HasShadow()
    {
        return true;
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }
        ShadowFormat2 other = (ShadowFormat2)obj;
        // Distance and offset are compared with the MathUtil helper, while fill and blur use
        // Equals.
        return object.Equals(other.GetFill(), GetFill()) &&
               object.Equals(other.GetBlur(), GetBlur()) &&
               MathUtil.efpg(other.GetDistance(), GetDistance()) &&
               MathUtil.efpg(other.GetOffset(), GetOffset());
    }

    public override int GetHashCode()
    {
        int hashCode = base.GetHashCode();
        if (GetFill() != null)
        {
            hashCode ^= GetFill().GetHashCode();
        }
        hashCode ^= GetDistance().GetHashCode();
        hashCode ^= GetBlur().etem().GetHashCode();
        hashCode ^= GetOffset().GetHashCode();
        return hashCode;
    }

    internal override ChildShapeData Clone()
    {
        // MemberwiseClone shares the fill, so it is cloned separately to keep the copies
        // independent. blur is kept as is.
        ShadowFormat2 copy = (ShadowFormat2)MemberwiseClone();
        if (fill != null)
        {
            copy.fill = fill.Clone();
        }
        return copy;
    }

    /// <summary>
    /// Presets are recognized only by exact double matches of distance, offset and blur angle. Any
    /// other combination reports ShadowMixed.
    /// </summary>
    [SpecialName]
    internal override ShadowType GetPreset()
    {
        if (GetDistance().Equals(63500.0) && GetOffset().Equals(50800.0) && GetBlur().etem().Equals(13500000.0))
        {
            return ShadowType.Shadow30;
        }
        if (GetDistance().Equals(63500.0) && GetOffset().Equals(50800.0) && GetBlur().etem().Equals(16200000.0))
        {
            return ShadowType.Shadow31;
        }
        if (GetDistance().Equals(63500.0) && GetOffset().Equals(50800.0) && GetBlur().etem().Equals(18900000.0))
        {
            return ShadowType.Shadow32;
        }
        if (GetDistance().Equals(63500.0) && GetOffset().Equals(50800.0) && GetBlur().etem().Equals(10800000.0))
        {
            return ShadowType.Shadow33;
        }
        // Shadow34 is recognized with offset 0 and blur 0, but ApplyPreset sets only the distance
        // and clears the fill brush.
        if (GetDistance().Equals(114300.0) && GetOffset().Equals(0.0) && GetBlur().etem().Equals(0.0))
        {
            return ShadowType.Shadow34;
        }
        if (GetDistance().Equals(63500.0) && GetOffset().Equals(50800.0) && GetBlur().etem().Equals(0.0))
        {
            return ShadowType.Shadow35;
        }
        if (GetDistance().Equals(63500.0) && GetOffset().Equals(50800.0) && GetBlur().etem().Equals(8100000.0))
        {
            return ShadowType.Shadow36;
        }
        if (GetDistance().Equals(63500.0) && GetOffset().Equals(50800.0) && GetBlur().etem().Equals(5400000.0))
        {
            return ShadowType.Shadow37;
        }
        if (GetDistance().Equals(63500.0) && GetOffset().Equals(50800.0) && GetBlur().etem().Equals(2700000.0))
        {
            return ShadowType.Shadow38;
        }
        return ShadowType.ShadowMixed;
    }

    [SpecialName]
    internal override void SetPreset(ShadowType value)
    {
        ApplyPreset(value);
    }

    /// <summary>
    /// Returns false for unknown presets and leaves the values unchanged. Fields that a preset does
    /// not set keep their prior values.
    /// </summary>
    internal override bool ApplyPreset(ShadowType value)
    {
        switch (value)
        {
            case ShadowType.Shadow30:
                SetDistance(63500d);
                SetOffset(50800d);
                SetBlur(new Angle(13500000.0));
                break;
            case ShadowType.Shadow31:
                SetDistance(63500d);
                SetOffset(50800d);
                SetBlur(new Angle(16200000.0));
                break;
            case ShadowType.Shadow32:
                SetDistance(63500d);
                SetOffset(50800d);
                SetBlur(new Angle(18900000.0));
                break;
            case ShadowType.Shadow33:
                SetDistance(63500d);
                SetOffset(50800d);
                SetBlur(new Angle(10800000.0));
                break;
            case ShadowType.Shadow34:
                SetDistance(114300d);
                GetFill().fbvb((InvertibleAlphaBrush)null);
                break;
            case ShadowType.Shadow35:
                SetDistance(63500d);
                SetOffset(50800.0);
                SetBlur(new Angle(0.0));
                break;
            case ShadowType.Shadow36:
                SetDistance(63500d);
                SetOffset(50800d);
                SetBlur(new Angle(8100000.0));
                break;
            case ShadowType.Shadow37:
                SetDistance(63500d);
                SetOffset(50800d);
                SetBlur(new Angle(5400000.0));
                break;
            case ShadowType.Shadow38:
                SetDistance(63500.0);
                SetOffset(50800.0);
                SetBlur(new Angle(2700000.0));
                break;
            default:
                return false;
        }
        return true;
    }

    [SpecialName]
    [DisplayName]
    internal override ColorConverter4 GetFill()
    {
        return fill;
    }

    [SpecialName]
    internal override void SetFill(ColorConverter4 value)
    {
        fill = value;
    }

    [SpecialName]
    internal override NodeKind7 GetKind()
    {
        return NodeKind7.Outer;
    }

    internal double GetDistance()
    {
        return distance;
    }

    internal void SetDistance(double value)
    {
        distance = value;
    }

    internal Angle GetBlur()
    {
        return blur;
    }

    internal void SetBlur(Angle value)
    {
        blur = value;
    }

    internal double GetOffset()
    {
        return offset;
    }

    internal void SetOffset(double value)
    {
        offset = value;
    }
}
