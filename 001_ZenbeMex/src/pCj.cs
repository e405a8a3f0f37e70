/// <summary>
/// Implements sCniFt by passing the B and b values of v to m.
/// </summary>
internal sealed class pCj : FCj
{
    public pCj(ICj owner) : base(owner) { }

    public override void sCniFt()
    {
        this.m(this.v.B, this.v.b);
    }
}
