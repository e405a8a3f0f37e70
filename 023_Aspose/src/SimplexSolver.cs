/*
 * Classifies three or four BoundsSource points by how far they degenerate (one point, a segment, a
 * triangle or a full quad) and records the remaining dimension in mode. SolveQuad and
 * SolveTriangle find which points share the smallest X and Y, then try point, vertical, horizontal
 * and diagonal collapse in that order, writing the kept points through a view. The static
 * SolveSegmentSet and SolveTriangleSet wrap them for PointValue arrays and map the kept-point
 * count to NodeFlags. The indexer reads whichever view mode selects, so a solve call must set mode
 * first.
 */
using System;

/// <summary>
/// Represents a simplex of up to four points.
/// </summary>
internal sealed partial class SimplexSolver
{
    // Vertices of a simplex
    public BoundsSource[] Points;

    // Containers of 1-simplex for parameterized solving
    public SegmentView SegmentView;

    // Containers of 2-simplex for parameterized solving
    public Accumulator TriangleView;

    // Containers of 3-simplex for parameterized solving
    public QuadView QuadView;

    // The actual rank of the current simplex
    public NodeFlags mode;

    public SimplexSolver()
    {
        // Four slots cover the largest (quad) case; all three views below are built over this same
        // array.
        Points = new BoundsSource[] { new BoundsSource(), new BoundsSource(), new BoundsSource(), new BoundsSource() };

        SegmentView = new SegmentView(Points);
        TriangleView = new Accumulator(Points);
        QuadView = new QuadView(Points);

        this.mode = NodeFlags.ZeroDimension;
    }

    public BoundsSource this[int index]
    {
        get
        {
            // ZeroDimension, the initial mode, has no view: the getter returns null and the setter
            // does nothing.
            switch (this.mode)
            {
                case NodeFlags.OneDimension:
                    return this.SegmentView[index];
                case NodeFlags.TwoDimension:
                    return this.TriangleView[index];
                case NodeFlags.ThreeDimension:
                    return this.QuadView[index];
                default:
                    return null;
            }
        }

        set
        {
            switch (this.mode)
            {
                case NodeFlags.OneDimension:
                    this.SegmentView[index] = value;
                    break;
                case NodeFlags.TwoDimension:
                    this.TriangleView[index] = value;
                    break;
                case NodeFlags.ThreeDimension:
                    this.QuadView[index] = value;
                    break;
            }
        }
    }

    /// <summary>
    /// Returns how many points are kept: 1 for a single point, 1 or 2 for a line, 3 when the
    /// parametric triangle test passes, otherwise 4. Both point and line outcomes set OneDimension.
    /// </summary>
    public int SolveQuad(QuadView quad, SolveMode solveMode)
    {
        int remp = 0;
        int u, id_xmin = remp, id_ymin = remp, id_xmax = remp, id_ymax = remp, bitx = remp, bity = remp;
        double omega;

        // Find the points with minimal and maximal coordinates on the X, Y axis.
        for (u = 1; u < 4; u++)
        {
            if (quad[id_xmin].d() > quad[u].d())
            {
                id_xmin = u;
            }
            if (quad[id_ymin].v() > quad[u].v())
            {
                id_ymin = u;
            }
            if (quad[id_xmax].d() < quad[u].d())
            {
                id_xmax = u;
            }
            if (quad[id_ymax].v() < quad[u].v())
            {
                id_ymax = u;
            }
        }

        // Mark the points that share the minimal X and Y coordinates.
        for (u = 0; u < 4; u++)
        {
            double dpx, dpy;
            dpx = quad[u].d();
            dpy = quad[u].v();

            // Dividing by the largest magnitude among this point and the two minima makes the
            // half-epsilon test relative, so coordinates near 1000 are compared on the scale of
            // 1000.
            double max_dp = Math.Max(Math.Abs(dpx), Math.Max(Math.Abs(dpy), Math.Max(Math.Abs(quad[id_xmin].d()), Math.Abs(quad[id_ymin].v()))));
            // If that magnitude is zero, every value involved is zero, so the point counts as
            // sharing both minima.
            if (max_dp == 0)
            {
                bitx |= 1 << u;
                bity |= 1 << u;
                continue;
            }
            omega = 1.0 / max_dp;
            if (FloatComparisons.IsNearEqualHalfEpsilon(dpx * omega, quad[id_xmin].d() * omega))
            {
                bitx |= 1 << u;
            }
            if (FloatComparisons.IsNearEqualHalfEpsilon(dpy * omega, quad[id_ymin].v() * omega))
            {
                bity |= 1 << u;
            }
        }

        // Bit u marks point u, so 15 means all four share the minimal X; if all four also share
        // the minimal Y, they collapse to one point.
        if (bitx == 15) // All points on a vertical line
        {
            this.mode = NodeFlags.OneDimension;
            // A vertical line keeps points 0 and 3 as its ends.
            return bity == 15 ? CollapseToPoint(quad, this.QuadView) : FromVerticalLine(quad, this.QuadView);
        }

        if (bity == 15) // All points on a horizontal line
        {
            this.mode = NodeFlags.OneDimension;
            return FromHorizontalLine(quad, this.QuadView);
        }

        int seg = TryReduceToDiagonal(quad, id_xmin, id_xmax, id_ymin, id_ymax, this.QuadView);
        if (seg != 0)
        {
            this.mode = NodeFlags.OneDimension;
            return seg;
        }

        // Only this mode tries the triangle reduction; any other mode keeps all four points.
        if (solveMode == SolveMode.CircumBallWithParametricSolving)
        {
            int cba = TryReduceToTriangle(quad, this.QuadView);
            if (cba != 0)
            {
                this.mode = NodeFlags.TwoDimension;
                return cba;
            }
        }

        // Adopts the caller's quad object as the solver's view, so later indexing reads the input
        // directly.
        this.QuadView = quad;
        this.mode = NodeFlags.ThreeDimension;
        return 4;
    }

