/*
 * Converts DGN line, shape and polyline elements into drawable shape groups. Each vertex is passed
 * through the converter's transform. In a pull-out pass the result only widens the bounds
 * provider's extent and null is returned. Otherwise a styled shape group is built, with a fill
 * added for filled shape elements.
 */
using ZenviNor.FileFormats.Dgn;
using ZenviNor.FileFormats.Dgn.DgnElements;
using System.Collections.Generic;

internal sealed class LineElementConverter : DgnElementConverter
{
    /// <summary>
    /// A new list is built on every access.
    /// </summary>
    public override List<DgnElementType> SupportedTypes => new List<DgnElementType>()
    {
        DgnElementType.Line, DgnElementType.Shape, DgnElementType.PolyLine
    };

    public override ShapeGroup CreateElementGraphic(DgnDrawableEntityBase entity, DgnBoundsProvider boundsProvider, bool pullOut)
    {
        DgnLineElement dgnElement = (DgnLineElement)entity;
        // An element without vertices yields null, so it neither draws nor affects bounds.
        if (dgnElement.Vertices.Length == 0)
        {
            return null;
        }

        Matrix4 transform = this.ComputeTransform(boundsProvider);

        //Convert vertices to shape points
        var vertices = new List<Vector3D2>();
        foreach (DgnPoint dpt in dgnElement.Vertices)
        {
            // The fourth coordinate is 1 so the transform's translation part applies.
            var pt = new ZenviNor.Primitives.Point3D(dpt.X, dpt.Y, dpt.Z, 1d);

            pt.Transform(transform);

            vertices.Add(new Vector3D2(pt.X, pt.Y, pt.Z));
        }

        if (pullOut)
        {
            boundsProvider.ExpandBounds(vertices);
            return null;
        }

        //Make shape group
        var group = ShapeGroup.FromShapes(vertices.ToArray(), false);

        this.ApplyStyle(group, boundsProvider, entity);

        if (entity is DgnShapeElement shape && shape.Filled)
        {
            // The fill is built from GetShape of the pen's brush; the cast assumes that brush is a
            // SolidFill.
            group.SetFill(new SolidFill(((SolidFill)group.GetPen().GetBrush()).GetShape()));
        }

        return group;
    }
}
