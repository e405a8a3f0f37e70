/// <summary>
/// Holds no state and has only an empty public constructor.
/// </summary>
internal sealed class Placeholder4
{
	public Placeholder4()
	{
	}
}
