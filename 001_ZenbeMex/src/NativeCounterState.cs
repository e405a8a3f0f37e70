/// <summary>
/// Pairs an int count with a NativeRange and a private int that callers cannot set but that still
/// takes space in the layout.
/// </summary>
internal struct NativeCounterState
{
    public int Count;
    public NativeRange Range;
    private int reserved;
}
