/// <summary>
/// Abstract StreamBase2 subclass whose constructor forwards all five arguments to the base
/// unchanged.
/// </summary>
internal abstract class ContextBase : StreamBase2<ft>
{
	protected ContextBase(ArrayReader reader, CallContext context, IProcessor processor, ft value, ImageRegion region) : base(reader, context, processor, value, region)
	{
	}
}
