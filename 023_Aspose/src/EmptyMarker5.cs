/// <summary>
/// Holds no state or behaviour beyond its parameterless constructor.
/// </summary>
internal sealed class EmptyMarker5
{
	public EmptyMarker5()
	{
	}
}
