/// <summary>
/// Applies a background mode record by copying its mode into the device context; any other state
/// type makes the cast throw.
/// </summary>
internal sealed class StateApplier : PointDrawerBase
{
    internal override void ApplyState(StateBase state, Aspose.Drawing.Graphics graphics, DeviceContext context)
    {
        BackgroundModeRecord record = (BackgroundModeRecord)state;           
        
        context.BackgroundMode(record.GetMode());
    }
}
