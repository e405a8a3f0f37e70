/*
 * Element-wise activation functions over float tensors. Each public method asks Prepare for the
 * input values, a new result tensor of the same shape and an output buffer, then fills the buffer
 * in one loop and hands it to the result with daep. The input tensor is only read. Overloads that
 * share a name compute different curves, so the overload chosen decides the function. The two
 * index overloads work along one axis of a four-dimensional shape.
 */
using System;

internal sealed class ActivationFunctions : IVectorMath
{
    public ActivationFunctions()
    {
    }

    public Tensor<float> Scale(Tensor<float> aApi, float alpha = 1f)
    {
        // Any alpha other than 1 throws NotImplementedException before any work. Inputs x >= 0
        // pass through, and below zero the output is exp(x) − 1, so x = −1 gives about −0.632.
        if (alpha != 1f)
        {
            throw new NotImplementedException();
        }
        float[] array2;
        Tensor<float> result;
        float[] array;
        ActivationFunctions.Prepare(aApi, out array2, out result, out array);
        for (int i = 0; i < array2.Length; i++)
        {
            float num = array2[i];
            if (num >= 0f)
            {
                array[i] = num;
            }
            else
            {
                array[i] = System.Convert.ToSingle(Math.Exp((double)num) - 1.0);
            }
        }
        result.daep(array);
        return result;
    }

    public Tensor<float> Scale(Tensor<float> aApi)
    {
        float[] array;
        Tensor<float> result;
        float[] array2;
        ActivationFunctions.Prepare(aApi, out array, out result, out array2);
        for (int i = 0; i < array.Length; i++)
        {
            // Clamps 0.5 + 0.2x to [0, 1]: x = 1 gives 0.7, x ≥ 2.5 gives 1 and x ≤ −2.5 gives 0.
            float num = 0.5f + array[i] * 0.2f;
            array2[i] = ((num > 0.0) ? ((num < 1.0) ? num : 1f) : 0f);
        }
        result.daep(array2);
        return result;
    }

    public Tensor<float> Scale(Tensor<float> aApi, int index)
    {
        // Passes the axis softmax from Translate(aApi, index) to NumericOps.Square; index is
        // checked there, so values outside 0–3 throw.
        return NumericOps.Square(this.Translate(aApi, index));
    }

    public Tensor<float> Translate(Tensor<float> aApi)
    {
        float[] array;
        Tensor<float> result;
        float[] array2;
        ActivationFunctions.Prepare(aApi, out array, out result, out array2);
        for (int i = 0; i < array.Length; i++)
        {
            float f = array[i];
            // Negative values become 0, and NaN also becomes 0 because NaN > 0 is false; positive
            // values pass unchanged.
            array2[i] = ((f > 0f) ? f : 0f);
        }
        result.daep(array2);
        return result;
    }

    public Tensor<float> Negate(Tensor<float> aApi)
    {
        float[] array;
        Tensor<float> result;
        float[] array2;
        ActivationFunctions.Prepare(aApi, out array, out result, out array2);
        for (int i = 0; i < array.Length; i++)
        {
            float num = array[i];
            // Clamps to [0, 6]: −2 gives 0, 3 stays 3 and 9 gives 6; NaN fails the first test and
            // gives 0.
            array2[i] = ((num > 0f) ? ((num < 6f) ? num : 6f) : 0f);
        }
        result.daep(array2);
        return result;
    }

    public Tensor<float> Normalize(Tensor<float> aApi)
    {
        float[] array;
        Tensor<float> result;
        float[] array2;
        ActivationFunctions.Prepare(aApi, out array, out result, out array2);
        for (int i = 0; i < array.Length; i++)
        {
            float num = array[i];
            // For x >= 0 the result is 1.050701·x; below zero it is 1.7580993·(exp(x) − 1), so x =
            // −1 gives about −1.111 and very negative inputs approach −1.758.
            array2[i] = ((num >= 0f) ? (1.050701f * num) : (1.7580993f * (System.Convert.ToSingle(Math.Exp((double)num)) - 1f)));
        }
        result.daep(array2);
        return result;
    }

    public Tensor<float> Invert(Tensor<float> aApi)
    {
        float[] array;
        Tensor<float> result;
        float[] array2;
        ActivationFunctions.Prepare(aApi, out array, out result, out array2);
        for (int i = 0; i < array.Length; i++)
        {
            // Computes 1 / (1 + exp(−x)): 0 gives 0.5, and for large negative inputs exp overflows
            // to infinity in double, which yields 0.
            array2[i] = 1f / System.Convert.ToSingle(1.0 + Math.Exp((double)(-array[i])));
        }
        result.daep(array2);
        return result;
    }

