/// <summary>
/// Process-wide counter that starts at zero. SetCounter replaces the value rather than adding to
/// it.
/// </summary>
internal static class GlobalCounter

{
    private static int counter;

    static GlobalCounter()
    {
        SetCounter(0);
    }

    internal static int GetCounter()
    {
        return counter;
    }

    internal static void SetCounter(int value)
    {
        counter = value;
    }
}
