internal sealed partial class ShapeLayerHandler : ValidatedCommandBase
{
    public ShapeLayerHandler()
    {
        // The target operation receives this handler; GetTarget returns that operation.
        target = new RasterOperation2(this);
    }

    public override RecordHandlerBase2 GetTarget() => target;
}
