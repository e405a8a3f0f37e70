/// <summary>
/// BordersAndShading operation whose Execute runs a border pass, then a shading pass given the
/// stored ITextInfo, both built on evpu().
/// </summary>
internal sealed class DualPassOperation : OperationBase2
{
    public DualPassOperation(OperationContext context, ITextInfo textInfo) : base(LayoutType.BordersAndShading, context, 0)
    {
        this.textInfo = textInfo;
    }

    internal override void Execute()
    {
        BorderPass borderPass = new BorderPass(this.evpu(), false);
        ShadingPass shadingPass = new ShadingPass(this.evpu(), this.textInfo);
        borderPass.Execute();
        shadingPass.Execute();
    }

    private readonly ITextInfo textInfo;
}
