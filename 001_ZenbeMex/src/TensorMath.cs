/*
 * Multiplies matching channels of two depth-1 tensors as matrices. For each channel, the result
 * rows are split into ranges that run in parallel. MultiplyRange fills each range with dot
 * products over the shared inner dimension, read from flat float arrays.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

internal static class TensorMath
{
	internal static Tensor<float> Multiply(Tensor<float> left, Tensor<float> right)
	{
		if (left.aaiw() != right.aaiw())
		{
			throw new ArgumentException("inputs ChannelsCount doesn't match");
		}
		if (left.aaiv() != right.aait())
		{
			throw new ArgumentException("inputs batchsize doesn't match");
		}
		if (left.aaiu() != 1 || right.aaiu() != 1)
		{
			throw new ArgumentException("Only batches with depth 1 are supported");
		}
		Tensor<float> result = new Tensor<float>(left.aaiw(), left.aait(), right.aaiv(), left.aaiu());
		float[] rightData = right.daeh(false);
		for (int i = 0; i < result.aaiw(); i++)
		{
			// Channels run one after another. ForEach returns only after every range finishes, so
			// the captured loop variable i stays fixed while its ranges run.
			Parallel.ForEach(Partitioner.Create(0, result.aait()), new ParallelOptions
			{
				MaxDegreeOfParallelism = NumericOps.ProcessorCount
			}, delegate(Tuple<int, int> t)
			{
				MultiplyRange(t, i, left, rightData, result);
			});
		}
		return result;
	}

	private static void MultiplyRange(Tuple<int, int> range, int channel, Tensor<float> left, float[] rightData, Tensor<float> result)
	{
		float[] leftData = left.daeh(false);
		int inner = left.aaiv();
		int rows = result.aait();
		int columns = result.aaiv();
		// Each channel's data sits in one block, stored row-major. For example, with rows 2, inner
		// 3 and columns 4, channel 1 starts at 6 in left and at 12 in right.
		int leftOffset = channel * rows * inner;
		int rightOffset = channel * columns * inner;
		for (int i = range.Item1; i < range.Item2; i++)
		{
			int rowOffset = i * inner + leftOffset;
			for (int j = 0; j < columns; j++)
			{
				float sum = 0f;
				for (int k = 0; k < inner; k++)
				{
					sum += leftData[k + rowOffset] * rightData[k * columns + j + rightOffset];
				}
				result[channel, i, j, 0] = sum;
			}
		}
	}
}
