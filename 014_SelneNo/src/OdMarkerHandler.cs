/*
 * Renders an OD marker by running the handler for each path command between a rasterizer save and
 * restore, then filling the path if the commands marked the context closed and stroking it
 * otherwise.
 */
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

/// <summary>
/// Od marker object render.
/// </summary>
internal sealed class OdMarkerHandler : OdObjectVisitor
{
    /// <summary>
    /// Render marker.
    /// </summary>
    /// <param name="context">The rasterization context.</param>
    /// <param name="odObject">The OD object.</param>
    protected override void WriteContent(OdRasterizationContext context, OdObject odObject)
    {
        var marker = odObject as OdMarker;
        if (marker == null)
        {
            return;
        }

        if (marker.PathCommands == null || marker.PathCommands.Length == 0)
        {
            return;
        }

        context.GetRasterizer().Save();
        // Closed is reset before the commands run, so the marker is filled only when a command
        // sets it.
        context.SetClosed(false);

        foreach (OdGraphicObject commandItem in marker.PathCommands)
        {
            OdObjectFactory.CreateHandler(commandItem).Process(context, commandItem);
        }

        context.GetRasterizer().Restore();

        if (context.GetClosed())
        {
            if (context.GetGraphicStyle() != null && context.GetGraphicStyle().Pen != null)
            {
                // The pen's brush from the current graphic style becomes the fill brush when
                // present; otherwise the rasterizer keeps its current brush.
                context.GetRasterizer().SetBrush(context.GetGraphicStyle().Pen.Brush);
            }

            context.GetRasterizer().FillPath();
        }
        else
        {
            context.GetRasterizer().StrokePath();
        }
    }
}
