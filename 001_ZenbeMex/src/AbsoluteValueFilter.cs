/*
 * Copies the source tensor's values into an array, replaces each with its Math.Abs, and loads the
 * results into a new tensor of the same shape.
 */
using System;

/// <summary>
/// Element-wise absolute value of a tensor.
/// </summary>
internal static class AbsoluteValueFilter
{
    internal static Tensor<float> AbsoluteValues(Tensor<float> source)
    {
        var result = new Tensor<float>(source.GetShape());
        float[] values = source.ToArray(true);
        var absolute = new float[values.Length];
        for (int i = 0; i < values.Length; i++)
            absolute[i] = Math.Abs(values[i]);
        result.SetData(absolute);
        return result;
    }
}
