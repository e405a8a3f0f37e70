/// <summary>
/// Sealed class with only an empty constructor; it holds no state.
/// </summary>
internal sealed class EmptyStateRecord
{
	public EmptyStateRecord()
	{
	}
}
