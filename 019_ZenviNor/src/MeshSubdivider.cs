/*
 * Refines a flat list of triangle vertices, read in groups of three, for three curved shape types.
 * RefineTriangles copies the input and passes it through ApplyStep once per requested step. Each
 * step reads the previous step's output, so steps compound: two Midpoint steps turn one triangle
 * into sixteen. A Midpoint split makes four triangles per input triangle, and an Incenter split
 * makes three triangles fanned around a weighted center. Step kinds that ApplyStep does not handle
 * leave the list as it is.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;

internal static class MeshSubdivider
{
    /// <summary>
    /// Subdivides a triangle list for curved shapes, applying each subdivision step in turn.
    /// Other shapes and lists with fewer than three vertices are returned unchanged.
    /// </summary>
    internal static System.Collections.Generic.List<Vector3D2> RefineTriangles(
        System.Collections.Generic.List<Vector3D2> vertices, DimensionBase shape, SubdivisionKind[] steps)
    {
        if (!(shape is SphericalSurface2) && !(shape is SinusoidalCurve) && !(shape is EllipseCurve2))
            return vertices;
        if (vertices.Count < 3)
            return vertices;
        // With an empty steps array the caller gets this copy back, not its own list.
        System.Collections.Generic.List<Vector3D2> result = new System.Collections.Generic.List<Vector3D2>(vertices);
        foreach (SubdivisionKind step in steps)
            result = ApplyStep(result, step);
        return result;
    }

    private static System.Collections.Generic.List<Vector3D2> ApplyStep(
        System.Collections.Generic.List<Vector3D2> vertices, SubdivisionKind step)
    {
        switch (step)
        {
            case SubdivisionKind.Midpoint: return SplitAtMidpoints(vertices);
            case SubdivisionKind.Incenter: return SplitAtCenter(vertices);
            // Unhandled kinds pass the list through unchanged, so that step has no effect.
            default: return vertices;
        }
    }

    private static System.Collections.Generic.List<Vector3D2> SplitAtMidpoints(
        System.Collections.Generic.List<Vector3D2> vertices)
    {
        // Each input triangle of 3 vertices becomes 4 triangles, which is 12 vertices.
        System.Collections.Generic.List<Vector3D2> result = new System.Collections.Generic.List<Vector3D2>(vertices.Count * 4);
        for (int i = 0; i < vertices.Count; i += 3)
        {
            Vector3D2 first = vertices[i], second = vertices[i + 1], third = vertices[i + 2];
            Vector3D2 firstMid = Midpoint(first, second);
            Vector3D2 secondMid = Midpoint(second, third);
            Vector3D2 thirdMid = Midpoint(third, first);
            // Three corner triangles each keep one original vertex. The fourth triangle, built
            // from the three midpoints, fills the middle.
            result.Add(first); result.Add(firstMid); result.Add(thirdMid);
            result.Add(firstMid); result.Add(second); result.Add(secondMid);
            result.Add(thirdMid); result.Add(secondMid); result.Add(third);
            result.Add(firstMid); result.Add(secondMid); result.Add(thirdMid);
        }
        return result;
    }

    private static System.Collections.Generic.List<Vector3D2> SplitAtCenter(
        System.Collections.Generic.List<Vector3D2> vertices)
    {
        // Each input triangle becomes 3 triangles, which is 9 vertices.
        System.Collections.Generic.List<Vector3D2> result = new System.Collections.Generic.List<Vector3D2>(vertices.Count * 3);
        for (int i = 0; i < vertices.Count; i += 3)
        {
            Vector3D2 first = vertices[i], second = vertices[i + 1], third = vertices[i + 2];
            Vector3D2 center = WeightedCenter(first, second, third);
            // The three triangles share the center, and each one uses one original edge, so
            // together they cover the input triangle.
            result.Add(center); result.Add(first); result.Add(second);
            result.Add(center); result.Add(second); result.Add(third);
            result.Add(center); result.Add(third); result.Add(first);
        }
        return result;
    }

    private static Vector3D2 Midpoint(Vector3D2 a, Vector3D2 b)
    { return new Vector3D2((a.GetX() + b.GetX()) / 2d, (a.GetY() + b.GetY()) / 2d); }

    /// <summary>
    /// Weights each vertex by the length of the side opposite it, which gives the incenter. For
    /// a=(0,0), b=(4,0), c=(0,3): w1=5, w2=3, w3=4, s=12, x=(0+12+0)/12=1 and y=(0+0+12)/12=1. The
    /// result (1,1) is the incenter of that 3-4-5 triangle.
    /// </summary>
    private static Vector3D2 WeightedCenter(Vector3D2 a, Vector3D2 b, Vector3D2 c)
    {
        double w1 = Distance(b, c), w2 = Distance(a, c), w3 = Distance(a, b), s = w1 + w2 + w3;
        // If the three points nearly coincide, the side lengths sum to almost zero. The plain
        // average is used instead of dividing by that sum.
        if (s < 1e-10) return new Vector3D2((a.GetX() + b.GetX() + c.GetX()) / 3d, (a.GetY() + b.GetY() + c.GetY()) / 3d);
        return new Vector3D2((w1 * a.GetX() + w2 * b.GetX() + w3 * c.GetX()) / s,
                       (w1 * a.GetY() + w2 * b.GetY() + w3 * c.GetY()) / s);
    }

    /// <summary>
    /// Planar distance that uses only X and Y.
    /// </summary>
    private static double Distance(Vector3D2 a, Vector3D2 b)
    { double dx = a.GetX() - b.GetX(), dy = a.GetY() - b.GetY(); return Math.Sqrt(dx * dx + dy * dy); }
}
