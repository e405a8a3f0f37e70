/// <summary>
/// A class to help with vector operations
/// </summary>
internal static class WodMath
{
    /// <summary>
    /// Subtracts one vector from another
    /// The vectors being subtracted need to have the same dimension
    /// </summary>
    /// <param name="vector1">first vector</param>
    /// <param name="vector2">The second vector</param>
    /// <returns></returns>
    internal static Tensor<float> Subtract(Tensor<float> vector1, Tensor<float> vector2)
    {
        // The dimensions are checked before reading, because the loop indexes both arrays by the
        // first array's length.
        vui.eqcf((IDimensionSource)vector1, (IDimensionSource)vector2);

        float[] array1 = vector1.GetData(true);
        float[] array2 = vector2.GetData(true);
        float[] answerArray = new float[array1.Length];

        for (int index = 0; index < array1.Length; index++)
        {
            answerArray[index] = array1[index] - array2[index];
        }

        // The result keeps the first vector's shape. For example, [3,5] minus [1,2] gives [2,3].
        return new Tensor<float>(answerArray, vector1.GetShape());
    }

    /// <summary>
    /// Subtracts a scalar from a vector
    /// </summary>
    /// <param name="vector">The vector to subtract from</param>
    /// <param name="value">The value to subract</param>
    internal static Tensor<float> SubtractScalar(Tensor<float> vector, float value)
    {
        float[] array = vector.GetData(true);
        float[] answerArray = new float[array.Length];

        for (int index = 0; index < array.Length; index++)
        {
            // For example, [4,6] minus 1.5 gives [2.5,4.5].
            answerArray[index] = array[index] - value;
        }

        return new Tensor<float>(answerArray, vector.GetShape());
    }
}
