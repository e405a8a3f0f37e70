/// <summary>
/// Holds no state; its only member is an empty public constructor.
/// </summary>
internal sealed class ReservedPlaceholder2
{
	public ReservedPlaceholder2()
	{
	}
}
