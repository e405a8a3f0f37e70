/// <summary>
/// Handles a node as a PaintState2: transforms one point from its brush with a drawer made for the
/// context, truncates it to integers and passes it with a pen value to the document; TryProcess
/// always declines.
/// </summary>
internal abstract class DrawCommandWriter : ForwardingVisitorBase
{
    public abstract AffineMatrix8 CreateDrawer(DeviceContext context);

    public override void ProcessNode(FileCacheKey node, DeviceContext context)
    {
        var state = (PaintState2)node;
        var drawer = this.CreateDrawer(context);
        Offset2D[] array1 = new Offset2D[] { state.GetBrush().cbcd() };
        drawer.TransformPoints(array1);
        context.GetDocument().dytl((int)array1[0].GetX(), (int)array1[0].GetY(), state.GetPen().eiqa());
        return;
    }

    internal override bool TryProcess(FileCacheKey node, DeviceContext context)
        => false;
}
