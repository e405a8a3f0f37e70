namespace ZenviNor
{
    /// <summary>
    /// A point of single-precision coordinates.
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
            get { return this.x == 0 && this.y == 0; }
        }

        public static bool operator ==(PointF a, PointF b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(PointF a, PointF b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is PointF && this == (PointF)obj;
        }

        public override int GetHashCode()
        {
            return this.x.GetHashCode() ^ this.y.GetHashCode() * 31;
        }

        public override string ToString()
        {
            return "{X=" + this.x + ", Y=" + this.y + "}";
        }
    }
}
