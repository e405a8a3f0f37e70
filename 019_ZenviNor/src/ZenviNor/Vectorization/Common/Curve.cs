/*
 * A plain value holding a curve kind with its start point, two control points and end point.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.Vectorization.Common
{
    [ComVisible(false)]
    public struct Curve
    {
        public CurveKind Kind;
        public Point2D StartPoint;
        public Point2D ControlPointA;
        public Point2D ControlPointB;
        public Point2D EndPoint;

        /// <summary>
        /// Point2D is a class, so copying a Curve copies the references and the copies share the
        /// same point objects.
        /// </summary>
        public Curve(
            CurveKind Kind, Point2D StartPoint, Point2D ControlPointA, Point2D ControlPointB, Point2D EndPoint)
        {
            this.Kind = Kind;
            this.StartPoint = StartPoint;
            this.EndPoint = EndPoint;
            this.ControlPointA = ControlPointA;
            this.ControlPointB = ControlPointB;
        }
    }
}
