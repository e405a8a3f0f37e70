/// <summary>
/// Picks a node type from the element's runtime kind (text, image, shape or group), builds it from
/// hdj.d() and renders the element through it. The hdj field is restored in a finally block, even
/// when rendering throws. Any other context produces no output.
/// </summary>
internal sealed class ElementDispatcher : HandleSource
{
	public ElementDispatcher(HandleSource.RendererArgs args) : base(args)
	{
	}

	public override void DispatchRender(ReadContext context, ValueSink sink)
	{
		if ((object)context is ElementBase2 element)
		{
			Layer savedLayer = hdj;
			try
			{
				if (element is TextElement)
				{
					new PassthroughNode(hdj.d()).RenderRecords(element, sink);
				}
				else if (element is ImageElement)
				{
					new WrappedNode(hdj.d()).RenderRecords(element, sink);
				}
				else if (element is ShapeElement)
				{
					new TableWrapper(hdj.d()).RenderRecords(element, sink);
				}
				else if (element is GroupElement)
				{
					new HandleWrapper3(hdj.d()).RenderRecords(element, sink);
				}
			}
			finally
			{
				hdj = savedLayer;
			}
		}
	}
}
