/*
 * Disposable async work item that reports its priority, starts at a thread priority and takes a
 * worker callback.
 */
using System;
using System.Threading;

internal interface IAsyncWorkItem : IAsyncResult, IDisposable
{
    ExecutionOptions Priority();
    void Trace(ExecutionOptions options);
    void Start(ThreadPriority priority);
    void SetCallback(Worker worker);
}
