/// <summary>
/// Holds one IStreamLoader reference that callers set and read back.
/// </summary>
internal sealed class ContextHolder2
{
	private IStreamLoader context;

	public IStreamLoader Context()
	{
		return context;
	}

	public void SetContext(IStreamLoader value)
	{
		context = value;
	}
}
