/// <summary>
/// Holds a single integer count with plain get and set accessors.
/// </summary>
internal sealed class IntHolder : CounterBase
{
	private int count;

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}
}
