/// <summary>
/// Holds no state; its constructor does nothing.
/// </summary>
internal sealed class EmptyContext3
{
	public EmptyContext3()
	{
	}
}
