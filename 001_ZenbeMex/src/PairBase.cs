/// <summary>
/// Base holding two read-only integers set by subclasses; the factor returns 1 unless overridden.
/// </summary>
internal class PairBase
{
    internal readonly int First;
    internal readonly int Second;

    protected PairBase(int first, int second)
    {
        this.First = first;
        this.Second = second;
    }

    internal virtual int GetDefaultFactor()
    {
        return 1;
    }
}
