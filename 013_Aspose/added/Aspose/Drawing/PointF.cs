namespace Aspose.Drawing
{
    /// <summary>
    /// A floating-point x and y coordinate pair.
    /// </summary>
    public struct PointF
    {
        public static readonly PointF Empty = new PointF();

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }

        public bool IsEmpty
        {
            get { return X == 0f && Y == 0f; }
        }

        public static PointF Add(PointF point, SizeF size)
        {
            return new PointF(point.X + size.Width, point.Y + size.Height);
        }

        public static PointF operator +(PointF point, SizeF size)
        {
            return Add(point, size);
        }

        public static PointF operator -(PointF point, SizeF size)
        {
            return new PointF(point.X - size.Width, point.Y - size.Height);
        }

        public static bool operator ==(PointF left, PointF right)
        {
            return left.X == right.X && left.Y == right.Y;
        }

        public static bool operator !=(PointF left, PointF right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is PointF && this == (PointF)obj;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode();
        }
    }
}
