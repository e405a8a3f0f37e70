/// <summary>
/// Class with no fields or behavior, only a parameterless constructor.
/// </summary>
internal sealed class EmptyStateHolder
{
	public EmptyStateHolder()
	{
	}
}
