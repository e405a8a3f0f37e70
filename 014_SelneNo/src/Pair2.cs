/// <summary>
/// Holds two values that are set once by the constructor. The setters are private, so the pair
/// cannot change after creation.
/// </summary>
internal sealed class Pair2<TFirst, TSecond>
{
    private TFirst first;
    private TSecond second;

    public Pair2(TFirst first, TSecond second)
    {
        this.SetFirst(first);
        this.SetSecond(second);
    }

    public TFirst GetFirst()
    {
        return this.first;
    }

    private void SetFirst(TFirst value)
    {
        this.first = value;
    }

    public TSecond GetSecond()
    {
        return this.second;
    }

    private void SetSecond(TSecond value)
    {
        this.second = value;
    }
}
