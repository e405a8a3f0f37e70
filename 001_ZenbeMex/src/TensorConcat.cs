/*
 * Joins a list of four-dimensional tensors along one axis into a new tensor, after vui.eqcf
 * receives the inputs. It computes running start offsets along the axis. The result takes the
 * first tensor's shape with that axis set to the total. Every element of each input is then copied
 * to the same position shifted by that input's offset.
 */
using System.Collections.Generic;

internal static class TensorConcat
{
    internal static Tensor<T> ConcatAlong<T>(List<Tensor<T>> tensors, int axis) where T : struct
    {
        vui.eqcf<T>(tensors, axis);
        Tensor<T> firstTensor = tensors[0];
        int count = tensors.Count;
        int[] offsets = new int[count + 1];
        for (int index = 0; index <= count; ++index)
            offsets[index] = index == 0 ? 0 : offsets[index - 1] + tensors[index - 1].GetShape()[axis];
        int[] shape = firstTensor.GetShape();
        shape[axis] = offsets[tensors.Count];
        Tensor<T> result = new Tensor<T>(shape);
        for (int tensorIndex = 0; tensorIndex < count; ++tensorIndex)
        {
            Tensor<T> part = tensors[tensorIndex];
            // Only the concatenation axis is shifted. Every other index starts at 0.
            int[] start = new int[4]{ 0, 0, 0, 0 };
            start[axis] = offsets[tensorIndex];
            int[] partShape = part.GetShape();
            for (int i0 = 0; i0 < partShape[0]; ++i0)
            {
                for (int i1 = 0; i1 < partShape[1]; ++i1)
                {
                    for (int i2 = 0; i2 < partShape[2]; ++i2)
                    {
                        for (int i3 = 0; i3 < partShape[3]; ++i3)
                            result[i0 + start[0], i1 + start[1], i2 + start[2], i3 + start[3]] = part.GetValue(i0, i1, i2, i3);
                    }
                }
            }
        }
        return result;
    }
}
