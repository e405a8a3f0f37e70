/// <summary>
/// Returns 1, 2, 3 on successive Next calls, incrementing before returning.
/// </summary>
internal sealed class SequenceCounter
{
    private int current;

    public int Next()
    {
        return ++current;
    }
}
