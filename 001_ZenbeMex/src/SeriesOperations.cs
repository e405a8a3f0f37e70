/// <summary>
/// Adds float Matrix2 values element by element. The two-matrix overload runs ogs.dcks on both
/// operands, then adds their daeh(true) arrays index by index over the left array's length. The
/// scalar overload adds addend to each element. Both results reuse the first operand's GetValues().
/// </summary>
internal static class SeriesOperations
{
    internal static Matrix2<float> Add(Matrix2<float> left, Matrix2<float> right)
    {
        ogs.dcks(left, right);
        float[] leftValues;
        float[] rightValues;
        float[] sums;
        int i;
        leftValues = left.daeh(true);
        rightValues = right.daeh(true);
        sums = new float[leftValues.Length];
        for (i = 0; i < leftValues.Length; i++)
        {
            sums[i] = leftValues[i] + rightValues[i];
        }
        return new Matrix2<float>(sums, left.GetValues());
    }

    internal static Matrix2<float> Add(Matrix2<float> matrix, float addend)
    {
        float[] values;
        float[] sums;
        int i;
        values = matrix.daeh(true);
        sums = new float[values.Length];
        for (i = 0; i < values.Length; i++)
        {
            sums[i] = values[i] + addend;
        }
        return new Matrix2<float>(sums, matrix.GetValues());
    }
}
