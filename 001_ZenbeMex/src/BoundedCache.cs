/// <summary>
/// Passes enabled and context to the base with a fixed CmykToRgbConverter(8, null).
/// </summary>
internal sealed class BoundedCache : CachePolicyBase
{
	public BoundedCache(bool enabled, OperationContext context)
		: base(enabled, context, new CmykToRgbConverter(8, null))
	{
	}
}
