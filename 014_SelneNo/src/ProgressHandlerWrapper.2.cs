/// <summary>
/// Wraps a progress event handler so it can be passed to ProgressEventAdapter together with an
/// event type. The first Create returns null for a null handler, and the second returns null when
/// the source or its progress info is null; otherwise the handler is wrapped and adapted.
/// </summary>
[Label]
internal sealed class ProgressHandlerWrapper : IProgressSource
{
	private SelneNo.ProgressEventHandler handler;
	
	private ProgressHandlerWrapper(SelneNo.ProgressEventHandler progressEventHandler)
	{
		SetProgressEventHandler(progressEventHandler);
	}
	
	public SelneNo.ProgressEventHandler ProgressEventHandler
	{
		get
		{
			return handler;
		}
	}
	
	private void SetProgressEventHandler(SelneNo.ProgressEventHandler value)
	{
		handler = value;
	}
	
	internal static IProgressSource2 Create(int eventType, SelneNo.ProgressEventHandler progressEventHandler)
	{
		if (progressEventHandler == null)
		{
			return null;
		}
		ProgressHandlerWrapper wrapper = new ProgressHandlerWrapper(progressEventHandler);
		return ProgressEventAdapter.Create(eventType, wrapper);
	}
	
	internal static IProgressSource2 Create(int eventType, IProgressSource2 source)
	{
		if (source == null || source.GetProgressInfo() == null)
		{
			return null;
		}
		ProgressHandlerWrapper wrapper = new ProgressHandlerWrapper(source.GetProgressInfo().GetProgressEventHandler());
		return ProgressEventAdapter.Create(eventType, wrapper);
	}
}
