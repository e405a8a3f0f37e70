/// <summary>
/// Copies another handle's name, and prefixes a fixed string-table text to that name in ToString.
/// </summary>
internal sealed class Wrapper : NameHandle
{
    public Wrapper(NameHandle d) : base(d.GetName())
    {
    }

    public override string ToString()
    {
        return StringTable2.Lookup(-2077942774) + this.GetName();
    }
}
