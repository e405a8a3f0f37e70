/*
 * Draws an OpenDocument text span. It moves the rasterizer's current point right by the span's
 * SpaceBefore, applies the span style, then draws the text with its font, colour, line height and
 * spacing. Other objects are ignored.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class TextSpanRenderer : StyledObjectRenderer
{
	protected override void ApplyObjectContent(VectorRasterizationContext context, OdObject obj)
	{
		OdTextSpan odTextSpan = obj as OdTextSpan;
		if (odTextSpan == null)
		{
			return;
		}
		PointF location = context.GetRasterizer().bpmj().argk();
		context.GetRasterizer().bpmj().argl(new PointF(location.X + odTextSpan.Style.SpaceBefore, location.Y));
		context.SetGraphicStyle(odTextSpan.Style);
		// The offset and the style are already applied at this point, so they change even when the
		// span has no text.
		if (odTextSpan.Text == null)
		{
			return;
		}
		context.GetRasterizer().oqu(odTextSpan.Text, OdShapeHelper.CreateFont(odTextSpan.Style.Font), odTextSpan.Style.TextColor, odTextSpan.Style.LineHeight, odTextSpan.Style.SpaceBefore, context.IsEnabled());
	}
}
