/// <summary>
/// Mutable pair of Pba values: the constructor sets both, c and d replace first and second, and e
/// and f read them. ToString renders "(first, second)" by calling ToString on each, so both must be
/// non-null.
/// </summary>
internal sealed class Nba
{
    private Pba second;

    private Pba first;

    internal Nba(Pba first, Pba second)
    {
        this.first = first;
        this.second = second;
    }

    internal void c(Pba value)
    {
        this.first = value;
    }

    [cgb]
    internal Pba e()
    {
        return this.first;
    }

    internal void d(Pba value)
    {
        this.second = value;
    }

    [cgb]
    internal Pba f()
    {
        return this.second;
    }

    public override string ToString()
    {
        return string.Format("({0}, {1})", (object)this.e().ToString(), (object)this.f().ToString());
    }
}
