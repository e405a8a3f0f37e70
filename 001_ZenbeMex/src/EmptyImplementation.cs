/// <summary>
/// Implements I1a with no members and an empty public constructor.
/// </summary>
internal sealed class EmptyImplementation : I1a
{
	public EmptyImplementation()
	{
	}
}
