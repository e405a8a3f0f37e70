/// <summary>
/// Sealed class whose only member is an empty parameterless constructor.
/// </summary>
internal sealed class EmptyHelper3
{
	public EmptyHelper3()
	{
	}
}
