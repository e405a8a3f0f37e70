/*
 * Represents a 24-bit color as three bytes and converts it to HSL-style hue, saturation and
 * lightness and to "rgb(...)" and "#RRGGBB" text. It also maps between lowercase color keywords
 * and values. Instances are immutable and can only be built through FromRgb or the nested
 * named-color tables, because the constructor is private. Equality, the == and != operators and
 * both IEquatable implementations all pass through ColorEquality.AreEqual, including comparisons
 * with Argb32Color. The nested KnownColors class fills one shared name-to-color dictionary in its
 * static constructor from the CssLevel1 to CssLevel4 tables, and its two lookup methods only read
 * that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Drawing
{
    /// <summary>
    /// Rgb24, 8-bit-per-channel 
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, CharSet = CharSet.Unicode)]
    [DebuggerDisplay("{ToString()}")]
    [ComVisible(false)]
    public struct Rgb24Color : IEquatable<Rgb24Color>, IEquatable<Argb32Color>
    {
        /// <summary>
        /// Explicit offsets place red, green and blue in three consecutive bytes in that order, so
        /// the struct's memory holds R, G, B with no gaps; changing an offset changes that byte
        /// order.
        /// </summary>
        [FieldOffset(0), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte r;

        [FieldOffset(1), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte g;

        [FieldOffset(2), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte b;


        /// <summary>
        /// Private so that values come only from FromRgb or the named tables. The order of the
        /// assignments does not matter, because the three fields do not overlap.
        /// </summary>
        private Rgb24Color(byte r, byte g, byte b)
        {
            this.r = r;
            this.b = b;
            this.g = g;
        }

        /// <summary>
        /// Returns a new Color using the specified Red, Green, Blue color components. 
        /// The accepted value range for each component is 0-255.
        /// </summary>
        /// <param name="red">Red</param>
        /// <param name="green">Green</param>
        /// <param name="blue">Blue</param>
        /// <returns>A new Color having the specified color properties</returns>
        public static Rgb24Color FromRgb(byte red, byte green, byte blue)
        {
            // Every byte is a valid channel, so no range check is needed; the 0-255 limit in the
            // summary is enforced by the parameter type itself.
            return new Rgb24Color(red, green, blue);
        }
     
        /// <summary>
        /// These read-only properties are the only outside access to the channels. Methods below
        /// use either the properties or the fields, which read the same bytes.
        /// </summary>
        public byte R => r;

        public byte G => g;

        public byte B => b;

        /// <summary>
        /// Gets a value indicating whether this instance is default.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is default; otherwise, <c>false</c>.
        /// </value>     
        public bool IsDefault => r == 0 && g == 0 && b == 0;

        /// <summary>
        /// Returns HSL lightness in 0..1 as the mean of the largest and smallest scaled channel;
        /// the middle channel has no effect. Example: (255, 128, 0) gives max 1 and min 0, so 0.5;
        /// white gives 1 and black gives 0.
        /// </summary>
        public float GetBrightness()
        {

            // Dividing by 255.0f maps each byte to a float in 0..1, so the result is a fraction
            // rather than a byte value.
            float r = this.R / 255.0f;
            float g = this.G / 255.0f;
            float b = this.B / 255.0f;
            float max, min;

            // Both extremes start at red, then green and blue may raise the maximum or lower the
            // minimum. GetHue and GetSaturation repeat the same scan.
            max = r; min = r;

            if (g > max) max = g;
            if (b > max) max = b;

            if (g < min) min = g;
            if (b < min) min = b;

            return (max + min) / 2;
        }


        /// <summary>
        /// Returns the hue angle in degrees, from 0 up to but not including 360, based on which
        /// channel is largest and the difference between the other two.
        /// </summary>
        public float GetHue()
        {
            // Equal channels have no hue. Returning 0 here also keeps delta below from being zero,
            // which would turn the divisions into NaN or infinity.
            if (R == G && G == B)
                return 0;

            float r = R / 255.0f;
            float g = G / 255.0f;
            float b = B / 255.0f;
            float max, min;
            float delta;
            float hue = 0.0f;
            max = r; min = r;

            if (g > max) max = g;
            if (b > max) max = b;

            if (g < min) min = g;
            if (b < min) min = b;

            // delta is the spread between the extremes; it is positive here because the grey case
            // already returned.
            delta = max - min;
            // The first matching branch wins, so when channels tie for the maximum, red is
            // preferred over green and green over blue. Each branch gives a sector offset of 0, 2
            // or 4 plus a fraction in -1..1. Example: (255, 128, 0) has red as max and delta 1, so
            // hue = (0.502 - 0) / 1 = 0.502, which becomes 30.1 degrees; (255, 255, 0) takes the
            // red branch and gives 1, which becomes 60.
            if (r == max)
            {
                hue = (g - b) / delta;
            }
            else if (g == max)
            {
                hue = 2 + (b - r) / delta;
            }
            else if (b == max)
            {
                hue = 4 + (r - g) / delta;
            }

            // One unit on the sector scale is 60 degrees, so the six sectors cover 360.
            hue *= 60;

            // Only the red branch can go negative, when blue exceeds green. Example: (255, 0, 128)
            // gives (0 - 0.502) / 1 * 60 = -30.1, which wraps to 329.9.
            if (hue < 0.0f)
            {
                hue += 360.0f;
            }

            return hue;
        }

        /// <summary>
        /// Returns HSL saturation in 0..1. It divides the spread between the largest and smallest
        /// channel by a denominator that depends on which half of the lightness range the color
        /// falls in.
        /// </summary>
        public float GetSaturation()
        {
            float r = this.R / 255.0f;
            float g = this.G / 255.0f;
            float b = this.B / 255.0f;
            float max, min;
            float l, s = 0;

            max = r; min = r;

            if (g > max) max = g;
            if (b > max) max = b;

            if (g < min) min = g;
            if (b < min) min = b;

            // if max == min, then there is no color and
            // the saturation is zero.
            if (max != min)
            {
                // Lightness is computed here only to pick the formula below; it is the same value
                // GetBrightness returns.
                l = (max + min) / 2;

                // Up to one half lightness, the spread is divided by max + min; above it, by 2 -
                // max - min. Both are positive because max differs from min. Example: (128, 0, 0)
                // has lightness 0.251, so s = 0.502 / 0.502 = 1. (192, 64, 64) has lightness
                // 0.502, so s = 0.502 / 0.996, about 0.504.
                if (l <= .5)
                {
                    s = (max - min) / (max + min);
                }
                else
                {
                    s = (max - min) / (2 - max - min);
                }
            }

            return s;
        }

        /// <summary>
        /// Creates an ARGB color containing this color and a full alpha channel
        /// </summary>
        public int ToArgb() => unchecked((int)((uint)(this.R << 16 | this.G << 8 | this.B | -16777216)));


        /// <summary>
        /// Each channel is multiplied by a different odd constant and the products are XORed, so
        /// (1, 0, 0) hashes to 13 and (0, 1, 0) to 31. The largest product is 255 * 47 = 11985, so
        /// no overflow occurs.
        /// </summary>
        public override int GetHashCode()
        {
            return unchecked(this.r * 13 ^ this.g * 31 ^ this.b * 47);
        }
        
        /// <summary>
        /// Produces decimal text such as "rgb(255, 165, 0)" for Orange; ToString and the debugger
        /// display show this same text.
        /// </summary>
        public string ToRGB() => string.Format("rgb({0}, {1}, {2})", (object)this.r, (object)this.g,(object)this.b);
        
        /// <summary>
        /// X2 gives two uppercase hex digits with a leading zero, so Orange becomes "#FFA500" and
        /// Navy "#000080".
        /// </summary>
        public string ToHex() => "#" + this.R.ToString("X2") + this.G.ToString("X2") + this.B.ToString("X2");

        public override string ToString()
        {
            return ToRGB();
        }


        /// <summary>
        /// All operators and Equals overloads delegate to ColorEquality.AreEqual. In the mixed-type
        /// overloads, the Argb32Color argument is always passed first, whichever side of the
        /// operator it is on.
        /// </summary>
        public static bool operator ==(Rgb24Color left, Rgb24Color right) => ColorEquality.AreEqual(left, right);

        public static bool operator !=(Rgb24Color left, Rgb24Color right) => !ColorEquality.AreEqual(left, right);

        public static bool operator ==(Rgb24Color left, Argb32Color right) => ColorEquality.AreEqual(right, left);

        public static bool operator !=(Rgb24Color left, Argb32Color right) => !ColorEquality.AreEqual(right, left);        

        /// <summary>
        /// Lets a Rgb24Color be compared directly with an Argb32Color. How the two types are
        /// matched is decided inside ColorEquality.AreEqual.
        /// </summary>
        public bool Equals(Argb32Color other) => ColorEquality.AreEqual(other, this);

        public bool Equals(Rgb24Color other) => ColorEquality.AreEqual(this, other);

        /// <summary>
        /// Passes the object argument through unchanged, so null or a foreign type is handled
        /// inside ColorEquality.AreEqual.
        /// </summary>
        public override bool Equals(object other) => ColorEquality.AreEqual(this, other);




        /// <summary>
        /// Converts between lowercase keyword names and colors through NameMap. The values come
        /// from the CssLevel1 to CssLevel4 tables nested below.
        /// </summary>
        public static class KnownColors
        {
            /// <summary>
            /// Uses the default string comparer, which is ordinal and case-sensitive, so every key
            /// is stored in lowercase and TryFindColor lowercases its input to match. This field
            /// initializer runs before the static constructor body, so the map exists when the Add
            /// calls run.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            static readonly Dictionary<String, Rgb24Color> NameMap = new Dictionary<String, Rgb24Color>();


            /// <summary>
            /// Runs once, before the first use of KnownColors. Reading each CssLevel table triggers
            /// that table's own static initialization. Dictionary.Add throws on a repeated key, so
            /// listing a name twice would make the type initializer fail and every later use of
            /// KnownColors throw TypeInitializationException.
            /// </summary>
            static KnownColors()
            {
                NameMap.Add("black", CssLevel1.Black);
                NameMap.Add("silver", CssLevel1.Silver);
                NameMap.Add("gray", CssLevel1.Gray);
                NameMap.Add("white", CssLevel1.White);
                NameMap.Add("maroon", CssLevel1.Maroon);
                NameMap.Add("red", CssLevel1.Red);
                NameMap.Add("purple", CssLevel1.Purple);
                NameMap.Add("fuchsia", CssLevel1.Fuchsia);
                NameMap.Add("green", CssLevel1.Green);
                NameMap.Add("lime", CssLevel1.Lime);
                NameMap.Add("olive", CssLevel1.Olive);
                NameMap.Add("yellow", CssLevel1.Yellow);
                NameMap.Add("navy", CssLevel1.Navy);
                NameMap.Add("blue", CssLevel1.Blue);
                NameMap.Add("teal", CssLevel1.Teal);
                NameMap.Add("aqua", CssLevel1.Aqua);

                NameMap.Add("orange", CssLevel2.Orange);

                NameMap.Add("aliceblue", CssLevel3.Aliceblue);
                NameMap.Add("antiquewhite", CssLevel3.Antiquewhite);
                NameMap.Add("aquamarine", CssLevel3.Aquamarine);
                NameMap.Add("azure", CssLevel3.Azure);
                NameMap.Add("beige", CssLevel3.Beige);
                NameMap.Add("bisque", CssLevel3.Bisque);
                NameMap.Add("blanchedalmond", CssLevel3.Blanchedalmond);
                NameMap.Add("blueviolet", CssLevel3.Blueviolet);
                NameMap.Add("brown", CssLevel3.Brown);
                NameMap.Add("burlywood", CssLevel3.Burlywood);
                NameMap.Add("cadetblue", CssLevel3.Cadetblue);
                NameMap.Add("chartreuse", CssLevel3.Chartreuse);
                NameMap.Add("chocolate", CssLevel3.Chocolate);
                NameMap.Add("coral", CssLevel3.Coral);
                NameMap.Add("cornflowerblue", CssLevel3.Cornflowerblue);
                NameMap.Add("cornsilk", CssLevel3.Cornsilk);
                NameMap.Add("crimson", CssLevel3.Crimson);
                // Names such as cyan, magenta, grey and the "-grey" spellings hold the same value
                // as another key, so the map has duplicate values under distinct keys.
                NameMap.Add("cyan", CssLevel3.Cyan);
                NameMap.Add("darkblue", CssLevel3.Darkblue);
                NameMap.Add("darkcyan", CssLevel3.Darkcyan);
                NameMap.Add("darkgoldenrod", CssLevel3.Darkgoldenrod);
                NameMap.Add("darkgray", CssLevel3.Darkgray);
                NameMap.Add("darkgreen", CssLevel3.Darkgreen);
                NameMap.Add("darkgrey", CssLevel3.Darkgrey);
                NameMap.Add("darkkhaki", CssLevel3.Darkkhaki);
                NameMap.Add("darkmagenta", CssLevel3.Darkmagenta);
                NameMap.Add("darkolivegreen", CssLevel3.Darkolivegreen);
                NameMap.Add("darkorange", CssLevel3.Darkorange);
                NameMap.Add("darkorchid", CssLevel3.Darkorchid);
                NameMap.Add("darkred", CssLevel3.Darkred);
                NameMap.Add("darksalmon", CssLevel3.Darksalmon);
                NameMap.Add("darkseagreen", CssLevel3.Darkseagreen);
                NameMap.Add("darkslateblue", CssLevel3.Darkslateblue);
                NameMap.Add("darkslategray", CssLevel3.Darkslategray);
                NameMap.Add("darkslategrey", CssLevel3.Darkslategrey);
                NameMap.Add("darkturquoise", CssLevel3.Darkturquoise);
                NameMap.Add("darkviolet", CssLevel3.Darkviolet);
                NameMap.Add("deeppink", CssLevel3.Deeppink);
                NameMap.Add("deepskyblue", CssLevel3.Deepskyblue);
                NameMap.Add("dimgray", CssLevel3.Dimgray);
                NameMap.Add("dimgrey", CssLevel3.Dimgrey);
                NameMap.Add("dodgerblue", CssLevel3.Dodgerblue);
                NameMap.Add("firebrick", CssLevel3.Firebrick);
                NameMap.Add("floralwhite", CssLevel3.Floralwhite);
                NameMap.Add("forestgreen", CssLevel3.Forestgreen);
                NameMap.Add("gainsboro", CssLevel3.Gainsboro);
                NameMap.Add("ghostwhite", CssLevel3.Ghostwhite);
                NameMap.Add("gold", CssLevel3.Gold);
                NameMap.Add("goldenrod", CssLevel3.Goldenrod);
                NameMap.Add("greenyellow", CssLevel3.Greenyellow);
                NameMap.Add("grey", CssLevel3.Grey);
                NameMap.Add("honeydew", CssLevel3.Honeydew);
                NameMap.Add("hotpink", CssLevel3.Hotpink);
                NameMap.Add("indianred", CssLevel3.Indianred);
                NameMap.Add("indigo", CssLevel3.Indigo);
                NameMap.Add("ivory", CssLevel3.Ivory);
                NameMap.Add("khaki", CssLevel3.Khaki);
                NameMap.Add("lavender", CssLevel3.Lavender);
                NameMap.Add("lavenderblush", CssLevel3.Lavenderblush);
                NameMap.Add("lawngreen", CssLevel3.Lawngreen);
                NameMap.Add("lemonchiffon", CssLevel3.Lemonchiffon);
                NameMap.Add("lightblue", CssLevel3.Lightblue);
                NameMap.Add("lightcoral", CssLevel3.Lightcoral);
                NameMap.Add("lightcyan", CssLevel3.Lightcyan);
                NameMap.Add("lightgoldenrodyellow", CssLevel3.Lightgoldenrodyellow);
                NameMap.Add("lightgray", CssLevel3.Lightgray);
                NameMap.Add("lightgreen", CssLevel3.Lightgreen);
                NameMap.Add("lightgrey", CssLevel3.Lightgrey);
                NameMap.Add("lightpink", CssLevel3.Lightpink);
                NameMap.Add("lightsalmon", CssLevel3.Lightsalmon);
                NameMap.Add("lightseagreen", CssLevel3.Lightseagreen);
                NameMap.Add("lightskyblue", CssLevel3.Lightskyblue);
                NameMap.Add("lightslategray", CssLevel3.Lightslategray);
                NameMap.Add("lightslategrey", CssLevel3.Lightslategrey);
                NameMap.Add("lightsteelblue", CssLevel3.Lightsteelblue);
                NameMap.Add("lightyellow", CssLevel3.Lightyellow);
                NameMap.Add("limegreen", CssLevel3.Limegreen);
                NameMap.Add("linen", CssLevel3.Linen);
                NameMap.Add("magenta", CssLevel3.Magenta);
                NameMap.Add("mediumaquamarine", CssLevel3.Mediumaquamarine);
                NameMap.Add("mediumblue", CssLevel3.Mediumblue);
                NameMap.Add("mediumorchid", CssLevel3.Mediumorchid);
                NameMap.Add("mediumpurple", CssLevel3.Mediumpurple);
                NameMap.Add("mediumseagreen", CssLevel3.Mediumseagreen);
                NameMap.Add("mediumslateblue", CssLevel3.Mediumslateblue);
                NameMap.Add("mediumspringgreen", CssLevel3.Mediumspringgreen);
                NameMap.Add("mediumturquoise", CssLevel3.Mediumturquoise);
                NameMap.Add("mediumvioletred", CssLevel3.Mediumvioletred);
                NameMap.Add("midnightblue", CssLevel3.Midnightblue);
                NameMap.Add("mintcream", CssLevel3.Mintcream);
                NameMap.Add("mistyrose", CssLevel3.Mistyrose);
                NameMap.Add("moccasin", CssLevel3.Moccasin);
                NameMap.Add("navajowhite", CssLevel3.Navajowhite);
                NameMap.Add("oldlace", CssLevel3.Oldlace);
                NameMap.Add("olivedrab", CssLevel3.Olivedrab);
                NameMap.Add("orangered", CssLevel3.Orangered);
                NameMap.Add("orchid", CssLevel3.Orchid);
                NameMap.Add("palegoldenrod", CssLevel3.Palegoldenrod);
                NameMap.Add("palegreen", CssLevel3.Palegreen);
                NameMap.Add("paleturquoise", CssLevel3.Paleturquoise);
                NameMap.Add("palevioletred", CssLevel3.Palevioletred);
                NameMap.Add("papayawhip", CssLevel3.Papayawhip);
                NameMap.Add("peachpuff", CssLevel3.Peachpuff);
                NameMap.Add("peru", CssLevel3.Peru);
                NameMap.Add("pink", CssLevel3.Pink);
                NameMap.Add("plum", CssLevel3.Plum);
                NameMap.Add("powderblue", CssLevel3.Powderblue);
                NameMap.Add("rosybrown", CssLevel3.Rosybrown);
                NameMap.Add("royalblue", CssLevel3.Royalblue);
                NameMap.Add("saddlebrown", CssLevel3.Saddlebrown);
                NameMap.Add("salmon", CssLevel3.Salmon);
                NameMap.Add("sandybrown", CssLevel3.Sandybrown);
                NameMap.Add("seagreen", CssLevel3.Seagreen);
                NameMap.Add("seashell", CssLevel3.Seashell);
                NameMap.Add("sienna", CssLevel3.Sienna);
                NameMap.Add("skyblue", CssLevel3.Skyblue);
                NameMap.Add("slateblue", CssLevel3.Slateblue);
                NameMap.Add("slategray", CssLevel3.Slategray);
                NameMap.Add("slategrey", CssLevel3.Slategrey);
                NameMap.Add("snow", CssLevel3.Snow);
                NameMap.Add("springgreen", CssLevel3.Springgreen);
                NameMap.Add("steelblue", CssLevel3.Steelblue);
                NameMap.Add("tan", CssLevel3.Tan);
                NameMap.Add("thistle", CssLevel3.Thistle);
                NameMap.Add("tomato", CssLevel3.Tomato);
                NameMap.Add("turquoise", CssLevel3.Turquoise);
                NameMap.Add("violet", CssLevel3.Violet);
                NameMap.Add("wheat", CssLevel3.Wheat);
                NameMap.Add("whitesmoke", CssLevel3.Whitesmoke);
                NameMap.Add("yellowgreen", CssLevel3.Yellowgreen);

                // Registered last; this is the only entry taken from CssLevel4.
                NameMap.Add("rebeccapurple", CssLevel4.Rebeccapurple);
            }

            /// <summary>
            /// Finds a color based on the specified keyword.
            /// </summary>
            /// <param name="keyword">Keyword of the color to search</param>
            /// <param name="output">Output parameter</param>
            /// <returns>true if a color with the specified keyword was found, false otherwise</returns>
            public static bool TryFindColor(string keyword, out Rgb24Color output)
            {
                // Null, empty or whitespace-only keywords fail early with Black as output, the
                // same as the not-found case, so the out value is always a defined color.
                if (string.IsNullOrWhiteSpace(keyword))
                {
                    output = CssLevel1.Black;
                    return false;
                }

                // Trimming and invariant lowercasing let " Navy " or "NAVY" match the key "navy",
                // and the result does not depend on the current culture.
                var searchKeyword = keyword.Trim().ToLowerInvariant();
                var isMatched = NameMap.TryGetValue(searchKeyword, out output);
                if (!isMatched)
                {
                    // On a miss the output is set to Black explicitly, the same fallback used for
                    // a blank keyword.
                    output = CssLevel1.Black;
                }

                return isMatched;
            }

            /// <summary>
            /// Finds name of a color.
            /// </summary>
            /// <param name="color">Color to search name</param>
            /// <param name="name">Output parameter</param>
            /// <returns>true if a name of the specified color was found, false otherwise</returns>
            public static bool TryFindName(Rgb24Color color, out string name)
            {
                // Linear scan with one comparison per entry. Several keys share a value (aqua and
                // cyan, gray and grey, and others), so which of them is returned depends on the
                // dictionary's enumeration order. A color with no named entry yields null and
                // false.
                foreach (var item in NameMap)
                {
                    // Equals(Rgb24Color) goes through ColorEquality.AreEqual, the same rule as ==.
                    if (item.Value.Equals(color))
                    {
                        name = item.Key;
                        return true;
                    }
                }

                name = null;
                return false;
            }
           
            /// <summary>
            /// Each table is its own static class whose readonly fields are set before the class is
            /// first used. The values are small immutable structs, so every read hands out a copy
            /// of three bytes.
            /// </summary>
            public static class CssLevel1
            {
                /// <summary>
                /// Black is also the fallback output of TryFindColor. It has the same bytes as
                /// default(Rgb24Color), so IsDefault is true for it.
                /// </summary>
                public static readonly Rgb24Color Black = new Rgb24Color(0, 0, 0);

                public static readonly Rgb24Color Silver = new Rgb24Color(192, 192, 192);

                public static readonly Rgb24Color Gray = new Rgb24Color(128, 128, 128);

                public static readonly Rgb24Color White = new Rgb24Color(255, 255, 255);

                public static readonly Rgb24Color Maroon = new Rgb24Color(128, 0, 0);

                public static readonly Rgb24Color Red = new Rgb24Color(255, 0, 0);

                public static readonly Rgb24Color Purple = new Rgb24Color(128, 0, 128);

                public static readonly Rgb24Color Fuchsia = new Rgb24Color(255, 0, 255);

                public static readonly Rgb24Color Green = new Rgb24Color(0, 128, 0);

                public static readonly Rgb24Color Lime = new Rgb24Color(0, 255, 0);

                public static readonly Rgb24Color Olive = new Rgb24Color(128, 128, 0);

                public static readonly Rgb24Color Yellow = new Rgb24Color(255, 255, 0);

                public static readonly Rgb24Color Navy = new Rgb24Color(0, 0, 128);

                public static readonly Rgb24Color Blue = new Rgb24Color(0, 0, 255);

                public static readonly Rgb24Color Teal = new Rgb24Color(0, 128, 128);

                public static readonly Rgb24Color Aqua = new Rgb24Color(0, 255, 255);
            }


            public static class CssLevel2
            {
                public static readonly Rgb24Color Orange = new Rgb24Color(255, 165, 0);
            }

            /// <summary>
            /// Alias fields in this table copy another field's value instead of constructing a new
            /// color.
            /// </summary>
            public static class CssLevel3
            {
                public static readonly Rgb24Color Aliceblue = new Rgb24Color(240, 248, 255);

                public static readonly Rgb24Color Antiquewhite = new Rgb24Color(250, 235, 215);

                public static readonly Rgb24Color Aquamarine = new Rgb24Color(127, 255, 212);

                public static readonly Rgb24Color Azure = new Rgb24Color(240, 255, 255);

                public static readonly Rgb24Color Beige = new Rgb24Color(245, 245, 220);

                public static readonly Rgb24Color Bisque = new Rgb24Color(255, 228, 196);

                public static readonly Rgb24Color Blanchedalmond = new Rgb24Color(255, 235, 205);

                public static readonly Rgb24Color Blueviolet = new Rgb24Color(138, 43, 226);

                public static readonly Rgb24Color Brown = new Rgb24Color(165, 42, 42);

                public static readonly Rgb24Color Burlywood = new Rgb24Color(222, 184, 135);

                public static readonly Rgb24Color Cadetblue = new Rgb24Color(95, 158, 160);

                public static readonly Rgb24Color Chartreuse = new Rgb24Color(127, 255, 0);

                public static readonly Rgb24Color Chocolate = new Rgb24Color(210, 105, 30);

                public static readonly Rgb24Color Coral = new Rgb24Color(255, 127, 80);

                public static readonly Rgb24Color Cornflowerblue = new Rgb24Color(100, 149, 237);

                public static readonly Rgb24Color Cornsilk = new Rgb24Color(255, 248, 220);

                public static readonly Rgb24Color Crimson = new Rgb24Color(220, 20, 60);

                /// <summary>
                /// Reading CssLevel1.Aqua forces CssLevel1 to initialize first, so aliases that
                /// copy from another class do not depend on declaration order.
                /// </summary>
                public static readonly Rgb24Color Cyan = CssLevel1.Aqua;

                public static readonly Rgb24Color Darkblue = new Rgb24Color(0, 0, 139);

                public static readonly Rgb24Color Darkcyan = new Rgb24Color(0, 139, 139);

                public static readonly Rgb24Color Darkgoldenrod = new Rgb24Color(184, 134, 11);

                public static readonly Rgb24Color Darkgray = new Rgb24Color(169, 169, 169);

                public static readonly Rgb24Color Darkgreen = new Rgb24Color(0, 100, 0);

                /// <summary>
                /// Static field initializers in one class run in textual order, so an alias must
                /// come after the field it copies. Placed above Darkgray, it would copy the
                /// still-unset all-zero value and read as black.
                /// </summary>
                public static readonly Rgb24Color Darkgrey = Darkgray;

                public static readonly Rgb24Color Darkkhaki = new Rgb24Color(189, 183, 107);

                public static readonly Rgb24Color Darkmagenta = new Rgb24Color(139, 0, 139);

                public static readonly Rgb24Color Darkolivegreen = new Rgb24Color(85, 107, 47);

                public static readonly Rgb24Color Darkorange = new Rgb24Color(255, 140, 0);

                public static readonly Rgb24Color Darkorchid = new Rgb24Color(153, 50, 204);

                public static readonly Rgb24Color Darkred = new Rgb24Color(139, 0, 0);

                public static readonly Rgb24Color Darksalmon = new Rgb24Color(233, 150, 122);

                public static readonly Rgb24Color Darkseagreen = new Rgb24Color(143, 188, 143);

                public static readonly Rgb24Color Darkslateblue = new Rgb24Color(72, 61, 139);

                public static readonly Rgb24Color Darkslategray = new Rgb24Color(47, 79, 79);

                public static readonly Rgb24Color Darkslategrey = Darkslategray;

                public static readonly Rgb24Color Darkturquoise = new Rgb24Color(0, 206, 209);

                public static readonly Rgb24Color Darkviolet = new Rgb24Color(148, 0, 211);

                public static readonly Rgb24Color Deeppink = new Rgb24Color(255, 20, 147);

                public static readonly Rgb24Color Deepskyblue = new Rgb24Color(0, 191, 255);

                public static readonly Rgb24Color Dimgray = new Rgb24Color(105, 105, 105);

                public static readonly Rgb24Color Dimgrey = Dimgray;

                public static readonly Rgb24Color Dodgerblue = new Rgb24Color(30, 144, 255);

                public static readonly Rgb24Color Firebrick = new Rgb24Color(178, 34, 34);

                public static readonly Rgb24Color Floralwhite = new Rgb24Color(255, 250, 240);

                public static readonly Rgb24Color Forestgreen = new Rgb24Color(34, 139, 34);

                public static readonly Rgb24Color Gainsboro = new Rgb24Color(220, 220, 220);

                public static readonly Rgb24Color Ghostwhite = new Rgb24Color(248, 248, 255);

                public static readonly Rgb24Color Gold = new Rgb24Color(255, 215, 0);

                public static readonly Rgb24Color Goldenrod = new Rgb24Color(218, 165, 32);

                public static readonly Rgb24Color Greenyellow = new Rgb24Color(173, 255, 47);

                public static readonly Rgb24Color Grey = CssLevel1.Gray;

                public static readonly Rgb24Color Honeydew = new Rgb24Color(240, 255, 240);

                public static readonly Rgb24Color Hotpink = new Rgb24Color(255, 105, 180);

                public static readonly Rgb24Color Indianred = new Rgb24Color(205, 92, 92);

                public static readonly Rgb24Color Indigo = new Rgb24Color(75, 0, 130);

                public static readonly Rgb24Color Ivory = new Rgb24Color(255, 255, 240);

                public static readonly Rgb24Color Khaki = new Rgb24Color(240, 230, 140);

                public static readonly Rgb24Color Lavender = new Rgb24Color(230, 230, 250);

                public static readonly Rgb24Color Lavenderblush = new Rgb24Color(255, 240, 245);

                public static readonly Rgb24Color Lawngreen = new Rgb24Color(124, 252, 0);

                public static readonly Rgb24Color Lemonchiffon = new Rgb24Color(255, 250, 205);

                public static readonly Rgb24Color Lightblue = new Rgb24Color(173, 216, 230);

                public static readonly Rgb24Color Lightcoral = new Rgb24Color(240, 128, 128);

                public static readonly Rgb24Color Lightcyan = new Rgb24Color(224, 255, 255);

                public static readonly Rgb24Color Lightgoldenrodyellow = new Rgb24Color(250, 250, 210);

                public static readonly Rgb24Color Lightgray = new Rgb24Color(211, 211, 211);

                public static readonly Rgb24Color Lightgreen = new Rgb24Color(144, 238, 144);

                public static readonly Rgb24Color Lightgrey = Lightgray;

                public static readonly Rgb24Color Lightpink = new Rgb24Color(255, 182, 193);

                public static readonly Rgb24Color Lightsalmon = new Rgb24Color(255, 160, 122);

                public static readonly Rgb24Color Lightseagreen = new Rgb24Color(32, 178, 170);

                public static readonly Rgb24Color Lightskyblue = new Rgb24Color(135, 206, 250);

                public static readonly Rgb24Color Lightslategray = new Rgb24Color(119, 136, 153);

                public static readonly Rgb24Color Lightslategrey = Lightslategray;

                public static readonly Rgb24Color Lightsteelblue = new Rgb24Color(176, 196, 222);

                public static readonly Rgb24Color Lightyellow = new Rgb24Color(255, 255, 224);

                public static readonly Rgb24Color Limegreen = new Rgb24Color(50, 205, 50);

                public static readonly Rgb24Color Linen = new Rgb24Color(250, 240, 230);

                public static readonly Rgb24Color Magenta = CssLevel1.Fuchsia;

                public static readonly Rgb24Color Mediumaquamarine = new Rgb24Color(102, 205, 170);

                public static readonly Rgb24Color Mediumblue = new Rgb24Color(0, 0, 205);

                public static readonly Rgb24Color Mediumorchid = new Rgb24Color(186, 85, 211);

                public static readonly Rgb24Color Mediumpurple = new Rgb24Color(147, 112, 219);

                public static readonly Rgb24Color Mediumseagreen = new Rgb24Color(60, 179, 113);

                public static readonly Rgb24Color Mediumslateblue = new Rgb24Color(123, 104, 238);

                public static readonly Rgb24Color Mediumspringgreen = new Rgb24Color(0, 250, 154);

                public static readonly Rgb24Color Mediumturquoise = new Rgb24Color(72, 209, 204);

                public static readonly Rgb24Color Mediumvioletred = new Rgb24Color(199, 21, 133);

                public static readonly Rgb24Color Midnightblue = new Rgb24Color(25, 25, 112);

                public static readonly Rgb24Color Mintcream = new Rgb24Color(245, 255, 250);

                public static readonly Rgb24Color Mistyrose = new Rgb24Color(255, 228, 225);

                public static readonly Rgb24Color Moccasin = new Rgb24Color(255, 228, 181);

                public static readonly Rgb24Color Navajowhite = new Rgb24Color(255, 222, 173);

                public static readonly Rgb24Color Oldlace = new Rgb24Color(253, 245, 230);

                public static readonly Rgb24Color Olivedrab = new Rgb24Color(107, 142, 35);

                public static readonly Rgb24Color Orangered = new Rgb24Color(255, 69, 0);

                public static readonly Rgb24Color Orchid = new Rgb24Color(218, 112, 214);

                public static readonly Rgb24Color Palegoldenrod = new Rgb24Color(238, 232, 170);

                public static readonly Rgb24Color Palegreen = new Rgb24Color(152, 251, 152);

                public static readonly Rgb24Color Paleturquoise = new Rgb24Color(175, 238, 238);

                public static readonly Rgb24Color Palevioletred = new Rgb24Color(219, 112, 147);

                public static readonly Rgb24Color Papayawhip = new Rgb24Color(255, 239, 213);

                public static readonly Rgb24Color Peachpuff = new Rgb24Color(255, 218, 185);

                public static readonly Rgb24Color Peru = new Rgb24Color(205, 133, 63);

                public static readonly Rgb24Color Pink = new Rgb24Color(255, 192, 203);

                public static readonly Rgb24Color Plum = new Rgb24Color(221, 160, 221);

                public static readonly Rgb24Color Powderblue = new Rgb24Color(176, 224, 230);

                public static readonly Rgb24Color Rosybrown = new Rgb24Color(188, 143, 143);

                public static readonly Rgb24Color Royalblue = new Rgb24Color(65, 105, 225);

                public static readonly Rgb24Color Saddlebrown = new Rgb24Color(139, 69, 19);

                public static readonly Rgb24Color Salmon = new Rgb24Color(250, 128, 114);

                public static readonly Rgb24Color Sandybrown = new Rgb24Color(244, 164, 96);

                public static readonly Rgb24Color Seagreen = new Rgb24Color(46, 139, 87);

                public static readonly Rgb24Color Seashell = new Rgb24Color(255, 245, 238);

                public static readonly Rgb24Color Sienna = new Rgb24Color(160, 82, 45);

                public static readonly Rgb24Color Skyblue = new Rgb24Color(135, 206, 235);

                public static readonly Rgb24Color Slateblue = new Rgb24Color(106, 90, 205);

                public static readonly Rgb24Color Slategray = new Rgb24Color(112, 128, 144);

                public static readonly Rgb24Color Slategrey = Slategray;

                public static readonly Rgb24Color Snow = new Rgb24Color(255, 250, 250);

                public static readonly Rgb24Color Springgreen = new Rgb24Color(0, 255, 127);

                public static readonly Rgb24Color Steelblue = new Rgb24Color(70, 130, 180);

                public static readonly Rgb24Color Tan = new Rgb24Color(210, 180, 140);

                public static readonly Rgb24Color Thistle = new Rgb24Color(216, 191, 216);

                public static readonly Rgb24Color Tomato = new Rgb24Color(255, 99, 71);

                public static readonly Rgb24Color Turquoise = new Rgb24Color(64, 224, 208);

                public static readonly Rgb24Color Violet = new Rgb24Color(238, 130, 238);

                public static readonly Rgb24Color Wheat = new Rgb24Color(245, 222, 179);

                public static readonly Rgb24Color Whitesmoke = new Rgb24Color(245, 245, 245);

                public static readonly Rgb24Color Yellowgreen = new Rgb24Color(154, 205, 50);
            }

            /// <summary>
            /// Holds one color, which the static constructor registers last.
            /// </summary>
            public static class CssLevel4
            {
                public static readonly Rgb24Color Rebeccapurple = new Rgb24Color(102, 51, 153);
            }
        }
    }
}
