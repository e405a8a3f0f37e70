namespace Aspose.PSD
{
    /// <summary>
    /// A color held as its packed 0xAARRGGBB value.
    /// </summary>
    public struct Color
    {
        public static readonly Color Empty = new Color();

        private int argb;

        private Color(int argb)
        {
            this.argb = argb;
        }

        public static Color Black
        {
            get { return FromKnownColor(KnownColor.Black); }
        }

        public static Color White
        {
            get { return FromKnownColor(KnownColor.White); }
        }

        public static Color Transparent
        {
            get { return FromKnownColor(KnownColor.Transparent); }
        }

        public byte A
        {
            get { return (byte)((uint)this.argb >> 24); }
        }

        public byte R
        {
            get { return (byte)(this.argb >> 16); }
        }

        public byte G
        {
            get { return (byte)(this.argb >> 8); }
        }

        public byte B
        {
            get { return (byte)this.argb; }
        }

        public static Color FromArgb(int argb)
        {
            return new Color(argb);
        }

        public static Color FromArgb(int alpha, int red, int green, int blue)
        {
            return new Color((alpha & 0xFF) << 24 | (red & 0xFF) << 16 | (green & 0xFF) << 8 | (blue & 0xFF));
        }

        public static Color FromArgb(int red, int green, int blue)
        {
            return FromArgb(255, red, green, blue);
        }

        private static Color FromKnownColor(KnownColor color)
        {
            return new Color(KnownColorTable.GetArgb(color));
        }

        public int ToArgb()
        {
            return this.argb;
        }

        public static bool operator ==(Color left, Color right)
        {
            return left.argb == right.argb;
        }

        public static bool operator !=(Color left, Color right)
        {
            return left.argb != right.argb;
        }

        public override bool Equals(object obj)
        {
            return obj is Color && ((Color)obj).argb == this.argb;
        }

        public override int GetHashCode()
        {
            return this.argb;
        }
    }
}
