namespace ZenviNor
{
    /// <summary>
    /// An ARGB colour; the default value (fully transparent) means no colour was set.
    /// </summary>
    public struct Color
    {
        private readonly int argb;

        private Color(int argb)
        {
            this.argb = argb;
        }

        public static Color White
        {
            get { return new Color(unchecked((int)0xFFFFFFFF)); }
        }

        public static Color Black
        {
            get { return new Color(unchecked((int)0xFF000000)); }
        }

        public static Color FromArgb(int alpha, int red, int green, int blue)
        {
            return new Color((alpha & 0xFF) << 24 | (red & 0xFF) << 16 | (green & 0xFF) << 8 | (blue & 0xFF));
        }

        public int ToArgb()
        {
            return this.argb;
        }

        public static Color Empty
        {
            get { return new Color(); }
        }

        public static Color Transparent
        {
            get { return new Color(0x00FFFFFF); }
        }

        public static Color Red
        {
            get { return new Color(unchecked((int)0xFFFF0000)); }
        }

        public static Color LightGray
        {
            get { return new Color(unchecked((int)0xFFD3D3D3)); }
        }

        public byte A
        {
            get { return (byte)(this.argb >> 24); }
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

        public bool IsEmpty
        {
            get { return this.argb == 0; }
        }

        public static Color FromArgb(int argb)
        {
            return new Color(argb);
        }

        public static Color FromArgb(int red, int green, int blue)
        {
            return FromArgb(255, red, green, blue);
        }

        public static Color FromArgb(int alpha, Color baseColor)
        {
            return FromArgb(alpha, baseColor.R, baseColor.G, baseColor.B);
        }

        /// <summary>
        /// The 32-bit ARGB value of the four components.
        /// </summary>
        public static int MakeArgb(byte alpha, byte red, byte green, byte blue)
        {
            return FromArgb(alpha, red, green, blue).ToArgb();
        }

        public static bool operator ==(Color a, Color b)
        {
            return a.argb == b.argb;
        }

        public static bool operator !=(Color a, Color b)
        {
            return a.argb != b.argb;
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
