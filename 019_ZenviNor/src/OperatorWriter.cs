/// <summary>
/// Applies a ClipPathRecord to the render state. It loads the font named by the payload byte,
/// appends the device transform to the combined transform and builds a region from the font and
/// transform. Replace sets the region as the image, Intersect stores SafeCombine's result, and each
/// of the other four kinds calls one method on the current image. Unlisted kinds change nothing.
/// </summary>
internal sealed class OperatorWriter : StrategyBase
{
    protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
    {
        ClipPathRecord record = (ClipPathRecord)header;
        state.LoadFont(record.GetPayloadByte());
        AffineMatrix8 transform = state.GetCombinedTransform();
        transform.Multiply(state.GetDeviceTransform(), MatrixOrder.Append);
        StoreHandle region = RecordingHelper.CreateRecord(state.GetFont(), transform);

        switch ((Brushes)record.GetKind())
        {
            case Brushes.Replace:
                state.SetImage(region);
                return;
            case Brushes.Intersect:
                StoreHandle combined = RecordingHelper.SafeCombine(state.GetImage(), region);
                state.SetImage(combined);
                return;
            case Brushes.Union:
                state.GetImage().Remove(region);
                return;
            case Brushes.Xor:
                state.GetImage().Insert(region);
                return;
            case Brushes.Exclude:
                state.GetImage().Set(region);
                return;
            case Brushes.Complement:
                state.GetImage().Attach(region);
                return;
        }
    }
}
