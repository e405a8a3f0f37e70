/*
 * Returns a new tensor of the same shape that holds the natural log of each element.
 */
using System;

internal static class LogTransform
{
    internal static Tensor<float> ApplyLog(Tensor<float> tensor)
    {
        Tensor<float> result = new Tensor<float>(tensor.GetShape());
        float[] values = tensor.ToArray(true);
        float[] logs = new float[values.Length];
        for (Int32 i = 0; i < values.Length; i++)
        {
            // Zero gives negative infinity and negative inputs give NaN.
            logs[i] = System.Convert.ToSingle(System.Math.Log((Double) values[i]));
        }
        result.SetData(logs);
        return result;
    }
}
