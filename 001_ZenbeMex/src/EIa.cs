/// <summary>
/// Immutable holder of two gJa values, a double and a flag.
/// </summary>
internal sealed class EIa
{
    private readonly gJa a;

    private readonly gJa b;

    private readonly double c;

    private readonly bool d;

    internal EIa(gJa a, gJa b, double c, bool d)
    {
        // The constructor's first gJa is returned by f() and its second by e().
        this.b = a;
        this.a = b;
        this.c = c;
        this.d = d;
    }

    internal gJa e()
    {
        return a;
    }

    internal gJa f()
    {
        return b;
    }

    internal double g()
    {
        return c;
    }

    internal bool h()
    {
        return d;
    }
}
