namespace SelneNo
{
    /// <summary>
    /// Represents a shape segment.
    /// </summary>
    public abstract class ShapeSegment
    {
        /// <summary>
        /// Gets the start point.
        /// </summary>
        /// <value>The start point.</value>
        public abstract PointF StartPoint { get; }

        /// <summary>
        /// Gets the end point.
        /// </summary>
        /// <value>The end point.</value>
        public abstract PointF EndPoint { get; }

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
            return this.Equals((ShapeSegment)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiply wrap on overflow instead of throwing in a checked build.
            unchecked
            {
                // Order matters: swapping start and end normally changes the hash, as it changes
                // equality.
                return (this.StartPoint.GetHashCode() * 397) ^ this.EndPoint.GetHashCode();
            }
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns><c>true</c> if the current object is equal to the <paramref name="other" />; otherwise, <c>false</c>.</returns>
        protected bool Equals(ShapeSegment other)
        {
            // Compares only the endpoints; subclasses add their own members.
            return this.StartPoint.Equals(other.StartPoint) && this.EndPoint.Equals(other.EndPoint);
        }
    }
}
