/// <summary>
/// Holds three values of independent types. The constructor sets them through private setters, so
/// outside code can read them but not replace them. A value of reference type can still be changed
/// through its own members.
/// </summary>
internal sealed class Triple<T1, T2, T3>
{
    private T1 first;
    private T2 second;
    private T3 third;

    public Triple(T1 first, T2 second, T3 third)
    {
        this.First(first);
        this.Second(second);
        this.Third(third);
    }

    public T1 First()
    {
        return this.first;
    }

    private void First(T1 val)
    {
        this.first = val;
    }

    public T2 Second()
    {
        return this.second;
    }

    private void Second(T2 val)
    {
        this.second = val;
    }

    public T3 Third()
    {
        return this.third;
    }

    private void Third(T3 val)
    {
        this.third = val;
    }
}
