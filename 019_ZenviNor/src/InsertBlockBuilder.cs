/*
 * Turns a drawable whose container is a WrapperEntryHandler with settings into text geometry. The
 * transform combines the node's own transform, a scaling by the node's first point and a
 * translation by the format's Y offset. The entry's label is then rendered with a font loaded from
 * the format's label, at the format's X weight.
 */
using ZenviNor.Primitives;

internal sealed class InsertBlockBuilder : DrawableConverter
{
    protected override NodeBase5 Convert(BoundedDrawable2 node, DwfPageRenderer stateRenderContext)
    {
        WrapperEntryHandler entry = node.GetContainer() as WrapperEntryHandler;
        // Without a handler or its settings, no geometry is produced.
        if (entry == null || entry.GetSettings() == null)
            return null;

        // At least one point is required, since the first point supplies the scale factors.
        Point3D origin = node.GetPoints()[0];
        FormatRecord format = entry.GetSettings().awpc();
        Matrix4 transform = node.ComputeTransform() * Matrix4.Scaling(origin.X, origin.Y, origin.Z) * Matrix4.Translation(format.GetOffsetY(), 1d, 1d);
        TransformEntry colorEntry = new TransformEntry(GetColorValue(node, stateRenderContext), 0f);
        TextLayout5 layout = TextLayoutHelper.LoadFont(format.GetLabel(), ResourceStrings2.GetString(-923316577), entry.GetLabel(), false, false, false);

        return TextGeometryHelper.ccnp((CadPageRenderer)stateRenderContext, colorEntry, layout, entry.GetLabel(), (double)format.GetWeightX(), transform, false, false, null);
    }
}
