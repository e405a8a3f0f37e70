namespace Aspose.Drawing
{
    /// <summary>
    /// An integer width and height pair.
    /// </summary>
    public struct Size
    {
        public static readonly Size Empty = new Size();

        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool IsEmpty
        {
            get { return Width == 0 && Height == 0; }
        }

        public static implicit operator SizeF(Size size)
        {
            return new SizeF(size.Width, size.Height);
        }

        public static bool operator ==(Size left, Size right)
        {
            return left.Width == right.Width && left.Height == right.Height;
        }

        public static bool operator !=(Size left, Size right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is Size && this == (Size)obj;
        }

        public override int GetHashCode()
        {
            return Width ^ (Height << 16);
        }
    }
}
