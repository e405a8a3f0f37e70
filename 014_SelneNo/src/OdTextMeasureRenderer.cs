/*
 * Handles only OdTextMeasure objects and returns at once for anything else. It widens the context
 * by the width of the measure's text in the style's font. For the Unit and Gap kinds it then
 * passes a string, the font, and the style's text colour, line height and space before to the
 * rasterizer's oqu.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Enums;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdTextMeasureRenderer : StyledObjectRenderer
{
	protected override void ApplyObjectContent(VectorRasterizationContext context, OdObject obj)
	{
		OdTextMeasure measure;
		if (!(obj is OdTextMeasure textMeasure))
		{
			return;
		}
		measure = textMeasure;
		FontSpec font = OdShapeHelper.CreateFont(measure.Style.Font);
		// Only the width grows, and the height is kept as it was.
		context.SetSize(new SizeF(context.GetSize().Width + font.akku(measure.Text).Width, context.GetSize().Height));
		if (measure.Kind == OdMeasureTextKind.Unit || measure.Kind == OdMeasureTextKind.Gap)
		{
			context.GetRasterizer().oqu(StringDecoder.DecodeString(312691584), font, measure.Style.TextColor, measure.Style.LineHeight, measure.Style.SpaceBefore, false);
		}
	}
}
