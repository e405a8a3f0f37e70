/// <summary>
/// Empty sealed class with only a parameterless constructor and no members.
/// </summary>
internal sealed class DefaultMarkerStub
{
	public DefaultMarkerStub()
	{
	}
}
