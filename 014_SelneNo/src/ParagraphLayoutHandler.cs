/*
 * Paragraph objects get layout at the text cursor using their style's position and alignment. Then
 * the cursor moves down by the top margin, and on leave the paragraph ends and the cursor moves
 * down by the bottom margin. Other objects are ignored.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

#nullable disable
internal sealed class ParagraphLayoutHandler : StyledObjectHandler
{
  public ParagraphLayoutHandler()
  {
  }

  protected override void ProcessObject(OdRasterizationContext renderer, OdObject obj)
  {
    OdTextParagraph odTextParagraph = obj as OdTextParagraph;
    if (odTextParagraph == null)
      return;
    renderer.GetRasterizer().LayoutParagraph(renderer.GetRasterizer().GetTextCursor().GetPosition(), odTextParagraph.Style.StylePosition, odTextParagraph.Style.TextAlign);
    // The cursor is read again after layout, so the top margin adds to wherever layout left it.
    PointF pointF = renderer.GetRasterizer().GetTextCursor().GetPosition();
    renderer.GetRasterizer().GetTextCursor().SetPosition(new PointF(pointF.X, pointF.Y + odTextParagraph.Style.MarginTop));
  }

  protected override void OnLeaveObjectCore(OdRasterizationContext renderer, OdObject obj)
  {
    OdTextParagraph odTextParagraph = obj as OdTextParagraph;
    if (odTextParagraph == null)
      return;
    renderer.GetRasterizer().EndParagraph();
    // X stays the same; only Y increases by the bottom margin.
    renderer.GetRasterizer().GetTextCursor().SetPosition(new PointF(renderer.GetRasterizer().GetTextCursor().GetPosition().X, renderer.GetRasterizer().GetTextCursor().GetPosition().Y + odTextParagraph.Style.MarginBottom));
  }
}
