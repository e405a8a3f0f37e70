/// <summary>
/// Layout metrics with a fixed string-table name. Clone copies through the private copy
/// constructor, and Union and Intersection return the base RotateEdges and ReflectEdges results
/// cast back to NamedStyle.
/// </summary>
internal sealed class NamedStyle : LayoutMetrics3
{
    internal NamedStyle() : base(StringTable.Get(1247732611))
    {
    }

    private NamedStyle(NamedStyle other) : base(other)
    {
    }

    public override object Clone()
    {
        return new NamedStyle(this);
    }

    internal NamedStyle Union(LengthValue2 length, bool flag)
    {
        return (NamedStyle)this.RotateEdges(length, flag);
    }

    internal NamedStyle Intersection(LengthValue2 length, bool flag)
    {
        return (NamedStyle)this.ReflectEdges(length, flag);
    }
}
