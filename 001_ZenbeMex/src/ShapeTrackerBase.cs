/// <summary>
/// Base for classes that track shapes in a map from shapes to hxf records, together with a warning
/// callback for subclasses. The dictionary is passed in rather than created here, so whoever
/// supplied it sees every change. Register adds an entry or replaces the existing one. RemoveShape
/// starts from the shape's feue() result and removes that shape and, for groups, every descendant
/// shape, depth first.
/// </summary>
internal abstract class ShapeTrackerBase
{
    protected readonly ZenbeMex.IWarningCallback warningCallback;
    private readonly System.Collections.Generic.IDictionary<ZenbeMex.Drawing.ShapeBase, hxf> shapes;
    protected ShapeTrackerBase(ZenbeMex.IWarningCallback warningCallback, System.Collections.Generic.IDictionary<ZenbeMex.Drawing.ShapeBase, hxf> shapes)
    {
        this.warningCallback = warningCallback;
        this.shapes = shapes;
    }
    protected void Register(ZenbeMex.Drawing.ShapeBase shape, hxf info)
    {
        shapes[shape] = info;
    }
    protected void RemoveShape(ZenbeMex.Drawing.ShapeBase shape)
    {
        ZenbeMex.Drawing.ShapeBase topShape = shape.feue();
        RemoveRecursive(topShape);
    }
    private void RemoveRecursive(ZenbeMex.Drawing.ShapeBase shape)
    {
        if (shape.IsGroup)
        {
            // The child list is fetched again on each pass. Children that are not shapes are
            // skipped, and nothing below them is visited.
            for (int index = 0; index < shape.GetChildNodes(ZenbeMex.NodeType.Any, false).Count; index++)
            {
                ZenbeMex.Drawing.ShapeBase child = shape.GetChildNodes(ZenbeMex.NodeType.Any, false)[index] as ZenbeMex.Drawing.ShapeBase;
                if (child != null)
                {
                    RemoveRecursive(child);
                }
            }
        }
        shapes.Remove(shape);
    }
}
