/// <summary>
/// A readiness checker whose IsReady always returns false.
/// </summary>
internal sealed class NoOpRule
    : IReadinessChecker
{
    public bool IsReady()
    {
        return false;
    }
}
