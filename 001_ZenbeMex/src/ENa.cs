/// <summary>
/// NMa override in which NMa1RIa adds one CLa and then runs NMa.c, and NMa1RIb adds two CLa
/// entries.
/// </summary>
internal sealed class ENa : NMa
{
    public ENa()
    {
    }

    protected override void NMa1RIa(yOa a, hJa b)
    {
        b.g(new CLa(iEb.i(-612475774), (MIa)MIa.ia));
        NMa.c(a, b, false);
    }

    protected override void NMa1RIb(yOa a, hJa b)
    {
        b.g(new CLa(iEb.i(-612898678), (MIa)new gKa(0.83, (gMa)7)));
        b.g(new CLa(iEb.i(-612903248), (MIa)MIa.y));
    }
}
