using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents the <see cref="UInt32"/> rational value.
    /// </summary>
    [ComVisible(false)]
    public sealed class RawRational : IEquatable<RawRational>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RawRational"/> class.
        /// </summary>
        public RawRational(uint numerator, uint denominator)
        {
            this.numerator = numerator;
            this.denominator = denominator;
        }

        /// <summary>
        /// Gets the <see cref="uint"/> numerator of the fraction.
        /// </summary>
        public uint Numerator
        {
            get { return this.numerator; }
        }

        /// <summary>
        /// Gets the <see cref="uint"/> denominator of the fraction.
        /// </summary>
        public uint Denominator
        {
            get { return this.denominator; }
        }

        /// <summary>
        /// Plain double division. For example, 3/4 gives 0.75, 5/0 gives positive infinity and 0/0
        /// gives NaN.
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
        public static bool Equals(RawRational rational, RawRational other)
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
        /// Determines whether the specific <see cref="RawRational"/> are equal.
        /// </summary>
        /// <param name="other">The rational to compare.</param>
        public bool Equals(RawRational other)
        {
            if (ReferenceEquals(other, null))
                return false;

            //for performance reason
            if (ReferenceEquals(this, other))
                return true;

            // Numerator and denominator are compared exactly, without reducing the fraction. So
            // 1/2 and 2/4 are not equal, though their Value is the same.
            return this.numerator == other.numerator &&
                    this.denominator == other.denominator;
        }

        /// <summary>
        /// Determines whether the specific object is equal to the current <see cref="RawRational"/>.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as RawRational);
        }

        /// <summary>
        /// Gets a hash code for the current <see cref="RawRational"/>.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // The uint product wraps on overflow before the cast to int, and * binds tighter than
            // ^. For example, 1/2 gives 397 ^ 2 = 399. Equal rationals always share a hash because
            // equality compares the same two fields.
            return (int)(this.numerator * 397 ^ this.denominator);
        }

        /// <summary>
        /// Determines whether the specified object instances are considered equal.
        /// </summary>
        /// <param name="left">The first object to compare.</param>
        /// <param name="right">The second object to compare.</param>
        public static bool operator ==(RawRational left, RawRational right)
        {
            return RawRational.Equals(left, right);
        }

        /// <summary>
        /// Determines whether the specified object instances are not considered equal.
        /// </summary>
        /// <param name="left">The first object to compare.</param>
        /// <param name="right">The second object to compare.</param>
        public static bool operator !=(RawRational left, RawRational right)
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
            // A denominator of 1 prints the numerator alone, so 5/1 gives "5" and 3/4 gives "3/4".
            if (this.denominator == (uint)1)
                return this.numerator.ToString();
            return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", this.numerator, this.denominator);
        }


        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly uint numerator;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly uint denominator;
    }
}
