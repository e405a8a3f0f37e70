namespace SelneNo

{

    /// <summary>

    /// Represents a shape segment.

    /// </summary>

    public abstract class ShapeSegment

    {

        /// <summary>

        /// Gets the starting point of the <see cref="ShapeSegment"/>.

        /// </summary>

        /// <value>The starting point.</value>

        public abstract PointF StartPoint

        {

            get;

        }



        /// <summary>

        /// Gets the ending point of the <see cref="ShapeSegment"/>.

        /// </summary>

        /// <value>The ending point.</value>

        public abstract PointF EndPoint

        {

            get;

        }



        /// <summary>

        /// Determines whether the specified object is equal to the current object.

        /// </summary>

        /// <param name="obj">The object to compare with the current object.</param>

        /// <returns>true if the specified object is equal to the current

        /// object; otherwise, false.</returns>

        public override bool Equals(object obj)

        {

            if (obj == null)

                return false;



            if (ReferenceEquals(this, obj))

                return true;



            // An exact type match, so segments of different concrete types are never equal, even
            // with the same end points.
            if (obj.GetType() != GetType())

                return false;



            return Equals((ShapeSegment)obj);

        }



        /// <summary>

        /// Serves as a hash function for a particular type.

        /// </summary>

        /// <returns>

        /// A hash code for the current object.

        /// </returns>

        public override int GetHashCode()

        {

            unchecked

            {

                // Uses the same two points as Equals, so equal segments always hash alike.
                // Example: start hash 2 and end hash 5 give 2 * 397 = 794, then 794 ^ 5 = 799.
                int result = this.StartPoint.GetHashCode();

                result = (result * 397) ^ this.EndPoint.GetHashCode();



                return result;

            }

        }



        /// <summary>

        /// Indicates whether the current object is equal to another object of the same type.

        /// </summary>

        /// <param name="other">An object to compare with this object.</param>

        /// <returns>

        /// true if the current object is equal to the <paramref name="other"/> parameter;

        /// otherwise, false.

        /// </returns>

        protected bool Equals(ShapeSegment other)

        {

            // Only the end points are compared. A derived segment holding more state equals any
            // same-type segment with the same points, unless it overrides Equals and GetHashCode.
            return this.StartPoint.Equals(other.StartPoint)

                && this.EndPoint.Equals(other.EndPoint);

        }

    }

}
