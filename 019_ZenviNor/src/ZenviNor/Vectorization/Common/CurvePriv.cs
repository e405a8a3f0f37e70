/*
 * Per-vertex working storage: tag, vertex, alpha, alpha0 and beta each hold VertexCount entries,
 * while ControlPoints holds three entries per vertex.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.Vectorization.Common
{
    [ComVisible(false)]
    public class CurvePriv
    {
        public int VertexCount;

        public CurveTag[] tag;

        public Point2D[] vertex;

        public Point2D[] ControlPoints;

        public double[] alpha;

        public double[] alpha0;

        public double[] beta;

        public int alphacurve = 0;
        public CurvePriv(int Count)
        {
            VertexCount = Count;
            tag = new CurveTag[VertexCount];
            vertex = new Point2D[VertexCount];
            alpha = new double[VertexCount];
            alpha0 = new double[VertexCount];
            beta = new double[VertexCount];
            // Point2D is a class, so every entry here and in vertex starts as null; a negative
            // Count throws OverflowException at the first allocation.
            ControlPoints = new Point2D[VertexCount * 3];
        }
    }
}
