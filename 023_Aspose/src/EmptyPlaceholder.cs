/// <summary>
/// A stateless class that has only a public parameterless constructor.
/// </summary>
internal sealed class EmptyPlaceholder
{
	public EmptyPlaceholder()
	{
	}
}
