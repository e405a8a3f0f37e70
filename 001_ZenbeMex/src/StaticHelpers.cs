/// <summary>
/// Sealed class with only a private constructor, so no instance can be created outside it.
/// </summary>
internal sealed class StaticHelpers
{
	private StaticHelpers()
	{
	}
}
