/// <summary>
/// Flush ignores its context and options arguments and only calls Maintenance.d.
/// </summary>
internal sealed class FlushHelper
{
    internal void Flush(ContextInfo2 context, Options options)
    {
        Maintenance.d();
    }
}
