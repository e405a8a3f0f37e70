/// <summary>
/// Handles a relative horizontal line step in a path. It reads one value, moves the cursor by that
/// amount along X, and extends the group's last point sequence. The last child is reused if it is
/// path geometry; otherwise new geometry is added. The last sequence is removed and replaced by a
/// copy with the new point appended, and then the cursor's tool is switched.
/// </summary>
internal sealed class PathLineBuilder : IPathResolver
{
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsResolved()
    {
        return false;
    }

    public void Resolve(IToolCursor cursor, ref TextScanner scanner, ref ShapeGroup group)
    {
        if (cursor == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923394149));
        }

        if (group == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923394208));
        }

        PointSequence3 lastSequence;
        System.Collections.Generic.List<Vector3D2> points;
        int expectedCount = 1;
        double[] values = cursor.GetValues(ref scanner, expectedCount);

        // Exactly one value is required; any other count throws.
        if (values.Length != expectedCount)
        {
            throw new System.Exception(ResourceStrings2.GetString(-923394529));
        }

        if (cursor.GetPosition() == null)
        {
            // A missing position defaults to the origin so that the start point below is defined.
            cursor.SetPosition(new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(0d, 0d));
        }

        if (group.ChildCount() <= 0)
        {
            group.AddChild(new PathGeometry3());
        }

        // If the last child is not path geometry, a fresh geometry is used and added to the
        // group.
        PathGeometry3 geometry = group[group.ChildCount() - 1] as PathGeometry3;

        if (geometry == null)
        {
            geometry = new PathGeometry3();
            group.AddChild(geometry);
        }

        lastSequence = null;

        if (geometry.ChildCount() > 0)
        {
            // When the last child is not a PointSequence3, lastSequence is null and a new sequence
            // starts at the cursor position.
            lastSequence = geometry[geometry.ChildCount() - 1] as PointSequence3;
            geometry.RemoveChild(lastSequence);
        }

        points = new System.Collections.Generic.List<Vector3D2>();

        if (lastSequence != null)
        {
            // The existing points are copied so that the rebuilt sequence continues from them.
            points.AddRange(lastSequence.GetPoints());
        }
        else
        {
            points.Add(new Vector3D2(cursor.GetPosition().X, cursor.GetPosition().Y));
        }

        // Only X moves; for example, position (2, 5) with value 3 gives (5, 5).
        cursor.SetPosition(new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint(cursor.GetPosition().X +
            values[0], cursor.GetPosition().Y));

        points.Add(new Vector3D2(cursor.GetPosition().X, cursor.GetPosition().Y));
        geometry.AddChild(new PointSequence3(points.ToArray()));
        cursor.SetCurrentTool(new EntityFactory7());
    }
}
