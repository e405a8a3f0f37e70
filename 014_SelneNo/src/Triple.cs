/// <summary>
/// Extends Pair with a third value, which is stored once through a private setter after the base
/// constructor stores the first two.
/// </summary>
internal sealed class Triple<T0, T1, T2> : Pair<T0, T1>
{
    private T2 third;

    // Constructors
    internal Triple(T0 first, T1 second, T2 third) : base(first, second)
    {
        SetThird(third);
    }

    // Methods
    internal T2 GetThird()
    {
        return third;
    }

    private void SetThird(T2 value)
    {
        third = value;
    }
}
