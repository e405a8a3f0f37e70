/// <summary>
/// WOa subclass with a fixed base string. Its constructors either set four values through s, t, u
/// and v or copy from an MLa via n. WOa1RIj clones through the copy constructor, and a and b cast
/// the base k and l results to XOa.
/// </summary>
internal sealed class XOa : WOa
{
    internal XOa() : base(iEb.i(-612486646))
    {
    }

    internal XOa(double first, double second, double third, double fourth) : this()
    {
        this.s(first);
        this.t(second);
        this.u(third);
        this.v(fourth);
    }

    internal XOa(MLa source) : this()
    {
        this.n(source);
    }

    private XOa(XOa other) : base(other)
    {
    }

    public override object WOa1RIj()
    {
        return new XOa(this);
    }

    internal XOa a(VOa argument, bool flag)
    {
        return (XOa)this.k(argument, flag);
    }

    internal XOa b(VOa argument, bool flag)
    {
        return (XOa)this.l(argument, flag);
    }
}
