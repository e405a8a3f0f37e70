/// <summary>
/// Picks the shape that supplies a fill and builds its layout group. When UsesFallback holds, an
/// existing fallback shape is used for both the source and the layout; otherwise the shape itself
/// is laid out.
/// </summary>
internal sealed class ShapeFillWrapper : ShapeNode
{
    internal ShapeFillWrapper(ZenbeMex.Drawing.ShapeBase d)
        : base(d)
    {
    }

    internal override FillSource CreateFillSource()
    {
        if (UsesFallback() && GetShape().GetFallbackShape() != null)
        {
            return new FillSource(GetShape().GetFallbackShape());
        }

        return new FillSource(GetShape());
    }

    internal override ShapeGroup BuildFillEffect(FillSource d)
    {
        ShapeGroup e;
        if (UsesFallback())
        {
            if (GetShape().GetFallbackShape() != null)
            {
                e = ShapeLayoutEngine.LayoutShape(d);
            }
            else if (GetShape().GetFormat().Kind() == ShapeType2.Kind13)
            {
                e = ShapeLayoutBuilder.BuildShapeLayout(d);
            }
            else
            {
                // Fallback with no fallback shape and a non-Kind13 format yields an empty group.
                e = new ShapeGroup(null);
            }
        }
        else
        {
            e = ShapeLayoutBuilder.BuildShapeLayout(d);
        }

        return e;
    }

    private bool UsesFallback()
    {
        // The && short-circuits, so the StyleContainer cast runs only for Kind11 formats.
        bool d = GetShape().GetFormat().Kind() == ShapeType2.Kind11 && ((StyleContainer)GetShape().GetFormat()).Footer().Name() == StringTable2.Lookup(-2076759064);
        return FillRules.IsApplicable(GetShape(), d);
    }
}
