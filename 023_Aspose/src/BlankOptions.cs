/// <summary>
/// Holds no state; its only member is an empty public constructor.
/// </summary>
internal sealed class BlankOptions
{
	public BlankOptions()
	{
	}
}
