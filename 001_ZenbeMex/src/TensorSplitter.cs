/*
 * Splits a four-dimensional float tensor along one axis into consecutive parts of the given sizes,
 * copying element by element. The sizes must add up to the tensor's length on that axis, and the
 * axis must be 0 to 3; otherwise ArgumentException is thrown. Example: shape [2,6,1,1], axis 1 and
 * sizes [1,2,3] give parts starting at 0, 1 and 3.
 */
using System;
using System.Collections.Generic;

internal static class TensorSplitter
{
	internal static List<Tensor<float>> SplitTensor(Tensor<float> tensor, int[] sizes, int axis)
	{
		if (sizes == null)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076932585));
		}
		if (axis < 0 || axis > 3)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076932574));
		}
		int total = 0;
		for (int i = 0; i < sizes.Length; i++)
		{
			total += sizes[i];
		}
		if (total != tensor.GetShape()[axis])
		{
			throw new ArgumentException(StringTable2.Lookup(-2076932539));
		}
		List<Tensor<float>> parts = new List<Tensor<float>>();
		int[] shape = tensor.GetShape();
		int[] starts = new int[sizes.Length];
		for (int j = 0; j < sizes.Length; j++)
		{
			// Each part starts where the previous one ended. A size of 0 yields an empty part that
			// copies nothing.
			starts[j] = ((j == 0) ? 0 : (starts[j - 1] + sizes[j - 1]));
			int[] partShape = (int[])shape.Clone();
			partShape[axis] = sizes[j];
			parts.Add(new Tensor<float>(partShape));
		}
		int count = parts.Count;
		for (int k = 0; k < count; k++)
		{
			// Only the split axis gets a start offset; the other three coordinates read from 0.
			int[] origin = new int[4];
			origin[axis] = starts[k];
			int[] extent = (int[])shape.Clone();
			extent[axis] = sizes[k];
			for (int a = 0; a < extent[0]; a++)
			{
				for (int b = 0; b < extent[1]; b++)
				{
					for (int c = 0; c < extent[2]; c++)
					{
						for (int e = 0; e < extent[3]; e++)
						{
							parts[k][a, b, c, e] = tensor.GetValue(a + origin[0], b + origin[1], c + origin[2], e + origin[3]);
						}
					}
				}
			}
		}
		return parts;
	}
}
