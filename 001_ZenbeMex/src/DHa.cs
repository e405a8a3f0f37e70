/// <summary>
/// zHa1RIb is false when h().i() holds without h().j(); otherwise it is true exactly when
/// source.xOa1RIf(f()) is non-null.
/// </summary>
internal sealed class DHa : BHa
{
    internal DHa(HKa owner, string name) : base(owner, name,  null, null)
    {
    }

    internal override bool zHa1RIb(xOa source, vJa context)
    {
        if (h().i() && !h().j())
        {
            return false;
        }
        return source.xOa1RIf(f()) != null;
    }
}
