/// <summary>
/// Both Emit forms wrap the index writer or buffer encoder in a command built from byi. They run it
/// over the whole region through WorkPartitioner.RunWhole with this.v.d().
/// </summary>
internal sealed class ResultWriter : BindingHandle
{
    public ResultWriter(RasterImageBase image, IStreamProcessor processor)
        : base(image, processor)
    {
    }

    internal override void Emit(BlockRegion region, IIndexWriter writer)
    {
        BU command = new BU(byi, writer);
        WorkPartitioner.RunWhole(region, command, this.v.d());
    }

    internal override void Emit(BlockRegion region, ComponentList components, IBufferEncoder encoder)
    {
        DrawCommand command = new DrawCommand(byi, encoder, components);
        WorkPartitioner.RunWhole(region, command, this.v.d());
    }
}
