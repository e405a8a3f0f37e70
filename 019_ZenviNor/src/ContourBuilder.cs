/*
 * Turns the colors of a DrawingModel2 into YmiTriple segment lists, which are either exported to
 * an OBJ file or returned under one dictionary key, and holds the polygon helpers for that work.
 * SampleCurve turns curves into points. The two Collect methods push those points through the
 * shared rotation field and flatten them to X and Y. The duplicate-removal and closing helpers
 * then tidy the points. Other helpers test whether outer rings and holes are level rows of similar
 * width, and join a hole into a ring. The rotation field must be assigned before either Collect
 * method runs.
 */
using System;
using System.Collections.Generic;

sealed partial class ContourBuilder
{
    readonly DrawingModel2 model;

    /// <summary>
    /// This is never null after construction, because a null converter argument is replaced by an
    /// EmptyListProvider.
    /// </summary>
    readonly IListProvider listProvider;

    /// <summary>
    /// Both Collect methods call CreateVector on this field without a null check. CreateRotation
    /// can build a value for it from a curve.
    /// </summary>
    VectorRotationBase rotation;
    int selectedIndex = -1;
    internal ContourBuilder(DrawingModel2 dwg, IListProvider converter = null)
    {
        model = dwg;
        listProvider = (converter ?? new EmptyListProvider());
    }

    static readonly float Epsilon = 1E-06f;

    /// <summary>
    /// Builds segments for every color in model order, concatenates them and writes them as OBJ to
    /// the given path.
    /// </summary>
    internal void SaveSegments(string i_output)
    {
        List<YmiTriple> list = new List<YmiTriple>();
        for (int i = 0; i < model.GetColors().Count; i++)
        {
            RegionSampler entity = model.GetColors()[i];
            List<YmiTriple> segments = BuildSegments(entity);
            list.AddRange(segments);
        }
        MeshExporter exporter = new MeshExporter();
        exporter.ExportObj(list, i_output);
    }

    /// <summary>
    /// Picks a rotation from the curve's runtime type, tested in this order: plane, sinusoid, 2D
    /// ellipse curve, sphere, ellipse surface. The first match wins, and any other type, including
    /// null, gives null.
    /// </summary>
    static VectorRotationBase CreateRotation(DimensionBase curve)
    {
        if (!(curve is GeodesicPlane plane))
        {
            if (!(curve is SinusoidalCurve sinusoid))
            {
                if (!(curve is EllipseCurve2 ellipse))
                {
                    EllipseSurface surface;
                    if (!(curve is SphericalSurface2 sphere))
                    {
                        surface = (curve as EllipseSurface);
                        if (surface == null)
                        {
                            return null;
                        }
                        return new CircularArc(surface.GetFirstPoint(), surface.GetSecondPoint(), surface.GetMajorRadius(), surface.GetMinorRadius());
                    }
                    return new SphereSurface(sphere.GetFirstPoint(), sphere.GetRadius());
                }
                return new ArcSegment3(ellipse.GetFirstPoint(), ellipse.GetSecondPoint(), ellipse.MinorRadius(), ellipse.MajorRadius());
            }
            return new CircleCurve(sinusoid.GetFirstPoint(), sinusoid.GetSecondPoint(), sinusoid.GetAmplitude());
        }
        return new PlaneProjector(plane.GetFirstPoint(), plane.GetSecondPoint());
    }

