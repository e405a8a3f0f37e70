/// <summary>
/// Abstract base with no members; its protected constructor allows only derived instances.
/// </summary>
internal abstract class EmptyBase
{
	protected EmptyBase()
	{
	}
}
