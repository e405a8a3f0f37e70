/// <summary>
/// Builds a solid-filled rectangle shape from the origin to (width, height), with tagged extended
/// data. It returns null when disabled, or when the fill mode and color call for no shape.
/// </summary>
internal sealed class SolidRectangleFactory
{
    internal static NodeBase5 CreateColoredRectangle(ZenviNor.Color color, FillMode mode, float width, float height, bool enabled)
    {
        ArgbColor3 fillColor = new ArgbColor3(color.ToArgb());
        // A shape is built only when enabled and either Normal mode with a non-white color or
        // Filled mode with a non-empty color. Any other mode gives null.
        if ((mode != FillMode.Normal || fillColor == ArgbColor3.White) && (mode != FillMode.Filled || fillColor.IsEmpty()) || !enabled)
        {
            return null;
        }
        ShapeGroup shape = ShapeGroup.FromShapes(new Vector3D2[] { new Vector3D2(0.0d, 0.0d), new Vector3D2(0.0d, (double)height), new Vector3D2((double)width, (double)height), new Vector3D2((double)width, 0.0d) }, true);
        SolidFill fill = new SolidFill(fillColor);
        Brush3 brush = fill;
        shape.__na2028729eeacc9e341b77e27(brush);
        shape.GetExtendedData().dnbg(ResourceStrings2.GetString(-923314794), ResourceStrings2.GetString(-923314848));
        return shape;
    }
}
