/// <summary>
/// Sealed class with only a parameterless constructor; it holds no state.
/// </summary>
internal sealed class EmptyHolder
{
	public EmptyHolder()
	{
	}
}
