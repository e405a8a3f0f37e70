/// <summary>
/// Negates another predicate's Test result; instances are built only through Of, because the
/// constructor is private.
/// </summary>
internal sealed class NotPredicate<T0> : IPredicate<T0>
{
    private readonly IPredicate<T0> state;

    private NotPredicate(IPredicate<T0> state)
    {
        this.state = state;
    }

    internal static NotPredicate<T0> Of(IPredicate<T0> state)
    {
        IPredicate<T0> v = state;
        var v1 = new NotPredicate<T0>(v);
        return v1;
    }

    public bool Test(T0 oneT)
    {
        NotPredicate<T0> v = this;
        bool v1 = !v.state.Test(oneT);
        return v1;
    }
}
