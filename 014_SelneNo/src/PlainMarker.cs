/// <summary>
/// Empty sealed class with only a public parameterless constructor and no members.
/// </summary>
internal sealed class PlainMarker
{
	public PlainMarker()
	{
	}
}
