namespace SelneNo

{
    /// <summary>

    /// Represents a geometric shape.

    /// </summary>

    [System.Serializable]

    public abstract class Shape : ObjectWithBounds

    {

        /// <summary>

        /// Gets the center point of the <see cref="Shape"/>.

        /// </summary>

        public abstract PointF Center

        {

            get;

        }



        /// <summary>

        /// Gets the segments of the <see cref="Shape"/>.

        /// </summary>

        /// <value>The segments of the <see cref="Shape"/>.</value>

        public abstract ShapeSegment[] Segments

        {

            get;

        }



        /// <summary>

        /// Gets a value indicating whether the <see cref="Shape"/> has segments.

        /// </summary>

        public abstract bool HasSegments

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



            // An exact type match rather than 'is', so a derived shape never equals an instance of
            // its base type, which keeps equality symmetric.
            if (obj.GetType() != GetType())

                return false;



            return Equals((Shape)obj);

        }



        /// <summary>

        /// Serves as a hash function for a particular type.

        /// </summary>

        /// <returns>

        /// A hash code for the current object.

        /// </returns>

        public override int GetHashCode()

        {

            // Unchecked so the multiplications wrap on overflow instead of throwing in a checked
            // build.
            unchecked

            {

                int result = base.GetHashCode();



                // Fields are combined in a fixed order with the multiplier 397, so reordering them
                // changes every hash value.
                result = (result * 397) ^ Center.GetHashCode();

                // A null segment array contributes 0 instead of throwing.
                ShapeSegment[] segments = Segments;

                int segmentsHash = 0;

                if (segments != null)

                    foreach (ShapeSegment segment in segments)

                        segmentsHash = (segmentsHash * 397) ^ (segment != null ? segment.GetHashCode() : 0);

                result = (result * 397) ^ segmentsHash;

                result = (result * 397) ^ HasSegments.GetHashCode();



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

        protected bool Equals(Shape other)

        {

            // There is no null check on other. The public overload only gets here after rejecting
            // null and a different type, and derived callers must do the same.
            return base.Equals(other)

                   && Center.Equals(other.Center)

                   && ArrayUtils2.ArrayEquals(Segments, other.Segments)

                   && HasSegments == other.HasSegments;

        }

    }

}
