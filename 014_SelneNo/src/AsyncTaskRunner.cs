/// <summary>
/// Adapts a caller-supplied delegate to the task base. Execute hands the task state straight to the
/// delegate, and ComputeResult always yields null, so the task carries no result value.
/// </summary>
internal sealed class AsyncTaskRunner : AsyncTaskBase {
    private readonly SelneNo.AsyncTask.AsyncTaskAction action;

    public AsyncTaskRunner(SelneNo.AsyncTask.AsyncTaskAction action) {
        if (action == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522900382), StringTable.GetString(1522900355));
        }

        this.action = action;
    }

    protected override object ComputeResult() {
        return null;
    }

    protected override void Execute(SelneNo.AsyncTask.IAsyncTaskState state) {
        action.Invoke(state);
    }
}
