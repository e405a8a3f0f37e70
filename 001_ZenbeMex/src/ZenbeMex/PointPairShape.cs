/*
 * Builds a four-point arc geometry from the point given by evpu().cfgi().ezks(), used twice,
 * followed by the first two supplied points.
 */
using System.Drawing;
namespace ZenbeMex
{
    internal sealed class PointPairShape : ahf
    {
        public PointPairShape(AttributeSource2 geometry) : base(
            AttributeKind.Arc,
            geometry,
            4)
        { }

        protected override PointF[] CreatePoints(ByteSpan<PointF> points)
        {
            return new PointF[] { evpu().cfgi().ezks(), evpu().cfgi().ezks(), points[0], points[1] };
        }
    }
}
