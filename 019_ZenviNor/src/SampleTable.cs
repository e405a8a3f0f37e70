/// <summary>
/// Holds timestamp, sample, weight and index arrays. Each has a public getter and a private setter.
/// The getters return the arrays themselves, so callers can change their elements in place.
/// </summary>
internal sealed class SampleTable : ObjectDescriptor
{
	private long[] timestamps;
	private float[] samples;
	private float[] weights;
	private int[] indices;

	public long[] Timestamps()
	{
		return timestamps;
	}

	private void SetTimestamps(long[] value)
	{
		timestamps = value;
	}

	public float[] Samples()
	{
		return samples;
	}

	private void SetSamples(float[] value)
	{
		samples = value;
	}

	public float[] Weights()
	{
		return weights;
	}

	private void SetWeights(float[] value)
	{
		weights = value;
	}

	public int[] Indices()
	{
		return indices;
	}

	private void SetIndices(int[] value)
	{
		indices = value;
	}
}
