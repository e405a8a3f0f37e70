/// <summary>
/// A SerializedSettings subclass that adds no members of its own.
/// </summary>
internal sealed class NullHandler : SerializedSettings
{
	public NullHandler()
	{
	}
}
