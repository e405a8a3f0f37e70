/*
 * Maps one input component to a colour. The constructor reads an optional colour and gamma from
 * the second child of the parameter group, keeping the defaults when it is absent or not a
 * Collection2. ApplyGamma raises the input to the gamma, scales the colour's RGB by the result
 * with alpha 1, and blends that with the colour.
 */
using System;
using System.Numerics;

internal sealed class GammaTransform : ArrayMapper
{
    private readonly Vector4 color;

    private readonly double gamma;

    internal GammaTransform(NodeGroup parameters, int index, NodeGroup source) : base(CodecKind2.Gamma, index, source)
    {
        color = ColorVectors.Default;
        gamma = 1d;
        if (parameters != null)
        {
            if (parameters.GetChildrenView().GetCount() >= 2)
            {
                Collection2 values = (object)parameters.GetChildrenView()[1] as Collection2;
                if (values != null)
                {
                    color = ArrayMapper.ReadColor(values);
                    ArrayMapper.ReadGamma(values, ref gamma);
                }
            }
        }
    }

    internal override Vector4 ApplyGamma(ArraySlice<float> input)
    {
        // Example: an input of 0.25 with gamma 2 gives 0.0625; with the default gamma of 1 the
        // input passes through unchanged.
        float value = (float)Math.Pow((double)input[0], gamma);
        return ColorVectors.Blend(new Vector4(Convert.ToSingle(value * color.X), Convert.ToSingle(value * color.Y), Convert.ToSingle(value * color.Z),
            1f), color);
    }
}
