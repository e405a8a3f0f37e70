/// <summary>
/// Prefix test that matches when the text read for f() starts with g().
/// </summary>
internal sealed class EHa : BHa
{
    internal EHa(HKa a, string b, string c)
        : base(a, b, iEb.i(-612478227), c)
    {
    }

    internal override bool zHa1RIb(xOa a, vJa b)
    {
        if (h().i() && !h().j())
        {
            return false;
        }

        if (g().Length == 0)
        {
            return false;
        }

        string text = a.xOa1RIf(f());
        if (text == null || text.Length < g().Length)
        {
            return false;
        }

        // Compared with VO.aa when yHa.j(f()) holds, otherwise by exact equality; an empty g()
        // never matches.
        string value = text.Substring(0, g().Length);
        if (yHa.j(f()))
        {
            return VO.aa(value, g());
        }

        return value == g();
    }
}
