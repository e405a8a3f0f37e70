/// <summary>
/// Holds parallel arrays of colours and float weights, both of length 1 by default.
/// </summary>
internal sealed class SampleBuffers
{
	private Color2[] nodes;

	private float[] weights;

	public SampleBuffers()
	{
		nodes = new Color2[1];
		weights = new float[1];
	}

	/// <summary>
	/// A negative count throws OverflowException.
	/// </summary>
	public SampleBuffers(int count)
	{
		nodes = new Color2[count];
		weights = new float[count];
	}

	public Color2[] GetNodeArray()
	{
		return nodes;
	}

	/// <summary>
	/// The setters replace the arrays independently, so their lengths can diverge.
	/// </summary>
	public void SetNodeArray(Color2[] value)
	{
		nodes = value;
	}

	public float[] GetWeightArray()
	{
		return weights;
	}

	public void SetWeightArray(float[] value)
	{
		weights = value;
	}
}
