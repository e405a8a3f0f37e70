/*
 * Swaps two of the four axes of a four-dimensional tensor by copying each element to its permuted
 * position in a new tensor; equal axes return the input tensor itself, not a copy.
 */
using System;
using System.Linq;

internal static class ArrayAxisTransposer
{
    internal static Tensor<T> Transpose<T>(Tensor<T> tensor, int[] axes) where T : struct
    {
        if (axes.Length != 2)
        {
            throw new ArgumentException(StringTable.GetString(1247126686));
        }

        if (axes.Any(axis => axis < 0 || axis > 3))
        {
            throw new ArgumentException(StringTable.GetString(1247126640));
        }

        int first = axes[0];
        int second = axes[1];
        if (first == second)
        {
            return tensor;
        }

        // For axes {1, 3}, order becomes {0, 3, 2, 1}: shape (a, b, c, d) becomes (a, d, c, b),
        // and element (i0, i1, i2, i3) moves to (i0, i3, i2, i1).
        int[] order = new int[] { 0, 1, 2, 3 };
        order[first] = second;
        order[second] = first;

        Tensor<T> result = new Tensor<T>(tensor.GetShape()[order[0]], tensor.GetShape()[order[1]],
            tensor.GetShape()[order[2]], tensor.GetShape()[order[3]]);
        T[] data = tensor.GetData(false);
        int[] index = new int[4];
        // The source is read sequentially, matching the loop nesting with the last axis varying
        // fastest.
        int position = 0;
        for (int i0 = 0; i0 < tensor.GetShape()[0]; i0++)
        {
            index[0] = i0;
            for (int i1 = 0; i1 < tensor.GetShape()[1]; i1++)
            {
                index[1] = i1;
                for (int i2 = 0; i2 < tensor.GetShape()[2]; i2++)
                {
                    index[2] = i2;
                    for (int i3 = 0; i3 < tensor.GetShape()[3]; i3++)
                    {
                        index[3] = i3;
                        result[index[order[0]], index[order[1]], index[order[2]], index[order[3]]] = data[position++];
                    }
                }
            }
        }

        return result;
    }
}
