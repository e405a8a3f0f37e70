/// <summary>
/// Forwards three constructors to jFE unchanged; hFgiFv writes the value of g() into d under
/// gFE.Sequence.
/// </summary>
internal sealed class pFE : jFE
{
    internal pFE(RFg d)
        : base(d)
    {
    }
    public pFE(YFE d, ZFE v, OFE c, byte[] t, byte[] n)
        : base(d, v, c, t, n)
    {
    }
    public pFE(YFE d, ZFE v, int c, OFE t, byte[] n, byte[] B)
        : base(d, v, c, t, n, B)
    {
    }
    public override void hFgiFv(EFg d)
    {
        d.K(gFE.Sequence, g());
    }
}
