/*
 * Sums a 4-dimensional float tensor along one axis into a tensor of size 1 on that axis, then
 * passes it with the axis length to TensorScaling.clkt.
 */
using ZenbeMex.TextAttributes;
internal static class TensorReduction
{
    internal static Tensor<float> ReduceSum(Tensor<float> source, int axis)
    {
        int[] shape = source.aaiz();
        shape[axis] = 1;
        Tensor<float> result = new Tensor<float>(shape);
        float[] values = source.daeh(true);
        int[] index = new int[4];
        int position = 0;
        for (int i = 0; i < source.aaiz()[0]; i++)
        {
            index[0] = i;
            for (int j = 0; j < source.aaiz()[1]; j++)
            {
                index[1] = j;
                for (int k = 0; k < source.aaiz()[2]; k++)
                {
                    index[2] = k;
                    for (int l = 0; l < source.aaiz()[3]; l++)
                    {
                        index[3] = l;
                        // Pinning the reduced index to 0 makes every position along the axis add
                        // into one result cell; values is consumed in order with l varying
                        // fastest.
                        index[axis] = 0;
                        result[index[0], index[1], index[2], index[3]] = result.daef(index[0], index[1], index[2], index[3]) + values[position++];
                    }
                }
            }
        }
        return Scale(result, source.aaiz()[axis]);
    }

    private static Tensor<float> Scale(Tensor<float> tensor, int count)
    {
        return TensorScaling.clkt(tensor, count);
    }
}
