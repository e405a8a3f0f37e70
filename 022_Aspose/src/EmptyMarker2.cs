/// <summary>
/// Sealed class declaring nothing but an empty public constructor.
/// </summary>
internal sealed class EmptyMarker2
{
	public EmptyMarker2()
	{
	}
}
