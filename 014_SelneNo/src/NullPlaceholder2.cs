/// <summary>
/// An empty class with no state and only a parameterless constructor.
/// </summary>
[Label]
internal sealed class NullPlaceholder2
{
	public NullPlaceholder2()
	{
	}
}
