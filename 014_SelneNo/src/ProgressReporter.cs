/*
 * Adapts an InterruptMonitor and an IProgressSource to IAsyncTaskState. Cancellation is read from
 * the monitor, while progress steps and range growth go to ProgressTracker for that source.
 */
using System;
using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.Multithreading;
using SelneNo.ProgressManagement;

internal sealed class ProgressReporter : IAsyncTaskState
{
    private readonly InterruptMonitor interruptMonitor;
    private readonly IProgressSource progressSource;
    /// <summary>
    /// Marked volatile so that a thread polling Progress sees the latest value written by
    /// IndicateProgress.
    /// </summary>
    private volatile EventType progress;

    public ProgressReporter( InterruptMonitor monitor, IProgressSource source )
    {
        interruptMonitor = monitor;
        progressSource = source;
    }

    public bool IsCanceled
    {
        get
        {
            return interruptMonitor.IsInterrupted;
        }
    }

    public EventType Progress
    {
        get
        {
            return progress;
        }
    }

    /// <summary>
    /// The finally records the event type even when raising the event throws.
    /// </summary>
    public void IndicateProgress( EventType eventType )
    {
        try
        {
            ProgressTracker.TryRaiseProgressEvent( progressSource, eventType );
        }
        finally
        {
            progress = eventType;
        }
    }

    public void IncrementProgressMaxValue( int value )
    {
        ProgressTracker.TryExtendProgressRange( progressSource, value );
    }
}
