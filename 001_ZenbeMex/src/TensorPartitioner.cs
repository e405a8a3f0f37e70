/*
 * Splits a four-dimensional float tensor along one axis into consecutive new tensors whose lengths
 * on that axis come from sizes. It first checks that sizes is set, that the axis is 0 to 3, and
 * that the sizes add up to the axis length.
 */
using System;
using System.Collections.Generic;

internal static class TensorPartitioner
{
    internal static List<Tensor<float>> PartitionTensor(Tensor<float> tensor, int[] sizes, int axis)
    {
        if (sizes == null)
            throw new ArgumentException(StringTable.Get(1247126602));
        if (axis < 0 || axis > 3)
            throw new ArgumentException(StringTable.Get(1247126565));

        int total = 0;
        for (int i = 0; i < sizes.Length; i++)
            total += sizes[i];

        if (total != tensor.GetShape()[axis])
            throw new ArgumentException(StringTable.Get(1247124472));

        List<Tensor<float>> parts = new List<Tensor<float>>();
        int[] shape = tensor.GetShape();
        int[] offsets = new int[sizes.Length];

        for (int i = 0; i < sizes.Length; i++)
        {
            // Running offsets: sizes {2, 3} on an axis of length 5 give offsets 0 and 2, with part
            // lengths 2 and 3 on that axis.
            offsets[i] = i == 0 ? 0 : offsets[i - 1] + sizes[i - 1];
            int[] partShape = (int[])shape.Clone();
            partShape[axis] = sizes[i];
            parts.Add(new Tensor<float>(partShape));
        }

        for (int p = 0; p < parts.Count; p++)
        {
            int[] origin = new int[4];
            // Only the split axis is shifted; element (a, b, c, d) of part p comes from the source
            // at the same index plus offsets[p] on that axis.
            origin[axis] = offsets[p];
            int[] partShape = (int[])shape.Clone();
            partShape[axis] = sizes[p];

            for (int a = 0; a < partShape[0]; a++)
                for (int b = 0; b < partShape[1]; b++)
                    for (int c = 0; c < partShape[2]; c++)
                        for (int d = 0; d < partShape[3]; d++)
                            parts[p][a, b, c, d] = tensor.GetValue(a + origin[0], b + origin[1], c + origin[2], d + origin[3]);
        }

        return parts;
    }
}
