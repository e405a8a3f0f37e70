/// <summary>
/// LoadedObject subclass with two private string fields, name and value.
/// </summary>
internal sealed class NamedStringPair : LoadedObject
{
	public NamedStringPair()
	{
	}

	private string name;

	private string value;
}
