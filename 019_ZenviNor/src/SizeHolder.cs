using ZenviNor;

/// <summary>
/// Holds a Size value with no validation.
/// </summary>
internal sealed class SizeHolder : CounterBase
{
	private Size size;

	public Size GetSize()
	{
		return size;
	}

	public void SetSize(Size value)
	{
		size = value;
	}
}
