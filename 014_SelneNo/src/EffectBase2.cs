/// <summary>
/// Abstract base with only a protected constructor, so only subclasses can create it.
/// </summary>
internal abstract class EffectBase2 : Sentinel
{
	protected EffectBase2()
	{
	}
}
