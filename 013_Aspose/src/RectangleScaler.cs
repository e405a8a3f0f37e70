/// <summary>
/// Resizes the state's rectangle, keeping its location: width times d/v, height times c/t of the
/// entry, plus 0.5 then truncated; width 101 at 1/2 gives 51. Then calls jso.
/// </summary>
internal sealed class RectangleScaler : BoundsOperationBase {
    public RectangleScaler() {
    }
    protected override void ScaleRectangle(FileHeader3 d, DrawingState v) {
        MetaEntry entry = (MetaEntry)d;
        float width = v.jsd().Width;
        float height = v.jsd().Height;
        Aspose.Drawing.Rectangle bounds = v.jsd();
        v.d(new Aspose.Drawing.Rectangle(bounds.Location, new Aspose.Drawing.Size((int)(width * entry.d() / entry.v() + 0.5), (int)(height * entry.c() / entry.t() + 0.5))));
        v.jso();
    }
}
