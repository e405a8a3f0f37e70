using System;
using System.Collections.Generic;
using ZenviNor.FileFormats;

/// <summary>
/// Return Mesh + Color
/// </summary>
internal abstract class MeshExportVisitor : VisualNode, IEntityVisitor
{
    /// <summary>
    /// Painter items of the innermost open ShapeGroup. It is null when that group has none, and
    /// Remove2 then emits the collected geometry itself instead of calling painters.
    /// </summary>
    private List<Painter> pendingPainters;

    /// <summary>
    /// Holds the enclosing group's pendingPainters, including null, so a nested Remove2 can restore
    /// them exactly.
    /// </summary>
    private readonly Stack<List<Painter>> painterStack = new Stack<List<Painter>>();

    /// <summary>
    /// Runs once, after Accept has finished visiting the whole tree, so the meshes and quads are
    /// complete when it is called.
    /// </summary>
    protected abstract void AfterAccept();

    /// <summary>
    /// Current matrices and colour indices.
    /// </summary>
    private readonly ModelIndexState state = new ModelIndexState();

    /// <summary>
    /// Saved primary matrices.
    /// </summary>
    private readonly Stack<object> matrixStack = new Stack<object>();

    /// <summary>
    /// Holds one tag per open ShapeGroup, or an empty string when the group has none. Remove2 tests
    /// whether any enclosing group's tag equals FillMarkerKey.
    /// </summary>
    private readonly Stack<string> tagStack = new Stack<string>();

    /// <summary>
    /// Saved secondary models.
    /// </summary>
    private readonly Stack<object> storeStack = new Stack<object>();

    /// <summary>
    /// Fill indices saved by PushState for each ShapeGroup and restored by PopState.
    /// </summary>
    private readonly Stack<int> firstIndexStack = new Stack<int>();

    /// <summary>
    /// Stroke indices, pushed only for groups whose stroke is non-null, so the push and the pop
    /// depend on the same test.
    /// </summary>
    private readonly Stack<int> secondIndexStack = new Stack<int>();

    /// <summary>
    /// Holds the enclosing group's paths while a nested group collects into a fresh list.
    /// </summary>
    private readonly Stack<List<Vector3D2[]>> pathListStack = new Stack<List<Vector3D2[]>>();

    /// <summary>
    /// Polygons of the region.
    /// </summary>
    private List<Vector3D2[]> paths = new List<Vector3D2[]>();

    /// <summary>
    /// Actual polygon.
    /// </summary>
    private List<Vector3D2> currentPath = new List<Vector3D2>();

    /// <summary>
    /// Counterpart of pathListStack for polylines.
    /// </summary>
    private readonly Stack<List<Vector3D2[]>> polylineListStack = new Stack<List<Vector3D2[]>>();

    /// <summary>
    /// Point arrays from VisitGre for the innermost open group. It becomes null after the outermost
    /// Remove2, and from then on polylines are ignored.
    /// </summary>
    private List<Vector3D2[]> polylines = new List<Vector3D2[]>();

    /// <summary>
    /// Output meshes keyed by colour index. Key -1 is used by AddNodeMeshes for paths that have
    /// neither an image colour nor notes.
    /// </summary>
    private Dictionary<int, SimpleMesh> meshes = new Dictionary<int, SimpleMesh>();

    /// <summary>
    /// Gives each distinct colour the next index in first-seen order, so the indices run from 0 to
    /// Count-1.
    /// </summary>
    private Dictionary<ColorRgba, int> colorIndices = new Dictionary<ColorRgba, int>();

    /// <summary>
    /// Textures with four corners in the order origin, origin+Y, origin+X+Y, origin+X.
    /// </summary>
    private List<(BitmapTexture, Vector33[])> filledQuads = new List<(BitmapTexture, Vector33[])>();

    /// <summary>
    /// Squared length threshold: edges shorter than 0.001 units are dropped by AddTriangle and
    /// AddEdge.
    /// </summary>
    private readonly float minLengthSquared = .000001f;

    /// <summary>
    /// Distance tolerance handed to GeometryMath.IsCollinear when SimplifyContour drops points that
    /// lie on a line.
    /// </summary>
    private readonly double collinearTolerance = .001;

    protected MeshExportVisitor()
    {
    }

    /// <summary>
    /// Extended-data key whose value Add2 pushes on tagStack. The next key is the tag value that
    /// makes Remove2 treat the collected paths as fills.
    /// </summary>
    internal static readonly string TagKey = ResourceStrings2.GetString(-923314374);
    internal static readonly string FillMarkerKey = ResourceStrings2.GetString(-923330650);
    internal static readonly string AuxiliaryKey = ResourceStrings2.GetString(-923306861);

    /// <summary>
    /// Every branch here has a matching branch in PopState that tests the same entry. If the tests
    /// gave different answers between push and pop, the stacks would fall out of step. The local
    /// transform is multiplied on the right of the accumulated model.
    /// </summary>
    private void PushState(IHistoryEntry entry)
    {
        if (NodeTests.HasUnfinishedChild(entry))
        {
            // Cloned before the change so that PopState restores the prior matrix untouched by
            // later in-place edits.
            matrixStack.Push(state.GetPrimaryModel().Clone());
            state.SetPrimaryModel(state.GetPrimaryModel() *
                                  TransformMatrixExtensions.ToTransformMatrix(entry.GetCurrent()));
        }

        if (NodeTests.HasNonZeroCount(entry))
        {
            storeStack.Push(state.GetSecondaryModel().Clone());
            // The entry's clip path is snapped by GridSnapVisitor, and the result is added to the
            // secondary model for this scope.
            GridSnapVisitor snapVisitor = new GridSnapVisitor();
            entry.GetClipPath().Visit(snapVisitor);
            state.GetSecondaryModel().Add(snapVisitor.GetResult());
        }

        if (IsShapeGroup(entry))
        {
            firstIndexStack.Push(state.GetFirstIndex());
            // A non-solid or fully transparent paint gives -1, which turns off fill output for
            // this group and its children until PopState.
            state.SetFirstIndex(GetFillColorIndex(entry));
        }

        if (HasStroke(entry))
        {
            secondIndexStack.Push(state.GetSecondIndex());
            state.SetSecondIndex(GetStrokeColorIndex(entry));
        }
    }

