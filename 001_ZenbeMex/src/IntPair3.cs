/// <summary>
/// Immutable holder of two integers, read back through GetFirst and GetSecond.
/// </summary>
internal sealed class IntPair3
{
    private readonly int first;
    private readonly int second;

    internal IntPair3(int first, int second)
    {
        this.first = first;
        this.second = second;
    }

    internal int GetFirst() => this.first;

    internal int GetSecond() => this.second;
}
