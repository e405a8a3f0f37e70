namespace Aspose.OMR.Model.Elementary
{
    /// <summary>
    /// A point with fractional coordinates, as transforms and layout arithmetic give them.
    /// </summary>
    internal struct Point
    {
        public double X;
        public double Y;

        internal Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// The drawing point with both coordinates truncated to int.
        /// </summary>
        internal System.Drawing.Point ToPoint()
        {
            return new System.Drawing.Point((int)X, (int)Y);
        }

        public static bool operator ==(Point a, Point b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(Point a, Point b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Point point && this == point;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 31);
        }
    }
}
