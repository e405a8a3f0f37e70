internal sealed class AsyncTaskRunner : AsyncWorkItem
{
    /// <summary>
    /// The wrapped function
    ///  </summary>
    private readonly Aspose.PSD.AsyncTask.AsyncTaskFunc function;

    private object result;

    /// <summary>
    /// Initializes a new instance of the <see cref="AsyncTaskRunner" /> class.  </summary>
    /// <param name="function">The async task function.  </param>
    /// <exception cref="T:System.ArgumentNullException">The method is NULL.</exception>
    public AsyncTaskRunner(Aspose.PSD.AsyncTask.AsyncTaskFunc function)
    {
        if (function == null)
        {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109574371),
                                                   StringTable.DecodeString(2109574382));
        }

        this.function = function;
    }

    protected override object ComputeResult()
    {
        return result;
    }

    /// <summary>
    /// The entry point of the task
    ///  </summary>
    /// <param name="state">The state  </param>
    protected override void Execute(Aspose.PSD.AsyncTask.IAsyncTaskState state)
    {
        result = function(state);
    }
}
