/*
 * Path helpers: turning a quadratic Bézier into cubic control points, counting commands of one
 * type in an IPathSink, and appending point arrays with per-point type bytes to a sink. Int and
 * float point arrays are wrapped in private adapters that expose a count and indexed ControlPoint
 * access. This lets a single AppendPoints loop walk both kinds, reading the low three bits of each
 * type byte to choose start, line or Bezier, and using bit 128 to call path.iyq() after that
 * record.
 */
using System;
using System.Collections.Generic;
using Aspose.Drawing;
using Aspose.Drawing.Drawing2D;

internal static class PathDataHelpers
{
    #region Methods: Internal static

    public static PointF[] ConvertQuadraticToCubic(PointF[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException();
        }

        if (points.Length != 3)
        {
            throw new ArgumentException();
        }

        // Raising the degree keeps the same curve: each inner cubic point lies two thirds of the
        // way from an endpoint toward the quadratic control point, since 1 / 1.5f is 2/3. Example:
        // (0,0),(3,3),(6,0) becomes (0,0),(2,2),(4,2),(6,0).
        return new[]
            {
                points[0],

                // P0 + 2/3 (P1 – P0)
                PointF.Add(
                    points[0],
                    new SizeF(
                        1 / 1.5f * (points[1].X - points[0].X),
                        1 / 1.5f * (points[1].Y - points[0].Y))),

                // P2 + 2/3 (P1 – P2)
                PointF.Add(
                    points[2],
                    new SizeF(
                        1 / 1.5f * (points[1].X - points[2].X),
                        1 / 1.5f * (points[1].Y - points[2].Y))),
                points[2]
            };
    }

    public static int CountPathPointType(IPathSink path, PathCommand pointType)
    {
        // An empty path yields 0 for every type, End included.
        if (path.iyl() == 0)
        {
            return 0;
        }

        // Asking for End returns 1 without iterating, because the loop below stops at End and
        // never counts it.
        if (pointType == PathCommand.End)
        {
            return 1;
        }

        var index = 0;

        // iterator.d() is called until it returns End, and each returned command equal to
        // pointType is counted.
        var iterator = new IPathSink.afa(path);
        PathCommand type = iterator.d();
        while (type != PathCommand.End)
        {
            if (type == pointType)
            {
                index++;
            }

            type = iterator.d();
        }

        return index;
    }

    public static void AppendIntPoints(IPathSink path, Point[] points, byte[] types)
    {
        PathDataHelpers.AppendPoints(path, new PointAdapter(points), types);
    }

    public static void AppendFloatPoints(IPathSink path, PointF[] points, byte[] types)
    {
        PathDataHelpers.AppendPoints(path, new PointFAdapter(points), types);
    }
    #endregion

