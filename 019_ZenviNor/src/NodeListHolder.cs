/// <summary>
/// Builds a RasterOperation2 around this instance at construction and returns that same handler
/// from GetTarget.
/// </summary>
internal sealed class NodeListHolder : PathPointsProcessor
{
    private readonly RecordHandlerBase2 handler;

    public NodeListHolder()
    {
        this.handler = new RasterOperation2(this);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override RecordHandlerBase2 GetTarget()
    {
        return handler;
    }
}
