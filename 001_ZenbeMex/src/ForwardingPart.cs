/// <summary>
/// RUziFd passes m().O() with null to b().HUziFm, then forwards the context to b().HUziFO.
/// </summary>
internal sealed class ForwardingPart : PUz
{
    internal ForwardingPart(HUz owner, oUz options)
        : base(owner, options)
    {
    }

    public override void RUziFd(dUt context)
    {
        this.b().HUziFm(this.m().O(), null);
        this.b().HUziFO(context);
    }
}
