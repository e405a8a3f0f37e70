/// <summary>
/// Pairs two integers from IntPair with an enabled flag that starts true and can be toggled.
/// </summary>
internal sealed class PageCancelArgs : IntPair
{
	private bool enabled = true;

	internal PageCancelArgs(int first, int second)
		: base(first, second)
	{
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}
}