    private static void AppendPoints(IPathSink path, IPointSource<ControlPoint> pts, byte[] types)
    {
        var index = 0;
        // index advances by the number of points each record consumes, so types must have at least
        // as many entries as there are points.
        while (index < pts.GetCount())
        {
            PathPointType type = (PathPointType)(types[index] & 7);
            switch (type)
            {
                case PathPointType.Line:
                    {
                        var addPoint = pts.GetPointAt(index);
                        path.v(addPoint.dfm, addPoint.dfn);
                        if ((types[index] & 128) == 128)
                        {
                            path.iyq();
                        }

                        index++;
                        break;
                    }

                case PathPointType.Bezier:
                    {
                        // A Bezier record needs three points from index on, and fewer remaining
                        // throws ArgumentException. For types Start, Bezier, Bezier, Bezier over
                        // four points, index 0 takes the default branch, then index 1 consumes
                        // points 1 to 3 and index ends at 4.
                        if (index + 2 >= pts.GetCount())
                        {
                            throw new ArgumentException();
                        }

                        var addPoint = pts.GetPointAt(index);
                        var addPoint1 = pts.GetPointAt(index + 1);
                        var addPoint2 = pts.GetPointAt(index + 2);
                        path.d(addPoint.dfm, addPoint.dfn, addPoint1.dfm, addPoint1.dfn, addPoint2.dfm, addPoint2.dfn);
                        // The 128 bit is read from the third point's type byte, so that bit on the
                        // first two Bezier points has no effect.
                        if ((types[index + 2] & 128) == 128)
                        {
                            path.iyq();
                        }

                        index += 3;
                        break;
                    }

                case PathPointType.Start:
                // Start and any other low-bit value come here and add a single point with
                // path.d(x, y).
                default:
                    {
                        var addPoint = pts.GetPointAt(index);
                        path.d(addPoint.dfm, addPoint.dfn);
                        index++;
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Gives AppendPoints one indexed ControlPoint view over both int and float arrays, without
    /// copying the arrays.
    /// </summary>
    private interface IPointSource<T> : IEnumerable<T>
    {
        #region Methods

        int GetCount();

        T GetPointAt(int index);

        #endregion
    }

    private sealed class PointAdapter : IPointSource<ControlPoint>
    {
        private readonly Point[] points;

        public PointAdapter(Point[] points)
        {
            this.points = points;
        }

        int IPointSource<ControlPoint>.GetCount()
        {
            return this.points.Length;
        }

        ControlPoint IPointSource<ControlPoint>.GetPointAt(int index)
        {
            // Converts on each call through GeometryConverters; the adapter holds the caller's
            // array, so later changes to that array show through.
            return GeometryConverters.ToRecordFromPoint(this.points[index]);
        }

        IEnumerator<ControlPoint> IEnumerable<ControlPoint>.GetEnumerator()
        {
            return new PointAdapter.PointEnumerator(this.points);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<ControlPoint>)(this)).GetEnumerator();
        }

        private sealed class PointEnumerator : IEnumerator<ControlPoint>
        {
            private readonly Point[] points;
            private int i;

            public PointEnumerator(Point[] points)
            {
                this.points = points;
                ((IEnumerator<ControlPoint>)(this)).Reset();
            }

            ControlPoint IEnumerator<ControlPoint>.Current
            {
                get
                {
                    // Converts the current point on every read rather than caching it.
                    return GeometryConverters.ToRecordFromPoint(this.points[this.i]);
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return ((IEnumerator<ControlPoint>)(this)).Current;
                }
            }

            void IDisposable.Dispose()
            {
            }

            bool System.Collections.IEnumerator.MoveNext()
            {
                this.i++;
                return this.i < this.points.Length;
            }

            void System.Collections.IEnumerator.Reset()
            {
                // i starts at -1, so the first MoveNext moves to 0, and Current is valid only
                // after MoveNext returns true.
                this.i = -1;
            }
        }
    }

    /// <summary>
    /// Float counterpart of PointAdapter, converting each point with GeometryConverters.ToRecord.
    /// </summary>
    private sealed class PointFAdapter : IPointSource<ControlPoint>
    {
        private readonly PointF[] points;

        public PointFAdapter(PointF[] points)
        {
            this.points = points;
        }

        int IPointSource<ControlPoint>.GetCount()
        {
            return this.points.Length;
        }

        ControlPoint IPointSource<ControlPoint>.GetPointAt(int index)
        {
            return GeometryConverters.ToRecord(this.points[index]);
        }

        IEnumerator<ControlPoint> IEnumerable<ControlPoint>.GetEnumerator()
        {
            return new PointFAdapter.PointFEnumerator(this.points);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<ControlPoint>)(this)).GetEnumerator();
        }

        private sealed class PointFEnumerator : IEnumerator<ControlPoint>
        {
            private readonly PointF[] points;
            private int i;

            public PointFEnumerator(PointF[] points)
            {
                this.points = points;
                ((IEnumerator<ControlPoint>)(this)).Reset();
            }

            ControlPoint IEnumerator<ControlPoint>.Current
            {
                get
                {
                    return GeometryConverters.ToRecord(this.points[this.i]);
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return ((IEnumerator<ControlPoint>)(this)).Current;
                }
            }

            void IDisposable.Dispose()
            {
            }

            bool System.Collections.IEnumerator.MoveNext()
            {
                this.i++;
                return this.i < this.points.Length;
            }

            void System.Collections.IEnumerator.Reset()
            {
                this.i = -1;
            }
        }
    }
}
