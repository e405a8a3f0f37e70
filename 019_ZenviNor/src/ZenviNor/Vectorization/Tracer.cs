/*
 * Traces closed outlines from a pixel map and fits curves to them. Trace(PixelMap, TraceOptions)
 * stores the map and options, collects paths, runs each kept path through a fixed sequence of
 * fitting steps, and converts the result into line and Bézier segments. Paths build up in PathList
 * across calls until Clear runs.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.Vectorization.Common;

namespace ZenviNor.Vectorization
{
    [ComVisible(false)]
    public class Tracer
    {
        private TurnPolicy turnPolicy;
        private int turdSize;
        private PixelMap pixelMap = null;
        private List<TracePath> pathList = new List<TracePath>();

        public Tracer() { }

        public List<TracePath> PathList { get { return pathList; } }

        public void Clear()
        {
            pixelMap = null;
            pathList.Clear();
        }

        /// <summary>
        /// Trace
        /// </summary>
        private TracePath Trace()
        {
            // Each found path is XORed out of this copy so the search moves on to the next
            // outline, and the caller's map is not XORed.
            PixelMap map = pixelMap.Copy();

            Point2I firstPoint = new Point2I(0, 0);
            TracePath path = null;
            while (map.FindNext(firstPoint, ref firstPoint))
            {
                path = map.FindPath(turnPolicy, firstPoint);
                map.XorPath(path);
                // Only paths whose area is strictly greater than the threshold are kept, so with 2
                // a path of area 2 is dropped. The return value is the last path found, kept or
                // not, or null when none is found.
                if (path.area > turdSize)
                {
                    pathList.Add(path);
                }
            }
            return path;
        }

        /// <summary>
        /// TransversePath
        /// </summary>
        private void TransversePath(List<List<Curve>> path)
        {
            if (path == null) return;
            for (int n = 0; n < pathList.Count; n++)
            {
                TracePath tracePath = pathList[n];
                List<Curve> c = new List<Curve>();
                path.Add(c);
                // Segment i owns points c[3i], c[3i+1] and c[3i+2], the last being its end point.
                // A Bézier starts at the previous segment's end, and for segment 0 that is
                // c[3(n-1)+2], which closes the loop. Corners become lines with each point given
                // twice.
                Point2D next = tracePath.curve.c[(tracePath.curve.n - 1) * 3 + 2];
                for (int i = 0; i < tracePath.curve.n; i++)
                {
                    if (tracePath.curve.tag[i] == CurveTag.Corner)
                    {
                        Curve c1 = new Curve(CurveKind.Line,
                            tracePath.curve.c[i * 3 + 1],
                            tracePath.curve.c[i * 3 + 1],
                            tracePath.curve.c[i * 3 + 2],
                            tracePath.curve.c[i * 3 + 2]);
                        c.Add(c1);
                    }
                    else
                    {
                        Curve c1 = new Curve(
                            CurveKind.Bezier, next, tracePath.curve.c[i * 3],
                            tracePath.curve.c[i * 3 + 1], tracePath.curve.c[i * 3 + 2]);
                        c.Add(c1);
                    }
                    next = tracePath.curve.c[i * 3 + 2];
                }
            }
        }

        public void Trace(PixelMap pixelMap, TraceOptions options)
        {
            this.pixelMap = pixelMap;

            this.turnPolicy = options.TurnPolicy;
            this.turdSize = options.TurdSize;

            Trace();

            for (int i = 0; i < pathList.Count; i++)
            {
                pathList[i].CalcSums();
                pathList[i].CalcLon();

                pathList[i].BestPolygon();

                pathList[i].AdjustVertices();

                pathList[i].Smooth(options.AlphaMax);

                if (options.CurveOptimizing)
                {
                    pathList[i].OptiCurve(options.OptTolerance);
                }
            }
            List<List<Curve>> path = new List<List<Curve>>();
            TransversePath(path);
        }
    }
}
