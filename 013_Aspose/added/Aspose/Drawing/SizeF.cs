namespace Aspose.Drawing
{
    /// <summary>
    /// A floating-point width and height pair.
    /// </summary>
    public struct SizeF
    {
        public static readonly SizeF Empty = new SizeF();

        public SizeF(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; set; }

        public float Height { get; set; }

        public bool IsEmpty
        {
            get { return Width == 0f && Height == 0f; }
        }

        public Size ToSize()
        {
            return new Size((int)Width, (int)Height);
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
            return Width.GetHashCode() ^ Height.GetHashCode();
        }
    }
}
