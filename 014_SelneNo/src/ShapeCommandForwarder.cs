/// <summary>
/// Queues a request tagged CmxBlendTransform#1 that carries the float and the color as formatted by
/// StyleFormatter.
/// </summary>
internal sealed class ShapeCommandForwarder : NamedElement
{
    public void SendFloatArgument(float data, ArgbColor color)
    {
        QueueRequest("CmxBlendTransform#1", new object[] { data, StyleFormatter.FormatColor(color) });
    }
}
