/*
 * Color source defined by a rotation angle and two ratios. It reports ColorKind.Hsl and produces
 * its color through AngleCalculator. aemr copies the three values into a new instance and lets
 * cajm copy the base state.
 */
using System;

internal sealed class RotationEffect : ColorSource
{
    public RotationEffect()
    {
    }

    public override ColorSource aemr()
    {
        RotationEffect effect = new RotationEffect();
        effect.SetFirstRatio(this.GetFirstRatio());
        effect.SetSecondRatio(this.GetSecondRatio());
        effect.SetRotation(this.GetRotation());
        this.cajm(effect);
        return effect;
    }

    public override bool Equals(object o)
    {
        if (!base.Equals(o))
        {
            return false;
        }
        // The cast relies on base.Equals having returned true only for a compatible object. The
        // ratios are compared with MathUtil.adye and the rotation with object.Equals.
        RotationEffect effect = (RotationEffect)o;
        return object.Equals(effect.GetRotation(), this.GetRotation()) && MathUtil.adye(effect.GetSecondRatio(), this.GetSecondRatio()) && MathUtil.adye(effect.GetFirstRatio(), this.GetFirstRatio());
    }

    public override int GetHashCode()
    {
        // XORs the base hash with the hashes of rotation.bpaa() and of both ratios.
        return base.GetHashCode() ^ this.GetRotation().bpaa().GetHashCode() ^ this.GetSecondRatio().GetHashCode() ^ this.GetFirstRatio().GetHashCode();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ColorKind aems()
    {
        return ColorKind.Hsl;
    }

    protected override ColorValue aemq(ColorContext generationOptions)
    {
        // The bpac() angle is divided by 360, so 90 becomes 0.25 and 360 becomes 1; the first
        // ratio is passed before the second.
        AngleCalculator calculator = new AngleCalculator(this.GetRotation().bpac() / 360.0, this.GetFirstRatio(), this.GetSecondRatio());
        return calculator.atsl();
    }

    internal double GetFirstRatio()
    {
        return this.firstRatio;
    }

    internal void SetFirstRatio(double value)
    {
        this.firstRatio = value;
    }

    internal double GetSecondRatio()
    {
        return this.secondRatio;
    }

    internal void SetSecondRatio(double value)
    {
        this.secondRatio = value;
    }

    internal AngleValue GetRotation()
    {
        return this.rotation;
    }

    internal void SetRotation(AngleValue value)
    {
        this.rotation = value;
    }

    private double secondRatio;

    private double firstRatio;

    /// <summary>
    /// Starts as a new AngleValue, so GetRotation is non-null unless SetRotation stores null.
    /// </summary>
    private AngleValue rotation = new AngleValue();
}
