/// <summary>
/// Carries no state, and its only constructor takes no arguments and does nothing.
/// </summary>
internal sealed class EmptyReader
{
    public EmptyReader()
    {
    }
}
