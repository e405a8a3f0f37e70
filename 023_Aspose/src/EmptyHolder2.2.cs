/// <summary>
/// Sealed class with no state and only a parameterless constructor.
/// </summary>
internal sealed class EmptyHolder2
{
	public EmptyHolder2()
	{
	}
}
