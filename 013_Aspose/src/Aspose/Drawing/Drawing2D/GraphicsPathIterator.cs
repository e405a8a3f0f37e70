/*
 * Walks the points of a drawing path in the GDI+ point-and-type form. In that form each point
 * carries a type byte: 0 starts a figure, 1 is a line point, 3 is a cubic Bézier point, and the
 * 0x80 bit marks the last point of a closed figure. The constructor joins the source path's
 * GdiPath into a private sink, and PathPointEnumerable turns that sink's commands into this flat
 * point list, expanding each quadratic segment into three cubic points. GetPathEnumerator cuts the
 * list into Subpath objects that share one point enumerator, so NextSubpath must advance them in
 * order; NextPathType reads the type runs of the current subpath, and Rewind starts over.
 * CopyData, Enumerate, HasCurve and the GraphicsPath overload of NextSubpath each re-read the sink
 * from its start.
 */
namespace Aspose.Drawing.Drawing2D
{
    using System;
    using System.Collections.Generic;

    public sealed class GraphicsPathIterator : IDisposable
    {
        /// <summary>
        /// Sink that receives the source path at construction; every query in this class reads from
        /// it rather than from the source GraphicsPath.
        /// </summary>
        private readonly IPathSink path;
        
        /// <summary>
        /// Subpath most recently returned by NextSubpath; null before the first call and after
        /// Rewind, which makes NextPathType return 0.
        /// </summary>
        private GraphicsPathIterator.Subpath currentSubpath;
        
        /// <summary>
        /// Filled on the first SubpathCount read and kept afterwards, since only the constructor
        /// adds to the sink.
        /// </summary>
        private int? cachedSubpathCount;
        
        public GraphicsPathIterator(GraphicsPath path)
        {
            this.path = new IPathSink();

            // Basic check to skip nulls and for GPs with no structure
            if (path != null && path.GdiPath != null)
            {
                this.path.Join(path.GdiPath);
            }
        }

        public int Count
        {
            // Adds one point per quadratic segment, whose expansion in PathPointEnumerable emits
            // three cubic points; the sum is the length of the flat list that CopyData and the
            // subpath indices refer to.
            get { return path.PointCount + PathDataHelpers.CountPathPointType(path, PathCommand.Quad); }
        }

        public int SubpathCount
        {
            get
            {
                // Builds its own chain of subpaths starting from null, so counting does not move
                // the currentSubpath used by NextSubpath; the loop ends when GetPathEnumerator
                // hands back the done EmptySubpath.
                if (!cachedSubpathCount.HasValue)
                {
                    int subpathCount = 0;
                    var enumerator = GetPathEnumerator(null);
                    while (!enumerator.IsDone)
                    {
                        subpathCount++;
                        enumerator = GetPathEnumerator(enumerator);
                    }

                    this.cachedSubpathCount = subpathCount;
                }

                return cachedSubpathCount.Value;
            }
        }

        public void Dispose()
        {
        }
        
        /// <summary>
        /// Copies the flat points with indices startIndex through endIndex into the start of both
        /// arrays and returns how many were written. Arrays of unequal length, or too short for the
        /// range, throw; a reversed or out-of-range index pair returns 0 without touching them. For
        /// example, startIndex 2 and endIndex 4 skip two points and write indices 2, 3 and 4 into
        /// slots 0 to 2, returning 3.
        /// </summary>
        public int CopyData(ref PointF[] points, ref byte[] types, int startIndex, int endIndex)
        {
            if (points == null || types == null)
                throw new NullReferenceException();
            if (points.Length != types.Length || endIndex - startIndex + 1 > points.Length)
                throw new ArgumentException();
            if (startIndex > endIndex || startIndex < 0 || startIndex >= this.Count || endIndex < 0 || endIndex >= this.Count)
                return 0;

            // A new enumerable per call, so the walk always begins at the first point and leaves
            // NextSubpath's position alone.
            var pointsIterator = new PathPointEnumerable(path);
            int index = 0;
            using (var enumerator = pointsIterator.GetEnumerator())
            {
                // Skips the points before startIndex; the checks above keep startIndex below
                // Count.
                while (index < startIndex && enumerator.MoveNext())
                {
                    index++;
                }

                // Also stops if the list runs out first, so the return value is the number of
                // points actually written.
                while (index <= endIndex && enumerator.MoveNext())
                {
                    var pathPoint = enumerator.Current;
                    points[index - startIndex] = pathPoint.Position;
                    types[index - startIndex] = pathPoint.Kind;
                    index++;
                }
            }

            return index - startIndex;
        }
        
