namespace SelneNo.ShapeSegments
{
    /// <summary>
    /// Represents a Bezier segment.
    /// </summary>
    public sealed class BezierSegment : LineSegment
    {
        /// <summary>
        /// The control points are fixed at construction, so equality and hash stay stable.
        /// </summary>
        private readonly PointF firstControlPoint;
        private readonly PointF secondControlPoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="BezierSegment"/> class.
        /// </summary>
        /// <param name="startPoint">The start point.</param>
        /// <param name="firstControlPoint">The first control point.</param>
        /// <param name="secondControlPoint">The second control point.</param>
        /// <param name="endPoint">The end point.</param>
        public BezierSegment(PointF startPoint, PointF firstControlPoint, PointF secondControlPoint, PointF endPoint)
            : base(startPoint, endPoint)
        {
            this.firstControlPoint = firstControlPoint;
            this.secondControlPoint = secondControlPoint;
        }

        /// <summary>
        /// Gets the first control point.
        /// </summary>
        /// <value>The first control point.</value>
        public PointF FirstControlPoint => this.firstControlPoint;

        /// <summary>
        /// Gets the second control point.
        /// </summary>
        /// <value>The second control point.</value>
        public PointF SecondControlPoint => this.secondControlPoint;

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><c>true</c> if the specified object  is equal to the current
        /// object; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Unlike the base classes this skips the exact-type check; as the class is sealed, the
            // cast below only accepts BezierSegment.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // A null or other type yields null here and the result is false.
            BezierSegment o = obj as BezierSegment;
            return o != null && this.IsEqualTo(o);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Builds on the line hash of the endpoints, then mixes both control points in order.
            int hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ this.firstControlPoint.GetHashCode();
            hashCode = (hashCode * 397) ^ this.secondControlPoint.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns><c>true</c> if the current object is equal to the <paramref name="other" />; otherwise, <c>false</c>.</returns>
        private bool IsEqualTo(BezierSegment other)
        {
            // The cast picks the protected line comparison of the endpoints; the control points
            // then must match in order.
            return this.Equals((LineSegment)other)
                   && this.firstControlPoint.Equals(other.firstControlPoint)
                   && this.secondControlPoint.Equals(other.secondControlPoint);
        }
    }
}
