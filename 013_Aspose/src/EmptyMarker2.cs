/// <summary>
/// Sealed class with no fields or members beyond an empty public constructor.
/// </summary>
internal sealed class EmptyMarker2
{
	public EmptyMarker2()
	{
	}
}
