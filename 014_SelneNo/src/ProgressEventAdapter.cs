/*
 * Adapts a progress source by copying its handler into a ProgressEventHandlerInfo sized for
 * eventsCount; RaiseEvent forwards each event to that info.
 */
using SelneNo.ProgressManagement;

internal sealed class ProgressEventAdapter : IProgressSource2
{
    private readonly ProgressEventHandlerInfo handlerInfo;

    private ProgressEventAdapter(int eventsCount, IProgressSource source)
    {
        handlerInfo = new ProgressEventHandlerInfo(eventsCount);
        handlerInfo.SetHandler(source.ProgressEventHandler);
    }

    ProgressEventHandlerInfo IProgressSource2.GetProgressInfo()
    {
        return handlerInfo;
    }

    internal static ProgressEventAdapter Create(int eventsCount, IProgressSource source)
    {
        // A null source gives a null adapter, so callers must check before calling RaiseEvent.
        if (source == null)
        {
            return null;
        }

        return new ProgressEventAdapter(eventsCount, source);
    }

    internal void RaiseEvent(EventType eventType)
    {
        handlerInfo.RaiseEvent(eventType);
    }
}
