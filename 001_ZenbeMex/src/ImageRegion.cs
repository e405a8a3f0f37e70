/// <summary>
/// vuc built on the context's Image resource entry. It emits its Border3 through a BlockEmitter on
/// eqbr() before the base emission.
/// </summary>
internal sealed class ImageRegion : vuc
{
    private readonly Border3 border;

    internal ImageRegion(DocumentContext context, Border3 border)
      : base(context.GetTables().brer(ResourceKind.Image))
    {
        this.border = border;
    }

    internal override void admr(ByteEmitter emitter)
    {
        BlockEmitter blockEmitter = new BlockEmitter(this.eqbr());
        blockEmitter.EmitBlock(this.border);
        base.admr(emitter);
    }
}
