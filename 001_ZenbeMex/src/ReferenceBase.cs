/// <summary>
/// Abstract base that only subclasses can instantiate, carrying a single assembly-visible
/// ItemContainer reference named target.
/// </summary>
internal abstract class ReferenceBase
{
	protected ReferenceBase()
	{
	}

	internal ItemContainer target;
}
