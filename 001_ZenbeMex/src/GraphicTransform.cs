/// <summary>
/// Bundles a brush, an effect, an angle value starting at bozy(180.0) and a scale starting at 1.0,
/// with value equality. The brush is compared by reference, the scale through MathUtil.adye, and
/// the angle and effect through object.Equals.
/// </summary>
internal sealed class GraphicTransform
{
    private ShapeGradient brush;

    private ShadowSet effect;

    private AngleValue matrix = AngleValue.bozy(180.0);

    private double scale = 1.0;

    public override bool Equals(object d)
    {
        if (d == this)
        {
            return true;
        }

        if (!ArgumentGuard.byjo(this, d))
        {
            return false;
        }

        GraphicTransform other = (GraphicTransform)d;
        if (other.GetBrush() == GetBrush() && MathUtil.adye(other.GetScale(), GetScale()) && object.Equals(other.GetMatrix(), GetMatrix()))
        {
            return object.Equals(other.GetEffect(), GetEffect());
        }

        return false;
    }

    public override int GetHashCode()
    {
        // The hash starts from the angle, XORs in the brush and effect only when they are set, and
        // always mixes in the scale.
        int num = GetMatrix().GetHashCode();
        if (GetBrush() != null)
        {
            num ^= GetBrush().GetHashCode();
        }

        num ^= GetScale().GetHashCode();
        if (GetEffect() != null)
        {
            num ^= GetEffect().GetHashCode();
        }

        return num;
    }

    internal GraphicTransform Clone()
    {
        // MemberwiseClone copies every field; the angle and a non-null effect are then replaced by
        // the results of bozy() and aums(), while the brush stays the same reference.
        GraphicTransform copy = (GraphicTransform)MemberwiseClone();
        copy.matrix = matrix.bozy();
        copy.brush = brush;
        copy.scale = scale;
        if (effect != null)
        {
            copy.effect = effect.aums();
        }

        return copy;
    }

    internal AngleValue GetMatrix()
    {
        return matrix;
    }

    internal void SetMatrix(AngleValue d)
    {
        matrix = d;
    }

    internal ShapeGradient GetBrush()
    {
        return brush;
    }

    internal void SetBrush(ShapeGradient d)
    {
        brush = d;
    }

    internal double GetScale()
    {
        return scale;
    }

    internal void SetScale(double d)
    {
        scale = d;
    }

    internal ShadowSet GetEffect()
    {
        return effect;
    }

    internal void SetEffect(ShadowSet d)
    {
        effect = d;
    }
}
