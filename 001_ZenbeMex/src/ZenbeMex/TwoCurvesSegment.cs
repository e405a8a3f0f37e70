using System.Drawing;

namespace ZenbeMex
{
    internal sealed class TwoCurvesSegment : jUD
    {
        public TwoCurvesSegment(TUL path) : base(MUL.TwoCurves, path, 4)
        {
        }

        /// <summary>
        /// Returns the start point, the first input point, then the second input point twice.
        /// </summary>
        protected override PointF[] jUDiFd(System.ReadOnlySpan<PointF> points)
        {
            return new[] { this.m().U().t(), points[0], points[1], points[1]};
        }
    }
}