    /// <summary>
    /// Undoes PushState using the same four tests. The casts assume each stack holds only values
    /// pushed by PushState or Add5.
    /// </summary>
    private void PopState(IHistoryEntry entry)
    {
        if (NodeTests.HasNonZeroCount(entry))
        {
            state.SetSecondaryModel((StoreHandle)storeStack.Pop());
        }

        if (NodeTests.HasUnfinishedChild(entry))
        {
            state.SetPrimaryModel((Matrix4)matrixStack.Pop());
        }

        if (IsShapeGroup(entry))
        {
            state.SetFirstIndex(firstIndexStack.Pop());
        }

        if (HasStroke(entry))
        {
            state.SetSecondIndex(secondIndexStack.Pop());
        }
    }

    private bool IsShapeGroup(IHistoryEntry entry)
    {
        if (entry is ShapeGroup)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only for a ShapeGroup with a non-null stroke. This is the same test GetStrokeColorIndex
    /// uses before it reads the brush.
    /// </summary>
    private bool HasStroke(IHistoryEntry entry)
    {
        var group = entry as ShapeGroup;

        if (group == null)
            return false;

        if (group.GetStroke() == null)
            return false;

        return true;
    }

    private int GetFillColorIndex(IHistoryEntry entry)
    {
        var group = entry as ShapeGroup;

        if (group == null)
            return -1;

        return GetColorIndex(group.GetPaint());
    }

    private int GetStrokeColorIndex(IHistoryEntry entry)
    {
        var group = entry as ShapeGroup;

        if (group == null || group.GetStroke() == null)
            return -1;

        return GetColorIndex(group.GetStroke().GetBrush());
    }

    /// <summary>
    /// Looks the colour up, or adds it. For example, red gets 0, then blue gets 1, and red again
    /// returns 0. Equality comes from ColorRgba's own Equals and hash.
    /// </summary>
    private int GetColorIndex(ColorRgba color)
    {
        if (colorIndices.ContainsKey(color)) return colorIndices[color];
        var index = colorIndices.Count;
        colorIndices.Add(color, index);
        return index;
    }

    /// <summary>
    /// Only a kind-0 SolidFill with a non-null colour whose alpha is not 0 gets an index;
    /// everything else gives -1. Channels are scaled from bytes, so 255 becomes 1.0 and 128 becomes
    /// about 0.502.
    /// </summary>
    private int GetColorIndex(Brush3 brush)
    {
        if (brush == null)
            return -1;

        if (brush.GetKind() != 0)
            return -1;

        var solid = brush as SolidFill;

        if (solid == null || solid.GetShape() == null)
            return -1;

        if (solid.GetShape().Alpha() == 0)
            return -1;

        ArgbColor3 color = solid.GetShape();
        return GetColorIndex(
            new ColorRgba(color.Red2() / 255f,
                color.Green2() / 255f,
                color.Blue2() / 255f,
                color.Alpha() / 255f));
    }

    /// <summary>
    /// Creates an empty mesh for a colour index the first time it is asked for, so meshes holds
    /// only colours that received output.
    /// </summary>
    private SimpleMesh GetMesh(int colorIndex)
    {
        if (!meshes.TryGetValue(colorIndex, out var mesh))
        {
            mesh = new SimpleMesh(new List<float>(), new List<int>());
            meshes.Add(colorIndex, mesh);
        }

        return mesh;
    }

    /// <summary>
    /// Appends the three points as new vertices, without sharing any, and marks the last index as
    /// the end of a polygon. Each triangle is therefore its own polygon in the index list.
    /// Degenerate triangles are dropped silently.
    /// </summary>
    private void AddTriangle(
        List<float> vertices,
        List<int> indices,
        Vector3D2[] points)
    {
        // first is the edge p0→p1 and second is p1→p2. The third edge, p0→p2, is checked
        // separately below.
        var middle = points[1];
        var first = middle - points[0];
        var second = points[2] - middle;
        // skip null edge
        if (ReferenceEquals(first, Vector3D2.Zero) || ReferenceEquals(second, Vector3D2.Zero))
            return;

        // skip less then near zero edge
        if (first.MagnitudeSquared() < minLengthSquared || (points[2] - points[0]).MagnitudeSquared() < minLengthSquared ||
            second.MagnitudeSquared() < minLengthSquared)
            return;

        // Used only to reject nearly collinear points. The normal itself is not stored in the
        // mesh.
        var normal = Vector3D2.NormalizedCross(first, second);

        if (double.IsNaN(normal.GetX()) || double.IsInfinity(normal.GetX()) ||
            double.IsNaN(normal.GetY()) || double.IsInfinity(normal.GetY()) ||
            double.IsNaN(normal.GetZ()) || double.IsInfinity(normal.GetZ()))
            // skip if normal is nan or infinity (points are close to a near zero edge)
            return;

        foreach (var point in points)
        {
            // The new vertex's index is the float count divided by three taken before the push.
            // For example, 9 floats give index 3.
            indices.Add(vertices.Count / 3);
            vertices.Add((float)point.GetX());
            vertices.Add((float)point.GetY());
            vertices.Add((float)point.GetZ());
        }

        if (points.Length > 0)
        {
            // Encodes the final index as end-of-polygon so a reader can split the flat index list
            // back into triangles.
            indices[indices.Count - 1] =
                SimpleMesh.EncodeEndOfPolygon(indices[indices.Count - 1]);
        }
    }

    /// <summary>
    /// Adds a polygon as triangles, or as its outline when it can't be triangulated.
    /// </summary>
    private void AddPolygon(
        List<float> vertices,
        List<int> indices,
        Vector3D2[] points)
    {
        // Stays true for 3 or 4 points even when AddTriangle rejects them, so those never fall
        // back to outlines. Fewer than 3 points produce nothing at all.
        var triangulated = true;

        if (points.Length == 3)
        {
            AddTriangle(vertices, indices, points);
        }
        else if (points.Length == 4)
        {
            // A quad becomes two triangles split along its shorter diagonal; see SplitQuad.
            foreach (var triangle in SplitQuad(points[0], points[1], points[2], points[3]))
            {
                AddTriangle(vertices, indices, triangle);
            }
        }
        else if (points.Length > 4)
        {
            // For more than four points, PlaneFitter tries to fit a planar outline. On success the
            // outline is read as a flat list of triangles, three points each.
            var builder = new PolylineBuilder4();
            foreach (var point in points)
                builder.AddIndex(point);

            triangulated = new PlaneFitter().TryGetPlanarOutline(builder, out var outline);

            if (triangulated)
            {
                // we need triangles then generate triangle for 3 points
                var triangle = new Vector3D2[3];
                // i takes the values 2, 5, 8 and so on. With j going from 2 down to 0,
                // triangle[0..2] receives outline[i-2], outline[i-1] and outline[i] in their
                // original order. Trailing points that do not make a full triangle are ignored.
                for (var i = 2; i < outline.Count; i += 3)
                {
                    for (var j = 2; j >= 0; j--)
                        triangle[j] = outline[i - j];

                    AddTriangle(vertices, indices, triangle);
                }
            }
        }

        if (!triangulated)
        {
            // When no plane fits, the polygon is drawn as its closed outline: n points give n
            // edges, including the closing one.
            for (var i = 1; i < points.Length; i++)
                AddEdge(vertices, indices, points[i - 1], points[i]);

            AddEdge(vertices, indices, points[points.Length - 1], points[0]);
        }
    }

    /// <summary>
    /// Stores the edge as a two-vertex polygon whose second index carries the end-of-polygon mark.
    /// Edges shorter than the threshold are skipped.
    /// </summary>
    private void AddEdge(List<float> vertices, List<int> indices, Vector3D2 start,
        Vector3D2 end)
    {
        if ((end - start).MagnitudeSquared() < minLengthSquared)
            return;

        var index = vertices.Count / 3;
        vertices.Add((float)start.GetX());
        vertices.Add((float)start.GetY());
        vertices.Add((float)start.GetZ());
        vertices.Add((float)end.GetX());
        vertices.Add((float)end.GetY());
        vertices.Add((float)end.GetZ());
        indices.Add(index);
        indices.Add(SimpleMesh.EncodeEndOfPolygon(index + 1));
    }

    /// <summary>
    /// A closed contour, whose last point equals its first, is compared with the closed contour
    /// before it; when one lies inside the other, the inner one is cleaned and stored as a hole of
    /// the outer one. An open contour becomes its own key, with itself as its only entry.
    /// </summary>
    private Dictionary<Vector3D2[], List<Vector3D2[]>> GroupContours(List<Vector3D2[]> contours)
    {
        // previous is the closed contour that the next closed contour is compared against. Open
        // contours do not change it.
        var hasClosed = false;
        Vector3D2[] previous = null;
        var groups = new Dictionary<Vector3D2[], List<Vector3D2[]>>();

        var position = 0;
        foreach (var contour in contours)
        {
            // With only one contour, that contour becomes a key with no holes, whether it is open
            // or closed, and the loop ends.
            if (contours.Count == 1)
            {
                groups.Add(contours[0], new List<Vector3D2[]>());
                break;
            }

            // A contour counts as closed when its last point equals its first; Remove3 and the
            // Visit methods append that closing point.
            if (contour[contour.Length - 1].Equals(contour[0]))
            {
                // The first closed contour is not stored yet. It is added only once a later closed
                // contour settles whether it is an outer or an inner contour.
                if (!hasClosed)
                {
                    hasClosed = true;
                    previous = contour;
                }
                else
                {
                    //Determine if the new closed polygon should subtract the previous closed region.
                    Vector3D2[] inner = null;
                    // Whichever way the nesting goes, the outer contour becomes the key and the
                    // inner one its hole.
                    if (PolygonTriangulator.IsContainedIn(contour, previous))
                    {
                        // previous stays the outer contour, so later closed contours that also lie
                        // inside it are added as further holes of the same key.
                        inner = contour;
                    }
                    else if (PolygonTriangulator.IsContainedIn(previous, contour))
                    {
                        // The new contour encloses the old one, so the roles swap and the new
                        // contour becomes the key.
                        inner = previous;
                        previous = contour;
                    }

                    if (inner != null)
                    {
                        //Clean the inner polygon.
                        var cleaned = SimplifyContour(inner);

                        //Add it to the dictionary as a subtracting polygon.
                        if (groups.ContainsKey(previous))
                        {
                            groups[previous].Add(cleaned);
                        }
                        else
                        {
                            groups.Add(previous, new List<Vector3D2[]>
                            {
                                cleaned
                            });
                        }
                    }
                    else
                    {
                        //Add the previous closed polygon to the dictionary without subtracting polygons.
                        if (!groups.ContainsKey(previous))
                        {
                            // The two contours do not nest, so previous stands alone with no
                            // holes, and the new contour takes over as previous.
                            groups.Add(previous, new List<Vector3D2[]>());
                        }

                        //And set the new closed polygon as the previous closed polygon.
                        previous = contour;

                        //The last closed polygon is added on its own.
                        if (position == contours.Count - 1)
                        {
                            groups.Add(previous, new List<Vector3D2[]>());
                        }
                    }
                }
            }
            else
            {
                //Add open polygons with the new dictionary
                groups.Add(contour, new List<Vector3D2[]> { contour });
            }
            // Counts every contour, open or closed, so the test above matches the last position in
            // the list.
            position++;
        }

        return groups;
    }

    /// <summary>
    /// Removes repeated points and points lying on the line through their neighbours.
    /// </summary>
    private Vector3D2[] SimplifyContour(Vector3D2[] points)
    {
        // Assumes at least one point. The first pass drops each point equal to the last point
        // kept; the second drops middle points that lie on the line through their neighbours.
        var result = new List<Vector3D2>();

        result.Add(points[0]);
        for (int i = 1; i < points.Length; i++)
        {
            var last = result[result.Count - 1];
            if (!points[i].Equals(last))
            {
                result.Add(points[i]);
            }
        }

        // Walks backward, keeping the first and last points. After a removal, the next test sees
        // the updated neighbour. For example, (0,0),(1,0),(2,0),(2,1) loses (1,0) and keeps the
        // corner (2,0).
        for (var i = result.Count - 2; i > 0; i--)
        {
            var before = result[i - 1];
            var after = result[i + 1];

            if (GeometryMath.IsCollinear(before, result[i], after, collinearTolerance))
            {
                // we have a point on a line
                // it is redundant;
                result.RemoveAt(i);
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Treats the list as a ring: each point is compared with the next, wrapping to the first. The
    /// earlier point of a near-equal pair (within 1e-5) is removed. For example, [A,B,C,A] ends at
    /// i=3, where A matches A at index 0, and becomes [A,B,C]. The method stops once fewer than
    /// three points remain.
    /// </summary>
    private static void RemoveDuplicatePoints(List<Vector3D2> points)
    {
        if (points.Count < 3)
            return;

        var comparer = new ToleranceVectorComparer(.00001);

        var i = 0;
        while (i < points.Count)
        {
            var next = (i + 1) % points.Count;

            if (comparer.Equals(points[i], points[next]))
            {
                points.RemoveAt(i);
                // Below three points no polygon remains, so further cleanup is pointless.
                if (points.Count < 3)
                    break;

                // The removed point was the last one, so the wrap-around comparison is done.
                if (i >= points.Count)
                    return;
            }
            else
            {
                i++;
            }
        }
    }

    private void AddFilledRegion(List<Vector3D2[]> contours, Matrix4 matrix)
    {
        // Contour 0 is the outer boundary and the rest are holes. Output goes to the stroke mesh
        // when a stroke index is set, otherwise to the fill mesh. Points are transformed with the
        // state's primary model.
        if (state.GetFirstIndex() != -1 || state.GetSecondIndex() != -1)
        {
            var mesh = state.GetSecondIndex() != -1
                    ? GetMesh(state.GetSecondIndex())
                    : GetMesh(state.GetFirstIndex());
            List<Vector3D2> triangles;
            // A lone three-point contour is already a triangle and skips the triangulator.
            if (contours.Count == 1 && contours[0].Length == 3)
            {
                triangles = new List<Vector3D2>(contours[0]);
            }
            else
            {
                var outer = new List<Vector3D2>();
                for (var i = 0; i < contours[0].Length; i++)
                {
                    // Cloned points are kept only if not already present. This drops the repeated
                    // closing point and any other repeat, using Vector3D2 equality.
                    var point = PointExtensions2.Clone(contours[0][i]);
                    if (!outer.Contains(point))
                        outer.Add(point);
                }

                var holes = new List<List<Vector3D2>>();
                if (contours.Count > 1)
                {
                    for (var i = 1; i < contours.Count; i++)
                    {
                        var hole = new List<Vector3D2>(contours[i]);
                        RemoveDuplicatePoints(hole);
                        // Holes that have fewer than three points after cleanup are left out of
                        // the triangulation.
                        if (hole.Count > 2)
                            holes.Add(hole);
                    }
                }

                var triangulator = new PolygonTriangulator2();

                var remap = new Dictionary<Vector3D2, Vector3D2>();
                // Normalisation runs only when the outer ring has at least three distinct points.
                // Its remap takes the triangulated points back to the original coordinates.
                var normalize = outer.Count > 2;
                try
                {
                    //The first contour is the main area we need to base on.
                    if (normalize)
                    {
                        var (normalizedOuter, normalizedHoles) = PolygonTriangulator2.NormalizeRings(outer, holes, out remap);
                        outer = normalizedOuter;
                        holes = normalizedHoles;
                    }
                    // Any exception from normalising or triangulating is swallowed. The
                    // triangulator's result points are read afterwards in either case.
                    triangulator.Triangulate(outer, holes, null);
                }
                catch
                {
                }

                triangles = triangulator.GetResultPoints();
                if (normalize)
                    triangles = PolygonTriangulator2.RemapPoints(triangles, remap);
            }

            // The triangles are read as a flat list in threes. Each corner is transformed as
            // (x,y,z,1), and the first three components are kept without dividing by w.
            for (var i = 2; i < triangles.Count; i += 3)
            {
                var triangle = new Vector3D2[3];
                for (var j = 2; j >= 0; j--)
                {
                    var transformed =
                        state.GetPrimaryModel().Transform(new double[]
                        {
                            triangles[i - j].GetX(),
                            triangles[i - j].GetY(),
                            triangles[i - j].GetZ(),
                            1
                        });

                    triangle[j] = new Vector3D2(transformed[0], transformed[1], transformed[2]);
                }

                AddTriangle(mesh.Vertices, mesh.PolygonVerticesIndices, triangle);
            }
        }
    }

    /// <summary>
    /// Only the stroke index produces outlines. Consecutive points are joined, so a contour is
    /// closed only if it repeats its first point at the end.
    /// </summary>
    private void AddOutlines(List<Vector3D2[]> contours)
    {
        if (state.GetSecondIndex() != -1)
        {
            var mesh = GetMesh(state.GetSecondIndex());
            foreach (var contour in contours)
            {
                for (var i = 1; i < contour.Length; i++)
                {
                    AddEdge(mesh.Vertices, mesh.PolygonVerticesIndices, contour[i - 1], contour[i]);
                }
            }
        }
    }

    /// <summary>
    /// Cubic Bernstein form for one coordinate: t=0 gives start, t=1 gives end, and t=0.5 gives
    /// (start + 3·startHandle + 3·endHandle + end)/8.
    /// </summary>
    private double Bezier(double t, double start, double startHandle,
        double endHandle, double end)
    {
        var rest = 1 - t;
        var tSquared = t * t;
        var restSquared = rest * rest;
        var restCubed = restSquared * rest;
        var tCubed = tSquared * t;

        return start * restCubed + startHandle * (3 * restSquared * t) + endHandle * (3 * rest * tSquared) +
               end * tCubed;
    }

    /// <summary>
    /// Samples count points at evenly spaced t, with the end points placed exactly. With count 8, t
    /// steps by 1/7 from 0 to 1.
    /// </summary>
    private Vector3D2[] SampleBezier(byte count, Vector3D2 start, Vector3D2 startHandle, Vector3D2 endHandle,
        Vector3D2 end)
    {
        var points = new Vector3D2[count];
        points[0] = start;
        points[points.Length - 1] = end;
        for (var i = 1; i < count - 1; i++)
        {
            var t = i / (count - 1.0);
            points[i] = new Vector3D2(Bezier(t, start.GetX(), startHandle.GetX(), endHandle.GetX(), end.GetX()),
                                      Bezier(t, start.GetY(), startHandle.GetY(), endHandle.GetY(), end.GetY()),
                                      Bezier(t, start.GetZ(), startHandle.GetZ(), endHandle.GetZ(), end.GetZ()));
        }

        return points;
    }

    /// <summary>
    /// Splits along the shorter diagonal. If |p2−p4| is greater than |p1−p3|, the triangles are
    /// (p1,p2,p3) and (p3,p4,p1); otherwise, including ties such as a square, they are (p1,p2,p4)
    /// and (p2,p3,p4).
    /// </summary>
    private List<Vector3D2[]> SplitQuad(Vector3D2 first, Vector3D2 second, Vector3D2 third, Vector3D2 fourth)
    {
        var triangles = new List<Vector3D2[]>();

        var diagonal = Vector3D2.Magnitude(first - third);
        if (Vector3D2.Magnitude(second - fourth) > diagonal)
        {
            triangles.AddRange(new[]
            {
                new[]
                {
                    first,
                    second,
                    third
                },
                new[]
                {
                    third,
                    fourth,
                    first
                }
            });
        }
        else
        {
            triangles.AddRange(new[]
            {
                new[]
                {
                    first,
                    second,
                    fourth
                },
                new[]
                {
                    second,
                    third,
                    fourth
                }
            });
        }

        return triangles;
    }

    /// <summary>
    /// Adds the paths of a shape tree node and its children.
    /// </summary>
    private void AddNodeMeshes(DrawingGroup group, TreeNode10 node, Matrix42 parentMatrix)
    {
        const GeometryKind fillKinds = GeometryKind.Triangle | GeometryKind.Polygon;
        const GeometryKind drawnKinds = GeometryKind.Line | fillKinds;

        // The matrices accumulate from the root down, so a child's points go through its own
        // matrix and then every ancestor's.
        var matrix = parentMatrix * node.Matrix;

        // Groups whose extended data sets MeshKey to MeshValue skip the path output of every node.
        // Children are still visited below.
        if (!group.GetExtendedData().ContainsKey(PolygonMeshConverter.MeshKey) ||
            !(group.GetExtendedData()[PolygonMeshConverter.MeshKey] == PolygonMeshConverter.MeshValue))
        {
            foreach (int pathIndex in node.PathIndices)
            {
                var record = group.GetPaths()[pathIndex];

                var kind = record.Metadata.GetKind();
                // Paths with no line, triangle or polygon bit are skipped.
                if ((kind & drawnKinds) == 0)
                    continue;

                // An image colour, with alpha forced to 1, is used when the group has an image for
                // this record. Otherwise the index starts at -1 and may be replaced per bucket.
                var colorIndex = group.HasImage(record.Index)
                    ? GetColorIndex(group.GetImages()[record.Index].Color.ToVector4(1f))
                    : -1;

                var points = new List<Vector3D2>();
                foreach (Vector33 item in record.Items)
                {
                    // Every point of the record is transformed once; buckets then pick points from
                    // this list by index.
                    var transformed = Vector33.Transform(matrix, item);
                    points.Add(new Vector3D2(transformed.X, transformed.Y, transformed.Z));
                }

                foreach (IndexBucket bucket in record.Metadata.GetBuckets())
                {
                    var bucketColorIndex = colorIndex;
                    // Without an image, the bucket's colour is the mean of the notes at its
                    // indices. For example, (1,0,0,1) and (0,0,1,1) average to (0.5,0,0.5,1).
                    if (!group.HasImage(record.Index) && record.HasNotes())
                    {
                        var color = ColorRgba.Zero();
                        for (var i = 0; i < bucket.indices.Count; i++)
                        {
                            color += record.Notes[bucket.indices[i]];
                        }

                        color /= (float)bucket.indices.Count;
                        bucketColorIndex = GetColorIndex(color);
                    }

                    var mesh = GetMesh(bucketColorIndex);
                    var facePoints = new List<Vector3D2>(bucket.indices.Count);
                    foreach (int index in bucket.indices)
                    {
                        facePoints.Add(points[index]);
                    }

                    // A two-point bucket in a line path becomes an edge, and three or more points
                    // in a fill path become a polygon. Any other pairing, such as two points in a
                    // polygon-only path, throws with the kind and the point count.
                    if (facePoints.Count == 2 && (kind & GeometryKind.Line) != 0)
                    {
                        AddEdge(mesh.Vertices, mesh.PolygonVerticesIndices, facePoints[0], facePoints[1]);
                    }
                    else if (facePoints.Count > 2 && (kind & fillKinds) != 0)
                    {
                        AddPolygon(mesh.Vertices, mesh.PolygonVerticesIndices, facePoints.ToArray());
                    }
                    else
                    {
                        throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923306905), kind, bucket.indices.Count));
                    }
                }
            }
        }

        // Children are visited whether or not this node's paths were skipped.
        foreach (TreeNode10 child in node.Children)
        {
            AddNodeMeshes(group, child, matrix);
        }
    }

    /// <summary>
    /// Checks whether matrix is identity
    /// </summary>
    /// <param name="matrix">
    /// The matrix.
    /// </param>
    /// <returns>
    /// True if matrix is identity
    /// </returns>
    private bool IsIdentity(Matrix4 matrix)
    {
        bool identity = true;
        Matrix4 reference = new Matrix4(); // Identity.
        if (matrix != null)
        {
            for (int row = 0; row < 4; row++)
            {
                for (int column = 0; column < 4; column++)
                {
                    if (Math.Abs(reference.GetElements()[row, column] - matrix.GetElements()[row, column]) > double.Epsilon)
                    {
                        identity = false;
                        break;
                    }
                }

                if (!identity)
                    break;
            }
        }

        return identity;
    }

    /// <summary>
    /// These getters return the live collections, so a caller that changes them changes this
    /// visitor's state.
    /// </summary>
    protected Dictionary<int, SimpleMesh> GetMeshes()
    {
        return meshes;
    }

    protected Dictionary<ColorRgba, int> GetColorIndices()
    {
        return colorIndices;
    }

    protected List<(BitmapTexture, Vector33[])> GetFilledQuads()
    {
        return filledQuads;
    }

    /// <summary>
    /// Starts from a default Matrix4, the reference IsIdentity uses, and sets entries [1,1] and
    /// [2,2] to -1. Subclasses may override this.
    /// </summary>
    protected virtual Matrix4 CreateFlipMatrix()
    {
        Matrix4 matrix = new Matrix4();
        matrix.GetElements()[1, 1] = -1d;
        matrix.GetElements()[2, 2] = -1d;
        return matrix;
    }

    public void Accept(NodeBase5 node)
    {
        // AfterAccept runs only after the whole visit returns, when every Remove call has already
        // emitted its geometry.
        node.Visit(this);
        AfterAccept();
    }

    public override void Add5(ToleranceValue value)
    {
        // Must be balanced by Remove5, which pops the same matrixStack that PushState uses.
        matrixStack.Push(state.GetPrimaryModel().Clone());
        state.SetPrimaryModel(state.GetPrimaryModel() * CreateFlipMatrix());
    }

    public override void Remove5(ToleranceValue value)
    {
        state.SetPrimaryModel((Matrix4)matrixStack.Pop());
    }

    public override void Add4(VisitableNode2 node)
    {
        // Push and pop delegate to the same entry tests, so each Add4 needs its Remove4 with the
        // same node.
        PushState(node);
    }

    public override void Remove4(VisitableNode2 node)
    {
        PopState(node);
    }

    public override void VisitKlr(DrawingGroup group)
    {
        // Each top-level shape starts from the group's transform as its parent matrix.
        foreach (TreeNode10 node in group.GetShapes())
        {
            AddNodeMeshes(group, node, group.GetTransform());
        }
    }

    public override void Add2(ShapeGroup group)
    {
        // The outer value is saved even when it is null, so Remove2 restores exactly what the
        // enclosing group had.
        painterStack.Push(pendingPainters);
        pendingPainters = null;
        if (group.Items.Count > 0)
        {
            pendingPainters = new List<Painter>();
            foreach (object item in group.Items)
            {
                var painter = item as Painter;
                if (painter == null)
                    continue;

                pendingPainters.Add(painter);
            }

            // A list with no Painter items becomes null, so Remove2 falls back to emitting
            // geometry.
            if (pendingPainters.Count == 0)
                pendingPainters = null;
        }

        // A missing tag is pushed as an empty string, keeping one tagStack entry per open group.
        string tag = group.GetExtendedData().ContainsKey(TagKey) ? group.GetExtendedData()[TagKey] : string.Empty;
        tagStack.Push(tag);
        PushState(group);
        // A null list is not pushed. Every group then gets fresh lists, so a child's paths never
        // mix with its parent's.
        if (paths != null)
        {
            pathListStack.Push(paths);
        }

        paths = new List<Vector3D2[]>();
        if (polylines != null)
        {
            polylineListStack.Push(polylines);
        }

        polylines = new List<Vector3D2[]>();
    }

    public override void Remove2(ShapeGroup group)
    {
        // With painters present, each one paints through this visitor and the collected paths and
        // polylines are not emitted.
        if (pendingPainters != null)
        {
            foreach (Painter painter in pendingPainters)
            {
                painter.Paint(this);
            }
        }
        else
        {
            var isFill = false;
            // With an identity model, points are used as they are and the per-point transform is
            // skipped.
            var identity = IsIdentity(state.GetPrimaryModel());
            SimpleMesh mesh;

            if (paths.Count > 0)
            {
                // A path is treated as a fill when any enclosing open group, not only this one,
                // carries the fill marker tag.
                isFill = tagStack.Contains(FillMarkerKey);
                // A single three-point path with a fill index becomes one triangle in the fill
                // mesh; the loop runs once, with i = 2.
                if (state.GetFirstIndex() != -1 && paths.Count == 1 && paths[0].Length == 3)
                {
                    mesh = GetMesh(state.GetFirstIndex());
                    var triangle = new List<Vector3D2>(paths[0]);
                    for (var i = 2; i < triangle.Count; i += 3)
                    {
                        var corners = new List<Vector3D2>();
                        for (var j = 2; j >= 0; j--)
                        {
                            var point = triangle[i - j];
                            if (!identity)
                            {
                                var transformed = state.GetPrimaryModel().Transform(new double[] { point.GetX(), point.GetY(), point.GetZ(), 1 });
                                corners.Add(new Vector3D2(transformed[0], transformed[1], transformed[2]));
                            }
                            else
                            {
                                corners.Add(new Vector3D2(point.GetX(), point.GetY(), point.GetZ()));
                            }
                        }

                        AddTriangle(mesh.Vertices, mesh.PolygonVerticesIndices, corners.ToArray());
                    }
                }
                else if ((state.GetSecondIndex() != -1 || state.GetFirstIndex() != -1) && isFill &&
                         paths.Count == 1 && paths[0].Length > 3)
                {
                    mesh = state.GetSecondIndex() != -1
                        ? GetMesh(state.GetSecondIndex())
                        : GetMesh(state.GetFirstIndex());

                    var polygon = new List<Vector3D2>();
                    foreach (var point in paths[0])
                    {
                        if (!identity)
                        {
                            var transformed = state.GetPrimaryModel().Transform(new double[] { point.GetX(), point.GetY(), point.GetZ(), 1 });
                            polygon.Add(new Vector3D2(transformed[0], transformed[1], transformed[2]));
                        }
                        else
                        {
                            polygon.Add(point);
                        }
                    }

                    AddPolygon(mesh.Vertices, mesh.PolygonVerticesIndices, polygon.ToArray());
                }
                else if (state.GetSecondIndex() != -1 || state.GetFirstIndex() != -1)
                {
                    var segments = new List<Vector3D2[]>();
                    mesh = state.GetSecondIndex() != -1
                        ? GetMesh(state.GetSecondIndex())
                        : GetMesh(state.GetFirstIndex());

                    foreach (var path in paths)
                    {
                        for (var i = 1; i < path.Length; i++)
                        {
                            Vector3D2 start;
                            Vector3D2 end;
                            if (!identity)
                            {
                                var transformed = state.GetPrimaryModel().Transform(new double[] { path[i - 1].GetX(), path[i - 1].GetY(), path[i - 1].GetZ(), 1 });
                                start = new Vector3D2(transformed[0], transformed[1], transformed[2]);
                                transformed = state.GetPrimaryModel().Transform(new double[] { path[i].GetX(), path[i].GetY(), path[i].GetZ(), 1 });
                                end = new Vector3D2(transformed[0], transformed[1], transformed[2]);
                            }
                            else
                            {
                                start = path[i - 1];
                                end = path[i];
                            }

                            if (isFill)
                                segments.Add(new[] { start, end });
                            else
                                AddEdge(mesh.Vertices, mesh.PolygonVerticesIndices, start, end);
                        }
                    }

                    // Three or more fill segments are chained by PolylineBuilder4 into one point
                    // list and added as a polygon. Fewer are drawn as edges.
                    if (segments.Count >= 3)
                    {
                        var builder = new PolylineBuilder4();
                        foreach (var segment in segments)
                        {
                            builder.AddEdge(segment[0], segment[1]);
                        }

                        AddPolygon(mesh.Vertices, mesh.PolygonVerticesIndices, builder.GetPoints(true).ToArray());
                    }
                    else
                    {
                        foreach (var segment in segments)
                        {
                            AddEdge(mesh.Vertices, mesh.PolygonVerticesIndices, segment[0], segment[1]);
                        }
                    }
                }
            }

            // Each polyline goes through AddPolygon. A two-point polyline therefore produces
            // nothing, because AddPolygon ignores fewer than three points.
            if (polylines.Count > 0)
            {
                if (state.GetSecondIndex() != -1 || state.GetFirstIndex() != -1)
                {
                    mesh = state.GetSecondIndex() != -1
                        ? GetMesh(state.GetSecondIndex())
                        : GetMesh(state.GetFirstIndex());

                    foreach (var polyline in polylines)
                    {
                        var points = new List<Vector3D2>();
                        foreach (var point in polyline)
                        {
                            if (!identity)
                            {
                                var transformed = state.GetPrimaryModel().Transform(new double[] { point.GetX(), point.GetY(), point.GetZ(), 1 });
                                points.Add(new Vector3D2(transformed[0], transformed[1], transformed[2]));
                            }
                            else
                            {
                                points.Add(point);
                            }
                        }

                        AddPolygon(mesh.Vertices, mesh.PolygonVerticesIndices, points.ToArray());
                    }
                }
            }
        }

        // Restores the enclosing group's lists, or null at the outermost level.
        paths = pathListStack.Count > 0 ? pathListStack.Pop() : null;
        polylines = polylineListStack.Count > 0 ? polylineListStack.Pop() : null;
        pendingPainters = painterStack.Count > 0 ? painterStack.Pop() : null;

        if (tagStack.Count > 0)
        {
            tagStack.Pop();
        }

        // Popped last, so the geometry above was emitted with this group's transform and colours.
        PopState(group);
    }

    public override void Add3(PathGeometry3 path)
    {
        // Begins a new path. Later SetTarget and SetSource calls append to it until Remove3.
        currentPath = new List<Vector3D2>();
    }

    public override void Remove3(PathGeometry3 path)
    {
        // currentPath is null when Remove3 has already closed it or Add3 never ran.
        if (currentPath == null)
            return;

        if (currentPath.Count > 0 && paths != null)
        {
            //equal last point to first point
            if (path.IsClosed() && !currentPath[0].Equals(currentPath[currentPath.Count - 1]))
            {
                currentPath.Add(currentPath[0]);
            }

            // A path is dropped when no group is open, because paths is then null.
            paths.Add(currentPath.ToArray());
        }

        // Set to null so that segments visited outside a path are ignored.
        currentPath = null;
    }

    public override void SetTarget(PointSequence3 sequence)
    {
        if (currentPath != null && sequence.GetPoints().Count > 0)
        {
            currentPath.AddRange(sequence.GetPoints().ToArray());
        }
    }

    public override void SetSource(BezierSegment segment)
    {
        if (segment == null || currentPath == null)
            return;

        CubicCurve curve = segment.GetCurve();
        // Eight samples include both end points, so consecutive curves repeat their shared point.
        // The zero-length edge this creates is skipped by AddEdge and AddTriangle.
        var points = SampleBezier(8, curve.GetStartPoint(), curve.GetStartHandle(), curve.GetEndHandle(), curve.GetEndPoint());
        currentPath.AddRange(points);
    }

    public override void VisitText(TextShape text)
    {
        ShapeGroup glyphs = ShapeGroup.FromText(text.GetText(), text.GetFont(), text.GetLocation(), text.GetBounds(), 1f);
        ShapeGroup container = new ShapeGroup();
        for (int i = 0; i < glyphs.ChildCount() - 1; i++)
        {
            if (glyphs[i] is ShapeGroup glyph)
            {
                // Each glyph's vertical offset is cancelled by translating it by minus its current
                // OffsetY.
                glyph.GetCurrent().Translate(0d, -glyph.GetCurrent().OffsetY(), MatrixOrder.Append);
                container.AddChild(glyph);
            }
        }

        // The container starts at identity. It then receives the text's transform, pivoted at the
        // text position, followed by a prepended translation to that position.
        container.SetCurrent(new Transform2(1d, 0d, 0d, 1d, 0d, 0d));
        Transform2 placement = new Transform2(1d, 0d, 0d, 1d, 0d, 0d);
        if (text.GetCurrent() != null)
        {
            Transform2 current = text.GetCurrent();
            placement = new Transform2(current.M11(), current.M12(), current.M21(), current.M22(), current.OffsetX(), current.OffsetY());
        }

        placement.SetOrigin(text.GetPosition());
        container.GetCurrent().Multiply(placement, MatrixOrder.Append);
        container.GetCurrent().Translate(text.GetPosition().GetX(), text.GetPosition().GetY(), MatrixOrder.Prepend);
        // The container is visited like any other group, so its glyph paths pass through Add2,
        // Remove2 and the path callbacks.
        container.Visit(this);
    }

    public override void VisitGre(Polyline2 polyline)
    {
        if (polylines != null && polyline.GetPoints().Count > 0)
        {
            // Polylines are stored only inside an open group and only when they have points.
            polylines.Add(polyline.GetPoints().ToArray());
        }
    }

    public override void SetParent(BitmapTexture texture)
    {
        if (texture != null)
        {
            // The corners are origin, origin+Y, origin+X+Y and origin+X. For example, origin
            // (0,0,0) with size (2,1) gives (0,0,0), (0,1,0), (2,1,0) and (2,0,0).
            Vector3D2 origin = texture.GetOrigin();
            FloatPoint size = texture.GetSize();

            //Default matrix
            if (IsIdentity(state.GetPrimaryModel()))
            {
                filledQuads.Add((texture, new Vector33[]
                    {
                        new Vector33((float)origin.GetX(), (float)origin.GetY(), (float)origin.GetZ()),
                        new Vector33((float)origin.GetX(), (float)origin.GetY() + size.GetY(), (float)origin.GetZ()),
                        new Vector33((float)origin.GetX() + size.GetX(), (float)origin.GetY() + size.GetY(), (float)origin.GetZ()),
                        new Vector33((float)origin.GetX() + size.GetX(), (float)origin.GetY(), (float)origin.GetZ())
                    }));
                return;
            }

            // Under a non-identity model, each corner is transformed as (x,y,z,1), and the first
            // three components are narrowed to float.
            var corners = new Vector33[4];
            double[] transformed = state.GetPrimaryModel().Transform(new double[] { origin.GetX(), origin.GetY(), origin.GetZ(), 1 });
            corners[0] = new Vector33((float)transformed[0], (float)transformed[1], (float)transformed[2]);

            transformed = state.GetPrimaryModel().Transform(new double[] { origin.GetX(), origin.GetY() + size.GetY(), origin.GetZ(), 1 });
            corners[1] = new Vector33((float)transformed[0], (float)transformed[1], (float)transformed[2]);

            transformed = state.GetPrimaryModel().Transform(new double[] { origin.GetX() + size.GetX(), origin.GetY() + size.GetY(), origin.GetZ(), 1 });
            corners[2] = new Vector33((float)transformed[0], (float)transformed[1], (float)transformed[2]);

            transformed = state.GetPrimaryModel().Transform(new double[] { origin.GetX() + size.GetX(), origin.GetY(), origin.GetZ(), 1 });
            corners[3] = new Vector33((float)transformed[0], (float)transformed[1], (float)transformed[2]);

            filledQuads.Add((texture, corners));
        }
    }

    public void Visit(ColoredItemList list)
    {
        var outline = new List<Vector3D2>();
        if (list.GetItems().Count > 0)
        {
            var points = new List<Vector3D2>();
            for (var i = 0; i < list.GetItems().Count; i++)
            {
                points.Add(PointExtensions2.Clone(list.GetItems()[i]));
            }

            // A three-item list stays open so that AddFilledRegion takes its triangle fast path.
            // Longer lists are closed by repeating the first point.
            if (list.GetItems().Count != 3)
            {
                points.Add(points[0]);
            }

            outline.AddRange(points);
        }

        var contours = new List<Vector3D2[]> { outline.ToArray() };
        AddFilledRegion(contours, state.GetPrimaryModel());
    }

    public void Visit(RowSet rows)
    {
        var contours = new List<Vector3D2[]>();
        foreach (Vector3D2[] row in rows.GetRows())
        {
            var points = new List<Vector3D2>(row.Length + 1);
            for (var i = 0; i < row.Length; i++)
            {
                points.Add(PointExtensions2.Clone(row[i]));
            }

            // Rows are closed by repeating their first point so that GroupContours sees them as
            // closed and can nest them.
            if (!points[0].Equals(points[points.Count - 1]))
            {
                points.Add(points[0]);
            }

            contours.Add(points.ToArray());
        }

        foreach (var pair in GroupContours(contours))
        {
            // The outer contour is simplified here; its holes were already simplified inside
            // GroupContours.
            contours = new List<Vector3D2[]> { SimplifyContour(pair.Key) };
            if (pair.Value.Count > 0)
            {
                contours.AddRange(pair.Value);
            }

            try
            {
                // A failure in one group is swallowed so the remaining groups are still filled.
                AddFilledRegion(contours, state.GetPrimaryModel());
            }
            catch
            {
            }
        }
    }

    public void Visit(PointLayer layer)
    {
        var contours = new List<Vector3D2[]>();
        // Points are transformed here, unlike in Visit(RowSet), where AddFilledRegion does the
        // transform.
        var identity = IsIdentity(state.GetPrimaryModel());
        var points = new List<Vector3D2>();
        foreach (Vector3D2 point in layer.GetPoints())
        {
            Vector3D2 placed;
            if (identity)
            {
                placed = PointExtensions2.Clone(point);
            }
            else
            {
                var transformed = state.GetPrimaryModel().Transform(new double[] { point.GetX(), point.GetY(), point.GetZ(), 1 });
                placed = new Vector3D2(transformed[0], transformed[1], transformed[2]);
            }

            points.Add(placed);
        }

        // At most one contour exists, so GroupContours takes its single-contour branch and returns
        // it as a key with no holes.
        if (points.Count > 0)
            contours.Add(points.ToArray());
        foreach (var pair in GroupContours(contours))
        {
            contours = new List<Vector3D2[]> { SimplifyContour(pair.Key) };
            if (pair.Value.Count > 0)
            {
                contours.AddRange(pair.Value);
            }

            try
            {
                // Outlines appear only when a stroke index is set. Exceptions are swallowed as
                // they are for filled regions.
                AddOutlines(contours);
            }
            catch
            {
            }
        }
    }
}
