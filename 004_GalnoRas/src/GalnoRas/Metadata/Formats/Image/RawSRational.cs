using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Signed counterpart of RawRational, holding an int numerator and denominator.
    /// </summary>
    [ComVisible(false)]
    public sealed class RawSRational : IEquatable<RawSRational>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RawSRational"/> class.
        /// </summary>
        public RawSRational(int numerator, int denominator)
        {
            this.numerator = numerator;
            this.denominator = denominator;
        }

        /// <summary>
        /// Gets the <see cref="int"/> numerator of the fraction.
        /// </summary>
        public int Numerator
        {
            get { return this.numerator; }
        }

        /// <summary>
        /// Gets the <see cref="int"/> denominator of the fraction.
        /// </summary>
        public int Denominator
        {
            get { return this.denominator; }
        }

        /// <summary>
        /// Plain double division. For example, -3/4 gives -0.75, -1/0 gives negative infinity and
        /// 0/0 gives NaN.
        /// </summary>
        public double Value
        {
            get { return (double)this.numerator / this.denominator; }
        }

        /// <summary>
        /// Determines whether the specified object instances are the considered as equal. 
        /// </summary>
        /// <param name="rational">The first object to compare.</param>
        /// <param name="other">The second object to compare.</param>
        /// <returns>True if the objects are considered equal, false if they are not. </returns>
        public static bool Equals(RawSRational rational, RawSRational other)
        {
            // Two nulls are equal. A null and a non-null value are never equal, whichever side the
            // null is on.
            if (ReferenceEquals(rational, other))
                return true;

            if (!ReferenceEquals(rational, null))
                return rational.Equals(other);

            return false;
        }

        /// <summary>
        /// Determines whether the specific <see cref="RawSRational"/> are equal.
        /// </summary>
        /// <param name="other">The rational to compare.</param>
        public bool Equals(RawSRational other)
        {
            if (ReferenceEquals(other, null))
                return false;

            //for performance reason
            if (ReferenceEquals(this, other))
                return true;

            // Fields are compared exactly, without normalising the sign or reducing. So -1/2, 1/-2
            // and -2/4 are all different.
            return this.numerator == other.numerator &&
                    this.denominator == other.denominator;
        }

        /// <summary>
        /// Determines whether the specific object is equal to the current <see cref="RawSRational"/>.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as RawSRational);
        }

        /// <summary>
        /// Gets a hash code for the current <see cref="RawSRational"/>.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // The int product wraps on overflow unless the code is compiled as checked. For
            // example, 1/2 gives 397 ^ 2 = 399.
            return this.numerator * 397 ^ this.denominator;
        }

        /// <summary>
        /// Determines whether the specified object instances are considered equal.
        /// </summary>
        /// <param name="left">The first object to compare.</param>
        /// <param name="right">The second object to compare.</param>
        public static bool operator ==(RawSRational left, RawSRational right)
        {
            return RawSRational.Equals(left, right);
        }

        /// <summary>
        /// Determines whether the specified object instances are not considered equal.
        /// </summary>
        /// <param name="left">The first object to compare.</param>
        /// <param name="right">The second object to compare.</param>
        public static bool operator !=(RawSRational left, RawSRational right)
        {
            // Defined through == so both operators keep the same null handling.
            return !(left == right);
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents the fraction.
        /// </summary>
        /// <returns>A <see cref="string"/> that represents the fraction.</returns>
        public override string ToString()
        {
            // A denominator of 1 prints the numerator alone, so -5/1 gives "-5". A denominator of
            // -1 still prints as a fraction.
            if (this.denominator == 1)
                return this.numerator.ToString();
            return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", this.numerator, this.denominator);
        }


        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly int numerator;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly int denominator;
    }
}
