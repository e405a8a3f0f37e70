/*
 * Sets the context's current position to a Point built from the PointValue state, with v() as X
 * and d() as Y, each truncated to int.
 */
using Aspose.Drawing;
internal sealed class PointDrawer : PointDrawerBase {
public PointDrawer() {
}
internal override void DrawPoint(StateBase state,Graphics graphics,DeviceContext context) {
PointValue point=(PointValue)state;
context.CurrentPosition(new Point((int)point.v(),(int)point.d()));
}
}