        /// <summary>
        /// Copies from the first point, as many points as both the arrays and the path hold. The
        /// argument checks repeat CopyData's so that they still throw when the path is empty.
        /// </summary>
        public int Enumerate(ref PointF[] points, ref byte[] types)
        {
            if (points == null || types == null)
                throw new NullReferenceException();
            if (points.Length != types.Length)
                throw new ArgumentException();
            if (Count == 0)
                return 0;

            // Arrays of length 10 over a 4-point path copy indices 0 to 3 and return 4; arrays of
            // length 2 over the same path copy indices 0 and 1.
            return CopyData(ref points, ref types, 0, Math.Min(points.Length, Count) - 1);
        }

        /// <summary>
        /// Stops at the first quadratic, conic or cubic command; the worker array is only a buffer
        /// that Next fills with each command's control points.
        /// </summary>
        public bool HasCurve()
        {
            var pointsIterator = new IPathSink.PathCursor(path);
            ControlPoint[] worker = new ControlPoint[4];
            PathCommand type = pointsIterator.Next(worker);
            while (type != PathCommand.Done)
            {
                if (type == PathCommand.Quad || type == PathCommand.Conic || type == PathCommand.Cubic)
                {
                    return true;
                }

                type = pointsIterator.Next(worker);
            }

            return false;
        }
        
        /// <summary>
        /// Reads the next run of same-typed points in the current subpath and returns its point
        /// count. Each call advances the marker enumerator held by that subpath, so successive
        /// calls walk its runs in order and return 0 once they are used up. Adjacent runs share the
        /// point where the type changes: for a move at 0, a line to 1 and a cubic over 2 to 4,
        /// calls give type 1 over 0 to 1 with count 2, then type 3 over 1 to 4 with count 4.
        /// </summary>
        public int NextPathType(out byte pathType, out int startIndex, out int endIndex)
        {
            pathType = 0;
            startIndex = 0;
            endIndex = 0;

            if (this.currentSubpath == null)
                return 0;
            if (this.currentSubpath.IsDone)
                return 0;
            if (!this.currentSubpath.GetMarkers().MoveNext())
                return 0;

            var info = this.currentSubpath.GetMarkers().Current;
            pathType = info.PathType;
            startIndex = info.StartIndex;
            endIndex = info.EndIndex;
            return endIndex - startIndex + 1;
        }
        
        /// <summary>
        /// Moves currentSubpath to the next subpath and returns its inclusive range and point
        /// count; isClosed is the 0x80 flag of its last drawing point. Once the list is used up it
        /// returns 0, both indices 0 and isClosed true on every further call until Rewind.
        /// </summary>
        public int NextSubpath(out int startIndex, out int endIndex, out bool isClosed)
        {
            currentSubpath = GetPathEnumerator(currentSubpath);
            if (currentSubpath.IsDone)
            {
                startIndex = 0;
                endIndex = 0;
                isClosed = true;
                return 0;
            }

            startIndex = currentSubpath.StartIndex;
            endIndex = currentSubpath.EndIndex;
            isClosed = currentSubpath.IsClosed;
            return endIndex - startIndex + 1;
        }
        
