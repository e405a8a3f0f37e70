/// <summary>
/// Base for tasks whose subclass builds a GroupShape4 in BuildResult. Run stores that result, or on
/// any exception logs a warning with the exception message, marks the task failed and stores null.
/// Before Run, GetResult returns null and HasFailed returns false, and a later successful Run
/// doesn't clear the failed flag.
/// </summary>
internal abstract class ProcessingTask {
    private GroupShape4 result;
    private bool failed;
    private readonly bool required;
    private readonly RenderOptions context;
    protected abstract GroupShape4 BuildResult();
    protected ProcessingTask(RenderOptions context, bool required) {
        this.context = context;
        this.required = required;
    }
    internal void Run() {
        try {
            SetResult(BuildResult());
        } catch (System.Exception ex) {
            GetWarningLog().Log(LogLevel.Warning, DiagnosticCode.ProcessingFailed, StringTable.GetString(1247104769), ex.Message);
            SetFailed(true);
            SetResult(null);
        }
    }
    public GroupShape4 GetResult() {
        return result;
    }
    private void SetResult(GroupShape4 value) {
        result = value;
    }
    public bool HasFailed() {
        return failed;
    }
    /// <summary>
    /// Subclasses can also mark the task failed themselves when BuildResult returns normally.
    /// </summary>
    protected void SetFailed(bool value) {
        failed = value;
    }
    protected bool IsRequired() {
        return required;
    }
    protected RenderOptions GetContext() {
        return context;
    }
    protected PageImageInfo GetServices() {
        return GetContext().GetPageImageInfo();
    }
    protected IWarningSink GetWarningLog() {
        return GetContext().GetWarningSink();
    }
}
