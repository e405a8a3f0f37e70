/// <summary>
/// Casts each header to ImageNode, loads its brush into the state by key and active flag, then lets
/// the subclass write the body.
/// </summary>
internal abstract class SizedRecordWriter : DelegatingRecordVisitor
{
    protected abstract void WriteBody(ImageNode node, RenderState11 state);

    public override void Process(PacketHeader3 header, RenderState11 state)
    {
        var node = (ImageNode)header;
        state.LoadBrush(node.GetKey(), node.IsActive());
        WriteBody(node, state);
    }
}
