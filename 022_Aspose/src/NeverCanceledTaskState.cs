/// <summary>
/// Task state that never reports cancellation and discards every SetProgress call. On each read it
/// returns a new progress value built from 0 and TimeSpan.Zero.
/// </summary>
internal sealed class NeverCanceledTaskState : Aspose.PSD.AsyncTask.IAsyncTaskState
{
    public NeverCanceledTaskState()
    {
    }
    public bool IsCanceled
    {
        get
        {
            return false;
        }
    }
    
    public Aspose.PSD.AsyncTask.AsyncTaskProgress Progress
    {
        get
        {
            return new Aspose.PSD.AsyncTask.AsyncTaskProgress(0, System.TimeSpan.Zero);
        }
    }
    
    public void SetProgress(int progressPercentage)
    {
    }
}
