/// <summary>
/// Sealed class with only an empty constructor and no state or behaviour.
/// </summary>
internal sealed class EmptyMarker4
{
	public EmptyMarker4()
	{
	}
}
