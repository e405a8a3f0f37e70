/// <summary>
/// Holds no state and does nothing beyond its empty constructor.
/// </summary>
internal sealed class EmptyState4
{
	public EmptyState4()
	{
	}
}
