namespace GalnoRas.Viewer.Drawing
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Represents a DTO for a 32 bit argb color.
    /// Unlike System.Drawing.Color, this uses an packed representation that is fully defined and suitable for serialization.
    /// Values are not premultiplied.
    /// <para>
    /// Instance of this type are immutable, it should be treated as a value type.
    /// </para>
    /// </summary>
    [DebuggerDisplay("{this.ToString()}")]
    public struct Argb32Color : IEquatable<Argb32Color>, IEquatable<Rgb24Color>
    {
        /// <summary>
        /// All state lives in this one packed value. Equality, hashing, components and formatting
        /// all delegate to it.
        /// </summary>
        private readonly PackedColor color;
        
        /// <summary>
        /// Transparent is the same value as Empty, so IsEmpty cannot tell a transparent colour from
        /// an unset one.
        /// </summary>
        internal Argb32Color(PackedColor color)
        {
            this.color = color;
        }

        /// <summary>
        /// Represents a null Argb32Color. This field is read-only.
        /// </summary>
        public static readonly Argb32Color Empty = new Argb32Color(PackedColor.Empty);

        /// <summary>
        /// Represents a transparent Argb32Color. This field is read-only.
        /// </summary>
        public static readonly Argb32Color Transparent = Empty;

        /// <summary>
        /// Creates an <see cref="Argb32Color"/> from the red, green, blue and alpha component values.
        /// </summary>
        /// <param name="red">The red component value of this <see cref="Argb32Color"/> structure.</param>
        /// <param name="green">The green component value of this <see cref="Argb32Color"/> structure.</param>
        /// <param name="blue">The blue component value of this <see cref="Argb32Color"/> structure.</param>
        /// <param name="alpha">The alpha component value of this <see cref="Argb32Color"/> structure.</param>
        public static Argb32Color FromRgba(byte red, byte green, byte blue, byte alpha)
        {
            return new Argb32Color(PackedColor.FromArgb(red, green, blue, alpha));
        }

        /// <summary>
        /// Creates an <see cref="Argb32Color"/> from a 32-bit ARGB value.
        /// </summary>
        /// <param name="argb">ARGB value of the new Color.</param>
        public static Argb32Color FromArgb(int argb)
        {
            return new Argb32Color(PackedColor.FromInt(argb));
        }

        /// <summary>
        /// Creates an <see cref="Argb32Color"/> from the red, green and blue component values.
        /// </summary>
        /// <param name="red">The red component value of this <see cref="Argb32Color"/> structure.</param>
        /// <param name="green">The green component value of this <see cref="Argb32Color"/> structure.</param>
        /// <param name="blue">The blue component value of this <see cref="Argb32Color"/> structure.</param>
        public static Argb32Color FromRgb(byte red, byte green, byte blue)
        {
            return new Argb32Color(PackedColor.FromRgb(red, green, blue));
        }

        /// <summary>
        /// Gets the color with a single constant byte as R, G and B values.
        /// </summary>
        /// <param name="value">The byte value for red, green and blue components.</param>
        public static Argb32Color FromSingleValueRgb(byte value)
        {
            return new Argb32Color(PackedColor.FromGray(value));
        }

        /// <summary>
        /// Gets a corresponding <see cref="Argb32Color"/> from the other <see cref="Argb32Color"/>
        /// with another alpha channel.
        /// </summary>
        /// <param name="other">The other <see cref="Argb32Color"/> struct</param>
        /// <param name="newAlpha">The new alpha channel value.</param>
        public static Argb32Color FromOtherWithAlpha(Argb32Color other, byte newAlpha)
        {
            // Keeps the red, green and blue of the source and replaces only its alpha.
            return new Argb32Color(PackedColor.WithAlpha(other.Unwrap(), newAlpha));
        }

        /// <summary>
        /// Gets a corresponding <see cref="Argb32Color"/> from the other <see cref="Rgb24Color"/>
        /// with specified alpha channel value.
        /// </summary>
        /// <param name="other">The other <see cref="Rgb24Color" /> struct</param>
        /// <param name="newAlpha">The new alpha channel value.</param>
        public static Argb32Color FromOtherWithAlpha(Rgb24Color other, byte newAlpha)
        {
            return new Argb32Color(PackedColor.WithAlpha(other.GetInternalColor(), newAlpha));
        }

        /// <summary>
        /// Exposes the packed value within the assembly for comparisons and conversions. The public
        /// surface stays limited to components and strings.
        /// </summary>
        internal PackedColor Unwrap()
        {
            return color;
        }

        /// <summary>
        /// Gets the  compund 32-bit color value for this <see cref="Argb32Color"/> structure.
        /// </summary>
        public int Value
        {
            get { return color.ToInt(); }
        }
        /// <summary>
        /// Gets the alpha component as a byte.
        /// </summary>
        public byte A
        {
            get { return color.Alpha(); }
        }

        /// <summary>
        /// Gets the alpha component value for this <see cref="Argb32Color"/> as a floating point value in the range [0..1].
        /// </summary>
        public double Alpha
        {
            get { return color.AlphaFraction(); }
        }

        /// <summary>
        /// Gets the red component value for this <see cref="Argb32Color"/> as a byte.
        /// </summary>
        public byte R
        {
            get { return color.Red(); }
        }

        /// <summary>
        /// Gets the green component value for this <see cref="Argb32Color"/> as a byte.
        /// </summary>
        public byte G
        {
            get { return color.Green(); }
        }

        /// <summary>
        /// Gets the blue component value for this <see cref="Argb32Color"/> as a byte.
        /// </summary>
        public byte B
        {
            get { return color.Blue(); }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Argb32Color"/> is empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return color.IsZero(); }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Argb32Color"/> is a default.
        /// </summary>
        public bool IsDefault
        {
            get { return color.IsZeroFlag(); }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Argb32Color"/> is a fully transparent.
        /// </summary>
        public bool IsFullyTransparent
        {
            get { return color.IsTransparent(); }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Argb32Color"/> is a translucent
        /// (has semi-transparent alpha channel value).
        /// </summary>
        public bool IsTranslucent
        {
            get { return color.IsSemiTransparent(); }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Argb32Color"/> is a fully opaque.
        /// </summary>
        public bool IsFullyOpaque
        {
            get { return color.IsOpaque(); }
        }

        /// <summary>
        /// Returns the perceived brightness of this <see cref="Argb32Color" /> 
        /// as a floating point value ranging from 0 to 1, where 0 represents black and 1 represents white.
        /// </summary>
        public float GetBrightness()
        {
            return color.Lightness();
        }

        /// <summary>
        /// Returns the hue-saturation-brightness (HSB) hue value, in degrees, for this <see cref="Argb32Color" />.
        /// </summary>
        public float GetHue()
        {
            return color.Hue();
        }
        /// <summary>
        /// Returns the hue-saturation-brightness (HSB) saturation value for this <see cref="Argb32Color" />.
        /// </summary>
        public float GetSaturation()
        {
            return color.Saturation();
        }

        /// <summary>
        /// Gets the  compund 32-bit ARGB value for this <see cref="Argb32Color" />.
        /// </summary>
        public int ToArgb()
        {
            return color.ToArgb();
        }

        /// <summary>
        /// Gets the string with RGBA representation.
        /// </summary>
        public string ToRGBA()
        {
            return color.ToRgbaString();
        }

        /// <summary>
        /// Gets the string with RGB representation.
        /// </summary>
        public string ToRGB()
        {
            return color.ToRgbString();
        }

        /// <summary>
        /// Gets the string with hexadecimal RGBA representation.
        /// </summary>
        public string ToHexRGBA()
        {
            return color.ToArgbString();
        }

        /// <summary>
        /// Gets the string with hexadecimal RGB representation.
        /// </summary>
        public string ToHexRGB()
        {
            return color.ToHexString();
        }

        /// <summary>
        /// Also used for the debugger display declared on the struct.
        /// </summary>
        public override string ToString()
        {
            return color.ToString();
        }

        /// <summary>
        /// Tests whether two specified <see cref="Argb32Color" /> structures are exactly the same.
        /// </summary>
        /// <param name="left">The first <see cref="Argb32Color" /> to compare.</param>
        /// <param name="right">The second <see cref="Argb32Color" /> to compare.</param>
        public static bool operator ==(Argb32Color left, Argb32Color right)
        {
            // Both comparison pairs compare the packed values through ComponentEquality. An
            // Argb32Color and an Rgb24Color therefore compare by the same rule as two Argb32Color
            // values.
            return ComponentEquality.AreEqual(left.Unwrap(), right.Unwrap());
        }

        /// <summary>
        /// Tests whether two specified <see cref="Argb32Color" /> structures are different.
        /// </summary>
        /// <param name="left">The first <see cref="Argb32Color" /> to compare.</param>
        /// <param name="right">The second <see cref="Argb32Color" /> to compare. </param>
        public static bool operator !=(Argb32Color left, Argb32Color right)
        {
            return !ComponentEquality.AreEqual(left.Unwrap(), right.Unwrap());
        }

        /// <summary>
        /// Tests whether two <see cref="Argb32Color" /> and <see cref="Rgb24Color" /> structures are exactly the same.
        /// </summary>
        /// <param name="left">The first <see cref="Argb32Color" /> to compare.</param>
        /// <param name="right">The second <see cref="Rgb24Color" /> to compare.</param>
        public static bool operator ==(Argb32Color left, Rgb24Color right)
        {
            return ComponentEquality.AreEqual(left.Unwrap(), right.GetInternalColor());
        }

        /// <summary>
        /// Tests whether two <see cref="Argb32Color" /> and <see cref="Rgb24Color" /> structures are different.
        /// </summary>
        /// <param name="left">The first <see cref="Argb32Color" /> to compare.</param>
        /// <param name="right">The second <see cref="Rgb24Color" /> to compare. </param>
        public static bool operator !=(Argb32Color left, Rgb24Color right)
        {
            return !ComponentEquality.AreEqual(left.Unwrap(), right.GetInternalColor());
        }

        /// <summary>
        /// Tests whether specified <see cref="Argb32Color" /> structure is same as current.
        /// </summary>
        /// <param name="other">The <see cref="Argb32Color" /> to compare.</param>
        public bool Equals(Argb32Color other)
        {
            return ComponentEquality.AreEqual(Unwrap(), other.Unwrap());
        }

        /// <summary>
        /// Tests whether specified <see cref="Rgb24Color" /> structure is same as current.
        /// </summary>
        /// <param name="other">The <see cref="Rgb24Color" /> to compare.</param>
        public bool Equals(Rgb24Color other)
        {
            return ComponentEquality.AreEqual(Unwrap(), other.GetInternalColor());
        }

        /// <summary>
        /// Tests whether the <see cref="Argb32Color"/> structure or <see cref="Rgb24Color"/> is same as current.
        /// </summary>
        /// <param name="obj">The <see cref="Argb32Color"/> to test.</param>
        public override bool Equals(object obj)
        {
            // A boxed Rgb24Color can also be equal, so Equals(object) is wider than a type check
            // on Argb32Color alone.
            if (obj is Argb32Color)
            {
                return Equals((Argb32Color)obj);
            }

            return (obj is Rgb24Color) && Equals((Rgb24Color)obj);
        }

        public override int GetHashCode()
        {
            // Equal packed colours must give equal hashes, so this must keep hashing the same
            // packed value that equality compares.
            return color.GetHashCode();
        }

        /// <summary>
        /// Explicit conversion to <see cref="Rgb24Color"/> from <see cref="Argb32Color"/>.
        /// </summary>
        /// <param name="argbColor">The <see cref="Argb32Color"/> to convert.</param>
        public static explicit operator Rgb24Color(Argb32Color argbColor)
        {
            // Explicit because alpha is dropped. Converting back yields whatever alpha FromRgb
            // assigns, not the original one.
            return Rgb24Color.FromRgb(argbColor.R, argbColor.G, argbColor.B);
        }

        /// <summary>
        /// Implicit conversion to <see cref="Argb32Color"/> from <see cref="Rgb24Color"/>.
        /// </summary>
        /// <param name="rgbColor">The <see cref="Rgb24Color"/> to convert.</param>
        public static implicit operator Argb32Color(Rgb24Color rgbColor)
        {
            // Implicit because every component of the source is carried over.
            return FromRgb(rgbColor.R, rgbColor.G, rgbColor.B);
        }
    }
}