    /// <summary>
    /// If the two ends differ under !=, returns 2 with OneDimension; otherwise copies end 0 into
    /// both slots and returns 1 with ZeroDimension.
    /// </summary>
    public int SolveSegment(SegmentView segment)
    {
        this.SegmentView[0] = segment[0];
        var isNonEqual = segment[0] != segment[1];

        //Is it a single point or two distinct points ?
        var index = isNonEqual ? 1 : 0;
        SegmentView[1] = segment[index];
        this.mode = index == 0 ? NodeFlags.ZeroDimension : NodeFlags.OneDimension;
        
        return 1 + index;
    }

    public int SolveTriangle(Accumulator triangle)
    {
        var remp = 0;
        int u, id_xmin = remp, id_ymin = remp, id_xmax = remp, id_ymax = remp, bitx = remp, bity = remp;

        // Find the points with minimal and maximal coordinates on the X, Y axis.
        for (u = 1; u < 3; u++)
        {
            if (triangle[id_xmin].d() > triangle[u].d())
            {
                id_xmin = u;
            }
            if (triangle[id_ymin].v() > triangle[u].v())
            {
                id_ymin = u;
            }
            if (triangle[id_xmax].d() < triangle[u].d())
            {
                id_xmax = u;
            }
            if (triangle[id_ymax].v() < triangle[u].v())
            {
                id_ymax = u;
            }
        }
        // Mark the points that share the minimal X and Y coordinates.
        for (u = 0; u < 3; u++)
        {
            // Unlike SolveQuad, coordinates are compared directly, without scaling by magnitude.
            if (FloatComparisons.IsNearEqualSingleHalf(triangle[u].d(), triangle[id_xmin].d()))
            {
                bitx |= 1 << u;
            }
            if (FloatComparisons.IsNearEqualSingleHalf(triangle[u].v(), triangle[id_ymin].v()))
            {
                bity |= 1 << u;
            }
        }

        // The first and the last points coincide
        if (((bitx & 5) == 5) && ((bity & 5) == 5))
        {
            // Mask 5 is points 0 and 2; if they share both minima, the triangle becomes a point
            // before any line test runs.
            this.mode = NodeFlags.OneDimension;
            return CollapseToPoint(triangle, this.TriangleView);
        }

        // 7 means all three share the minimal X; the segment runs from point 0 to point 2.
        if (bitx == 7)
        {
            this.mode = NodeFlags.OneDimension;
            return FromVerticalLine(triangle, this.TriangleView);
        }

        if (bity == 7)
        {
            this.mode = NodeFlags.OneDimension;
            return FromHorizontalLine(triangle, this.TriangleView);
        }

        var iParalle = TryReduceToDiagonal(triangle, id_xmin, id_xmax, id_ymin, id_ymax, this.TriangleView);
        if (iParalle != 0)
        {
            this.mode = NodeFlags.OneDimension;
            return iParalle;
        }

        this.mode = NodeFlags.TwoDimension;
        this.TriangleView = triangle;
        
        return 3;
    }

    /// <summary>
    /// Always reports Unresolved and leaves result untouched.
    /// </summary>
    public static NodeFlags Pass(PointValue[] points, ref PointValue[] result)
    {
        return NodeFlags.Unresolved;
    }

    public static NodeFlags SolveSegmentSet(PointValue[] points, ref PointValue[] result)
    {
        // If point 0 matches every other point under BoundsSource.d, it is stored as the only
        // result.
        if (BoundsSource.d(points[0], points[1]) &&
            BoundsSource.d(points[0], points[2]) &&
            BoundsSource.d(points[0], points[3]))
        {
            result[0] = points[0];
            return NodeFlags.ZeroDimension;
        }

        var quad = new QuadView();
        quad.d(points);

        var solver = new SimplexSolver();
        var dims = solver.SolveQuad(quad, SolveMode.CircumBallWithParametricSolving);
        
        // Only 2- and 3-point outcomes are copied, read through the mode-selected indexer; counts
        // 1 and 4 leave result as it was, which needs room for three entries.
        if ((dims == 2)|| (dims == 3))
        {
            for (var index = 0; index < dims; index++)
            {
                result[index] = solver[index].ikg();
            }
        }

        // Passes the count minus one, so counts 1 to 4 become 0 to 3.
        return StatusMapper.d(dims - 1);
    }

