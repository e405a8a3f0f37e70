/*
 * Tracks one asynchronous task. Cancellation is read live from the interrupt monitor. Each
 * progress value set by the worker goes to the callback and is also kept for later reads. Elapsed
 * time counts from construction.
 */
using System.Diagnostics;
using Aspose.PSD.AsyncTask;
using Aspose.PSD.Multithreading;

/// <summary>
/// State of an asynchronous task that reports its progress.
/// </summary>
internal sealed class AsyncTaskState : IAsyncTaskState
{
    private readonly InterruptMonitor interruptMonitor;
    private readonly ProgressCallback progressCallback;
    private readonly Stopwatch stopwatch;
    /// <summary>
    /// Volatile, so a Progress read on another thread sees the latest value SetProgress stored.
    /// </summary>
    private volatile int progress;

    public AsyncTaskState(InterruptMonitor interruptMonitor, ProgressCallback progressCallback)
    {
        this.interruptMonitor = interruptMonitor;
        this.progressCallback = progressCallback;
        stopwatch = Stopwatch.StartNew();
    }

    public bool IsCanceled
    {
        get
        {
            return interruptMonitor.IsInterrupted;
        }
    }

    public AsyncTaskProgress Progress
    {
        get
        {
            // Each read builds a new snapshot pairing the stored progress with the stopwatch time
            // at that moment.
            return new AsyncTaskProgress(progress, stopwatch.Elapsed);
        }
    }

    public void SetProgress(int value)
    {
        // The value is stored in finally, so it is kept even when the callback throws, and the
        // exception still reaches the caller.
        try
        {
            progressCallback(value);
        }
        finally
        {
            progress = value;
        }
    }
}
