using System;

namespace SelneNo.Shapes
{
    /// <summary>
    /// Represents an ellipse shape.
    /// </summary>
    [Serializable]
    public class EllipseShape : RectangleShape
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EllipseShape"/> class.
        /// </summary>
        public EllipseShape()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EllipseShape"/> class.
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        public EllipseShape(RectangleF rectangle)
            : base(rectangle)
        {
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><c>true</c> if the specified object  is equal to the current
        /// object; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Exact runtime types must match, so an ellipse never equals a rectangle shape with
            // the same bounds.
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return this.Equals((EllipseShape)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current object.
        /// </returns>
        public override int GetHashCode()
        {
            // An ellipse adds no fields, so the rectangle hash is kept as it stands.
            return base.GetHashCode();
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns><c>true</c> if the current object is equal to the <paramref name="other" />; otherwise, <c>false</c>.</returns>
        protected bool Equals(EllipseShape other)
        {
            // Equality rests entirely on the rectangle comparison in the base class.
            return base.Equals(other);
        }
    }
}
