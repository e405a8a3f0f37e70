/// <summary>
/// Rotates the state's world transform by the record's angle: appended when IsRotated is true,
/// prepended otherwise.
/// </summary>
internal sealed class FlagRecordWriter : StrategyBase {
    protected override void ApplyCore(PacketHeader3 header, RenderState11 state) {
        WorldRotation rotation = (WorldRotation)header;
        state.GetWorldTransform().Rotate(rotation.RotationAngle(), rotation.IsRotated() ? MatrixOrder.Append : MatrixOrder.Prepend);
    }
}
