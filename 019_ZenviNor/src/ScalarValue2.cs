/// <summary>
/// Adds a single double value, with a plain getter and setter, to CoordinatePair3.
/// </summary>
internal sealed class ScalarValue2 : CoordinatePair3
{
	public double GetValue()
	{
		return this.value;
	}

	public void SetValue(double value)
	{
		this.value = value;
	}

	private double value;
}
