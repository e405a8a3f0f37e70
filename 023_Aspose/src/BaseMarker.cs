/// <summary>
/// Abstract type with no members beyond a protected empty constructor.
/// </summary>
internal abstract class BaseMarker
{
	protected BaseMarker()
	{
	}
}
