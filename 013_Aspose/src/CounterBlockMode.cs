/*
 * Undoes per-sample byte differencing: each byte lane of a sample is replaced by its wrapping sum
 * with the same lane of the sample before it. The last sample's bytes carry into the next call
 * through the previous buffer, which Reset zeroes.
 */
using System;

internal sealed class CounterBlockMode : OffsetBase
{
	private readonly int bytesPerSample;

	private readonly byte[] previous;

	public CounterBlockMode(int bitsPerSample, int width, int height, BlockRegion region)
		: base(bitsPerSample, width, height, region)
	{
		bytesPerSample = bitsPerSample / 8;
		previous = new byte[bytesPerSample];
	}

	protected override void InvertPixels(ref int position, byte[] data, int offset, int length, int count)
	{
		int[] array = new int[bytesPerSample];
		for (int i = 0; i < bytesPerSample; i++)
		{
			array[i] = previous[i];
		}
		for (int j = 0; j < count; j++)
		{
			for (int k = 0; k < bytesPerSample; k++)
			{
				// Sums wrap at 256. With one byte per sample and a zero carry, 3, 2, 5 becomes 3,
				// 5, 10, and 250 followed by 10 gives 250, 4.
				array[k] = (byte)(data[offset + k] + array[k]);
				data[offset + k] = (byte)array[k];
			}
			offset += bytesPerSample;
		}
		position += count;
		for (int l = 0; l < bytesPerSample; l++)
		{
			previous[l] = (byte)array[l];
		}
	}

	protected override void Reset()
	{
		Array.Clear(previous, 0, previous.Length);
	}

	/// <summary>
	/// Runs the same running sum over count samples but leaves data unchanged, storing only the
	/// final sum in the carry buffer.
	/// </summary>
	protected override void Encode(byte[] data, int offset, int length, int count)
	{
		int[] array = new int[bytesPerSample];
		for (int i = 0; i < bytesPerSample; i++)
		{
			array[i] = previous[i];
		}
		for (int j = 0; j < count; j++)
		{
			for (int k = 0; k < bytesPerSample; k++)
			{
				array[k] = (byte)(data[offset + k] + array[k]);
			}
			offset += bytesPerSample;
		}
		for (int l = 0; l < bytesPerSample; l++)
		{
			previous[l] = (byte)array[l];
		}
	}
}
