namespace ZenviNor
{
    /// <summary>
    /// A width and height of integers.
    /// </summary>
    public struct Size
    {
        public static readonly Size Empty = new Size();

        private int width;
        private int height;

        public Size(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public bool IsEmpty
        {
            get { return this.width == 0 && this.height == 0; }
        }

        public static bool operator ==(Size a, Size b)
        {
            return a.width == b.width && a.height == b.height;
        }

        public static bool operator !=(Size a, Size b)
        {
            return !(a == b);
        }

        public static implicit operator SizeF(Size size)
        {
            return new SizeF(size.width, size.height);
        }

        public override bool Equals(object obj)
        {
            return obj is Size && this == (Size)obj;
        }

        public override int GetHashCode()
        {
            return this.width ^ this.height << 16 ^ this.height >> 16;
        }

        public override string ToString()
        {
            return "{Width=" + this.width + ", Height=" + this.height + "}";
        }
    }
}
