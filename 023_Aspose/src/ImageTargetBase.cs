/// <summary>
/// Holds a host context and a boxed image source, and renders regions through RenderDispatcher.
/// When NoOpPredicates.Reject holds for the source, each render method wraps the observer in an
/// adapter. It then builds a job around the host and that observer. Afterward it disposes the
/// observer if it is disposable, and that includes the caller's own observer when no wrapper was
/// made. Target is null whenever the host returns none.
/// </summary>
internal class ImageTargetBase
{
	protected readonly Context2 host;
	protected readonly ContentHolder<ImageSource2> contextBox;
	private bool enabled;

	public ImageTargetBase(ImageSource2 array, Context2 color)
	{
		contextBox = new ContentHolder<ImageSource2>(array);
		host = color;
	}

	[FieldOrProperty]
	public CallContext Target
	{
		get
		{
			if (!HasTarget()) return null;
			return host.CEiFd();
		}
	}

	public bool HasTarget()
	{
		return host.CEiFd() != null;
	}

	public Context2 GetHost()
	{
		return host;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	internal virtual void Render(ImageRegion aRect, IRegionMapper aImageObserver)
	{
		IRegionMapper imageObserver = aImageObserver;
		var brush = contextBox.d();
		if (NoOpPredicates.Reject(brush))
		{
			// BitCursor observers get a BlockCopier, and every other observer gets a BlockBase2.
			var gImageObserver = aImageObserver as BitCursor;
			if (gImageObserver == null)
				imageObserver = new BlockBase2(brush, aRect, aImageObserver);
			else
				imageObserver = new BlockCopier(brush, aRect, gImageObserver);
		}

		try
		{
			var xnaSpriteBatch = new RenderJob(host, imageObserver);
			RenderDispatcher.d(aRect, xnaSpriteBatch, brush);
		}
		finally
		{
			// Disposal runs even if dispatch throws.
			if (imageObserver is System.IDisposable) ((System.IDisposable)imageObserver).Dispose();
		}
	}

	internal virtual void RenderWithTarget(ImageRegion region, CallContext target, IProcessor xnaImageObserver)
	{
		var imageObserver = xnaImageObserver;
		var brush = contextBox.d();
		// Without a target, no wrapper is made even when the predicate holds.
		if (NoOpPredicates.Reject(brush) && target != null)
			imageObserver = new OptionsWrapper(brush, region, target, xnaImageObserver);

		try
		{
			var xnaSpriteBatch = new PassRequest(host, imageObserver, target);
			RenderDispatcher.d(region, xnaSpriteBatch, brush);
		}
		finally
		{
			if (imageObserver is System.IDisposable) ((System.IDisposable)imageObserver).Dispose();
		}
	}
}
