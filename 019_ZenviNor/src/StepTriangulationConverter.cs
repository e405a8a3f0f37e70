/*
 * Turns the four STEP triangulated item types into world-space triangles, then into one renderable
 * shape per item or one closed mesh per triangle. EnumerateTriangles picks the source by runtime
 * type and hands its index lists to GetTriangles, GetStripTriangles or GetFanTriangles. Those
 * resolve each 1-based index through TryGetPointCoords and pass each vertex with the world matrix
 * to GeometryUtils2.TransformPoint. Triangles are produced lazily, and the three-element array
 * handed out is reused and overwritten between triangles, so consumers must use or copy it before
 * asking for the next.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

/// <summary>
/// Converter from STEP mesh format's objects to general indexed triangle set.
/// </summary>
internal sealed class StepTriangulationConverter : BaseShapeRenderer
{
    /// <summary>
    /// Gets the number of dimensions of the produced geometry.
    /// </summary>
    /// <returns>
    /// The dimension count.
    /// </returns>
    internal override int GetDimensionCount()
    {
        return 3;
    }

    /// <summary>
    /// Gets the supported STEP mesh format object types.
    /// </summary>
    /// <returns>
    /// The supported items types.
    /// </returns>
    internal override List<StepItemType> GetSupportedItemTypes()
    {
        // A new list is built on each call; its four entries are the same types that
        // EnumerateTriangles tests for, so any other type would produce no triangles.
        return new List<StepItemType>
                   {
                       StepItemType.TriangulatedFace,
                       StepItemType.TriangulatedSurfaceSet,
                       StepItemType.ComplexTriangulatedFace,
                       StepItemType.ComplexTriangulatedSurfaceSet
                   };
    }

    /// <summary>
    /// Converts a STEP mesh format object into a shape made of its triangles.
    /// </summary>
    /// <param name="sourceMesh">
    /// STEP mesh format object.
    /// </param>
    /// <param name="renderer">
    /// The renderer that provides the render mode.
    /// </param>
    /// <param name="worldTransformationMatrix">
    /// The world transformation matrix.
    /// </param>
    /// <returns>
    /// Solid in the form of a groups of points (triangles).
    /// </returns>
    internal override IEnumerable<NodeBase5> EnumerateItemShapes(StepRepresentationItem sourceMesh, StpRenderer renderer, Matrix4 worldTransformationMatrix)
    {
        // Created only once a first triangle arrives, so an item with no usable triangles yields
        // nothing rather than an empty geometry.
        PathGeometry3 shapeGroupItem = null;

        foreach (Vector3D2[] triangle in EnumerateTriangles(sourceMesh, worldTransformationMatrix))
        {
            if (shapeGroupItem == null)
            {
                shapeGroupItem = new PathGeometry3();
            }

            // The render mode is read for each triangle: wireframe adds the three vertices as a
            // polyline, and any other mode adds them as a point sequence.
            if (renderer.GetRenderMode() == RenderMode3D.Wireframe)
            {
                shapeGroupItem.AddPolyline(triangle);
            }
            else
            {
                shapeGroupItem.AddPointSequence(triangle);
            }
        }

        // All triangles of one source item go into this single geometry, so the sequence holds at
        // most one element.
        if (shapeGroupItem != null)
        {
            yield return shapeGroupItem;
        }
    }

    /// <summary>
    /// Converts a STEP mesh format object into closed triangle meshes.
    /// </summary>
    /// <param name="sourceMesh">
    /// STEP mesh format object.
    /// </param>
    /// <param name="worldTransformationMatrix">
    /// The world transformation matrix.
    /// </param>
    /// <returns>
    /// One closed mesh per triangle.
    /// </returns>
    internal static IEnumerable<ConvertedEntity> EnumerateMeshes(StepRepresentationItem sourceMesh, Matrix4 worldTransformationMatrix)
    {
        foreach (Vector3D2[] triangle in EnumerateTriangles(sourceMesh, worldTransformationMatrix))
        {
            // Each triangle becomes its own closed mesh with an empty weights list, so a face of n
            // triangles yields n separate meshes.
            var mesh = new GeometryData2();
            mesh.SetPoints(new List<Point3D>());
            mesh.SetClosed(true);
            mesh.SetWeights(new List<double>());

            foreach (Vector3D2 point in triangle)
            {
                // Each vertex is wrapped in a new Point3D here, before the shared triangle array
                // is overwritten by the next iteration.
                mesh.GetPoints().Add(new Point3D(point));
            }

            yield return mesh;
        }
    }

    private static IEnumerable<Vector3D2[]> EnumerateTriangles(StepRepresentationItem sourceMesh, Matrix4 sceneModelWorldTransformationMatrix)
    {
        // Types are tested in order, and each match ends the iterator with yield break; an item of
        // none of the four types yields no triangles.
        var triangulatedFace = sourceMesh as StepTriangulatedFace;
        if (triangulatedFace != null)
        {
            foreach (var triangle in GetTriangles(triangulatedFace.Triangles, triangulatedFace.PNIndex, triangulatedFace.Coordinates.PositionCoords,
                 sceneModelWorldTransformationMatrix))
            {
                yield return triangle;
            }
            yield break;
        }

        var item3D = sourceMesh as StepTriangulatedSurfaceSet;
        if (item3D != null)
        {
            foreach (var triangle in GetTriangles(item3D.Triangles, item3D.PNIndex, item3D.Coordinates.PositionCoords,
                 sceneModelWorldTransformationMatrix))
            {
                yield return triangle;
            }
            yield break;
        }

        var stepComplexTriangulatedFace = sourceMesh as StepComplexTriangulatedFace;
        if (stepComplexTriangulatedFace != null)
        {
            // Complex items give all strip triangles first, then all fan triangles, from the same
            // coordinate and index lists.
            foreach (var triangle in GetStripTriangles(stepComplexTriangulatedFace.TriangleStrips, stepComplexTriangulatedFace.PNIndex, stepComplexTriangulatedFace.Coordinates.PositionCoords, sceneModelWorldTransformationMatrix))
            {
                yield return triangle;
            }

            foreach (var triangle in GetFanTriangles(stepComplexTriangulatedFace.TriangleFans, stepComplexTriangulatedFace.PNIndex, stepComplexTriangulatedFace.Coordinates.PositionCoords,
                 sceneModelWorldTransformationMatrix))
            {
                yield return triangle;
            }
            yield break;
        }

        var stepComplexTriangulatedSurface =
                sourceMesh as StepComplexTriangulatedSurfaceSet;
        if (stepComplexTriangulatedSurface != null)
        {
            foreach (var triangle in GetStripTriangles(stepComplexTriangulatedSurface.TriangleStrips, stepComplexTriangulatedSurface.PNIndex, stepComplexTriangulatedSurface.Coordinates.PositionCoords, sceneModelWorldTransformationMatrix))
            {
                yield return triangle;
            }

            foreach (var triangle in GetFanTriangles(stepComplexTriangulatedSurface.TriangleFans, stepComplexTriangulatedSurface.PNIndex, stepComplexTriangulatedSurface.Coordinates.PositionCoords,
                 sceneModelWorldTransformationMatrix))
            {
                yield return triangle;
            }
        }
    }

    /// <summary>
    /// Indices are 1-based. With a non-empty PNIndex the index is mapped through it and the result
    /// is used as a 1-based position in points; otherwise it indexes points directly. For example,
    /// index 2 with PNIndex [5, 7, 9] gives PNIndex[1] = 7, so points[6] is used; with an empty
    /// PNIndex it gives points[1].
    /// </summary>
    private static bool TryGetPointCoords(int index, List<int> PNIndex, List<double[]> points, out double[] pelvilia)
    {
        pelvilia = null;
        var p = index - 1;
        if (PNIndex.Count > 0)
        {
            // An index of zero or one past PNIndex returns false, and the caller then skips the
            // whole triangle.
            if (p < 0 || p >= PNIndex.Count)
            {
                return false;
            }

            p = PNIndex[p] - 1;
        }

        if (p < 0 || p >= points.Count)
        {
            return false;
        }

        pelvilia = points[p];
        // A point that is null or has fewer than three coordinates counts as missing; any extra
        // coordinates are ignored.
        return pelvilia != null && pelvilia.Length >= 3;
    }

    private static IEnumerable<Vector3D2[]> GetTriangles(List<int[]> triangles, List<int> PNIndex, List<double[]> points, Matrix4 sceneModelWorldTransformationMatrix)
    {
        // One array serves every triangle of every entry, so each yield hands out the same
        // instance with new contents.
        var arrray = new Vector3D2[3];
        foreach (var item in triangles)
        {
            // Entries that are null or have fewer than three indices are skipped; only the first
            // three indices of longer entries are used.
            if (item == null || item.Length < 3)
            {
                continue;
            }

            double[] pelvilia1;
            double[] pelvilia2;
            double[] pelvilia3;
            // If any of the three vertices fails to resolve, only this triangle is dropped and the
            // loop goes on.
            if (!TryGetPointCoords(item[0], PNIndex, points, out pelvilia1)
                || !TryGetPointCoords(item[1], PNIndex, points, out pelvilia2)
                || !TryGetPointCoords(item[2], PNIndex, points, out pelvilia3))
            {
                continue;
            }

            arrray[0] = new Vector3D2(pelvilia1[0], pelvilia1[1], pelvilia1[2]);
            // Each vertex is built from the first three coordinates and passed with the world
            // matrix to TransformPoint before the triangle is yielded.
            GeometryUtils2.TransformPoint(arrray[0], sceneModelWorldTransformationMatrix);
            arrray[1] = new Vector3D2(pelvilia2[0], pelvilia2[1], pelvilia2[2]);
            GeometryUtils2.TransformPoint(arrray[1], sceneModelWorldTransformationMatrix);
            arrray[2] = new Vector3D2(pelvilia3[0], pelvilia3[1], pelvilia3[2]);
            GeometryUtils2.TransformPoint(arrray[2], sceneModelWorldTransformationMatrix);
            yield return arrray;
        }
    }

    private static IEnumerable<Vector3D2[]> GetStripTriangles(List<int[]> triangles, List<int> PNIndex, List<double[]> points, Matrix4 sceneModelWorldTransformationMatrix)
    {
        var arrray = new Vector3D2[3];
        foreach (var item in triangles)
        {
            if (item == null)
            {
                continue;
            }

            // A strip of n indices gives n - 2 triangles from each run of three consecutive
            // indices: [a, b, c, d] yields (a, b, c) and (b, c, d). The vertex order is not
            // swapped on alternate triangles, and strips shorter than three give none.
            for (int i = 2; i < item.Length; i++)
            {
                double[] pelvilia1;
                double[] pelvilia2;
                double[] pelvilia3;
                if (!TryGetPointCoords(item[i-2], PNIndex, points, out pelvilia1)
                    || !TryGetPointCoords(item[i-1], PNIndex, points, out pelvilia2)
                    || !TryGetPointCoords(item[i], PNIndex, points, out pelvilia3))
                {
                    // A bad index drops only the triangles that use it; later triangles in the
                    // same strip are still produced.
                    continue;
                }

                arrray[0] = new Vector3D2(pelvilia1[0], pelvilia1[1], pelvilia1[2]);
                GeometryUtils2.TransformPoint(arrray[0], sceneModelWorldTransformationMatrix);
                arrray[1] = new Vector3D2(pelvilia2[0], pelvilia2[1], pelvilia2[2]);
                GeometryUtils2.TransformPoint(arrray[1], sceneModelWorldTransformationMatrix);
                arrray[2] = new Vector3D2(pelvilia3[0], pelvilia3[1], pelvilia3[2]);
                GeometryUtils2.TransformPoint(arrray[2], sceneModelWorldTransformationMatrix);
                yield return arrray;
            }
        }
    }

    private static IEnumerable<Vector3D2[]> GetFanTriangles(List<int[]> triangles, List<int> PNIndex, List<double[]> points, Matrix4 sceneModelWorldTransformationMatrix)
    {
        var arrray = new Vector3D2[3];
        foreach (var item in triangles)
        {
            if (item == null)
            {
                continue;
            }

            // A fan of n indices gives n - 2 triangles that all share its first index: [a, b, c,
            // d] yields (a, b, c) and (a, c, d).
            for (int i = 2; i < item.Length; i++)
            {
                double[] pelvilia1;
                double[] pelvilia2;
                double[] pelvilia3;
                // The shared first index is resolved again for every triangle, so if it is bad,
                // every triangle of this fan is skipped.
                if (!TryGetPointCoords(item[0], PNIndex, points, out pelvilia1)
                    || !TryGetPointCoords(item[i-1], PNIndex, points, out pelvilia2)
                    || !TryGetPointCoords(item[i], PNIndex, points, out pelvilia3))
                {
                    continue;
                }

                arrray[0] = new Vector3D2(pelvilia1[0], pelvilia1[1], pelvilia1[2]);
                GeometryUtils2.TransformPoint(arrray[0], sceneModelWorldTransformationMatrix);
                arrray[1] = new Vector3D2(pelvilia2[0], pelvilia2[1], pelvilia2[2]);
                GeometryUtils2.TransformPoint(arrray[1], sceneModelWorldTransformationMatrix);
                arrray[2] = new Vector3D2(pelvilia3[0], pelvilia3[1], pelvilia3[2]);
                GeometryUtils2.TransformPoint(arrray[2], sceneModelWorldTransformationMatrix);
                yield return arrray;
            }
        }
    }
}
