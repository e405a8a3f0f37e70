/// <summary>
/// Draws an OpenDocument text object. Anything that is not OdText, or is OdText with null Text, is
/// skipped; otherwise the text goes to the context's rasterizer with the font, color, line height
/// and spacing taken from the current graphic style.
/// </summary>
internal sealed class OdTextRenderer2 : OdObjectVisitor
{
    protected override void VisitObject(VectorRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject)
    {
        SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdText text = odObject as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdText;
        if (text == null)
            return;
        if (text.Text == null)
            return;
        context.GetRasterizer().oqu(text.Text, OdShapeHelper.CreateFont(context.GetGraphicStyle().Font), context.GetGraphicStyle().TextColor, context.GetGraphicStyle().LineHeight, context.GetGraphicStyle().SpaceBefore, context.IsEnabled());
    }
}
