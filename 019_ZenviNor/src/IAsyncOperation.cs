/*
 * Contract for a pausable, waitable operation that is also an IAsyncResult and IDisposable,
 * exposing running, faulted and aborted status, its error, its result and a completion callback.
 */
using System;
using System.Threading;

interface IAsyncOperation: IAsyncResult, IDisposable
{
    ElementHandler2 GetState();

    void SetState(ElementHandler2 state);

    bool IsAborted();

    bool IsFaulted();

    bool IsRunning();

    System.Exception GetError();

    object GetResult();

    void Wait();

    void Wait(System.Threading.ThreadPriority priority);

    void Resume();

    void Pause();

    void Complete(CompletionCallback callback);
}
