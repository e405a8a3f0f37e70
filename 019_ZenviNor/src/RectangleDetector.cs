/*
 * Recognises axis-aligned rectangles among CGM polylines. ToRectangle accepts only closed
 * five-point outlines whose first edges alternate between horizontal and vertical, and it orders
 * the corners by the direction the outline runs. CollectRectangles applies it to a sequence and
 * drops the empty results. The nested helpers compare segment endpoints with a candidate's start
 * line and test corner alignment or vertical position. RectangleSelectors exposes the element,
 * point-count and edge-direction tests as methods on one shared instance.
 */
#nullable disable
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Classes;
using ZenviNor.FileFormats.Cgm.Enums;
using System.Collections.Generic;
using System.Linq;

internal sealed class RectangleDetector
{
    /// <summary>
    /// The results are built into a list before returning, so an input that is empty or holds no
    /// rectangles gives an empty list.
    /// </summary>
    private static IEnumerable<CgmRectangle> CollectRectangles(IEnumerable<Polyline> polylines)
    {
        CgmRectangle rectangle = CgmRectangle.Empty; 
        List<CgmRectangle> rectangles = new List<CgmRectangle>();
        foreach (Polyline polyline in polylines)
        {
            CgmRectangle candidate = ToRectangle(polyline);        
            rectangle = candidate;
            if (rectangle.IsEmpty)
                continue;   
            rectangles.Add(rectangle);    
        }
        return rectangles;
    }

    /// <summary>
    /// True only when the Y values match within CgmPoint.IsSame and the X values differ, so a
    /// zero-length segment counts as neither horizontal nor vertical.
    /// </summary>
    private static bool IsHorizontalSegment(CgmPoint first, CgmPoint second)
    {
        double y = first.Y;
        if (CgmPoint.IsSame(y, second.Y)) 
        {      
            return !CgmPoint.IsSame(first.X, second.X); 
        }
        return false;
    }

    /// <summary>
    /// Mirror of IsHorizontalSegment with the axes swapped.
    /// </summary>
    private static bool IsVerticalSegment(CgmPoint first, CgmPoint second)
    {
        double x = first.X;
        if (CgmPoint.IsSame(x, second.X))            
        {
            return !CgmPoint.IsSame(first.Y, second.Y); 
        }
        return false;
    }

    /// <summary>
    /// Corner order depends on the outline's direction; each case below traces one ordering.
    /// </summary>
    public static CgmRectangle ToRectangle(Polyline polyline)
    {
        if (IsClosedFivePointPolyline(polyline))
        {
            CgmPoint[] points = polyline.Points;
            // First branch: a horizontal edge, then a vertical one, then a horizontal one.
            if (CgmPoint.IsSame(points[0].Y, points[1].Y))
            {
                if (CgmPoint.IsSame(points[1].X, points[2].X) && CgmPoint.IsSame(points[2].Y, points[3].Y))
                {                
                    // Rising after the first edge: (0,0),(4,0),(4,3),(0,3),(0,0) passes
                    // (4,0),(0,0),(4,3),(0,3).
                    if (points[1].Y < points[2].Y)
                    {
                        return CgmRectangle.FromPoints(
                            points[1],
                            points[0],
                            points[2],
                            points[3]);
                    }

                    // Descending and running left to right: (0,3),(4,3),(4,0),(0,0),(0,3) passes
                    // (0,0),(4,0),(0,3),(4,3).
                    if (points[0].X < points[1].X)
                    {
                        return CgmRectangle.FromPoints(
                            points[3],
                            points[2],
                            points[0],
                            points[1]);
                    }

                    // Descending and running right to left: (4,3),(0,3),(0,0),(4,0),(4,3) passes
                    // (0,0),(4,0),(0,3),(4,3).
                    return CgmRectangle.FromPoints(
                        points[2],
                        points[3],
                        points[1],
                        points[0]);
                }

            }
                    
            // Second branch: vertical, horizontal, vertical edges. It is also reached when the
            // first branch matched only the opening edge.
            if (CgmPoint.IsSame(points[0].X, points[1].X) && CgmPoint.IsSame(points[1].Y, points[2].Y) && CgmPoint.IsSame(points[2].X, points[3].X))
            {
                return CgmRectangle.FromPoints(
                    points[4],
                    points[0],
                    points[3],
                    points[1]);
            }
        }

        // Unclosed outlines, outlines without exactly five points and outlines with a diagonal
        // edge all fall through to here.
        return CgmRectangle.Empty; 
    }

