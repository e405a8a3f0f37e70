/// <summary>
/// Context that only passes an inner context to the base constructor.
/// </summary>
internal sealed class WrappedCodec : ContextBase
{
	internal WrappedCodec(ContextBase inner)
		: base(inner)
	{
	}
}
