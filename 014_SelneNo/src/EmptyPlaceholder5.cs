/// <summary>
/// Holds no state and does nothing beyond its empty constructor.
/// </summary>
internal sealed class EmptyPlaceholder5
{
	public EmptyPlaceholder5()
	{
	}
}
