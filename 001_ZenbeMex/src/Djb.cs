/// <summary>
/// Builds a Cjb from an int, or copies another's two parts. ToString puts a fixed prefix before the
/// formatted j() value.
/// </summary>
internal sealed class Djb : Cjb
{
    public Djb(int value) : base(Cjb.e(value), Cjb.d(value))
    {
    }

    public Djb(Cjb source) : base(source.h(), source.i())
    {
    }

    public override string ToString()
    {
        return iEb.i(-612738576) + this.j().ToString(iEb.i(-612978629));
    }
}
