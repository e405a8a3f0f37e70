namespace ZenviNor.Primitives
{
    using System;

    /// <summary>
    /// The rest of Point3D: the homogeneous coordinate W (1 for a point), vector arithmetic and transforms.
    /// </summary>
    public partial class Point3D
    {
        public double W = 1;

        public Point3D()
        {
        }

        public Point3D(double x, double y)
            : this(x, y, 0)
        {
        }

        public Point3D(double x, double y, double z, double w)
            : this(x, y, z)
        {
            this.W = w;
        }

        public Point3D(Point3D point)
            : this(point.X, point.Y, point.Z, point.W)
        {
        }

        public static Point3D Zero
        {
            get { return new Point3D(0, 0, 0); }
        }

        public static double Distance(Point3D a, Point3D b)
        {
            double dx = a.X - b.X, dy = a.Y - b.Y, dz = a.Z - b.Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public static double DotProduct(Point3D a, Point3D b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        public static Point3D CrossProduct(Point3D a, Point3D b)
        {
            return new Point3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        /// <summary>
        /// The vector of length 1 in the same direction; a zero vector stays zero.
        /// </summary>
        public Point3D Normalize()
        {
            double length = Math.Sqrt(this.X * this.X + this.Y * this.Y + this.Z * this.Z);
            return length == 0 ? new Point3D(this) : new Point3D(this.X / length, this.Y / length, this.Z / length, this.W);
        }

        public Point3D Copy()
        {
            return new Point3D(this);
        }

        /// <summary>
        /// Whether each coordinate differs from the other point's by at most the tolerance.
        /// </summary>
        public bool EqualsSoft(Point3D other, double tolerance)
        {
            return Math.Abs(this.X - other.X) <= tolerance && Math.Abs(this.Y - other.Y) <= tolerance && Math.Abs(this.Z - other.Z) <= tolerance;
        }

        /// <summary>
        /// Replaces the coordinates by the matrix times (X, Y, Z, W), not divided by W.
        /// </summary>
        internal void Transform(Matrix4 matrix)
        {
            double[] v = matrix.Transform(new[] { this.X, this.Y, this.Z, this.W });
            this.X = v[0];
            this.Y = v[1];
            this.Z = v[2];
            this.W = v[3];
        }

        public static Point3D operator +(Point3D a, Point3D b)
        {
            return new Point3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W);
        }

        public static Point3D operator -(Point3D a, Point3D b)
        {
            return new Point3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W);
        }

        public static Point3D operator -(Point3D a)
        {
            return new Point3D(-a.X, -a.Y, -a.Z, a.W);
        }

        public static Point3D operator *(Point3D a, double factor)
        {
            return new Point3D(a.X * factor, a.Y * factor, a.Z * factor, a.W);
        }

        public static Point3D operator *(double factor, Point3D a)
        {
            return a * factor;
        }

        public static Point3D operator /(Point3D a, double divisor)
        {
            return new Point3D(a.X / divisor, a.Y / divisor, a.Z / divisor, a.W);
        }

        /// <summary>
        /// Equal coordinates X, Y, Z make equal points; null equals only null.
        /// </summary>
        public static bool operator ==(Point3D a, Point3D b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }

        public static bool operator !=(Point3D a, Point3D b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj as Point3D;
        }

        public override int GetHashCode()
        {
            return this.X.GetHashCode() ^ this.Y.GetHashCode() * 31 ^ this.Z.GetHashCode() * 17;
        }

        public override string ToString()
        {
            return this.X + ", " + this.Y + ", " + this.Z;
        }
    }
}
