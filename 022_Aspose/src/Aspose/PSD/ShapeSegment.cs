/*
 * Abstract base for a segment that derived types describe only through a start point and an end
 * point.
 */
using Aspose.Drawing;

namespace Aspose.PSD
{
    /// <summary>
    /// Shape segment.
    /// </summary>
    public abstract class ShapeSegment
    {
        protected ShapeSegment()
        {
        }

        public abstract PointF StartPoint { get; }

        public abstract PointF EndPoint { get; }
    }
}
