/*
 * Returns a new tensor of the same shape whose elements are the natural logarithms of the input's
 * elements, computed as double and converted to float; by Math.Log, 0 gives negative infinity and
 * negatives give NaN.
 */
using System;

internal static class LogTransformHelper
{
    internal static Tensor<float> LogTransform(Tensor<float> tensor)
	{
        Tensor<float> result = new Tensor<float>(tensor.GetShape());
        float[] src = tensor.GetData(true);
		float[] indexMap = new float[src.Length];
		for (int i = 0; i < src.Length; i++)
		{
			indexMap[i] = Convert.ToSingle(Math.Log(src[i]));
		}

        result.SetData(indexMap);
		return result;
	}
}
