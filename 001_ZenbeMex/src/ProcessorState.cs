/// <summary>
/// Holds a current and a previous value set by callers, plus a counter. NextId returns the counter
/// and then increments it, so the first calls give 0, 1, 2.
/// </summary>
internal sealed class ProcessorState
{
	private IVersionedValue current;

	private IVersionedValue previous;

	private int counter;

	public ProcessorState()
	{
	}

	internal IVersionedValue GetCurrent()
	{
		return current;
	}

	internal void SetCurrent(IVersionedValue value)
	{
		current = value;
	}

	internal IVersionedValue GetPrevious()
	{
		return previous;
	}

	internal void SetPrevious(IVersionedValue value)
	{
		previous = value;
	}

	internal int NextId()
	{
		return counter++;
	}
}
