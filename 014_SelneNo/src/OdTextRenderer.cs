/*
 * Draws an OdText's string through the rasterizer, using the font, colour, line height and
 * space-before of the context's current graphic style. Other objects, and text objects whose Text
 * is null, are ignored.
 */
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdTextRenderer : OdObjectVisitor {
    public OdTextRenderer() {
    }

    protected override void WriteContent(OdRasterizationContext renderingContext, OdObject obj) {
        if (!(obj is OdText textObject))
            return;
        if (textObject.Text == null)
            return;
        renderingContext.GetRasterizer().apiy(textObject.Text, OpenDocumentRenderHelper.CreateFont(renderingContext.GetGraphicStyle().Font), renderingContext.GetGraphicStyle().TextColor, renderingContext.GetGraphicStyle().LineHeight, renderingContext.GetGraphicStyle().SpaceBefore, renderingContext.GetVisible());
    }
}
