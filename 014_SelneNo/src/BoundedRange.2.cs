/// <summary>
/// Holds a start slice, an end slice and a long step, each fixed once by the constructor.
/// </summary>
internal sealed class BoundedRange<T>
{
    public readonly ArraySlice<T> Start;
    public readonly ArraySlice<T> End;
    public readonly long Step;

    public BoundedRange(ArraySlice<T> start, ArraySlice<T> end, long step)
    {
        Start = start;
        End = end;
        Step = step;
    }
}
