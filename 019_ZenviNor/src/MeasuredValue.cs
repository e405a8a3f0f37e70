/// <summary>
/// Label and amount pair that only the constructor sets, through private setters, so the values
/// cannot change from outside.
/// </summary>
internal sealed class MeasuredValue
{
	private string label;
	private double amount;
	public MeasuredValue(string label, double amount)
	{
		SetLabel(label);
		SetAmount(amount);
	}

	public string GetLabel()
	{
		return label;
	}

	private void SetLabel(string value)
	{
		label = value;
	}
	public double GetAmount()
	{
		return amount;
	}

	private void SetAmount(double value)
	{
		amount = value;
	}
}
