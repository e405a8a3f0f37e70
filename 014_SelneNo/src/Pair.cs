/// <summary>
/// Holds two values that are set once in the constructor through private setters. They are read
/// back through virtual getters, which Triple builds on to add a third value.
/// </summary>
internal class Pair<T0, T1>
{
    private T0 first;
    private T1 second;

    // Constructors
    internal Pair(T0 first, T1 second)
    {
        SetFirst(first);
        SetSecond(second);
    }

    // Methods
    internal virtual T0 GetFirst()
    {
        return first;
    }

    private void SetFirst(T0 value)
    {
        first = value;
    }

    internal virtual T1 GetSecond()
    {
        return second;
    }

    private void SetSecond(T1 value)
    {
        second = value;
    }
}
