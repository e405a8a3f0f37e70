/// <summary>
/// Applies a clip-rectangle record to the render state; any other header type throws
/// InvalidCastException on the cast. The region's bounds are wrapped in a StoreHandle and
/// transformed by the combined transform multiplied by the device transform, which is appended. The
/// record flags are then cast to Brushes. Replace sets a new image, each of the other five modes
/// calls a different method on the current image, and unknown values leave the state unchanged.
/// </summary>
internal sealed class RecordWriter22 : StrategyBase
{
    protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
    {
        EmfPlusClipRectRecord record = (EmfPlusClipRectRecord)header;
        StoreHandle handle = new StoreHandle(record.GetRegion().GetBounds());
        AffineMatrix8 matrix = state.GetCombinedTransform();
        matrix.Multiply(state.GetDeviceTransform(), MatrixOrder.Append);
        handle.Apply(matrix);

        switch ((Brushes)record.GetFlags())
        {
            case Brushes.Replace:
                state.SetImage(handle);
                return;
            case Brushes.Intersect:
                state.GetImage().Add(handle);
                return;
            case Brushes.Union:
                state.GetImage().Remove(handle);
                return;
            case Brushes.Xor:
                state.GetImage().Insert(handle);
                return;
            case Brushes.Exclude:
                state.GetImage().Set(handle);
                return;
            case Brushes.Complement:
                state.GetImage().Attach(handle);
                return;
            default:
                return;
        }
    }
}
