using System;

internal static class FloatMath
{
    /// <summary>
    /// Applies Exp to each element; large inputs overflow to positive infinity once narrowed to
    /// float.
    /// </summary>
    internal static Tensor<float> ApplyExponential(Tensor<float> d)
    {
        Tensor<float> h = new Tensor<float>(d.GetShape());
        Single[] rgValue = d.GetData(true);
        Single[] convertValue = new float[rgValue.Length];
        for (int i = 0; i < rgValue.Length; i++)
        {
            convertValue[i] = System.Convert.ToSingle(System.Math.Exp(rgValue[i]));
        }
        h.SetData(convertValue);
        return h;
    }
}
