/*
 * Turns STEP advanced faces whose surface is a linear extrusion of a B-spline curve into triangles
 * and hands them out in two forms. GetTriangles checks the chain of item types, transforms the
 * control points, samples the extruded surface and drops degenerate triangles. ReadRepresentations
 * gathers every triangle into one path geometry, while ReadItems yields one closed three-point
 * GeometryData2 for each triangle. Both are iterators, so GetTriangles runs again in full on each
 * enumeration.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Stp.Items;

internal sealed class ExtrusionShapeFactory : global::StepGeometryBase
{
    /// <summary>
    /// Yields nothing unless the item is an advanced face on a surface of linear extrusion swept
    /// from a B-spline curve with knots; any mismatch along that chain ends the sequence empty.
    /// </summary>
    private IEnumerable<global::Vector3D2[]> GetTriangles(StepRepresentationItem item, global::Matrix4 transform)
    {
        StepAdvancedFace face = item as StepAdvancedFace;
        if (face == null)
        {
            yield break;
        }
        StepSurfaceOfLinearExtrusion surface = face.Plane as StepSurfaceOfLinearExtrusion;
        if (surface == null)
        {
            yield break;
        }
        StepBSplineCurveWithKnots curve = surface.SweptCurve as StepBSplineCurveWithKnots;
        if (curve == null)
        {
            yield break;
        }
        List<global::Vector3D2> points = global::StepGeometryBase.ToPointList(curve.ControlPointsList);
        for (int i = 0; i < points.Count; i++)
        {
            global::GeometryUtils2.TransformPoint(points[i], transform);
        }
        global::Vector3D2 direction = new global::Vector3D2(surface.ExtrusionAxis.Direction.X, surface.ExtrusionAxis.Direction.Y, surface.ExtrusionAxis.Direction.Z);
        // The sampler receives the curve's degree, knots and knot multiplicities together with the
        // extrusion direction and the axis length.
        List<global::Vector3D2[]> triangles = global::BSplineSampler.SampleExtrusion(curve.Degree, points, curve.Knots, curve.KnotMultiplicities, direction, surface.ExtrusionAxis.Len);
        foreach (global::Vector3D2[] triangle in triangles)
        {
            // A triangle is dropped when any vertex reports IsZero or the three points fail
            // IsValidTriangle, so only usable triangles reach either caller.
            if (triangle[0].IsZero() || triangle[1].IsZero() || triangle[2].IsZero() || !global::StepGeometryBase.IsValidTriangle(triangle[0], triangle[1], triangle[2]))
            {
                continue;
            }
            yield return triangle;
        }
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override List<StepItemType> GetSupportedTypes()
    {
        return new List<StepItemType>
        {
            StepItemType.SurfaceOfLinearExtrusion
        };
    }
    internal override IEnumerable<global::NodeBase5> ReadRepresentations(StepRepresentationItem item, global::StpRenderer renderer, global::Matrix4 transform)
    {
        global::PathGeometry3 path = null;
        foreach (global::Vector3D2[] triangle in GetTriangles(item, transform))
        {
            // The path is created on the first triangle only, so a face with no usable triangles
            // yields nothing instead of an empty path.
            if (path == null)
            {
                path = new global::PathGeometry3();
            }
            // Wireframe mode adds each triangle as a polyline outline; every other mode adds it as
            // a point sequence.
            if (renderer.GetRenderMode() == global::ZenviNor.ImageOptions.RenderMode3D.Wireframe)
            {
                path.AddPolyline(triangle);
            }
            else
            {
                path.AddPointSequence(triangle);
            }
        }
        if (path != null)
        {
            yield return path;
        }
    }
    internal override IEnumerable<global::ConvertedEntity> ReadItems(StepRepresentationItem item, global::Matrix4 transform)
    {
        foreach (global::Vector3D2[] triangle in GetTriangles(item, transform))
        {
            global::GeometryData2 data = new global::GeometryData2();
            // Each triangle becomes its own closed item with an empty weight list and its three
            // vertices as the points.
            data.SetPoints(new List<global::ZenviNor.Primitives.Point3D>());
            data.SetClosed(true);
            data.SetWeights(new List<double>());
            foreach (global::Vector3D2 vertex in triangle)
            {
                data.GetPoints().Add(new global::ZenviNor.Primitives.Point3D(vertex));
            }
            yield return data;
        }
    }
}
