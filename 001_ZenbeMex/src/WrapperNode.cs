/// <summary>
/// An ebh built from a ChartContext that adds nothing to its base.
/// </summary>
internal sealed class WrapperNode : ebh
{
	internal WrapperNode(ChartContext context)
		: base(context)
	{
	}
}
