/// <summary>
/// Holds an integer count and an enabled flag, which start at zero and false and change only
/// through their setters.
/// </summary>
internal sealed class CounterState
{
	private int count;
	private bool enabled;
	public int GetCount()
	{
		return this.count;
	}
	public void SetCount(int value)
	{
		this.count = value;
	}
	public bool GetEnabled()
	{
		return this.enabled;
	}
	public void SetEnabled(bool value)
	{
		this.enabled = value;
	}
}
