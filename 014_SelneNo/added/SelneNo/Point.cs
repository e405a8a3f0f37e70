using System;

namespace SelneNo
{
    /// <summary>
    /// An integer point: X and Y.
    /// </summary>
    public struct Point
    {
        public static readonly Point Empty = new Point();

        private int x;
        private int y;

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public int X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        public int Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        public bool IsEmpty
        {
            get { return this.x == 0 && this.y == 0; }
        }

        public static Point Round(PointF value)
        {
            return new Point((int)Math.Round(value.X), (int)Math.Round(value.Y));
        }

        public void Offset(int dx, int dy)
        {
            this.x += dx;
            this.y += dy;
        }

        public void Offset(Point offset)
        {
            this.Offset(offset.X, offset.Y);
        }

        /// <summary>
        /// Packs the point into one key: X in the high 32 bits, Y in the low 32 bits.
        /// </summary>
        public long ToLong()
        {
            return ((long)this.x << 32) | (uint)this.y;
        }

        public static implicit operator PointF(Point point)
        {
            return new PointF(point.X, point.Y);
        }

        public static Point operator +(Point point, Size size)
        {
            return new Point(point.X + size.Width, point.Y + size.Height);
        }

        public static Point operator -(Point point, Size size)
        {
            return new Point(point.X - size.Width, point.Y - size.Height);
        }

        public static bool operator ==(Point left, Point right)
        {
            return left.X == right.X && left.Y == right.Y;
        }

        public static bool operator !=(Point left, Point right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is Point && this == (Point)obj;
        }

        public override int GetHashCode()
        {
            return this.x ^ (this.y << 16) ^ (this.y >> 16);
        }
    }
}
