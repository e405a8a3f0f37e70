/// <summary>
/// Loads the image named by the command, puts the region from GetImage2().Clone() through the
/// combined transform, optional display scaling and the device transform, then merges it into the
/// current image according to the command's combine mode.
/// </summary>
internal sealed class DrawCommandRenderer : StrategyBase
{
    protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
    {
        zr command = (zr)header;
        state.LoadImage(command.ajxh());
        StoreHandle region = state.GetImage2().Clone();
        AffineMatrix8 transform = state.GetCombinedTransform();
        // Integer division: a dsxz() of 192 gives 2 and the matrix is scaled by 2, while 144 gives
        // 1 and no extra scaling is added.
        int scale = header.Context().cdil().dsxz() / 96;
        if (state.GetUnitType() == MeasurementUnit.UnitTypeDisplay)
        {
            if (scale > 1)
            {
                transform.Multiply(new AffineMatrix8((float)scale, 0f, 0f, (float)scale, 0f, 0f), MatrixOrder.Append);
            }
        }
        // The device transform is appended after any display scaling.
        transform.Multiply(state.GetDeviceTransform(), MatrixOrder.Append);
        region.Apply(transform);
        // Each listed combine mode maps to one call on the current image, and Replace swaps the
        // region in whole; any other value leaves the image as it was.
        switch ((Brushes)command.ajxf())
        {
            case Brushes.CombineModeReplace:
                state.SetImage(region);
                break;
            case Brushes.CombineModeIntersect:
                state.GetImage().Add(region);
                break;
            case Brushes.CombineModeUnion:
                state.GetImage().Remove(region);
                break;
            case Brushes.CombineModeXOR:
                state.GetImage().Insert(region);
                break;
            case Brushes.CombineModeExclude:
                state.GetImage().Set(region);
                break;
            case Brushes.CombineModeComplement:
                state.GetImage().Attach(region);
                break;
        }
    }
}
