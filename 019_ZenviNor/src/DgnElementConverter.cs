/// <summary>
/// Base for converters that turn DGN drawable entities into ShapeGroup graphics. Subclasses list
/// the element types they handle and build the graphic, while the protected helpers compute the
/// placement matrix from the base transform and any enclosing shared cells, and set the pen's
/// colour, width and dash pattern.
/// </summary>
internal abstract class DgnElementConverter
{
    public abstract global::System.Collections.Generic.List<global::ZenviNor.FileFormats.Dgn.DgnElementType> SupportedTypes();
    public abstract global::ShapeGroup CreateElementGraphic(global::ZenviNor.FileFormats.Dgn.DgnElements.DgnDrawableEntityBase entity, global::DgnBoundsProvider context, bool option);
    protected global::Matrix4 ComputeTransform(global::DgnBoundsProvider context)
    {
        global::Matrix4 result = context.BaseTransform;
        global::ZenviNor.FileFormats.Dgn.DgnElements.DgnSharedCellElement[] cells = context.SharedCells.ToArray();
        // Shared cells are walked from last to first, each multiplying the running matrix by a
        // scaling built from the cell origin and then the cell's own transform; with cells [A, B]
        // the result is Base * S(B) * T(B) * S(A) * T(A).
        for (int i = cells.Length - 1; i >= 0; i--)
        {
            result *= global::Matrix4.Scaling(cells[i].Origin.X, cells[i].Origin.Y, cells[i].Origin.Z) * cells[i].GetTransform();
        }
        // A null result is replaced by a new default Matrix4.
        return result ?? new global::Matrix4();
    }
    protected void ApplyStyle(global::ShapeGroup shape, global::DgnBoundsProvider context, global::ZenviNor.FileFormats.Dgn.DgnElements.DgnDrawableEntityBase entity)
    {
        if (shape == null)
        {
            return;
        }
        global::ArgbColor3 color = global::DgnStyleHelper.ResolveDrawColor(entity.Metadata.GetColorIndex(), context);
        // The width is the entity's scaled line weight divided by the factor LineWeightCalculator
        // gives for a base of 1.0 at the current zoom and scale method.
        float weight = (float)(global::DgnStyleHelper.ScaledLineWeight(entity) / global::LineWeightCalculator.ComputeScale(1.0, context.GetZoom(), context.GetScaleMethod()));
        shape.SetPen(global::DashPatternHelper.CreatePenFromLine(new global::TransformEntry(color, weight)));
        float[] pattern = global::CadLineStyleScaler.GetLineStylePattern(entity.Metadata.LineStyle, context.GetZoom());
        // Only line styles that yield a dash pattern change the pen further; dashed pens get flat
        // caps at both ends, and solid ones keep the caps the pen was created with.
        if (pattern != null)
        {
            shape.GetPen().SetDashPattern(pattern);
            shape.GetPen().SetStartCap(global::LineCap3.Flat);
            shape.GetPen().SetEndCap(global::LineCap3.Flat);
        }
    }
}
