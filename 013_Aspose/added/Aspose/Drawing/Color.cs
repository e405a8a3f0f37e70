namespace Aspose.Drawing
{
    /// <summary>
    /// A 32-bit colour with alpha, red, green and blue components.
    /// </summary>
    public struct Color
    {
        public static readonly Color Empty = new Color();

        private readonly int argb;

        private readonly bool hasValue;

        private Color(int argb)
        {
            this.argb = argb;
            this.hasValue = true;
        }

        public static Color Black
        {
            get { return FromArgb(unchecked((int)0xFF000000)); }
        }

        public static Color White
        {
            get { return FromArgb(unchecked((int)0xFFFFFFFF)); }
        }

        public byte A
        {
            get { return (byte)(argb >> 24); }
        }

        public byte R
        {
            get { return (byte)(argb >> 16); }
        }

        public byte G
        {
            get { return (byte)(argb >> 8); }
        }

        public byte B
        {
            get { return (byte)argb; }
        }

        public bool IsEmpty
        {
            get { return !hasValue; }
        }

        public static Color FromArgb(int argb)
        {
            return new Color(argb);
        }

        public static Color FromArgb(int alpha, int red, int green, int blue)
        {
            return new Color((int)((uint)(alpha & 0xFF) << 24 | (uint)(red & 0xFF) << 16 | (uint)(green & 0xFF) << 8 | (uint)(blue & 0xFF)));
        }

        public static Color FromArgb(int red, int green, int blue)
        {
            return FromArgb(255, red, green, blue);
        }

        public int ToArgb()
        {
            return argb;
        }

        public static bool operator ==(Color left, Color right)
        {
            return left.argb == right.argb && left.hasValue == right.hasValue;
        }

        public static bool operator !=(Color left, Color right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is Color && this == (Color)obj;
        }

        public override int GetHashCode()
        {
            return argb;
        }
    }
}
