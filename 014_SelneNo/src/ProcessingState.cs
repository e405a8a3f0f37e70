/// <summary>
/// Holds a color channel transform and a float array as plain mutable state; the getters return the
/// stored references, not copies.
/// </summary>
internal sealed class ProcessingState : FilterableEntry
{
	private ColorChannel transform;

	private float[] values;

	public ProcessingState()
	{
	}

	public ColorChannel GetTransform()
	{
		return transform;
	}

	public void SetTransform(ColorChannel value)
	{
		transform = value;
	}

	public float[] GetValues()
	{
		return values;
	}

	public void SetValues(float[] value)
	{
		values = value;
	}
}
