/// <summary>
/// Draws an OpenDocument marker as one path and skips objects that are not OdMarker or that have no
/// path commands. The dirty flag is cleared, then each command is dispatched to its handler from
/// OdObjectMapper. If the flag is set once the commands have run, the path is filled, using the
/// style pen's brush when there is one; otherwise the path is stroked.
/// </summary>
internal sealed class OdMarkerRenderer : OdObjectVisitor {
    protected override void VisitObject(VectorRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject obj) {
        SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdMarker marker;
        marker = obj as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdMarker;
        if (marker == null) return;
        if (marker.PathCommands == null || marker.PathCommands.Length == 0) return;
        context.GetRasterizer().BeginPath();
        context.SetDirty(false);
        foreach (SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdGraphicObject command in marker.PathCommands) OdObjectMapper.CreateHandler(command).Visit(context, command);
        context.GetRasterizer().EndPath();
        if (context.IsDirty()) {
            if (context.GetGraphicStyle() != null && context.GetGraphicStyle().Pen != null) context.GetRasterizer().SetBrush(context.GetGraphicStyle().Pen.Brush);
            context.GetRasterizer().FillPath();
        } else context.GetRasterizer().StrokePath();
    }
}
