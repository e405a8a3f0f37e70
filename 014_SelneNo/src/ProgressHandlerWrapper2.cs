/*
 * Adapts an IProgressSource2 to IProgressSource by registering the watcher's handler under one
 * event id and forwarding DispatchEvent calls to that registration.
 */
using SelneNo.ProgressManagement;

/// <summary>
/// Represents a task wrapper
/// </summary>
internal sealed class ProgressHandlerWrapper2 : IProgressSource
{
    private readonly ProgressEventHandlerInfo progressEventHandlerInfo;

    private ProgressHandlerWrapper2(int eventId, IProgressSource2 taskWatcher)
    {
        this.progressEventHandlerInfo = new ProgressEventHandlerInfo(eventId);
        this.progressEventHandlerInfo.AddDelegate(taskWatcher.ProgressEventHandler);
    }

    ProgressEventHandlerInfo IProgressSource.ProgressEventHandlerInfo
    {
        get { return this.progressEventHandlerInfo; }
    }

    /// <summary>
    /// Returns null when there is no watcher, so a caller must check before calling DispatchEvent.
    /// </summary>
    internal static ProgressHandlerWrapper2 Create(int eventId, IProgressSource2 taskWatcher)
    {
        return taskWatcher != null ? new ProgressHandlerWrapper2(eventId, taskWatcher) : null;
    }

    internal void DispatchEvent(EventType eventType)
    {
        this.progressEventHandlerInfo.NotifyProgress(eventType);
    }
}
