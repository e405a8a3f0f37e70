/*
 * Maps one input channel through a power curve and scales a white point by the result; the white
 * point and exponent come from the second collection item when it is a NamedItemCollection, else
 * the defaults stay.
 */
using System;
using System.Numerics;

internal sealed class GammaCurve : ColorMapBase
{
    private readonly Vector4 whitePoint = ColorVectorMath.DefaultColor;
    private readonly double gamma = 1.0;

    internal GammaCurve(CollectionProvider d, int e, CollectionProvider x) :
        base(ColorMapConfig.Gamma, e, x)
    {
        if (d == null)
            return;

        if (d.GetCollection().GetCount() < 2)
            return;

        NamedItemCollection c = d.GetCollection()[1] as NamedItemCollection;

        if (c != null)
        {
            whitePoint = ReadVector(c);
            ReadGamma(c, ref gamma);
        }
    }

    internal override Vector4 ToVector4(SpanView<float> d)
    {
        // Gamma 2.0 turns input 0.5 into 0.25.
        var r = Convert.ToSingle(Math.Pow(d[0], gamma));

        return ColorVectorMath.Combine(new Vector4(Convert.ToSingle(r * whitePoint.X), Convert.ToSingle(r * whitePoint.Y), Convert.ToSingle(r * whitePoint.Z), 1), whitePoint);
    }
}
