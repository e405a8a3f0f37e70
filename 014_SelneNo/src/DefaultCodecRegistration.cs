/// <summary>
/// Passes the change handler to ShapeBase and returns a newly constructed Transform2D each time the
/// base asks for one.
/// </summary>
internal sealed class DefaultCodecRegistration : ShapeBase
{
    public DefaultCodecRegistration(ShapeBase.ChangedHandler handler)
        : base(handler)
    {
    }

    protected override Transform2D CreateTransform()
    {
        return new Transform2D();
    }
}
