/// <summary>
/// Creates one RasterOperation2 bound to this instance and returns that same object from every
/// GetTarget call.
/// </summary>
internal sealed class ContextOwner5 : SingleShapeHandlerBase
{
    private readonly RecordHandlerBase2 target;

    public ContextOwner5()
    {
        target = new RasterOperation2(this);
    }

    public override RecordHandlerBase2 GetTarget()
    {
        return target;
    }
}
