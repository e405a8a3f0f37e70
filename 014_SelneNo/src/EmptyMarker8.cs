/// <summary>
/// A class with no members besides a public parameterless constructor.
/// </summary>
internal sealed class EmptyMarker8
{
	public EmptyMarker8()
	{
	}
}
