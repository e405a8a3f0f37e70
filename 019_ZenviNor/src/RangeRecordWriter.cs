/// <summary>
/// Loads a fill-region record's brush, using its key and active flag, then its image, into the
/// render state. The derived WriteTail runs after that.
/// </summary>
internal abstract class RangeRecordWriter : DelegatingRecordVisitor
{
    protected abstract void WriteTail(RenderState11 state);

    public override void Process(PacketHeader3 header, RenderState11 state)
    {
        FillRegionKey key = (FillRegionKey)header;

        state.LoadBrush(key.GetKey(), key.IsActive());
        state.LoadImage(key.Value());

        this.WriteTail(state);
    }
}
