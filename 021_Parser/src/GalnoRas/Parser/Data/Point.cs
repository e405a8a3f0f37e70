namespace GalnoRas.Parser.Data
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Defines a point by it's X and Y coordinates.
    /// </summary>
    public sealed class Point : IEquatable<Point>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> class.
        /// </summary>
        /// <param name="x">The X coordinate of the point.</param>
        /// <param name="y">The Y coordinate of the point.</param>
        public Point(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Gets the X coordinate of the point.
        /// </summary>
        public double X { get; private set; }

        /// <summary>
        /// Gets the Y coordinate of the point.
        /// </summary>
        public double Y { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> class using
        /// point coordinates as "X;Y" string.
        /// </summary>
        /// <param name="s">Point coordinate as string "X;Y".</param>
        /// <returns>Point object.</returns>
        /// <exception cref="ArgumentException">
        /// <paramref name="s"/> is not valid point.
        /// </exception>
        public static Point Parse(string s)
        {
            Point point;
            if (!TryParse(s, out point))
            {
                throw new ArgumentException("The specified string does not have valid point representation.");
            }

            return point;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> class using
        /// point coordinates as "X;Y" string.
        /// </summary>
        /// <param name="s">Point coordinates as "X;Y" string.</param>
        /// <param name="point">Resulting point.</param>
        /// <returns>Returns whether point created successfully.</returns>
        public static bool TryParse(string s, out Point point)
        {
            // point is always assigned, null on every failing path, as an out parameter requires.
            point = null;
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }

            // Exactly one ';' is required; "1;2;3" and "1" both fail.
            string[] values = s.Split(';');
            double x, y;
            // Invariant culture keeps '.' as the decimal separator, so "1.5;2" parses the same on
            // every machine and matches ToString.
            if (values.Length != 2 ||
                !double.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) ||
                !double.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            {
                return false;
            }

            point = new Point(x, y);
            return true;
        }

        /// <summary>
        /// Compares current point with specified object and returns whether they are equal.
        /// </summary>
        /// <param name="obj">The object to compare with.</param>
        /// <returns>True or false depending on whether current point is equal to the object.</returns>
        public override bool Equals(object obj)
        {
            // A non-Point object becomes null through 'as', and the typed Equals returns false for
            // it.
            return this.Equals(obj as Point);
        }

        /// <summary>
        /// Compares current point with specified object and returns whether they are equal.
        /// </summary>
        /// <param name="other">The point to compare with.</param>
        /// <returns>True or false depending on whether current point is equal to the point.</returns>
        public bool Equals(Point other)
        {
            // Comparison is exact on doubles, with no tolerance; 0.1+0.2 does not equal 0.3.
            return other != null && this.X == other.X && this.Y == other.Y;
        }

        /// <summary>
        /// Returns points hash code.
        /// </summary>
        /// <returns>Point hash code.</returns>
        public override int GetHashCode()
        {
            // Combines X and Y with fixed multipliers; unchecked overflow wraps, which is harmless
            // for a hash.
            int hashCode = 245009355;
            hashCode = (hashCode + this.X.GetHashCode()) * -1521134295;
            hashCode = hashCode + this.Y.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Returns current point as a string "X;Y".
        /// </summary>
        /// <returns>Current point as a string "X;Y".</returns>
        public override string ToString()
        {
            // The output uses the same "X;Y" invariant form that TryParse accepts, so values
            // round-trip.
            return string.Format(CultureInfo.InvariantCulture, "{0};{1}", this.X, this.Y);
        }

        /// <summary>
        /// Points equality operator.
        /// </summary>
        /// <param name="left">Left-side point in equation.</param>
        /// <param name="right">Right-side point in equation.</param>
        /// <returns>Equality result.</returns>
        public static bool operator ==(Point left, Point right)
        {
            // EqualityComparer handles nulls, so two null points compare equal without recursing
            // into this operator.
            return EqualityComparer<Point>.Default.Equals(left, right);
        }

        /// <summary>
        /// Points inequality operator.
        /// </summary>
        /// <param name="left">Left-side point in equation.</param>
        /// <param name="right">Right-side point in equation.</param>
        /// <returns>Inequality result.</returns>
        public static bool operator !=(Point left, Point right)
        {
            return !(left == right);
        }
    }
}
