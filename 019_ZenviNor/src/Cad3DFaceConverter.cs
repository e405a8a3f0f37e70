/*
 * Converts a 3D face entity into a drawable group of outline paths. GetPoints moves the four
 * corners through the context transform. Convert walks the four edges and gathers each run of
 * visible, non-degenerate edges into one polyline, starting a new child path wherever a hidden or
 * collapsed edge breaks the run. The render mode then decides the fill: a solid entity color for a
 * closed triangle in fill mode, the background color in Hidden mode, or a computed shading color
 * in Shaded mode. GetEdges returns the same corners as one edge set, using the block transform
 * instead.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Primitives;

internal sealed class Cad3DFaceConverter : EntityRendererBase
{
    /// <summary>
    /// Type of processed cad object
    /// </summary>
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.FACE3D;
    }

    /// <summary>
    /// Method is used for compiling cad entities into drawable entities for further rendering.
    /// </summary>
    /// <param name="obj">Current processed entity</param>
    /// <param name="context">Converting context. Contains all necessary information about drawing itself.</param>
    /// <param name="settings">Converting settings</param>
    /// <returns>Group containing the face outline</returns>
    public override NodeBase5 Convert(CadEntityBase obj, CadRenderer context, TransformEntry settings)
    {
        // The cast requires a Cad3DFace; any other entity type throws InvalidCastException here.
        var face = (Cad3DFace)obj;
        // Every path built below ends up as a child of this group, which also carries the fill
        // chosen later.
        var result = DashPatternHelper.CreateLineWithDashes(settings, face.LineTypeName, face.LayerName, face.LineScale, context);
        var points = GetPoints(obj, context);

        // A set bit in EdgesVisible hides an edge, so each entry is true when its bit is clear;
        // EdgesVisible = 5 gives false, true, false, true, leaving only edges 1 and 3 drawn.
        // Entries 0 to 2 cover corner i to corner i+1, and entry 3 covers the closing edge from
        // corner 3 back to corner 0.
        var edgeVisibility = new[]
        {
            (face.EdgesVisible & 1) != 1,
            (face.EdgesVisible & 2) != 2,
            (face.EdgesVisible & 4) != 4,
            (face.EdgesVisible & 8) != 8
        };
        // tempTrace is the path that receives the current run. It starts as trace1 and moves to a
        // new child path after each break, while trace1 itself is only added to the group at the
        // end.
        var trace1 = new PathGeometry3();
        var tempTrace = trace1;
        // ls holds the points of the run being built, while edgesCount counts visible distinct
        // edges across all runs, which the triangle-fill test needs.
        var ls = new List<Vector3D2>();
        var edgesCount = 0;

        for (int i = 0; i < points.Count; i++)
        {
            // points always has four entries, so i + 1 stays in range for the first three edges.
            if (i < 3)
            {
                if (edgeVisibility[i] && IsDistinct(context, points[i], points[i + 1]))
                {
                    // The Contains checks keep a corner shared by two consecutive edges from being
                    // added twice.
                    if (!ls.Contains(points[i]))
                    {
                        ls.Add(points[i]);
                    }

                    if (!ls.Contains(points[i + 1]))
                    {
                        ls.Add(points[i + 1]);
                    }

                    edgesCount++;
                }
                else if (ls.Count > 0)
                {
                    // A hidden or collapsed edge ends the current run: its points are flushed to
                    // the current path, and a fresh path is attached to the group before it
                    // receives any points.
                    tempTrace.AddPolyline(ls.ToArray());
                    ls = new List<Vector3D2>();
                    tempTrace = new PathGeometry3();

                    result.AddChild(tempTrace);
                }
            }
            // The closing edge appends corner 0 and corner 3 directly, without the duplicate
            // checks used for the other edges.
            if (i == 3 && edgeVisibility[i] && IsDistinct(context, points[0], points[i]))
            {
                ls.Add(points[0]);
                ls.Add(points[i]);
                edgesCount++;
            }
        }

        if (ls.Count > 0)
        {
            // The face is filled only when exactly three points and three edges were collected,
            // for instance when the fourth corner matches the first under both Contains and
            // IsDistinct, so the face reduces to a triangle.
            if (ls.Count == 3 && edgesCount == 3 && context.IsFillMode())
            {
                // This replaces trace1, so the closed triangle path, not the original first path,
                // is the one added to the group at the end.
                trace1 = PathGeometry3.FromPoints(ls.ToArray());
                result.SetFill(
                    new SolidFill(face.ColorValue != null ? new ArgbColor3(face.ColorValue.Value) : ArgbColor3.Black));
            }
            else
            {
                // Outside the triangle case the last run simply goes into whichever path is
                // current.
                tempTrace.AddPolyline(ls.ToArray());
            }
        }

        ColoredItemList outline;

        if (context.Mode == ExtrusionMode.Hidden || context.Mode == ExtrusionMode.Shaded)
        {
            // With no points left in the final run, all four transformed corners are added so the
            // Hidden or Shaded fill still has an outline to fill.
            if (ls.Count == 0)
            {
                tempTrace.AddPolyline(points.ToArray());
            }

            if (context.Mode == ExtrusionMode.Hidden)
            {
                result.SetFill(new SolidFill(context.GetBackgroundColor()));
            }
            if (context.Mode == ExtrusionMode.Shaded)
            {
                // The shading color is computed from the face's raw corner coordinates, not from
                // the transformed points returned by GetPoints.
                var shadingColor = CadColorResolver.ComputeShadingColor(new List<Vector3D2>
                {
                    new Vector3D2(face.FirstCorner.X, face.FirstCorner.Y, face.FirstCorner.Z),
                    new Vector3D2(face.SecondCorner.X, face.SecondCorner.Y, face.SecondCorner.Z),
                    new Vector3D2(face.ThirdCorner.X, face.ThirdCorner.Y, face.ThirdCorner.Z),
                    new Vector3D2(face.FourthCorner.X, face.FourthCorner.Y, face.FourthCorner.Z),
                }, context, settings, obj.LayerName, obj.ColorId);
                result.SetFill(new SolidFill(shadingColor));
            }
        }
        // trace1 is added after any paths attached during the loop, so it comes last among the
        // outline children.
        result.AddChild(trace1);

        // In compact output an extra outline of all four transformed corners, colored from the
        // settings owner, is appended to Elements.
        if (context.GetOptions2() != null && context.GetOptions2().IsCompactOutput())
        {
            outline = new ColoredItemList(points);
            outline.SetOutlineColor(ZenviNor.Color.FromArgb(settings.GetOwner().ToArgb()));
            result.Elements.Add(outline);
        }
        return result;
    }

    /// <summary>
    /// Method is used for providing the corner points of a 3DFACE type CAD entity using the assigned transformation matrix.
    /// </summary>
    /// <param name="obj">Current entity</param>
    /// <param name="context">Converting context. Contains all necessary information about drawing itself.</param>
    /// <returns>List of corner points</returns>
    public override List<Vector3D2> GetPoints(CadEntityBase obj, CadRenderer context)
    {
        var face = (Cad3DFace)obj;
        var transform = context.GetTransform();
        // Each corner is transformed and quantized with the context's transform and rasterization
        // quality, in order from the first to the fourth corner.
        return new List<Vector3D2>
        {
            PointQuantizer2.Quantize(new Point3D(face.FirstCorner.X, face.FirstCorner.Y, face.FirstCorner.Z), transform, null, context.GetRasterizationQuality()),
            PointQuantizer2.Quantize(new Point3D(face.SecondCorner.X, face.SecondCorner.Y, face.SecondCorner.Z), transform, null, context.GetRasterizationQuality()),
            PointQuantizer2.Quantize(new Point3D(face.ThirdCorner.X, face.ThirdCorner.Y, face.ThirdCorner.Z), transform, null, context.GetRasterizationQuality()),
            PointQuantizer2.Quantize(new Point3D(face.FourthCorner.X, face.FourthCorner.Y, face.FourthCorner.Z), transform, null, context.GetRasterizationQuality())
        };
    }

    /// <summary>
    /// Method is used for providing the corners of a 3DFACE type CAD entity as one edge set using the block transformation.
    /// </summary>
    /// <param name="obj">Current entity</param>
    /// <param name="context">Converting context. Contains all necessary information about drawing itself.</param>
    /// <returns>List of edges defined as arrays of points</returns>
    public override List<Vector3D2[]> GetEdges(CadEntityBase obj, CadRenderer context)
    {
        var face = (Cad3DFace)obj;
        // This uses the block transform and QuantizeRaw rather than the context transform and
        // Quantize, and returns a single four-point array instead of one array per edge.
        var transform = ViewTransformBuilder.ComputeBlockTransform(context);
        var result = new List<Vector3D2[]>();
        result.Add(new[]
        {
            PointQuantizer2.QuantizeRaw(new Point3D(face.FirstCorner.X, face.FirstCorner.Y, face.FirstCorner.Z), transform, null, context.GetRasterizationQuality()),
            PointQuantizer2.QuantizeRaw(new Point3D(face.SecondCorner.X, face.SecondCorner.Y, face.SecondCorner.Z), transform, null, context.GetRasterizationQuality()),
            PointQuantizer2.QuantizeRaw(new Point3D(face.ThirdCorner.X, face.ThirdCorner.Y, face.ThirdCorner.Z), transform, null, context.GetRasterizationQuality()),
            PointQuantizer2.QuantizeRaw(new Point3D(face.FourthCorner.X, face.FourthCorner.Y, face.FourthCorner.Z), transform, null, context.GetRasterizationQuality()),
        });
        return result;
    }
}
