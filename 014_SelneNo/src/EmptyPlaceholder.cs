/// <summary>
/// Holds no state or behavior beyond its parameterless constructor.
/// </summary>
internal sealed class EmptyPlaceholder
{
	public EmptyPlaceholder()
	{
	}
}