    /// <summary>
    /// Requires exactly five points with the last equal to the first under Equals; other counts
    /// fail before any comparison.
    /// </summary>
    private static bool IsClosedFivePointPolyline(Polyline polyline)
    {
        if (polyline.Points.Length == 5)
        {
            return polyline.Points[0].Equals(polyline.Points[4]);
        }

        return false; 
    }

    /// <summary>
    /// Tests against a square with side 2*radius centred on center, not a circle, so a corner point
    /// about 1.41*radius away still counts. Coordinates are narrowed to float. For example, center
    /// (10,10) with radius 2 gives bounds starting at (8,8) with width and height 4.
    /// </summary>
    public static bool IsWithinRadius(CgmPoint center, CgmPoint point, float radius)
    {
        double left = ((float)center.X - radius);
        
        var bounds = new CgmRectangle(left, (float)center.Y - radius, radius * 2f, radius * 2f);
       
        return bounds.Contains(point);
    }

    /// <summary>
    /// Holds one segment and checks whether its minimum point coincides with the minimum or the
    /// maximum of a candidate's start line.
    /// </summary>
    private sealed class ConnectionMatcher
    {
        public PointRange segment;

        internal bool MatchesStart(RectangleCandidate candidate)
        {
            return candidate.IsStartLineStart(this.segment.GetMin());
        }

        internal bool MatchesEnd(RectangleCandidate candidate)
        {
            return candidate.IsStartLineEnd(this.segment.GetMin());
        }
    }

    /// <summary>
    /// Pairs a start line and an end line with two corners that are set later through SetCornerA
    /// and SetCornerB.
    /// </summary>
    private sealed class RectangleCandidate
    {
        private PointRange startLine;
        private PointRange endLine;
        private CgmPoint cornerA;
        private CgmPoint cornerB;

        public RectangleCandidate(PointRange start, PointRange end)
        {
            this.startLine = start;
            this.endLine = end;
        }

        public bool IsMatchingRectangle()
        {
            // A candidate whose corners were never set never matches.
            if (this.cornerA == null) return false;
            if (this.cornerB == null) return false;
            return IsAligned(this.startLine.GetMin(), this.startLine.GetMax(), this.cornerA, this.cornerB);
        }

        public bool IsStartLineStart(CgmPoint point)
        {
            return this.startLine.GetMin().CompareTo(point) == 0;
        }

        public bool IsEndLineStart(CgmPoint point)
        {
            return this.endLine.GetMin().CompareTo(point) == 0;
        }

        public bool IsStartLineEnd(CgmPoint point)
        {
            return this.startLine.GetMax().CompareTo(point) == 0;
        }

        public bool IsEndLineEnd(CgmPoint point)
        {
            return this.endLine.GetMax().CompareTo(point) == 0;
        }

        public void SetCornerA(CgmPoint point)
        {
            this.cornerA = point;
        }

        public void SetCornerB(CgmPoint point)
        {
            this.cornerB = point;
        }

        /// <summary>
        /// Uses exact equality rather than IsSame. Both pairs must be level, and first and second
        /// must share X with start and end. For example, start (0,0), end (4,0) and corners
        /// (0,3),(4,3) pass.
        /// </summary>
        private static bool IsAligned(CgmPoint start, CgmPoint end, CgmPoint first, CgmPoint second)
        {
            if (start.Y != end.Y)
                return false;
            if (first.Y != second.Y)
                return false;
            if (start.X != first.X)
                return false;
            if (end.X != second.X)
                return false;
            return true;
        }

