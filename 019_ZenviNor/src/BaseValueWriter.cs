/// <summary>
/// Casts the incoming key to LayerState2 and passes it to the subclass's WriteValueCore; any other
/// key type throws InvalidCastException.
/// </summary>
internal abstract class BaseValueWriter : ForwardingRenderer
{
    protected abstract void WriteValueCore(LayerState2 state, DeviceContext context);

    public override void RenderTo(FileCacheKey key, DeviceContext context)
    {
        LayerState2 state = (LayerState2)key;
        WriteValueCore(state, context);
    }
}
