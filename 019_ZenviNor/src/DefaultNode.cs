/*
 * Turns a drawable into a node. It returns the geometry of the drawable's path element when the
 * drawable has one, and a new VisitableNode2 otherwise.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;

internal sealed class DefaultNode : DrawableElementFactory
{
    public override NodeBase5 VisitDrawable(DwfWhipDrawable drawable, DwfPageRenderer renderer)
    {
        ClonableDrawable clonable = drawable as ClonableDrawable;
        if (clonable == null)
        {
            return new VisitableNode2();
        }
        // A drawable that is not ClonableDrawable, or whose dxcu() result is not a PathElement,
        // gets a new VisitableNode2 rather than null.
        PathElement path = clonable.dxcu() as PathElement;
        if (path == null)
        {
            return new VisitableNode2();
        }
        return path.CreateGeometry();
    }
}
