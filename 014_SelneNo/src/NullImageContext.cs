/// <summary>
/// A stateless class whose only member is a public parameterless constructor.
/// </summary>
internal sealed class NullImageContext
{
	public NullImageContext()
	{
	}
}
