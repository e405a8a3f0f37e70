/// <summary>
/// LGa subclass whose default value is a lone MIa.q. When context.h() holds, LGa1RIe turns a lone
/// MIa.q into MIa.d and returns any other value unchanged. Otherwise it always returns a lone
/// MIa.q.
/// </summary>
internal sealed class XIa : LGa
{
    internal XIa() : base(iEb.i(-612898260), false, new RGa(
        new nMa(new MIa[]
        {
            MIa.q
        })))
    {
    }

    internal override UIa LGa1RId(nMa items, int position, bool first, bool second,
        out int length)
    {
        // Never produces a UIa: it always returns null with length 0.
        length = 0;
        return null;
    }

    protected override RGa LGa1RIh(nMa items, bool flag)
    {
        return new RGa(items);
    }

    protected override RGa LGa1RIe(RGa value, EIa context)
    {
        if (context.h())
        {
            if (value.d() != 1 || !value[0].Qc(MIa.q))
            {
                return value;
            }

            return new RGa(
                new nMa(new MIa[]
                {
                    MIa.d
                }));
        }
        else
        {
            return new RGa(
                new nMa(new MIa[]
                {
                    MIa.q
                }));
        }
    }
}