    /// <summary>
    /// Samples a shape between two endpoints. Lines and unrecognised shapes give just the two
    /// endpoints. Ellipse curves and elliptical arcs go through their arc samplers with a fixed
    /// argument of 3.0. NURBS curves are evaluated from their own control data.
    /// </summary>
    static Vector3D2[] SampleCurve(Vector3D2 start, Vector3D2 end, ShapeFactoryBase curve, bool isParallel)
    {
        Vector3D2[] result;
        if (curve is LinearFunction)
        {
            result = new[]
            {
                start,
                end
            };
        }
        else
        {
            EllipseCurve ellipse = curve as EllipseCurve;
            if (ellipse != null)
            {
                // When the flag is false, the U axis is negated component by component; for
                // example, (1, 0, 0) becomes (-1, 0, 0).
                Vector3D2 vec = isParallel
                    ? ellipse.GetAxisU()
                    : new Vector3D2(-ellipse.GetAxisU().GetX(), -ellipse.GetAxisU().GetY(), -ellipse.GetAxisU().GetZ());
                result = ArcGeometry3.SampleArcPoints(start, end, ellipse.GetCenter(), vec, ellipse.GetRadius(), 3.0);
            }
            else
            {
                EllipticalArc arc = curve as EllipticalArc;
                if (arc != null)
                {
                    Vector3D2 u = isParallel
                        ? arc.GetAxisU()
                        : new Vector3D2(-arc.GetAxisU().GetX(), -arc.GetAxisU().GetY(), -arc.GetAxisU().GetZ());
                    // Only U is flipped; V is always used as stored.
                    Vector3D2 v = arc.GetAxisV();
                    result = ArcSampler.SampleArc(arc.GetCenter(), u, v, arc.GetRadiusU(), arc.GetRadiusV(), start, end, 3.0);
                }
                else
                {
                    NurbsCurve nurbs = curve as NurbsCurve;
                    if (nurbs != null)
                    {
                        Vector3D2[] crontrolPoints = nurbs.GetControlPoints();
                        int d = nurbs.GetDegree();
                        double[] knots = nurbs.GetKnots();
                        int[] weights = nurbs.GetMultiplicities();
                        List<Vector3D2> pts = new List<Vector3D2>(crontrolPoints);
                        List<double> knot = new List<double>(knots);
                        List<int> wl = new List<int>(weights);
                        // The start and end arguments are not used here. The points come from the
                        // whole curve's control points, knots and multiplicities, with 10 passed
                        // through unchanged.
                        List<Vector3D2> list = BSplineSampler.Evaluate(d, pts, knot, wl, 10);
                        result = list.ToArray();
                    }
                    else
                    {
                        result = new[]
                        {
                            start,
                            end
                        };
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Produces 2D points for the first boundary list only. Each pair's Tag must be a PlacedItem,
    /// whose owner shape is sampled between the pair's endpoints, with the item's selected state
    /// passed as the parallel flag.
    /// </summary>
    List<Vector3D2> CollectBoundaryPoints(List<List<TablePair>> boundaries, DimensionBase curve)
    {
        // Before sampling, three private fields of the rotation are looked up by name and set to
        // 0.0, 0.0 and true. Any field that the runtime type lacks is skipped.
        if (rotation != null)
        {
            System.Type type = rotation.GetType();
            System.Reflection.FieldInfo field = type.GetField("__iValue4", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            System.Reflection.FieldInfo field2 = type.GetField("__iValue3", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            System.Reflection.FieldInfo field3 = type.GetField("__blValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (field != null)
            {
                field.SetValue(rotation, 0.0);
            }
            if (field2 != null)
            {
                field2.SetValue(rotation, 0.0);
            }
            if (field3 != null)
            {
                field3.SetValue(rotation, true);
            }
        }
        List<TablePair> list = boundaries[0];
        // Casting every Tag first means a wrong Tag type throws before any point is built.
        for (int j = 0; j < list.Count; j++)
        {
            _ = (PlacedItem)list[j].Tag;
        }
        List<Vector3D2> points = new List<Vector3D2>();
        VectorRotationBase current = rotation;
        for (int k = 0; k < list.Count; k++)
        {
            TablePair pair = list[k];
            PlacedItem item = (PlacedItem)pair.Tag;
            int id = item.GetId();
            item.IsActive();
            bool selected = item.IsSelected();
            _ = model.GetLoops()[id];
            ShapeFactoryBase shape = item.GetOwner();
            if (k > 0)
            {
                TablePair prev = list[k - 1];
                new ToleranceVectorComparer(1E-06).Equals(prev.Second, pair.First);
            }
            Vector3D2[] array = SampleCurve(pair.First, pair.Second, shape, selected);
            // Skips the first sample of every segment after the first, because it repeats the
            // previous segment's end. For example, two segments of two samples each give three
            // points.
            int i = (k == 0) ? 0 : 1;
            while (i < array.Length)
            {
                // Each sample goes through the rotation, and then only X and Y are kept.
                Vector3D2 to = current.CreateVector(array[i].GetX(), array[i].GetY(), array[i].GetZ());
                points.Add(new Vector3D2(to.GetX(), to.GetY()));
                i++;
            }
        }
        return points;
    }

    /// <summary>
    /// Works like the boundary version but is driven by the path's index and flag arrays over model
    /// loops. It keeps every sample of every segment, so where two segments meet, the shared point
    /// appears twice.
    /// </summary>
    List<Vector3D2> CollectPathPoints(IndexedPath curveUsage, DimensionBase bridgeCurve)
    {
        List<Vector3D2> list = new List<Vector3D2>();
        for (int i = 0; i < curveUsage.GetIndices().Length; i++)
        {
            int entityIndex = curveUsage.GetIndices()[i];
            AxisRangeOptions entity = model.GetLoops()[entityIndex];
            ShapeFactoryBase shape = entity.ResolveSeries(model);
            bool forward = curveUsage.GetFlags()[i];
            int? startRef = entity.GetStartRef();
            int? endRef = entity.GetEndRef();
            Vector3D2 u;
            Vector3D2 v;
            // Endpoints come from node references only when both indices are in range. Otherwise
            // the loop is evaluated at fractions 0 and 1.
            if (startRef.HasValue && startRef.Value >= 0 && startRef.Value < model.GetNodes().Count
                && endRef.HasValue && endRef.Value >= 0 && endRef.Value < model.GetNodes().Count)
            {
                ValueReference startNode = model.GetNodes()[startRef.Value];
                ValueReference endNode = model.GetNodes()[endRef.Value];
                // A stored literal point is used in preference to resolving the node against the
                // model.
                u = (startNode.GetLiteral() ?? startNode.Resolve(model));
                v = (endNode.GetLiteral() ?? endNode.Resolve(model));
            }
            else
            {
                u = entity.InterpolateFraction(0.0, model);
                v = entity.InterpolateFraction(1.0, model);
            }
            // A false flag walks the loop backwards by swapping its endpoints.
            if (!forward)
            {
                Vector3D2 swap = u;
                u = v;
                v = swap;
            }
            bool flag2 = curveUsage.GetFlags()[i];
            bool? isReversed = entity.GetIsReversed();
            // A null reversal counts as reversed. For example, flag true with isReversed false
            // gives false, flag false with null gives false, and flag true with null gives true.
            bool isParallel = flag2 == (isReversed == null || isReversed.GetValueOrDefault());
            Vector3D2[] array = SampleCurve(u, v, shape, isParallel);
            foreach (Vector3D2 point in array)
            {
                Vector3D2 to = rotation.CreateVector(point.GetX(), point.GetY(), point.GetZ());
                list.Add(new Vector3D2(to.GetX(), to.GetY()));
            }
        }
        return list;
    }

    /// <summary>
    /// Treats the path as a ring: it compares each point with its successor, and the last point
    /// with the first, and removes the earlier point of each equal pair in place. For example, [A,
    /// B, B, C] becomes [A, B, C], and a ring closed by a repeated first point loses that final
    /// copy.
    /// </summary>
    static void RemoveDuplicates(List<Vector3D2> path, double tolerance)
    {
        if (path.Count < 3)
        {
            return;
        }
        ToleranceVectorComparer comparer = new ToleranceVectorComparer(tolerance);
        int i = 0;
        while (i < path.Count)
        {
            int index = (i + 1) % path.Count;
            if (comparer.Equals(path[i], path[index]))
            {
                path.RemoveAt(i);
                // Removal stops once fewer than three points remain, so this never shrinks a path
                // below two points.
                if (path.Count < 3)
                {
                    break;
                }
                // Removing the last point leaves i past the end, which ends the scan.
                if (i >= path.Count)
                {
                    return;
                }
            }
            else
            {
                i++;
            }
        }
    }

    /// <summary>
    /// Returns a new list and leaves the input untouched. Of each run of equal neighbours, the last
    /// one is kept, and any result of three or more points is closed again.
    /// </summary>
    static List<Vector3D2> CleanPath(List<Vector3D2> path, IEqualityComparer<Vector3D2> comparer)
    {
        if (path.Count < 3)
        {
            return new List<Vector3D2>(path);
        }
        bool isClosed = comparer.Equals(path[0], path[path.Count - 1]);
        List<Vector3D2> source = new List<Vector3D2>(path);
        if (!isClosed)
        {
            source.Add(path[0]);
        }
        List<Vector3D2> result = new List<Vector3D2>();
        // For example, the open path [A, B, B, C] is scanned as [A, B, B, C, A]. This yields [A,
        // B, C], and then A is appended to give [A, B, C, A].
        for (int i = 0; i < source.Count; i++)
        {
            int next = (i + 1) % source.Count;
            if (!comparer.Equals(source[i], source[next]))
            {
                result.Add(source[i]);
            }
        }
        if (result.Count >= 3 && !comparer.Equals(result[0], result[result.Count - 1]))
        {
            result.Add(result[0]);
        }
        return result;
    }

    /// <summary>
    /// Runs the same in-place ring scan as the overload above, with the tolerance fixed at 1E-05.
    /// </summary>
    static void RemoveDuplicates(List<Vector3D2> path)
    {
        if (path.Count < 3)
        {
            return;
        }
        ToleranceVectorComparer comparer = new ToleranceVectorComparer(1E-05);
        int i = 0;
        while (i < path.Count)
        {
            int index = (i + 1) % path.Count;
            if (comparer.Equals(path[i], path[index]))
            {
                path.RemoveAt(i);
                if (path.Count < 3)
                {
                    break;
                }
                if (i >= path.Count)
                {
                    return;
                }
            }
            else
            {
                i++;
            }
        }
    }

    /// <summary>
    /// Appends the first point when it differs from the last. Paths with fewer than three points
    /// are left open.
    /// </summary>
    static void ClosePath(List<Vector3D2> path, IEqualityComparer<Vector3D2> comparer)
    {
        if (path.Count < 3)
        {
            return;
        }
        if (!comparer.Equals(path[0], path[path.Count - 1]))
        {
            path.Add(path[0]);
        }
    }

    static void ClosePath(List<Vector3D2> path, double tolerance)
    {
        ToleranceVectorComparer comparer = new ToleranceVectorComparer(tolerance);
        ClosePath(path, comparer);
    }

    /// <summary>
    /// Returns true only when all of these hold: there is at least one hole; every outer point lies
    /// within 1E-05 of the first outer point's Y; every hole is equally flat at its own first Y;
    /// and each hole's X extent is within 10 percent of the outer extent.
    /// </summary>
    static bool AreAlignedRows(List<Vector3D2> outer, List<List<Vector3D2>> holes)
    {
        ReferenceFilter filter = new ReferenceFilter();
        if (holes.Count == 0)
        {
            return false;
        }
        filter.ReferenceHeight = outer[0].GetY();
        filter.Tolerance = 1E-05;
        if (!EnumerableIterators.All<Vector3D2>(outer, new Converter2<Vector3D2, bool>(filter.IsNearReference)))
        {
            return false;
        }
        foreach (List<Vector3D2> hole in holes)
        {
            HeightFilter holeFilter = new HeightFilter();
            holeFilter.Filter = filter;
            holeFilter.Height = hole[0].GetY();
            if (!EnumerableIterators.All<Vector3D2>(hole, new Converter2<Vector3D2, bool>(holeFilter.IsNearHeight)))
            {
                return false;
            }
        }
        // HeightSelector is created on first use and cached in a static field. Its GetHeight
        // returns the X coordinate, so this value is the outer minimum X.
        double minX = EnumerableIterators.Min<Vector3D2>(outer, PointConverters.HeightSelector ?? (PointConverters.HeightSelector = new Converter2<Vector3D2, double>(PointConverters.Instance.GetHeight)));
        double width = EnumerableIterators.Max<Vector3D2>(outer, new Converter2<Vector3D2, double>(p => p.GetX())) - minX;
        foreach (List<Vector3D2> hole in holes)
        {
            double holeMinX = EnumerableIterators.Min<Vector3D2>(hole, new Converter2<Vector3D2, double>(p => p.GetX()));
            double holeWidth = EnumerableIterators.Max<Vector3D2>(hole, new Converter2<Vector3D2, double>(p => p.GetX())) - holeMinX;
            // For example, an outer width of 100 allows hole widths from 90 to 110. A hole width
            // of 92 passes, and 85 fails with a difference of 15.
            if (Math.Abs(width - holeWidth) > width * 0.1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Joins one hole into a closed outer ring; both lists repeat their first point at the end. The
    /// ring is restarted at its leftmost point. The hole is then entered at the point whose X is
    /// nearest that minimum, walked backwards once around, and left by returning to the leftmost
    /// outer point.
    /// </summary>
    static List<Vector3D2> BridgeHole(List<Vector3D2> outer, List<Vector3D2> hole)
    {
        int leftIndex = 0;
        double minX = outer[0].GetX();
        for (int i = 1; i < outer.Count; i++)
        {
            if (outer[i].GetX() < minX)
            {
                minX = outer[i].GetX();
                leftIndex = i;
            }
        }
        int nearestIndex = 0;
        double nearest = Math.Abs(hole[0].GetX() - minX);
        for (int j = 1; j < hole.Count; j++)
        {
            double distance = Math.Abs(hole[j].GetX() - minX);
            if (distance < nearest)
            {
                nearest = distance;
                nearestIndex = j;
            }
        }
        List<Vector3D2> list = new List<Vector3D2>();
        for (int k = 0; k < outer.Count - 1; k++)
        {
            // Using Count - 1 drops the repeated closing point. For example, five points with
            // leftIndex 2 give indices 2, 3, 0, 1.
            int index = (leftIndex + k) % (outer.Count - 1);
            list.Add(outer[index]);
        }
        list.Add(hole[nearestIndex]);
        for (int l = 0; l < hole.Count - 1; l++)
        {
            // For example, five hole points with nearestIndex 1 give indices 0, 3, 2, 1 after
            // hole[1], so the walk runs backwards and ends where it entered.
            int index = (nearestIndex + hole.Count - 2 - l) % (hole.Count - 1);
            list.Add(hole[index]);
        }
        list.Add(outer[leftIndex]);
        return list;
    }

    /// <summary>
    /// Appends the first hole after the outer ring, dropping the last point of each, and ignores
    /// any further holes. The result is not explicitly closed.
    /// </summary>
    static List<Vector3D2> MergeFirstHole(List<Vector3D2> outer, List<List<Vector3D2>> holes)
    {
        int i = 0;
        double minX = outer[0].GetX();
        while (i < outer.Count)
        {
            if (outer[i].GetX() < minX)
            {
                minX = outer[i].GetX();
            }
            i++;
        }
        double nearest = Math.Abs(holes[0][0].GetX() - minX);
        for (int j = 1; j < holes[0].Count; j++)
        {
            double distance = Math.Abs(holes[0][j].GetX() - minX);
            if (distance < nearest)
            {
                nearest = distance;
            }
        }
        List<Vector3D2> list = new List<Vector3D2>();
        for (int k = 0; k < outer.Count - 1; k++)
        {
            list.Add(outer[k]);
        }
        for (int l = 0; l < holes[0].Count - 1; l++)
        {
            list.Add(holes[0][l]);
        }
        return list;
    }

    /// <summary>
    /// Builds the same concatenated segments as SaveSegments and returns them all under key 0.
    /// </summary>
    internal Dictionary<int, List<YmiTriple>> GetSegmentsDictionary()
    {
        List<YmiTriple> list = new List<YmiTriple>();
        for (int i = 0; i < model.GetColors().Count; i++)
        {
            RegionSampler entity = model.GetColors()[i];
            List<YmiTriple> collection = BuildSegments(entity);
            list.AddRange(collection);
        }
        Dictionary<int, List<YmiTriple>> result = new Dictionary<int, List<YmiTriple>>
        {
            {
                0,
                list
            }
        };
        return result;
    }

    class ReferenceFilter
    {
        public double ReferenceHeight;
        public double Tolerance;
        /// <summary>
        /// The comparison is strictly less than the tolerance, so a point exactly at the tolerance
        /// fails.
        /// </summary>
        internal bool IsNearReference(Vector3D2 p) => Math.Abs(p.GetY() - this.ReferenceHeight) < this.Tolerance;
    }
    class HeightFilter
    {
        public double Height;

        /// <summary>
        /// Takes its tolerance from this filter, which must be set before IsNearHeight runs.
        /// </summary>
        public ReferenceFilter Filter;
        internal bool IsNearHeight(Vector3D2 p) => Math.Abs(p.GetY() - this.Height) < this.Filter.Tolerance;
    }
    /// <summary>
    /// ToPoint and ToPointCached both widen a RoundedPoint2D's X and Y to doubles. The static
    /// delegate fields hold cached converters; AreAlignedRows fills HeightSelector on first use.
    /// </summary>
    [Serializable]
    class PointConverters
    {
        public static readonly PointConverters Instance = new PointConverters();

        public static Func<RoundedPoint2D, Vector3D2> PointFromWobFunc;

        public static Func<RoundedPoint2D, Vector3D2> PointFromWobCache;
        internal Vector3D2 ToPoint(RoundedPoint2D p) => new Vector3D2((double)p.GetX(), (double)p.GetY());


        internal Vector3D2 ToPointCached(RoundedPoint2D p) => new Vector3D2((double)p.GetX(), (double)p.GetY());

        public static Converter2<Vector3D2, double> HeightSelector;

        public static Converter2<Vector3D2, double> XSelector;

        public static Converter2<Vector3D2, double> YSelector;

        public static Converter2<Vector3D2, double> LengthSelector;

        /// <summary>
        /// Returns X, not Y, and AreAlignedRows relies on this to get its minimum X.
        /// </summary>
        internal double GetHeight(Vector3D2 p) => p.GetX();
    }
}
