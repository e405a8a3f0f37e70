/*
 * Sets the device context's viewport size from a yU0 record, using v as the width and d as the
 * height.
 */
using Aspose.Drawing;
internal sealed class SizeRenderer : PointDrawerBase
{
    public SizeRenderer()
    {
    }
    internal override void dUaiFd(StateBase state, Graphics graphics, DeviceContext context)
    {
        yU0 record = (yU0)state;
        context.SetViewportSize(new Size((int)record.v(), (int)record.d()));
    }
}
