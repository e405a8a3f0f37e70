/// <summary>
/// Mutable generic holder of two values of types T0 and T1. The constructor and Create set both
/// through the setters, and each value can be read or replaced independently afterwards.
/// </summary>
internal sealed class Pair6<T0, T1>
{
    internal Pair6(T0 first, T1 second)
    {
        SetFirst(first);
        SetSecond(second);
    }

    internal static Pair6<T0, T1> Create(T0 first, T1 second)
    {
        return new Pair6<T0, T1>(first, second);
    }

    internal T0 GetFirst()
    {
        return this.first;
    }

    internal void SetFirst(T0 first)
    {
        this.first = first;
    }

    internal T1 GetSecond()
    {
        return this.second;
    }

    internal void SetSecond(T1 second)
    {
        this.second = second;
    }
    private T0 first;
    private T1 second;
}
