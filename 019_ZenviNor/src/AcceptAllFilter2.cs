/// <summary>
/// Reports ready and accepts every read: both methods return true without looking at their
/// arguments.
/// </summary>
internal sealed class AcceptAllFilter2 : IReadinessChecker
{
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsReady()
    {
        return true;
    }

    public bool TryRead(ParseState3 state, ref HandlerChain chain)
    {
        return true;
    }
}