    public static NodeFlags SolveTriangleSet(PointValue[] points, ref PointValue[] result)
    {
        var triangle = new Accumulator();
        triangle.d(points);

        var solver = new SimplexSolver();

        var dim = solver.SolveTriangle(triangle);
        // The two segment ends are taken from SegmentView directly, not through the indexer.
        if (dim == 2)
        {
            for (var index = 0; index < dim; index++)
            {
                result[index] = solver.SegmentView[index].ikg();
            }
        }

        return StatusMapper.d(dim - 1);
    }

    private static int CollapseToPoint(QuadView source, QuadView target)
    {
        // Both slots get the same point, so readers of a two-slot view see a zero-length segment.
        target[0] = target[1] = source[0];
        return 1;
    }

    private static int CountDistinct(QuadView source)
    {
        // Yields 2 unless source[0].v(source[1]) holds, in which case the ends count as one point.
        return 1 + (!source[0].v(source[1]) ? 1 : 0);
    }

    private static int FromVerticalLine(QuadView source, QuadView target)
    {
        target[0] = source[0];
        target[1] = source[3];

        return CountDistinct(target);
    }

    private static int FromHorizontalLine(QuadView source, QuadView target)
    {
        target[0] = source[0];
        target[1] = source[3];

        return CountDistinct(target);
    }

    /// <summary>
    /// For X, then Y, checks that point 0 plus 1.5 times the step from 0 to 1, minus point 3,
    /// equals 1.5 times the step from 3 to 2. For example, X values 0, 2, 2, 0 give a reflected X
    /// of 3, and both sides equal 3.
    /// </summary>
    private static int TryReduceToTriangle(QuadView source, QuadView target)
    {
        double uk;

        var intervalX = source[1].d() - source[0].d();
        var intervalY = source[2].d() - source[3].d();
        var reflectx = source[0].d() + (intervalX * 3d / 2d);

        uk =
            reflectx - source[3].d();
        double ck;
        ck = intervalY * 3d / 2d;

        // A difference near zero uses an absolute single-precision test; any other uses a 16-ULP
        // comparison.
        if (FloatComparisons.IsNearZeroSingle(uk) ? !FloatComparisons.IsNearEqualSingle(uk, ck) : !FloatComparisons.AreDoubleWithinSixteenUlps(uk, ck))
        {
            return 0;
        }

        var intervalXY = source[1].v() - source[0].v();
        var intervalYZ = source[2].v() - source[3].v();
        var reflecty = source[0].v() + ((intervalXY * 3d) / 2d);

        double ky;
        ky =
            reflecty - source[3].v();
        double cx;
        cx = (intervalYZ * 3d) / 2d;

        if (FloatComparisons.IsNearZeroSingle(ky) ? !FloatComparisons.IsNearEqualSingle(ky, cx) : !FloatComparisons.AreDoubleWithinSixteenUlps(ky, cx))
        {
            return 0;
        }

        // On success, target[1] is modified in place through its setters to hold the reflected
        // point, and points 0 and 3 fill slots 0 and 2.
        target[0] = source[0];
        target[1].d(reflectx);
        target[1].v(reflecty);
        target[2] = source[3];

        return 3;
    }

    private static int TryReduceToDiagonal(QuadView source, int xMin, int xMax, int yMin, int yMax, QuadView target)
    {
        if (!source.d(0, 3))
        {
            return 0;
        }
        target[0] = source[0];
        target[1] = source[3];
        return CountDistinct(target);
    }

    private static int CollapseToPoint(Accumulator source, Accumulator target)
    {
        target[0] = target[1] = source[0];
        return 1;
    }

    private static int CountDistinct(Accumulator source)
    {
        return 1 + (!source[0].v(source[1]) ? 1 : 0);
    }

    private static int FromVerticalLine(Accumulator source, Accumulator target)
    {
        target[0] = source[0];
        target[1] = source[2];

        return CountDistinct(target);
    }

    private static int FromHorizontalLine(Accumulator source, Accumulator target)
    {
        target[0] = source[0];
        target[1] = source[2];

        return CountDistinct(target);
    }

    private static int TryReduceToDiagonal(Accumulator source, int xMin, int xMax, int yMin, int yMax, Accumulator target)
    {
        if (!source.d(0, 2))
        {
            return 0;
        }
        target[0] = source[0];
        target[1] = source[2];
        return CountDistinct(target);
    }
}
