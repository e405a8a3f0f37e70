namespace SelneNo
{
    /// <summary>
    /// A color held as its packed 0xAARRGGBB value; Empty is the color never set.
    /// </summary>
    public struct Color
    {
        public static readonly Color Empty = new Color();

        private int argb;
        private bool isSet;
        private KnownColor knownColor;
        private string name;

        private Color(int argb)
        {
            this.argb = argb;
            this.isSet = true;
            this.knownColor = 0;
            this.name = null;
        }

        public static Color Black
        {
            get { return new Color(unchecked((int)0xFF000000)); }
        }

        public static Color White
        {
            get { return new Color(unchecked((int)0xFFFFFFFF)); }
        }

        public static Color Transparent
        {
            get { return new Color(0x00FFFFFF); }
        }

        public static Color Red
        {
            get { return new Color(unchecked((int)0xFFFF0000)); }
        }

        public static Color Orange
        {
            get { return new Color(unchecked((int)0xFFFFA500)); }
        }

        public static Color Gray
        {
            get { return new Color(unchecked((int)0xFF808080)); }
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
            get { return !this.isSet; }
        }

        public bool IsKnownColor
        {
            get { return this.knownColor != 0; }
        }

        /// <summary>
        /// Gets a value indicating whether the color was made from a name or a known color.
        /// </summary>
        public bool IsNamedColor
        {
            get { return this.IsKnownColor || this.name != null; }
        }

        /// <summary>
        /// Gets the name of a known or named color, else the ARGB value in hexadecimal digits.
        /// </summary>
        public string Name
        {
            get
            {
                if (this.IsKnownColor)
                {
                    return KnownColorTables.GetColorName(this.knownColor);
                }

                return this.name ?? this.argb.ToString("x");
            }
        }

        public KnownColor ToKnownColor()
        {
            return this.knownColor;
        }

        public static Color FromKnownColor(KnownColor color)
        {
            Color result = new Color(KnownColorTables.GetColorArgb(color));
            result.knownColor = color;
            return result;
        }

        /// <summary>
        /// Gives the known color of that name (ignoring case), else a named color with no ARGB value.
        /// </summary>
        public static Color FromName(string name)
        {
            foreach (KnownColor color in System.Enum.GetValues(typeof(KnownColor)))
            {
                if (string.Equals(KnownColorTables.GetColorName(color), name, System.StringComparison.OrdinalIgnoreCase))
                {
                    return FromKnownColor(color);
                }
            }

            Color result = new Color(0);
            result.name = name;
            return result;
        }

        public static Color FromArgb(int argb)
        {
            return new Color(argb);
        }

        public static Color FromArgb(int alpha, Color baseColor)
        {
            return new Color((alpha << 24) | (baseColor.argb & 0xFFFFFF));
        }

        public static Color FromArgb(int red, int green, int blue)
        {
            return FromArgb(255, red, green, blue);
        }

        public static Color FromArgb(int alpha, int red, int green, int blue)
        {
            return new Color((alpha << 24) | (red << 16) | (green << 8) | blue);
        }

        public int ToArgb()
        {
            return this.argb;
        }

        public static bool operator ==(Color left, Color right)
        {
            return left.argb == right.argb && left.isSet == right.isSet;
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
            return this.argb;
        }
    }
}
