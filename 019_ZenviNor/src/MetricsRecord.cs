/// <summary>
/// Plain mutable holder for two ints and a long total; setters store values as given, and nothing
/// ties the total to the two ints.
/// </summary>
internal sealed class MetricsRecord
{
	private int firstValue;
	public int GetFirstValue()
	{
		return firstValue;
	}
	public void SetFirstValue(int value)
	{
		firstValue = value;
	}
	private int secondValue;
	public int GetSecondValue()
	{
		return secondValue;
	}
	public void SetSecondValue(int value)
	{
		secondValue = value;
	}
	private long totalValue;
	public long GetTotalValue()
	{
		return totalValue;
	}
	public void SetTotalValue(long value)
	{
		totalValue = value;
	}
}
