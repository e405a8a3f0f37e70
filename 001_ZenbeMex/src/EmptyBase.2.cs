/// <summary>
/// Abstract base with only a protected parameterless constructor.
/// </summary>
internal abstract class EmptyBase
{
	protected EmptyBase() { }
}
