namespace ZenviNor
{
    using System;

    /// <summary>
    /// A point of integer coordinates.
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

        public static Point Round(PointF point)
        {
            return new Point((int)Math.Round(point.X), (int)Math.Round(point.Y));
        }

        public void Offset(int dx, int dy)
        {
            this.x += dx;
            this.y += dy;
        }

        public static bool operator ==(Point a, Point b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Point a, Point b)
        {
            return !(a == b);
        }

        public static implicit operator PointF(Point point)
        {
            return new PointF(point.x, point.y);
        }

        public override bool Equals(object obj)
        {
            return obj is Point && this == (Point)obj;
        }

        public override int GetHashCode()
        {
            return this.x ^ this.y << 16 ^ this.y >> 16;
        }

        public override string ToString()
        {
            return "{X=" + this.x + ",Y=" + this.y + "}";
        }
    }
}
