using System;

internal static class LogTransform
{
    /// <summary>
    /// Natural log per element, computed in double and narrowed to float; the shape is kept. Zero
    /// gives negative infinity and negatives give NaN.
    /// </summary>
    internal static Tensor<float> ApplyLog(Tensor<float> d)
    {
        Tensor<float> e = new Tensor<float>(d.GetShape());
        float[] x = d.ToArray(true);
        float[] y = new float[x.Length];
        for (Int32 @as = 0; @as < x.Length; @as++)
        {
            y[@as] = System.Convert.ToSingle(System.Math.Log((Double) x[@as]));
        }
        e.SetData(y);
        return e;
    }
}
