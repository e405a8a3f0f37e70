/*
 * Element-wise float operations on Matrix2 values read through daeh(true); results take the first
 * operand's GetValues(). MultiplyVectors calls ogs.dcks first and then multiplies pairwise, so [1,
 * 2, 3] and [4, 5, 6] give [4, 10, 18]. ScaleVector multiplies each entry, so [1, 2] scaled by 0.5
 * gives [0.5, 1].
 */
using ZenbeMex.Drawing;

internal static class VectorMath
{
    internal static Matrix2<float> MultiplyVectors(Matrix2<float> first, Matrix2<float> second)
    {
        ogs.dcks(first, second);
        float[] firstValues = first.daeh(true);
        float[] secondValues = second.daeh(true);
        float[] products = new float[firstValues.Length];
        for (int i = 0; i < firstValues.Length; i++)
        {
            products[i] = firstValues[i] * secondValues[i];
        }
        return new Matrix2<float>(products, first.GetValues());
    }

    internal static Matrix2<float> ScaleVector(Matrix2<float> vector, float factor)
    {
        float[] values = vector.daeh(true);
        float[] scaled = new float[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            scaled[i] = values[i] * factor;
        }
        return new Matrix2<float>(scaled, vector.GetValues());
    }
}
