/// <summary>
/// Produces an empty render result for any record, ignoring the bridge and the context.
/// </summary>
internal sealed class DefaultResultProvider : RectangleUnionBase {
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context) {
        return RenderResult2.CreateEmpty();
    }
};
