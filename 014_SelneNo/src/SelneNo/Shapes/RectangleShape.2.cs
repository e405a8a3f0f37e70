using System;


namespace SelneNo.Shapes
{
    using SelneNo;
    using SelneNo.ShapeSegments;

    /// <summary>
    /// Represents a rectangle shape
    /// </summary>
    [Serializable]
    [Configuration(FormatKind.Standard)]
    public class RectangleShape : RectangleProjectedShape
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleShape"/> class.
        /// </summary>
        [DefaultConstructor]
        public RectangleShape()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleShape"/> class.
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        public RectangleShape(RectangleF rectangle)
            : base(rectangle)
        {
        }

        /// <summary>
        /// Gets the segments of this <see cref="RectangleShape"/>.
        /// </summary>
        /// <value>The four edge segments if segments are available; otherwise, an empty array.</value>
        [SingleUseAttribute2]
        public override ShapeSegment[] Segments
        {
            // Segments are rebuilt on every read, so callers get fresh objects and changing the
            // returned array does not alter the shape.
            get
            {
                // Edges run clockwise in corner order left-top, right-top, right-bottom,
                // left-bottom and back to left-top, so each segment ends where the next begins and
                // the outline is closed.
                return HasSegments ? new ShapeSegment[] { new LineSegment(LeftTop, RightTop), new LineSegment(RightTop, RightBottom), new LineSegment(RightBottom, LeftBottom), new LineSegment(LeftBottom, LeftTop) } : new ShapeSegment[0];
            }
        }

        /// <summary>
        /// Determines whether this instance and another specified object have the same value.
        /// </summary>
        /// <param name="obj">The object to compare to this instance.</param>
        /// <returns>
        ///   <c>true</c> if <paramref name="obj" /> is a <see cref="RectangleShape"/> and has same value to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type check, not "is", keeps equality symmetric when a subclass is compared
            // with a base instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((RectangleShape) obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.  
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = LeftTop.GetHashCode();
                // Multiplying by an odd prime before each XOR makes the corner order count, so
                // swapped corners usually hash differently; unchecked lets the product wrap on
                // overflow instead of throwing.
                hashCode = (hashCode*397) ^ RightTop.GetHashCode();
                hashCode = (hashCode*397) ^ LeftBottom.GetHashCode();
                hashCode = (hashCode*397) ^ RightBottom.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Determines whether this instance and a specified object, which must also be a <see cref="RectangleShape"/>, have the same value. 
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        ///   <c>true</c> if <paramref name="other" /> has the same value as this instance; otherwise, <c>false</c>.
        /// </returns>
        protected bool Equals(RectangleShape other)
        {
            // All four corners take part, so two shapes with the same bounds but a different
            // projection compare unequal; the hash code uses the same four corners to stay
            // consistent with this.
            return LeftTop.Equals(other.LeftTop) && RightTop.Equals(other.RightTop) && LeftBottom.Equals(other.LeftBottom) && RightBottom.Equals(other.RightBottom);
        }
    }
}
