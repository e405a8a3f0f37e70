/// <summary>
/// Paints a glyph by setting a stroke on the shape and returning the same shape. The stroke is
/// either the eiae() result of the last non-null style given to PaintStroke, with eiae(0.15f)
/// applied, or else a new StrokeStyle of ColorValue.azbo with 0.15f. Fills are ignored.
/// </summary>
internal sealed class StrokeModifier : IGlyphPainter
{
    Shape2 IGlyphPainter.PaintGlyph(Shape2 shape, FormulaNode node, Matrix3 transform, System.Drawing.RectangleF bounds)
    {
        shape.ciot(stroke != null ? stroke : new StrokeStyle(ColorValue.azbo, 0.15f));
        return shape;
    }

    public StrokeModifier()
    {
    }

    public void PaintFill(Brush brush)
    {            
    }

    public void PaintStroke(StrokeStyle style)
    {
        if (style != null)
        {
            stroke = style.eiae();
            stroke.eiae(0.15f);
        }
    }

    private StrokeStyle stroke;
}
