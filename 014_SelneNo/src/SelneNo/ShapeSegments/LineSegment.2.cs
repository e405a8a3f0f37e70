namespace SelneNo.ShapeSegments
{
    /// <summary>
    /// Represents a line shape segment.
    /// </summary>
    public class LineSegment : ShapeSegment
    {
        /// <summary>
        /// The endpoints are fixed at construction, so equality and hash stay stable.
        /// </summary>
        private readonly PointF startPoint;
        private readonly PointF endPoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="LineSegment"/> class.
        /// </summary>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        public LineSegment(PointF startPoint, PointF endPoint)
        {
            this.startPoint = startPoint;
            this.endPoint = endPoint;
        }

        /// <summary>
        /// Gets the start point.
        /// </summary>
        /// <value>The start point.</value>
        public override PointF StartPoint => this.startPoint;

        /// <summary>
        /// Gets the end point.
        /// </summary>
        /// <value>The end point.</value>
        public override PointF EndPoint => this.endPoint;

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><c>true</c> if the specified object  is equal to the current
        /// object; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Exact runtime types must match, so a line never equals a Bezier with the same
            // endpoints.
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return this.Equals((LineSegment)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // The base hash already mixes the same endpoints, so they enter the hash twice; equal
            // segments still hash alike.
            int hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ this.startPoint.GetHashCode();
            hashCode = (hashCode * 397) ^ this.endPoint.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns><c>true</c> if the current object is equal to the <paramref name="other" />; otherwise, <c>false</c>.</returns>
        protected bool Equals(LineSegment other)
        {
            // The base check repeats the endpoint comparison done here.
            return base.Equals(other) && this.startPoint.Equals(other.startPoint) && this.endPoint.Equals(other.endPoint);
        }
    }
}
