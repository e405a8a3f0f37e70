/*
 * Applies the exponential to every element of a float tensor into a new tensor of the same shape,
 * computing in double; results above the float range become infinity.
 */
using System;

internal static class FloatMath
{
    internal static Tensor<float> ApplyExponential(Tensor<float> tensor)
    {
        Tensor<float> result = new Tensor<float>(tensor.GetShape());
        Single[] values = tensor.GetData(true);
        Single[] converted = new float[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            converted[i] = System.Convert.ToSingle(System.Math.Exp(values[i]));
        }
        result.SetData(converted);
        return result;
    }
}
