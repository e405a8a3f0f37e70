namespace Aspose.Drawing
{
    /// <summary>
    /// An integer x and y coordinate pair.
    /// </summary>
    public struct Point
    {
        public static readonly Point Empty = new Point();

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }

        public int Y { get; set; }

        public bool IsEmpty
        {
            get { return X == 0 && Y == 0; }
        }

        public static implicit operator PointF(Point p)
        {
            return new PointF(p.X, p.Y);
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
            return X ^ (Y << 16);
        }
    }
}
