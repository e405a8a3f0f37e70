/// <summary>
/// Sealed class declaring only a parameterless constructor and nothing else.
/// </summary>
internal sealed class EmptyLayerMarker
{
	public EmptyLayerMarker()
	{
	}
}
