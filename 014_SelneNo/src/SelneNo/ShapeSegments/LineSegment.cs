using System;

namespace SelneNo.ShapeSegments
{
    /// <summary>
    /// Immutable once built, which keeps the value-based hash stable while a segment sits in a hash
    /// table.
    /// </summary>
    public class LineSegment : ShapeSegment
    {
        private readonly PointF startPoint;
        private readonly PointF endPoint;

        public LineSegment(PointF startPoint, PointF endPoint)
        {
            this.startPoint = startPoint;
            this.endPoint = endPoint;
        }

        /// <summary>
        /// The segment start point.
        /// </summary>
        public override PointF StartPoint
        {
            get { return this.startPoint; }
        }

        /// <summary>
        /// The segment end point.
        /// </summary>
        public override PointF EndPoint
        {
            get { return this.endPoint; }
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact type match keeps equality symmetric: a LineSegment never equals a
            // BezierSegment with the same end points, whichever side is asked.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((LineSegment)obj);
        }

        /// <summary>
        /// The hash function is suitable for hashing algorithms and data structures such as a hash table.
        /// </summary>
        public override int GetHashCode()
        {
            // Multiplying by 397 between terms makes the hash order-sensitive, matching Equals,
            // where start and end points are not interchangeable.
            return ((base.GetHashCode() * 397) ^ this.startPoint.GetHashCode()) * 397 ^ this.endPoint.GetHashCode();
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        protected bool Equals(LineSegment other)
        {
            return base.Equals(other) && this.startPoint.Equals(other.startPoint) && this.endPoint.Equals(other.endPoint);
        }
    }
}
