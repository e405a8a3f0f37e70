/// <summary>
/// Holds a float; HasValue reports base flag 13, not whether SetValue was called.
/// </summary>
internal sealed class NumericValueElement : ContextBase3
{
	private float value;

	public bool HasValue()
	{
		return IsFlagSet(13);
	}

	public float GetValue()
	{
		return value;
	}

	public void SetValue(float value)
	{
		this.value = value;
	}
}
