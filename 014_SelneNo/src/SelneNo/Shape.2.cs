using System;

namespace SelneNo
{
    /// <summary>
    /// Represents a shape.
    /// </summary>
    [Serializable]
    public abstract class Shape : ObjectWithBounds
    {
        /// <summary>
        /// Gets the center.
        /// </summary>
        /// <value>The center.</value>
        public abstract PointF Center { get; }

        /// <summary>
        /// Gets the segments.
        /// </summary>
        /// <value>The segments if it's exist.</value>
        public abstract ShapeSegment[] Segments { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has segments.
        /// </summary>
        /// <value><c>true</c> if this instance has segments; otherwise, <c>false</c>.</value>
        public abstract bool HasSegments { get; }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><c>true</c> if the specified object  is equal to the current
        /// object; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Equality requires the exact same runtime type, so a subclass never equals its base.
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return this.Equals((Shape)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Starts from the base hash, then mixes in each compared member with the multiplier
            // 397.
            int hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ this.Center.GetHashCode();
            // Hashes the array contents, matching the element-wise comparison in Equals; a null
            // array adds 0.
            hashCode = (hashCode * 397) ^ (this.Segments != null ? GetSegmentsHashCode(this.Segments) : 0);
            hashCode = (hashCode * 397) ^ this.HasSegments.GetHashCode();
            return hashCode;
        }

        private static int GetSegmentsHashCode(ShapeSegment[] segments)
        {
            int hash = 0;
            foreach (ShapeSegment segment in segments)
            {
                hash = (hash * 397) ^ (ReferenceEquals(null, segment) ? 0 : segment.GetHashCode());
            }

            return hash;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns><c>true</c> if the current object is equal to the <paramref name="other" />; otherwise, <c>false</c>.</returns>
        protected bool Equals(Shape other)
        {
            // Combines base equality with center, element-wise segment comparison and the segments
            // flag.
            return base.Equals(other) && this.Center.Equals(other.Center) && ArrayHelper2.ArrayEquals<ShapeSegment>(this.Segments, other.Segments) && this.HasSegments.Equals(other.HasSegments);
        }
    }
}
