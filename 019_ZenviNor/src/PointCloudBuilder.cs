/*
 * Builds a single point primitive for glTF output. The builder reports exactly one primitive, of
 * type POINTS. CreateShape moves the first vertex by the given matrix and wraps it in a shape
 * group with a black pen. It then applies the line style for the requested color through the
 * rasterizer.
 */
using ZenviNor.FileFormats.GLB;
using System.Collections.Generic;
using System.Numerics;

internal sealed class PointCloudBuilder : PrimitiveBuilderBase
{
    public override int CountPrimitives() => 1;

    public override List<PrimitiveType> GetPrimitiveTypes() => new List<PrimitiveType> { PrimitiveType.POINTS };

    public override List<Vector3[]> GetVertexGroups(IMeshData2 cadShape)
    {
        var vertexLocations = new List<Vector3[]>();
        if (vertexLocations.Count > 0)
        {
            return vertexLocations;
        }
        return null;
    }
    public override ShapeGroup CreateShape(Vector3[] vertexLocations, GltfRasterizer rasterizer, ColorRgba color, System.Numerics.Matrix4x4 matrix)
    {
        // One vertex (point) case
        if (vertexLocations.Length == 0)
        {
            // An empty vertex array gives null instead of a shape, which keeps the index at 0
            // below from going out of range.
            return null;
        }
        var v = new List<Vector3D2>();
        // Only the first vertex is used and any others are ignored; Vector3.Transform applies the
        // full matrix including translation, so (1,2,3) under a translation of (10,0,0) becomes
        // (11,2,3).
        var newVertext1 = Vector3.Transform(new System.Numerics.Vector3(vertexLocations[0].X, vertexLocations[0].Y, vertexLocations[0].Z), matrix);
        v.Add(new Vector3D2(newVertext1.X, newVertext1.Y, newVertext1.Z));
        var primitive = ShapeGroup.FromShapeBounds(v[0], new PenSettings(ArgbColor3.Black));
        {
            // The style is applied after the shape is built with the black pen, so the color
            // passed in here is the one the caller asked for.
            ApplyLineStyle(primitive, rasterizer, color);
        }
        return primitive;
    }
}