        /// <summary>
        /// Advances like the other overload, then rebuilds that subpath in the given target by
        /// replaying the sink's commands from the start; path here is the caller's target, while
        /// this.path is the iterator's sink. The target is reset before the replay, and if the
        /// replay cannot match the range's indices the method returns 0 with the target holding
        /// what was added so far, while the iterator has still moved on.
        /// </summary>
        public int NextSubpath(GraphicsPath path, out bool isClosed)
        {
            int count = NextSubpath(out var startIndex, out var endIndex, out isClosed);
            if (count > 0)
            {
                path.Reset();

                int index = 0;
                var pointsIterator = new IPathSink.PathCursor(this.path);
                ControlPoint[] points = new ControlPoint[4];
                // Point counts per command follow the flat list: one for move and line, three for
                // quadratic and cubic since both become three cubic points, none for close, and
                // two for conic.
                int jump = 0;
                PathCommand type;
                while (index < startIndex)
                {
                    type = pointsIterator.Next(points);
                    if (type == PathCommand.Done)
                        return 0;

                    switch (type)
                    {
                        case PathCommand.Close:
                            jump = 0;
                            break;
                        case PathCommand.Move:
                        case PathCommand.Line:
                            jump = 1;
                            break;
                        case PathCommand.Conic:
                            jump = 2;
                            break;
                        case PathCommand.Quad:
                        case PathCommand.Cubic:
                            jump = 3;
                            break;
                    }

                    index += jump;
                }

                // A segment that straddles startIndex carries index past it, for instance a cubic
                // covering 2 to 4 when the range starts at 3; with no command boundary at the
                // start, nothing is copied.
                if (index != startIndex)
                    return 0;
        
                while (index <= endIndex)
                {
                    type = pointsIterator.Next(points);
                    if (type == PathCommand.Done)
                        return 0;
                    switch (type)
                    {
                        case PathCommand.Close:
                            jump = 0;
                            break;
                        case PathCommand.Move:
                            // The move command's point is in slot 0.
                            path.GdiPath.StartFigure(points[0].x, points[0].y);
                            jump = 1;
                            break;
                        case PathCommand.Line:
                            // As in PathPointEnumerable, a line's new point is taken from slot 1.
                            path.GdiPath.AddLine(points[1].x, points[1].y);
                            jump = 1;
                            break;
                        case PathCommand.Conic:
                            jump = 2;
                            break;
                        case PathCommand.Quad:
                            // The quadratic's start, control and end points are raised to a cubic,
                            // and the three points after its start are added, matching the three
                            // flat points counted for it.
                            var points1 = PathDataHelpers.ConvertQuadraticToCubic(new PointF[] { GeometryConverters.ToPointF(points[0]), GeometryConverters.ToPointF(points[1]), GeometryConverters.ToPointF(points[2]) });
                            path.GdiPath.AddBeziers(GeometryConverters.ToRecord(points1[1]), GeometryConverters.ToRecord(points1[2]), GeometryConverters.ToRecord(points1[3]));
                            jump = 3;
                            break;
                        case PathCommand.Cubic:
                            path.GdiPath.AddBeziers(points[1], points[2], points[3]);
                            jump = 3;
                            break;
                    }
                    index += jump;
                }

                // The target must hold exactly the range's point count; any mismatch returns 0.
                if (path.GdiPath.PointCount != endIndex - startIndex + 1)
                    return 0;

                // Reads one command past the range; a close there closes the copied figure,
                // matching the 0x80 flag reported for it.
                type = pointsIterator.Next(points);
                if (type == PathCommand.Close)
                {
                    path.GdiPath.CloseFigure();
                }
            }

            return count;
        }

        public void Rewind()
        {
            // The next NextSubpath then builds a fresh point enumerator from the first point.
            this.currentSubpath = null;
        }
        
