/// <summary>
/// Reduction operations on tensors.
/// </summary>
internal static class TensorReduction {
  /// <summary>
  /// Sums a 4-D tensor along one axis and divides by that axis's length, which gives the mean with
  /// that dimension kept as 1. For example, shape [2,3,1,1] with axis 1 gives [2,1,1,1], each entry
  /// (a+b+c)/3. The flat index l assumes the data is row-major.
  /// </summary>
  internal static Tensor<float> ReduceSumAlongAxis(Tensor<float> tensor, int axis) {
    int[] dims = tensor.GetShape();
    dims[axis] = 1;
    var res = new Tensor<float>(dims);
    float[] f = tensor.GetData(true);
    var address = new int[4];

    for (int i = 0, l = 0; i < tensor.GetShape()[0]; i++)
    {
      address[0] = i;
      for (int j = 0; j < tensor.GetShape()[1]; j++)
      {
        address[1] = j;
        for (int k = 0; k < tensor.GetShape()[2]; k++)
        {
          address[2] = k;
          for (int m = 0; m < tensor.GetShape()[3]; m++)
          {
            address[3] = m;
            // Setting this index to zero collapses every position along the axis onto one output
            // cell, which then accumulates.
            address[axis] = 0;
            res[address[0], address[1], address[2], address[3]] += f[l++];
          }
        }
      }
    }

    return DivideByScalar(res, tensor.GetShape()[axis]);
  }

  /// <summary>Divides tensor by scalar.</summary>
  private static Tensor<float> DivideByScalar(Tensor<float> tensor, int divisor) {
    return SignalMath.Divide(tensor, divisor);
  }
}
