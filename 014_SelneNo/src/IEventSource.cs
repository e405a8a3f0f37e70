/*
 * Subscribable source with a version, priority, title, label, timestamp and a settable handler
 * kind. Each handler receives the source itself, so one delegate can serve several sources and
 * tell them apart.
 */
using System;

internal interface IEventSource
{
    void Subscribe(Action<IEventSource> handler);
    void Unsubscribe(Action<IEventSource> handler);
    long GetVersion();
    void SetVersion(long version);
    int GetPriority();
    string GetTitle();
    TaskStatus GetSource();
    TaskErrorKind GetHandler();
    void SetHandler(TaskErrorKind handler);
    string GetLabel();
    void SetLabel(string label);
    long GetTimestamp();
    void Refresh();
}
