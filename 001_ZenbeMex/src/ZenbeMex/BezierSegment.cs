/*
 * Turns two path points into a four-point array: a point obtained through cqft().elmh().cjbr(),
 * then the first path point, then the second path point twice.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
namespace ZenbeMex
{
    internal sealed class BezierSegment : SeriesBase
    {
        public BezierSegment(BlockSource controlPoints)
            : base((LayoutKind)4, controlPoints, 4)
        {
        }

        protected override PointF[] TransformPoints(ItemList<PointF> pathPoints)
        {
            return new PointF[4]
            {
            cqft().elmh().cjbr(),
            pathPoints[0],
            pathPoints[1],
            pathPoints[1]
            };
        }
    }
}
