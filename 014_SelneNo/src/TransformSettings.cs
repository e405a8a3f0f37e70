/// <summary>
/// Holds a tolerance, a colour and a weight array set by the constructor; only the tolerance has a
/// public setter. The weights array is stored as passed and GetWeights returns that same array, so
/// changes to it are shared.
/// </summary>
[Label]
internal sealed class TransformSettings
{
	private float tolerance;

	private ArgbColor geometry;

	private float[] weights;

	public TransformSettings(float tolerance, ArgbColor geometry, float[] weights)
	{
		this.SetTolerance(tolerance);
		this.SetGeometry(geometry);
		this.SetWeights(weights);
	}

	public float GetTolerance()
	{
		return this.tolerance;
	}

	public void SetTolerance(float value)
	{
		this.tolerance = value;
	}

	public ArgbColor GetGeometry()
	{
		return this.geometry;
	}

	private void SetGeometry(ArgbColor value)
	{
		this.geometry = value;
	}

	public float[] GetWeights()
	{
		return this.weights;
	}

	private void SetWeights(float[] value)
	{
		this.weights = value;
	}
}
