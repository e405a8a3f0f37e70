/// <summary>
/// Drawable element base with layout bounds, plus a location and a size that both start empty.
/// </summary>
internal abstract class PositionedElement : DrawableElementBase {
    private FloatRectangle layoutBounds;
    private System.Drawing.PointF location = System.Drawing.PointF.Empty;
    private System.Drawing.SizeF size = System.Drawing.SizeF.Empty;
    protected PositionedElement() {
    }
}
