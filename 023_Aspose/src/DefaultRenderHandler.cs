/// <summary>
/// Wraps a region render in a job and hands it, with the filter sink from contextBox, to
/// RenderDispatcher. Render builds a RenderJob from the mapper, first passing IsEnabled() to an
/// ArrayWriter host. RenderWithTarget builds a PassRequest from the processor and call context.
/// </summary>
internal sealed class DefaultRenderHandler : ImageTargetBase
{
	public DefaultRenderHandler(ImageSource2 source, Context2 context)
		: base(source, context)
	{
	}

	internal override void Render(ImageRegion region, IRegionMapper mapper)
	{
		RenderJob job = new RenderJob(host, mapper);
		if (host is ArrayWriter)
		{
			((ArrayWriter)host).n(IsEnabled());
		}
		RenderDispatcher.d(region, (CoverageBase)job, (IFilterSink)contextBox.d());
	}

	internal override void RenderWithTarget(ImageRegion region, CallContext context, IProcessor processor)
	{
		PassRequest request = new PassRequest(host, processor, context);
		RenderDispatcher.d(region, (CoverageBase)request, (IFilterSink)contextBox.d());
	}
}
