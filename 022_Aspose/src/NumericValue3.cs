/// <summary>
/// Immutable numeric leaf node; its value is fixed at construction.
/// </summary>
internal sealed class NumericValue3 : TextBase
{
	private double value;
	public NumericValue3(double value)
	{
		this.SetValue(value);
	}
	public double GetValue()
	{
		return this.value;
	}
	private void SetValue(double value)
	{
		this.value = value;
	}
}