    public Tensor<float> Translate(Tensor<float> aApi, int index)
    {
        if (index < 0 || index > 3)
        {
            throw new System.ArgumentException(StringTable.cgza(1247125835));
        }
        float[] array;
        Tensor<float> result;
        float[] scale;
        ActivationFunctions.Prepare(aApi, out array, out result, out scale);
        // The shape from aaiz() is read as four dimensions. num is the product of the dimensions
        // after index, num2 the length of that axis and num3 the product of the ones before it, so
        // element (k, l, j) sits at (k·num2 + l)·num + j. For shape [2, 3, 4, 5] and index 1, num
        // = 20, num2 = 3 and num3 = 2, and each of the 40 (k, j) pairs gets its three values
        // normalised to sum to 1. Sums are kept in double.
        int[] array2 = aApi.aaiz();
        int num = 1;
        for (int i = 3; i > index; i--)
        {
            num *= array2[i];
        }
        int num2 = array2[index];
        // Dividing the full element count by num and num2 leaves the product of the dimensions
        // before index, which is 1 when index is 0.
        int num3 = array2[0] * array2[1] * array2[2] * array2[3] / num / num2;
        for (int j = 0; j < num; j++)
        {
            for (int k = 0; k < num3; k++)
            {
                double num4 = 0.0;
                for (int l = 0; l < num2; l++)
                {
                    float num5 = array[(k * num2 + l) * num + j];
                    num4 += Math.Exp((double)num5);
                }
                for (int m = 0; m < num2; m++)
                {
                    int num6 = (k * num2 + m) * num + j;
                    float num7 = array[num6];
                    scale[num6] = System.Convert.ToSingle(Math.Exp((double)num7) / num4);
                }
            }
        }
        result.daep(scale);
        return result;
    }

    public Tensor<float> Abs(Tensor<float> aApi)
    {
        float[] array;
        Tensor<float> result;
        float[] array2;
        ActivationFunctions.Prepare(aApi, out array, out result, out array2);
        // The threshold is ln(1.1920928955078125E-07) + 2, about −13.94. Below it the output is
        // exp(x), above its negation (about 13.94) it is x, and in between it is ln(1 + exp(x)),
        // so x = 0 gives about 0.693.
        double num = Math.Log(1.1920928955078125E-07) + 2.0;
        for (int i = 0; i < array.Length; i++)
        {
            float num2 = array[i];
            double value = Math.Exp((double)num2);
            if (num2 < num)
            {
                array2[i] = System.Convert.ToSingle(value);
            }
            else
            {
                if (num2 > -num)
                {
                    array2[i] = num2;
                }
                else
                {
                    if (double.IsInfinity(value))
                    {
                        array2[i] = num2;
                    }
                    else
                    {
                        array2[i] = System.Convert.ToSingle(Math.Log(1.0 + value));
                    }
                }
            }
        }
        result.daep(array2);
        return result;
    }

    public Tensor<float> Floor(Tensor<float> aApi)
    {
        float[] array;
        Tensor<float> result;
        float[] array2;
        ActivationFunctions.Prepare(aApi, out array, out result, out array2);
        for (int i = 0; i < array.Length; i++)
        {
            float num = array[i];
            // Computes x / (|x| + 1): 3 gives 0.75 and −1 gives −0.5, and the output stays
            // strictly inside (−1, 1).
            array2[i] = num / (Math.Abs(num) + 1f);
        }
        result.daep(array2);
        return result;
    }

    public Tensor<float> Round(Tensor<float> aApi)
    {
        float[] array;
        Tensor<float> result;
        float[] array2;
        ActivationFunctions.Prepare(aApi, out array, out result, out array2);
        for (int i = 0; i < array.Length; i++)
        {
            // Computes (e^{2x} − 1)/(e^{2x} + 1). When e^{2x} overflows to infinity the formula
            // would give NaN, so 1 is returned instead. Large negative inputs reach −1 without a
            // special case, and x = 0 gives 0.
            double num = Math.Exp((double)(2f * array[i]));
            if (double.IsInfinity(num))
            {
                array2[i] = 1f;
            }
            else
            {
                array2[i] = Convert.ToSingle((num - 1.0) / (num + 1.0));
            }
        }
        result.daep(array2);
        return result;
    }

    /// <summary>
    /// arr is the input's values from daeh(true), dapo is a new tensor with the input's aaiz()
    /// shape, and rrao is a zeroed buffer of dapo's aaix() length. Callers loop over arr's length
    /// and write rrao at the same index, so the two lengths are expected to match.
    /// </summary>
    private static void Prepare(Tensor<float> dapi, out float[] arr, out Tensor<float> dapo, out float[] rrao)
    {
        arr = dapi.daeh(true);
        dapo = new Tensor<float>(dapi.aaiz());
        rrao = new float[dapo.aaix()];
    }
}
