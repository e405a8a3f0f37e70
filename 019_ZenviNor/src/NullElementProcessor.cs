/// <summary>
/// Draw operation whose Execute does nothing, so it produces no output.
/// </summary>
internal sealed class NullElementProcessor : DrawOperation
{
    internal override void Execute(RecordBase3 record, RenderBridge bridge, DeviceContext2 deviceContext)
    {
    }
}
