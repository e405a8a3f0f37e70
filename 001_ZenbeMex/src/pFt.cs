/// <summary>
/// Reads three integers from an NF4 through m(), O() and u(), each taken as its QC1's U() value or
/// 0 when that is null, and ToString joins them with strings from YFP.O.
/// </summary>
internal sealed class pFt
{
    private readonly NF4 source;

    public pFt(NF4 source)
    {
        this.source = source;
    }

    public int v()
    {
        return ValueOf(source.m());
    }

    public int c()
    {
        return ValueOf(source.O());
    }

    public int t()
    {
        return ValueOf(source.u());
    }

    public override string ToString()
    {
        return v() + YFP.O(-745830588) + c().ToString(YFP.O(-746246550)) + t().ToString(YFP.O(-746246550));
    }

    private static int ValueOf(QC1 value)
    {
        if (value != null)
        {
            return value.U();
        }
        return 0;
    }
}