        /// <summary>
        /// Passes the start line's minimum and maximum, then cornerA and cornerB, in that order.
        /// </summary>
        public CgmRectangle GetBounds()
        {
            return CgmRectangle.FromPoints(
                startLine.GetMin(), startLine.GetMax(), this.cornerA, this.cornerB);
        }
    }

    /// <summary>
    /// A range counts as directly above when its minimum point shares the reference minimum's X
    /// within IsSame and has a strictly greater Y.
    /// </summary>
    private sealed class AboveReferenceChecker
    {
        public PointRange reference;

        internal bool IsDirectlyAbove(PointRange range)
        {
            return CgmPoint.IsSame(range.GetMin().X, reference.GetMin().X) && range.GetMin().Y > reference.GetMin().Y;
        }
    }

    /// <summary>
    /// Each predicate and projection is an instance method reached through the single Instance, and
    /// static delegate fields of matching shapes sit alongside them.
    /// </summary>
    [System.Serializable]
    private sealed class RectangleSelectors
    {
        public static Converter2<Command, bool> PrimitiveFilter;
        public static Converter2<Polyline, bool> SimpleLineFilter;
        public static Converter2<Polyline, bool> FivePointFilter;
        public static Converter2<Polyline, bool> HorizontalStartFilter;
        public static Converter2<Polyline, PointRange> StartLineSelector;
        public static Converter2<Polyline, bool> VerticalStartFilter;
        public static Converter2<Polyline, PointRange> SegmentSelector;
        public static Converter2<PointRange, double> SegmentYSelector;
        public static Converter2<RectangleCandidate, bool> RectangleMatchSelector;
        public static Converter2<RectangleCandidate, CgmRectangle> RectangleBoundsSelector;

        public static readonly RectangleSelectors Instance = new RectangleSelectors();

        internal bool IsGraphicalPrimitive(Command command)
        {
            // Both the element class and element id 1 must match.
            return command.ElementClass == ClassCode.GraphicalPrimitiveElements && command.ElementId == 1;
        }

        internal bool IsSimpleLine(Polyline polyline)
        {
            return polyline.IsSimpleLine;
        }

        internal bool HasFivePoints(Polyline polyline)
        {
            // Checks only the count, not closure, unlike IsClosedFivePointPolyline.
            return polyline.Points.Length == 5;
        }

        /// <summary>
        /// Reads points 0 and 1, so a polyline with fewer than two points throws
        /// IndexOutOfRangeException, as do StartsVertical and both range builders.
        /// </summary>
        internal bool StartsHorizontal(Polyline polyline)
        {
            return RectangleDetector.IsHorizontalSegment(polyline.Points[0], polyline.Points[1]);
        }

        internal PointRange CreateStartLine(Polyline polyline)
        {
            return new PointRange(polyline.Points[0], polyline.Points[1]);
        }

        internal bool StartsVertical(Polyline polyline)
        {
            return RectangleDetector.IsVerticalSegment(polyline.Points[0], polyline.Points[1]);
        }

        internal PointRange CreateSegment(Polyline polyline)
        {
            return new PointRange(polyline.Points[0], polyline.Points[1]);
        }

        /// <summary>
        /// Takes the Y of the minimum point, not of the maximum.
        /// </summary>
        internal double GetSegmentY(PointRange range)
        {
            return range.GetMin().Y;
        }

        internal bool IsRectangleMatch(RectangleCandidate candidate)
        {
            return candidate.IsMatchingRectangle();
        }

        internal CgmRectangle GetRectangleBounds(RectangleCandidate candidate)
        {
            return candidate.GetBounds();
        }
    }
}
