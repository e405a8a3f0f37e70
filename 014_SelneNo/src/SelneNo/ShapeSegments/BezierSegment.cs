using System;

namespace SelneNo.ShapeSegments
{
    /// <summary>
    /// Sealed, so the "as" cast in Equals only yields an exact BezierSegment, and a plain
    /// LineSegment with the same end points never compares equal.
    /// </summary>
    public sealed class BezierSegment : LineSegment
    {
        readonly PointF firstControlPoint;
        readonly PointF secondControlPoint;

        public BezierSegment(PointF startPoint, PointF firstControlPoint, PointF secondControlPoint, PointF endPoint)
            : base(startPoint, endPoint)
        {
            this.firstControlPoint = firstControlPoint;
            this.secondControlPoint = secondControlPoint;
        }

        public PointF FirstControlPoint
        {
            get { return this.firstControlPoint; }
        }

        public PointF SecondControlPoint
        {
            get { return this.secondControlPoint; }
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            BezierSegment other = obj as BezierSegment;
            if (other == null)
            {
                return false;
            }

            return this.Equals(other);
        }

        /// <summary>
        /// The hash function is suitable for hashing algorithms and data structures such as a hash table.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the same fields Equals compares, in the same order, so equal segments hash
            // alike and swapping the two control points usually changes the hash.
            return ((base.GetHashCode() * 397) ^ this.firstControlPoint.GetHashCode()) * 397 ^ this.secondControlPoint.GetHashCode();
        }

        private bool Equals(BezierSegment other)
        {
            return base.Equals(other) && this.firstControlPoint.Equals(other.firstControlPoint) && this.secondControlPoint.Equals(other.secondControlPoint);
        }
    }
}