        private static PointF ToPoint(ControlPoint pf)
        {
            return new PointF(pf.x, pf.y);
        }

        
        /// <summary>
        /// Returns the subpath after the given one, or the first when given null, and the done
        /// EmptySubpath once no drawing point is left; a done subpath is returned unchanged.
        /// Continuing reuses the previous subpath's point enumerator, which stopped just after the
        /// move point that ended it or at the end of the list, so subpaths must be taken in order
        /// and each chain must begin from null.
        /// </summary>
        private GraphicsPathIterator.Subpath GetPathEnumerator(GraphicsPathIterator.Subpath enumerator)
        {
            int curVerb;
            IEnumerator<GraphicsPathIterator.PathPoint> points;
            int endIndex;
            bool isClosed;
            byte verb;
            byte curVerbOnly;
            List<GraphicsPathIterator.Subpath.PathMarker> pathTypes = new List<GraphicsPathIterator.Subpath.PathMarker>();
            if (enumerator == null)
            {
                points = new PathPointEnumerable(this.path).GetEnumerator();
                curVerb = -1;
            }
            else
            {
                if (enumerator.IsDone)
                    return enumerator;
                points = enumerator.GetPoints();
                curVerb = enumerator.EndIndex + 1;
            }

            // find start
            bool start = false;
            // Skips move points up to the first line or Bézier point; curVerb counts the points
            // read, so it ends on that point's index.
            while (points.MoveNext())
            {
                curVerb++;
                if ((points.Current.Kind & 0x07) != 0)
                {
                    start = true;
                    break;
                }
            }

            if (!start)
            {
                return Subpath.EmptySubpath();
            }

            if (curVerb > 0)
            {
                curVerb--;
            }
            
            endIndex = curVerb + 1;
            isClosed = (points.Current.Kind & 0x80) == 0x80;
            curVerbOnly = (byte)(points.Current.Kind & 0x07);
            int startIndex = curVerb;
            // Extends the subpath until the next move point. Each change of type closes a marker
            // at the current endIndex and opens the next at that same index, so neighbouring
            // markers share their boundary point; isClosed follows the last drawing point read.
            while (points.MoveNext())
            {
                verb = (byte)(points.Current.Kind & 0x07);
                if (verb != curVerbOnly)
                {
                    pathTypes.Add(new GraphicsPathIterator.Subpath.PathMarker(startIndex, endIndex, curVerbOnly));
                    startIndex = endIndex;
                }

                // The move point is consumed here; the next call counts on from it and steps back
                // onto it.
                if (verb == 0)
                    break;

                isClosed = (points.Current.Kind & 0x80) == 0x80;

                endIndex++;
                curVerbOnly = verb;
            }

            // Adds the last run unless the move point that ended the loop has already closed it.
            if (endIndex > startIndex)
            {
                pathTypes.Add(new GraphicsPathIterator.Subpath.PathMarker(startIndex, endIndex, curVerbOnly));
            }
        
            return new GraphicsPathIterator.Subpath(points, pathTypes.GetEnumerator(), curVerb, endIndex, isClosed);
        }

        /// <summary>
        /// One figure of the flat point list, with its inclusive start and end indices, its closed
        /// flag and its type runs. The point enumerator belongs to the whole chain: the next
        /// GetPathEnumerator call keeps reading from it.
        /// </summary>
        private sealed class Subpath
        {
            private readonly IEnumerator<GraphicsPathIterator.PathPoint> points;
            private readonly IEnumerator<GraphicsPathIterator.Subpath.PathMarker> pathTypes;
            private readonly int startIndex;
            private readonly int endIndex;
            private readonly bool isClosed;
            private bool isDone;

            public Subpath(IEnumerator<GraphicsPathIterator.PathPoint> points, IEnumerator<GraphicsPathIterator.Subpath.PathMarker> pathTypes, int startIndex, int endIndex, bool isClosed)
            {
                this.points = points;
                this.pathTypes = pathTypes;
                this.startIndex = startIndex;
                this.endIndex = endIndex;
                this.isClosed = isClosed;
                this.SetIsDone(false);
            }
            
            public IEnumerator<GraphicsPathIterator.PathPoint> GetPoints()
            {
                return this.points;
            }

            public IEnumerator<GraphicsPathIterator.Subpath.PathMarker> GetMarkers()
            {
                return this.pathTypes;
            }
            
            public int StartIndex
            {
                get { return this.startIndex; }
            }
            
            public int EndIndex
            {
                get { return this.endIndex; }
            }
            
            public bool IsClosed
            {
                get { return this.isClosed; }
            }
            
            public bool IsDone
            {
                get { return this.isDone; }
            }

            private void SetIsDone(bool isDone)
            {
                this.isDone = isDone;
            }

            /// <summary>
            /// Marks the end of the list; its enumerators are null, so callers test IsDone before
            /// using them, as NextPathType and GetPathEnumerator do.
            /// </summary>
            public static Subpath EmptySubpath()
            {
                Subpath result = new Subpath(null, null, 0, 0, false);
                result.SetIsDone(true);
                return result;
            }

            /// <summary>
            /// Inclusive index range of points sharing one type, where the type is the low three
            /// bits of each point's Kind, so the 0x80 close flag is not part of it.
            /// </summary>
            public sealed class PathMarker
            {
                private readonly int startIndex;
                private readonly int endIndex;
                private readonly byte type;

                public PathMarker(int startIndex, int endIndex, byte type)
                {
                    this.startIndex = startIndex;
                    this.endIndex = endIndex;
                    this.type = type;
                }

