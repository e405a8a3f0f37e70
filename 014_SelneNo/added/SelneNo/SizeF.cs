namespace SelneNo
{
    /// <summary>
    /// A size with float Width and Height.
    /// </summary>
    public struct SizeF
    {
        public static readonly SizeF Empty = new SizeF();

        private float width;
        private float height;

        public SizeF(float width, float height)
        {
            this.width = width;
            this.height = height;
        }

        public float Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        public float Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public bool IsEmpty
        {
            get { return this.width == 0f && this.height == 0f; }
        }

        public PointF ToPointF()
        {
            return new PointF(this.width, this.height);
        }

        public static bool operator ==(SizeF left, SizeF right)
        {
            return left.Width == right.Width && left.Height == right.Height;
        }

        public static bool operator !=(SizeF left, SizeF right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is SizeF && this == (SizeF)obj;
        }

        public override int GetHashCode()
        {
            return this.width.GetHashCode() ^ this.height.GetHashCode();
        }
    }
}
