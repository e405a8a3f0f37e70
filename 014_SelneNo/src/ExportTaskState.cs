using SelneNo.Multithreading;
using SelneNo.AsyncTask;
using SelneNo.ProgressManagement;

/// <summary>
/// Represents state of the exporting task
/// </summary>
internal sealed class ExportTaskState : IAsyncTaskState
{
    private readonly InterruptMonitor _interruptMonitor;
    private readonly IProgressSource2 _progressSource;
    private volatile EventType _progressInfo;
    /// <summary>
    /// Initializes a new instance of the <see cref="ExportTaskState"/> class.
    /// </summary>
    /// <param name="interruptMonitor">The interrupt monitor.</param>
    /// <param name="progressSource">The progress source.</param>
    public ExportTaskState(InterruptMonitor interruptMonitor, IProgressSource2 progressSource)
    {
        _interruptMonitor = interruptMonitor;
        _progressSource = progressSource;
    }

    /// <inheritdoc/>
    public bool IsCanceled
    {
        get
        {
            return _interruptMonitor.IsInterrupted;
        }
    }

    /// <inheritdoc/>
    public EventType Progress
    {
        get
        {
            return _progressInfo;
        }
    }

    /// <inheritdoc/>
    public void IndicateProgress(EventType p)
    {
        try
        {
            ProgressHelper.HasEvent(_progressSource, p);
        }
        finally
        {
            _progressInfo = p;
        }
    }
    /// <inheritdoc/>
    public void IncrementProgressMaxValue(int length)
    {
        ProgressHelper.AddToMax(_progressSource, length);
    }
}