                public int StartIndex
                {
                    get { return this.startIndex; }
                }

                public int EndIndex
                {
                    get { return this.endIndex; }
                }

                public byte PathType
                {
                    get { return this.type; }
                }
            }
        }

        /// <summary>
        /// Point of the flat list; mutable so a later close command can set the 0x80 bit on a point
        /// that is already queued.
        /// </summary>
        private sealed class PathPoint
        {
            private PointF point;
            private byte type;

            public PointF Position
            {
                get { return this.point; }
            }

            public void SetPosition(PointF position)
            {
                this.point = position;
            }

            public byte Kind
            {
                get { return this.type; }
            }

            public void SetKind(byte kind)
            {
                this.type = kind;
            }
        }

        /// <summary>
        /// Turns the sink's commands into the flat point list as they are asked for. The cursor and
        /// queue are fields shared by every enumerator one instance hands out, so each walk in the
        /// iterator creates a new instance.
        /// </summary>
        private sealed class PathPointEnumerable : IEnumerable<PathPoint>
        {
             private readonly IPathSink.PathCursor pointsIterator;
             private readonly ControlPoint[] work = new ControlPoint[4];

             private readonly List<PathPoint> stack = new List<PathPoint>(4);

             public PathPointEnumerable(IPathSink gdiPath)
             {
                 this.pointsIterator = new IPathSink.PathCursor(gdiPath);
             }

             public IEnumerator<PathPoint> GetEnumerator()
             {
                 // Refills before every yield, so a point stays queued behind the one being
                 // yielded until the next command has been read.
                 while (true)
                 {
                     this.Create();
                     if (this.stack.Count <= 0)
                     {
                         yield break;
                     }

                     var point = this.stack[0];
                     this.stack.RemoveAt(0);
                     yield return point;
                 }
             }

             System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
             {
                 return this.GetEnumerator();
             }
             
             private void Create()
             {
                 // Keeps two points queued so that after the front one is yielded, the point still
                 // waiting is the one a following close must mark. For a line to B followed by a
                 // close, B is still queued when the close is read, gets 0x80, and is yielded with
                 // it.
                 while (this.stack.Count < 2)
                 {
                     var type = pointsIterator.Next(this.work);
                     if (type == PathCommand.Done)
                     {
                         break;
                     }

                     switch (type)
                     {
                         case PathCommand.Close:
                         {
                             // A close with nothing queued has no point to mark and is dropped.
                             if (this.stack.Count > 0)
                             {
                                 var point = this.stack[this.stack.Count - 1];
                                 point.SetKind((byte)(point.Kind | 0x80));
                             }
                         } 
                         break;
                         case PathCommand.Move:
                         {
                             var point = new PathPoint();
                             point.SetPosition(ToPoint(this.work[0]));
                             // Type 0 starts a figure; the move point comes from slot 0, while
                             // lines and cubics take their new points from slot 1 onward.
                             point.SetKind(0);
                             this.stack.Add(point);
                         } 
                         break;
                         case PathCommand.Line:
                         {
                             var point = new PathPoint();
                             point.SetPosition(ToPoint(this.work[1]));
                             point.SetKind(1);
                             this.stack.Add(point);
                         } 
                         break;
                         case PathCommand.Quad:
                         {
                             // Slots 0 to 2 hold the quadratic's start, control and end; after
                             // conversion to a cubic, entries 1 to 3 are queued so the start point
                             // is not repeated.
                             var points = PathDataHelpers.ConvertQuadraticToCubic(new PointF[] { GeometryConverters.ToPointF(this.work[0]), GeometryConverters.ToPointF(this.work[1]), GeometryConverters.ToPointF(this.work[2]) });
                             for (int index = 1; index < 4; index++)
                             {
                                 var point = new PathPoint();
                                 point.SetPosition(points[index]);
                                 point.SetKind(3);
                                 this.stack.Add(point);
                             }
                         } 
                         break;
                         case PathCommand.Cubic:
                         {
                             for (int index = 1; index < 4; index++)
                             {
                                 var point = new PathPoint();
                                 point.SetPosition(ToPoint(this.work[index]));
                                 point.SetKind(3);
                                 this.stack.Add(point);
                             }
                         } 
                         break;
                     }
                 }
             }
        }
    }
}
