namespace ZenviNor
{
    /// <summary>
    /// A width and height of single-precision numbers.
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
            get { return this.width == 0 && this.height == 0; }
        }

        public static bool operator ==(SizeF a, SizeF b)
        {
            return a.width == b.width && a.height == b.height;
        }

        public static bool operator !=(SizeF a, SizeF b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is SizeF && this == (SizeF)obj;
        }

        public override int GetHashCode()
        {
            return this.width.GetHashCode() ^ this.height.GetHashCode() * 31;
        }

        public override string ToString()
        {
            return "{Width=" + this.width + ", Height=" + this.height + "}";
        }
    }
}
