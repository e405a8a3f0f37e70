/// <summary>
/// Builds a kkp under a fixed StringTable2 name, either empty, from four doubles given to cjoi,
/// cjoj, cjol and cjon, or from an AttributeBuilder given to cjoj.
/// </summary>
internal sealed class Coordinate : kkp
{
    internal Coordinate():base(StringTable2.Lookup(-2076194039))
    {
    }
    internal Coordinate(double d, double e, double x, double y) : this()
    {
        cjoi(d);
        cjoj(e);
        cjol(x);
        cjon(y);
    }
    internal Coordinate(AttributeBuilder d) : this()
    {
        cjoj(d);
    }
    private Coordinate(Coordinate d):base(d)
    {
    }
    /// <summary>
    /// Goes through the copy constructor so the copy keeps this type.
    /// </summary>
    public override object Clone()
    {
        return new Coordinate(this);
    }
    /// <summary>
    /// Both helpers cast the base result back to Coordinate.
    /// </summary>
    internal Coordinate WithX(LayoutContext5 d, bool e)
    {
        return (Coordinate)cjoi(d, e);
    }
    internal Coordinate WithY(LayoutContext5 d, bool e)
    {
        return (Coordinate)cjoj(d, e);
    }
}
