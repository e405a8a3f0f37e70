namespace SelneNo
{
    /// <summary>
    /// A point with float coordinates: X and Y.
    /// </summary>
    public struct PointF
    {
        public static readonly PointF Empty = new PointF();

        private float x;
        private float y;

        public PointF(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        public float Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        public bool IsEmpty
        {
            get { return this.x == 0f && this.y == 0f; }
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
            return this.x.GetHashCode() ^ this.y.GetHashCode();
        }
    }
}
