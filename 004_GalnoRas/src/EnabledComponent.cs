/// <summary>
/// Base component with an enabled flag that starts true and only subclasses can change, an empty
/// overridable Reset and error reporting.
/// </summary>
internal class EnabledComponent
{
    private bool enabled;

    public EnabledComponent()
    {
        this.SetEnabled(true);
    }

    public bool IsEnabled() => this.enabled;

    protected void SetEnabled(bool value) => this.enabled = value;

    public virtual void Reset()
    {
    }

    internal void LogFormat(string format, string[] parameters)
    {
        ErrorReporter2.Report(format, parameters);
    }
}
