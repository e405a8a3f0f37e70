/// <summary>
/// Builds a StoreHandle from the state's combined transform with the device transform appended,
/// then stores it as the state's image.
/// </summary>
internal sealed class FillStyleWriter : StrategyBase
{
    protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
    {
        StoreHandle handle = new StoreHandle();
        AffineMatrix8 transform = state.GetCombinedTransform();
        transform.Multiply(state.GetDeviceTransform(), MatrixOrder.Append);
        handle.Apply(transform);
        state.SetImage(handle);
    }
}
