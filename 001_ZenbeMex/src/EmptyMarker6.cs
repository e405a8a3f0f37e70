/// <summary>
/// Empty class with only a parameterless constructor and no state.
/// </summary>
internal sealed class EmptyMarker6
{
	public EmptyMarker6()
	{
	}
}
