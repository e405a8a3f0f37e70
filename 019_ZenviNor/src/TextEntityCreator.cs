/// <summary>
/// Turns a DWF drawable into a node. Only a viewport with a non-empty contour set is filled: it
/// gets a styled layer built from the drawable and its attributes, plus one path over all the
/// contour points. Any other drawable yields an empty node.
/// </summary>
internal sealed class TextEntityCreator : WhipPathBuilderBase
{
    private readonly bool needMirrorText;

    public TextEntityCreator(bool needMirrorText)
    {
        this.needMirrorText = needMirrorText;
    }

    public override NodeBase5 VisitDrawable(ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable drawable, DwfPageRenderer attributes)
    {
        VisitableNode2 abPoly = new VisitableNode2();
        ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipViewPort viewport = drawable as ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipViewPort;
        if (viewport != null && viewport.ContourSet != null && viewport.ContourSet.Points != null && viewport.ContourSet.ContourNumber > 0)
        {
            ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint[] points = viewport.ContourSet.Points;
            abPoly.SetNestedEntity(CreateStyledLayer(drawable, attributes, needMirrorText));
            abPoly.GetNestedEntity().AddChild(CreatePath(points, 0, points.Length, needMirrorText, null));
        }
        return abPoly;
    }
}
