/*
 * A pen that converts raw channel values from its ink source into output units. X and Y values go
 * through ConvertCoordinate with each axis's source unit and target parameters, force is rescaled
 * to a fixed range, and offsets pass through an optional transform. The units, parameters and
 * force index are read once, in the constructor.
 */
using System;
using System.Drawing;

internal sealed class ScaledPen : PenBase
{
    private readonly ContextOptions2 options;
    private readonly AngleUnit xUnit;
    private readonly AngleUnit yUnit;
    private readonly RenderParams xParams;
    private readonly RenderParams yParams;
    private readonly int forceIndex;
    private readonly float forceScale;
    private readonly TransformMatrix transform;

    public ScaledPen(InkSource source, ContextOptions2 options) : this(source, options, new TransformMatrix())
    {
    }

    public ScaledPen(InkSource source, ContextOptions2 options, TransformMatrix transform) : base(source)
    {
        this.options = options;
        xUnit = source.GetChannels().GetUnit(ParagraphStyle.X);
        yUnit = source.GetChannels().GetUnit(ParagraphStyle.Y);
        xParams = source.GetChannels().GetParams(ParagraphStyle.X);
        yParams = source.GetChannels().GetParams(ParagraphStyle.Y);
        forceIndex = source.GetChannels().IndexOf(ParagraphStyle.Force);
        // The force scale is set only when the source has a force channel, at any index.
        if (forceIndex >= 0)
        {
            float maximum = (float)((LayoutState5)source.GetChannels().GetEntries()[forceIndex]).MaximumValue();
            // Maps the channel's maximum force onto 1023; for example, a maximum of 4095 gives a
            // scale of about 0.25.
            forceScale = 1023f / maximum;
        }
        this.transform = transform;
    }

    public override PointF GetOffset()
    {
        // The identity check skips the transform call when it would not change the offset.
        if (!transform.IsIdentity())
        {
            return transform.Transform(base.GetOffset());
        }
        return base.GetOffset();
    }

    public override float GetScale()
    {
        // Without a force channel, the scale is always 1.
        if (forceIndex < 0)
        {
            return 1f;
        }
        return NormalizeForce(base.GetScale());
    }

    /// <summary>
    /// Returns the base value converted along the X channel; GetGreenGamma does the same along Y.
    /// </summary>
    protected override float GetRedGamma()
    {
        return ConvertCoordinate(base.GetRedGamma(), xUnit, xParams);
    }

    protected override float GetGreenGamma()
    {
        return ConvertCoordinate(base.GetGreenGamma(), yUnit, yParams);
    }

    /// <summary>
    /// A raw 0 gives 170/680 = 0.25, and the maximum force gives (1023 + 170)/680 ≈ 1.754.
    /// </summary>
    private float NormalizeForce(float value)
    {
        return (value * forceScale + 170f) / 680f;
    }

    /// <summary>
    /// Converts the value from the source unit to the target unit and multiplies it by 0.001, then
    /// converts the result to units using the options. When the target unit is degrees, the 0.001
    /// factor is itself converted from degrees to radians first.
    /// </summary>
    private float ConvertCoordinate(float value, AngleUnit unit, RenderParams target)
    {
        double converted = UnitConverter2.ConvertUnit(value, unit, target.GetTarget());
        double factor = 0.001;
        if (target.GetTarget() == AngleUnit.Degree)
        {
            factor = UnitConverter.DegreesToRadians(factor);
        }
        return (float)UnitConverter2.ConvertToUnits(converted * factor, target.GetTarget(), options);
    }
}
