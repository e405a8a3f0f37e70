/*
 * Declares a disposable session with start, delayed start, stop and pause, plus add and remove
 * pairs for progress and completed handlers.
 */
using System;

internal interface ITimelineEvents : ISession, IDisposable
{
    void Start();
    void StartAfter(double delay);
    void Stop();
    void Pause();
    void AddProgressHandler(EventHandler<EventArgs> handler);
    void RemoveProgressHandler(EventHandler<EventArgs> handler);
    void AddCompletedHandler(EventHandler<EventArgs> handler);
    void RemoveCompletedHandler(EventHandler<EventArgs> handler);
    /// <summary>
    /// These four overloads repeat the earlier ones for EventHandler&lt;DurationEventArgs&gt;, and
    /// the compiler chooses between them from the static delegate type of the argument.
    /// </summary>
    void AddProgressHandler(EventHandler<DurationEventArgs> handler);
    void RemoveProgressHandler(EventHandler<DurationEventArgs> handler);
    void AddCompletedHandler(EventHandler<DurationEventArgs> handler);
    void RemoveCompletedHandler(EventHandler<DurationEventArgs> handler);
}
