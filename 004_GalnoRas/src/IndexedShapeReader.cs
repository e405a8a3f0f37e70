/*
 * Reads a list of index triangles from binary data and later turns them into a group of
 * gradient-filled triangle shapes, so Draw must run before Fill. Each triangle picks its three
 * corners and colors by index from the arrays passed to Fill.
 */
using System.Drawing;

internal sealed class IndexedShapeReader : GradientFillFactory
{

    // ----------------------------------------------------------------------------
    // Triangles
    // ----------------------------------------------------------------------------

    private int[] firstIndices;
    private int[] secondIndices;
    private int[] thirdIndices;

    /// <summary>
    /// Reads count triples of 32-bit indices and replaces any triangles from an earlier call; with
    /// a count of zero, Fill returns an empty group.
    /// </summary>
    public override void Draw(BinaryDataReader reader, int count)
    {
        firstIndices = new int[count];
        secondIndices = new int[count];
        thirdIndices = new int[count];

        for (int i = 0; i < count; ++i)
        {
            firstIndices[i] = reader.ReadInt32();
            secondIndices[i] = reader.ReadInt32();
            thirdIndices[i] = reader.ReadInt32();
        }
    }

    public override CloneableNode Fill(PointF[] points, ArgbColor3[] colors)
    {
        CloneableNode path = new CloneableNode();
        // Indices are used exactly as read, so each must fall inside both points and colors.
        for (int i = 0; i < firstIndices.Length; ++i)
        {
            PointF p0 = points[firstIndices[i]];
            PointF p1 = points[secondIndices[i]];
            PointF p2 = points[thirdIndices[i]];
            ArgbColor3 bp0 = colors[firstIndices[i]];
            ArgbColor3 bp1 = colors[secondIndices[i]];
            ArgbColor3 bp2 = colors[thirdIndices[i]];
            // Each brush is centered on the triangle's first corner with that corner's color, and
            // the three corner colors surround it.
            PathBuilder triangle = PathBuilder.FromPoints(new PointF[] { p0, p1, p2 }, false, true);
            PatternBrush brush = new PatternBrush(triangle.Clone(), p0);
            brush.SetCenterColor(bp0);
            brush.SetSurroundColors(new ArgbColor3[] { bp0, bp1, bp2 });

            AnnotationShape pe = new AnnotationShape(triangle);
            // A brush that reports itself invalid is dropped, so the triangle is still added, just
            // without a fill.
            pe.SetFill(brush.IsValid() ? brush : null);
            path.AppendChild(pe);
        }
        return path;
    }
}
