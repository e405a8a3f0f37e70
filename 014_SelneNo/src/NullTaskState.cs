/// <summary>
/// Task state that does nothing: it never reports cancellation, always reports Initialization as
/// its progress, and ignores every progress update.
/// </summary>
internal sealed class NullTaskState : SelneNo.AsyncTask.IAsyncTaskState
{
    public NullTaskState()
    {
    }

    public bool IsCanceled
    {
        get
        {
            return false;
        }
    }

    SelneNo.ProgressManagement.EventType SelneNo.AsyncTask.IAsyncTaskState.Progress
    {
        get
        {
            return SelneNo.ProgressManagement.EventType.Initialization;
        }
    }

    public void IndicateProgress(SelneNo.ProgressManagement.EventType eventType)
    {
    }

    public void IncrementProgressMaxValue(int value)
    {
    }
}
