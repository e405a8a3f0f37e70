/*
 * Converts a cone element into a shape group holding the outlines of its two end circles plus up
 * to two straight side lines joining them. Both circles are drawn by the arc converter; the first
 * point sequence of each circle is then read so matching points can be joined. Styling is applied
 * once to the whole group at the end.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Dgn.DgnElements;
using ZenviNor.FileFormats.Dgn;

/// <summary>
/// Provides methods for 'Cone' element type processing
/// </summary>
internal sealed class ConeElementHandler : DgnElementConverter
{
    [SpecialName]
    public override List<DgnElementType> SupportedTypes()
    {
        return new List<DgnElementType> { DgnElementType.Cone };
    }

    /// <summary>
    /// Provides execute <see cref="DgnConeElement"/> element conversation.
    /// </summary>
    /// <param name="element">The <see cref="DgnDrawableEntityBase"/> object need to convert.</param>
    /// <param name="context">The <see cref="DgnBoundsProvider"/> rendering context.</param>
    /// <param name="cancell">The <see cref="bool"/> cancellation flag</param>
    /// <returns>The <see cref="ShapeGroup"/> output entities.</returns>
    public override ShapeGroup CreateElementGraphic(DgnDrawableEntityBase element, DgnBoundsProvider context, bool cancell)
    {
        ShapeGroup first;
        DgnConeElement cone = (DgnConeElement)element;
        ArcElementConverter coneCircle = new ArcElementConverter();
        // One converter instance serves both circles, and both are converted before the
        // cancellation flag is looked at.
        ShapeGroup first_circle = coneCircle.CreateElementGraphic(cone.FirstCircle, context, cancell);
        first = first_circle;
        ShapeGroup second_circle = coneCircle.CreateElementGraphic(cone.SecondCircle, context, cancell);
        ShapeGroup second = second_circle;

        // Cancellation returns null rather than an empty group, so callers must handle null.
        if (cancell)
            return null;

        ShapeGroup outLines = new ShapeGroup();

        outLines.AddChild(first);
        outLines.AddChild(second);

        // Each circle's group must have a PathGeometry3 as its first child whose first item is a
        // PointSequence3, or these casts throw; the lists must also hold at least 181 points for
        // the indexes used below.
        var f_points = ((PointSequence3)((PathGeometry3)first[0])[0]).GetPoints();
        var s_points = ((PointSequence3)((PathGeometry3)second[0])[0]).GetPoints();

        // A side line is added only where the two circles' points differ, so coincident points
        // produce no zero-length line.
        if (PointsDiffer(f_points[0], s_points[0]))
        {
            PathGeometry3 line = new PathGeometry3();
            line.AddLine(f_points[0], s_points[0]);
            // Side lines go into the first circle's group; because that group is already a child
            // of outLines, they are still part of the result.
            first.AddChild(line);
        }

        if (PointsDiffer(f_points[180], s_points[180]))
        {
            PathGeometry3 line = new PathGeometry3();
            line.AddLine(f_points[180], s_points[180]);
            first.AddChild(line);
        }

        ApplyStyle(outLines, context, element);

        return outLines;
    }

    /// <summary>
    /// Only X and Y are compared, so points differing only in Z count as equal: (1, 2, 0) and (1,
    /// 2, 5) give false. Comparing against double.Epsilon means any nonzero difference counts.
    /// </summary>
    private static bool PointsDiffer(Vector3D2 a, Vector3D2 b)
    {
        Vector3D2 pointA = a;
        if (Math.Abs(pointA.GetX() - b.GetX()) > double.Epsilon)
            return true;
        if (Math.Abs(a.GetY() - b.GetY()) > double.Epsilon)
            return true;
        return false;
    }
}
