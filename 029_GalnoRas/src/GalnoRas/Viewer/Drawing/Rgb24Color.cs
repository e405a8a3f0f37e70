/*
 * Wraps an internal RgbColor value in a public, immutable 24-bit color struct. The struct exposes
 * the channel bytes, hue, saturation and brightness, integer and string forms, and equality
 * against both itself and Argb32Color. Its members forward to the one wrapped RgbColor field or to
 * ComponentEquality, so the struct holds no other state. The nested KnownColors class turns the
 * RgbColor named-color table into keyword lookups and reverse name lookups. It also groups
 * ready-made instances by CSS level, and some spellings share a value by copying another field.
 */
using System;
using System.Diagnostics;

namespace GalnoRas.Viewer.Drawing;

/// <summary>
/// The debugger display calls ToString, which goes through ToRGB, so the watch window shows the
/// same text as ToRGB. Changing ToString also changes what the debugger shows.
/// </summary>
[DebuggerDisplay("{this.ToString()}")]
public struct Rgb24Color : IEquatable<Rgb24Color>, IEquatable<Argb32Color>
{
    /// <summary>
    /// This is the only field; every property, conversion and operator reads it and nothing writes
    /// it after construction. Code outside the struct reaches it only through the internal
    /// GetInternalColor.
    /// </summary>
    private readonly RgbColor color;

    /// <summary>
    /// Private, so public callers create values only through FromRgb or the KnownColors fields. The
    /// nested classes can still call it because nested types can see private members of the
    /// enclosing type.
    /// </summary>
    private Rgb24Color( RgbColor color ){ this.color = color; }

    /// <summary>
    /// Any byte triple is accepted without a range check, because each channel's range is exactly
    /// that of byte. The three components are passed unchanged to RgbColor.FromRgb.
    /// </summary>
    public static Rgb24Color FromRgb
    (
        byte red,
        byte green,
        byte blue
    ) => new( RgbColor.FromRgb( red, green, blue ) );

    /// <summary>
    /// Internal accessor used by the equality members and by KnownColors.TryFindName to reach the
    /// wrapped value; other code in the assembly can use it to get the underlying RgbColor.
    /// </summary>
    internal RgbColor GetInternalColor() => this.color;

    public byte R => this.color.Red();

    public byte G => this.color.Green();

    public byte B => this.color.Blue();

    /// <summary>
    /// Reports whether the wrapped color is black, not whether the struct was explicitly
    /// initialized. FromRgb(0, 0, 0) and CssLevel1.Black therefore also return true.
    /// </summary>
    public bool IsDefault => this.color.IsBlack();

    /// <summary>
    /// Brightness, hue and saturation are recomputed by RgbColor on each call; nothing is cached in
    /// this struct.
    /// </summary>
    public float GetBrightness() => this.color.Lightness();

    public float GetHue() => this.color.Hue();

    public float GetSaturation() => this.color.Saturation();

    /// <summary>
    /// The packed integer, including how any alpha byte is filled, comes entirely from
    /// RgbColor.ToArgb.
    /// </summary>
    public int ToArgb() => this.color.ToArgb();

    public string ToRGB() => this.color.FormatRgb();

    public string ToHex() => this.color.ToHexString();

    /// <summary>
    /// Uses the RGB text form rather than the hex form, so callers who want hex must call ToHex
    /// explicitly.
    /// </summary>
    public override string ToString() => this.ToRGB();

    /// <summary>
    /// Equality goes through ComponentEquality instead of the default field-by-field struct
    /// comparison. The matching != operator negates the same call, so the two operators can never
    /// disagree for one pair.
    /// </summary>
    public static bool operator ==( Rgb24Color left, Rgb24Color right ) => ComponentEquality.AreEqual( left.color , right.color );

    public static bool operator !=( Rgb24Color left, Rgb24Color right ) => !ComponentEquality.AreEqual( left.color , right.color );

    /// <summary>
    /// Unwraps the Argb32Color and passes its color as the first argument, the same order
    /// Equals(Argb32Color) uses, so the operator and the method agree for any given pair. Only the
    /// form with Rgb24Color on the left is declared in this struct.
    /// </summary>
    public static bool operator ==( Rgb24Color left , Argb32Color right ) => ComponentEquality.AreEqual( right.Unwrap() , left.GetInternalColor() );

    public static bool operator !=( Rgb24Color left, Argb32Color right ) => !ComponentEquality.AreEqual( right.Unwrap() , left.GetInternalColor() );

    public bool Equals( Argb32Color other ) => ComponentEquality.AreEqual( other.Unwrap() , this.GetInternalColor() );

    /// <summary>
    /// Uses the same comparison as the == operator, so the method and the operator give the same
    /// answer.
    /// </summary>
    public bool Equals( Rgb24Color other ) => ComponentEquality.AreEqual( GetInternalColor() , other.GetInternalColor() );

    /// <summary>
    /// Argb32Color is tested before Rgb24Color. A boxed Rgb24Color falls through to the second
    /// pattern. Null or any other type matches neither pattern, so the result is false.
    /// </summary>
    public override bool Equals( Object obj ) => obj is Argb32Color c ? this.Equals( c ) : obj is Rgb24Color x && this.Equals( x );

    /// <summary>
    /// The hash is the wrapped RgbColor's own hash. Any change to the equality rule must keep this
    /// hash consistent with ComponentEquality, or the struct cannot work correctly as a dictionary
    /// key.
    /// </summary>
    public override int GetHashCode() => this.color.GetHashCode();

    public static class KnownColors
    {
        /// <summary>
        /// Forward lookup from a color keyword to a color, delegated to the RgbColor named-color
        /// table.
        /// </summary>
        public static bool TryFindColor( string keyword , out Rgb24Color output )
        {
            // The lookup's success flag is kept so it can be returned after the found value has
            // been wrapped.
            Boolean x = RgbColor.NamedColors.TryFind( keyword , out RgbColor temp );
            // The output is assigned even when the lookup fails, wrapping whatever TryFind left in
            // temp. Callers must check the return value before trusting the output.
            output = new( temp );
            return x;
        }

        /// <summary>
        /// Reverse lookup from a color to its name. It returns false when the table has no entry
        /// for the wrapped value, and name holds whatever TryFind wrote.
        /// </summary>
        public static bool TryFindName( Rgb24Color color , out String name )
        {
            return RgbColor.NamedColors.TryFind( color.GetInternalColor() , out name );
        }

        /// <summary>
        /// Holds the sixteen basic colors, each wrapping the matching entry of
        /// RgbColor.NamedColors.BasicColors.
        /// </summary>
        public static class CssLevel1
        {
            public static readonly Rgb24Color Black = new( RgbColor.NamedColors.BasicColors.Black );
            public static readonly Rgb24Color Silver = new( RgbColor.NamedColors.BasicColors.Silver );
            public static readonly Rgb24Color Gray = new( RgbColor.NamedColors.BasicColors.Gray );
            public static readonly Rgb24Color White = new( RgbColor.NamedColors.BasicColors.White );

            public static readonly Rgb24Color Maroon = new( RgbColor.NamedColors.BasicColors.Maroon );
            public static readonly Rgb24Color Red = new( RgbColor.NamedColors.BasicColors.Red );

            public static readonly Rgb24Color Purple = new( RgbColor.NamedColors.BasicColors.Purple );
            public static readonly Rgb24Color Fuchsia = new( RgbColor.NamedColors.BasicColors.Fuchsia );

            public static readonly Rgb24Color Green = new( RgbColor.NamedColors.BasicColors.Green );
            public static readonly Rgb24Color Lime = new( RgbColor.NamedColors.BasicColors.Lime );

            public static readonly Rgb24Color Olive = new( RgbColor.NamedColors.BasicColors.Olive );
            public static readonly Rgb24Color Yellow = new( RgbColor.NamedColors.BasicColors.Yellow );

            public static readonly Rgb24Color Navy = new( RgbColor.NamedColors.BasicColors.Navy );
            public static readonly Rgb24Color Blue = new( RgbColor.NamedColors.BasicColors.Blue );

            public static readonly Rgb24Color Teal = new( RgbColor.NamedColors.BasicColors.Teal );
            public static readonly Rgb24Color Aqua = new( RgbColor.NamedColors.BasicColors.Aqua );
        }

        /// <summary>
        /// Holds a single color, wrapped from the OrangeColors group of the named-color table.
        /// </summary>
        public static class CssLevel2
        {
            public static readonly Rgb24Color Orange = new( RgbColor.NamedColors.OrangeColors.Orange );
        }

        /// <summary>
        /// Most fields wrap an ExtendedColors entry. Alternative spellings copy another field
        /// instead of building a new value. Two colors are built from explicit components instead
        /// of being taken from the table.
        /// </summary>
        public static class CssLevel3
        {
            public static readonly Rgb24Color Aliceblue = new( RgbColor.NamedColors.ExtendedColors.AliceBlue );
            public static readonly Rgb24Color Antiquewhite = new( RgbColor.NamedColors.ExtendedColors.AntiqueWhite );
            public static readonly Rgb24Color Aquamarine = new( RgbColor.NamedColors.ExtendedColors.Aquamarine );
            public static readonly Rgb24Color Azure = new( RgbColor.NamedColors.ExtendedColors.Azure );
            public static readonly Rgb24Color Beige = new( RgbColor.NamedColors.ExtendedColors.Beige );
            public static readonly Rgb24Color Bisque = new( RgbColor.NamedColors.ExtendedColors.Bisque );
            public static readonly Rgb24Color Blanchedalmond = new( RgbColor.NamedColors.ExtendedColors.BlanchedAlmond );
            public static readonly Rgb24Color Blueviolet = new( RgbColor.NamedColors.ExtendedColors.BlueViolet );
            public static readonly Rgb24Color Brown = new( RgbColor.NamedColors.ExtendedColors.Brown );
            public static readonly Rgb24Color Burlywood = new( RgbColor.NamedColors.ExtendedColors.BurlyWood );
            public static readonly Rgb24Color Cadetblue = new( RgbColor.NamedColors.ExtendedColors.CadetBlue );
            /// <summary>
            /// Built from explicit components rather than from the named table. TryFindName on this
            /// value succeeds only if the table holds an entry that compares equal.
            /// </summary>
            public static readonly Rgb24Color Chartreuse = new( RgbColor.FromRgb( 127, 255, 0 ) );
            public static readonly Rgb24Color Chocolate = new( RgbColor.NamedColors.ExtendedColors.Chocolate );
            public static readonly Rgb24Color Coral = new( RgbColor.NamedColors.ExtendedColors.Coral );
            public static readonly Rgb24Color Cornflowerblue = new( RgbColor.NamedColors.ExtendedColors.CornflowerBlue );
            public static readonly Rgb24Color Cornsilk = new( RgbColor.NamedColors.ExtendedColors.Cornsilk );
            public static readonly Rgb24Color Crimson = new( RgbColor.NamedColors.ExtendedColors.Crimson );
            /// <summary>
            /// Copies CssLevel1.Aqua. Reading a static field of another class runs that class's
            /// static initialization first, so Aqua is already set when it is copied here.
            /// </summary>
            public static readonly Rgb24Color Cyan = CssLevel1.Aqua;
            public static readonly Rgb24Color Darkblue = new( RgbColor.NamedColors.ExtendedColors.DarkBlue );
            public static readonly Rgb24Color Darkcyan = new( RgbColor.NamedColors.ExtendedColors.DarkCyan );
            public static readonly Rgb24Color Darkgoldenrod = new( RgbColor.NamedColors.ExtendedColors.DarkGoldenrod );
            public static readonly Rgb24Color Darkgray = new( RgbColor.NamedColors.ExtendedColors.DarkGray );
            public static readonly Rgb24Color Darkgreen = new( RgbColor.NamedColors.ExtendedColors.DarkGreen );
            /// <summary>
            /// Copies Darkgray. Static field initializers run in textual order, so an alias must
            /// stay below the field it copies; placed above it, the alias would read the
            /// uninitialized default value.
            /// </summary>
            public static readonly Rgb24Color Darkgrey = Darkgray;
            public static readonly Rgb24Color Darkkhaki = new( RgbColor.NamedColors.ExtendedColors.DarkKhaki );
            public static readonly Rgb24Color Darkmagenta = new( RgbColor.NamedColors.ExtendedColors.DarkMagenta );
            public static readonly Rgb24Color Darkolivegreen = new( RgbColor.NamedColors.ExtendedColors.DarkOliveGreen );
            public static readonly Rgb24Color Darkorange = new( RgbColor.NamedColors.ExtendedColors.DarkOrange );
            public static readonly Rgb24Color Darkorchid = new( RgbColor.NamedColors.ExtendedColors.DarkOrchid );
            public static readonly Rgb24Color Darkred = new( RgbColor.NamedColors.ExtendedColors.DarkRed );
            public static readonly Rgb24Color Darksalmon = new( RgbColor.NamedColors.ExtendedColors.DarkSalmon );
            public static readonly Rgb24Color Darkseagreen = new( RgbColor.NamedColors.ExtendedColors.DarkSeaGreen );
            public static readonly Rgb24Color Darkslateblue = new( RgbColor.NamedColors.ExtendedColors.DarkSlateBlue );
            public static readonly Rgb24Color Darkslategray = new( RgbColor.NamedColors.ExtendedColors.DarkSlateGray );
            public static readonly Rgb24Color Darkslategrey = Darkslategray;
            public static readonly Rgb24Color Darkturquoise = new( RgbColor.NamedColors.ExtendedColors.DarkTurquoise );
            public static readonly Rgb24Color Darkviolet = new( RgbColor.NamedColors.ExtendedColors.DarkViolet );
            public static readonly Rgb24Color Deeppink = new( RgbColor.NamedColors.ExtendedColors.DeepPink );
            public static readonly Rgb24Color Deepskyblue = new( RgbColor.NamedColors.ExtendedColors.DeepSkyBlue );
            /// <summary>
            /// Built from explicit equal components instead of a table entry. Dimgrey on the next
            /// line copies it, so both spellings carry the same value.
            /// </summary>
            public static readonly Rgb24Color Dimgray = new( RgbColor.FromRgb( 105, 105, 105 ) );
            public static readonly Rgb24Color Dimgrey = Dimgray;
            public static readonly Rgb24Color Dodgerblue = new( RgbColor.NamedColors.ExtendedColors.DodgerBlue );
            public static readonly Rgb24Color Firebrick = new( RgbColor.NamedColors.ExtendedColors.Firebrick );
            public static readonly Rgb24Color Floralwhite = new( RgbColor.NamedColors.ExtendedColors.FloralWhite );
            public static readonly Rgb24Color Forestgreen = new( RgbColor.NamedColors.ExtendedColors.ForestGreen );
            public static readonly Rgb24Color Gainsboro = new( RgbColor.NamedColors.ExtendedColors.Gainsboro );
            public static readonly Rgb24Color Ghostwhite = new( RgbColor.NamedColors.ExtendedColors.GhostWhite );
            public static readonly Rgb24Color Gold = new( RgbColor.NamedColors.ExtendedColors.Gold );
            public static readonly Rgb24Color Goldenrod = new( RgbColor.NamedColors.ExtendedColors.Goldenrod );
            public static readonly Rgb24Color Greenyellow = new( RgbColor.NamedColors.ExtendedColors.GreenYellow );
            /// <summary>
            /// Grey and, further down, Magenta copy CssLevel1 fields rather than the table. Each of
            /// these aliases is therefore the same value as its basic-color counterpart.
            /// </summary>
            public static readonly Rgb24Color Grey = CssLevel1.Gray;
            public static readonly Rgb24Color Honeydew = new( RgbColor.NamedColors.ExtendedColors.Honeydew );
            public static readonly Rgb24Color Hotpink = new( RgbColor.NamedColors.ExtendedColors.HotPink );
            public static readonly Rgb24Color Indianred = new( RgbColor.NamedColors.ExtendedColors.IndianRed );
            public static readonly Rgb24Color Indigo = new( RgbColor.NamedColors.ExtendedColors.Indigo );
            public static readonly Rgb24Color Ivory = new( RgbColor.NamedColors.ExtendedColors.Ivory );
            public static readonly Rgb24Color Khaki = new( RgbColor.NamedColors.ExtendedColors.Khaki );
            public static readonly Rgb24Color Lavender = new( RgbColor.NamedColors.ExtendedColors.Lavender );
            public static readonly Rgb24Color Lavenderblush = new( RgbColor.NamedColors.ExtendedColors.LavenderBlush );
            public static readonly Rgb24Color Lawngreen = new( RgbColor.NamedColors.ExtendedColors.LawnGreen );
            public static readonly Rgb24Color Lemonchiffon = new( RgbColor.NamedColors.ExtendedColors.LemonChiffon );
            public static readonly Rgb24Color Lightblue = new( RgbColor.NamedColors.ExtendedColors.LightBlue );
            public static readonly Rgb24Color Lightcoral = new( RgbColor.NamedColors.ExtendedColors.LightCoral );
            public static readonly Rgb24Color Lightcyan = new( RgbColor.NamedColors.ExtendedColors.LightCyan );
            public static readonly Rgb24Color Lightgoldenrodyellow = new( RgbColor.NamedColors.ExtendedColors.LightGoldenrodYellow );
            public static readonly Rgb24Color Lightgray = new( RgbColor.NamedColors.ExtendedColors.LightGray );
            public static readonly Rgb24Color Lightgreen = new( RgbColor.NamedColors.ExtendedColors.LightGreen );
            public static readonly Rgb24Color Lightgrey = Lightgray;
            public static readonly Rgb24Color Lightpink = new( RgbColor.NamedColors.ExtendedColors.LightPink );
            public static readonly Rgb24Color Lightsalmon = new( RgbColor.NamedColors.ExtendedColors.LightSalmon );
            public static readonly Rgb24Color Lightseagreen = new( RgbColor.NamedColors.ExtendedColors.LightSeaGreen );
            public static readonly Rgb24Color Lightskyblue = new( RgbColor.NamedColors.ExtendedColors.LightSkyBlue );
            public static readonly Rgb24Color Lightslategray = new( RgbColor.NamedColors.ExtendedColors.LightSlateGray );
            public static readonly Rgb24Color Lightslategrey = Lightslategray;
            public static readonly Rgb24Color Lightsteelblue = new( RgbColor.NamedColors.ExtendedColors.LightSteelBlue );
            public static readonly Rgb24Color Lightyellow = new( RgbColor.NamedColors.ExtendedColors.LightYellow );
            public static readonly Rgb24Color Limegreen = new( RgbColor.NamedColors.ExtendedColors.LimeGreen );
            public static readonly Rgb24Color Linen = new( RgbColor.NamedColors.ExtendedColors.Linen );
            public static readonly Rgb24Color Magenta = CssLevel1.Fuchsia;
            public static readonly Rgb24Color Mediumaquamarine = new( RgbColor.NamedColors.ExtendedColors.MediumAquamarine );
            public static readonly Rgb24Color Mediumblue = new( RgbColor.NamedColors.ExtendedColors.MediumBlue );
            public static readonly Rgb24Color Mediumorchid = new( RgbColor.NamedColors.ExtendedColors.MediumOrchid );
            public static readonly Rgb24Color Mediumpurple = new( RgbColor.NamedColors.ExtendedColors.MediumPurple );
            public static readonly Rgb24Color Mediumseagreen = new( RgbColor.NamedColors.ExtendedColors.MediumSeaGreen );
            public static readonly Rgb24Color Mediumslateblue = new( RgbColor.NamedColors.ExtendedColors.MediumSlateBlue );
            public static readonly Rgb24Color Mediumspringgreen = new( RgbColor.NamedColors.ExtendedColors.MediumSpringGreen );
            public static readonly Rgb24Color Mediumturquoise = new( RgbColor.NamedColors.ExtendedColors.MediumTurquoise );
            public static readonly Rgb24Color Mediumvioletred = new( RgbColor.NamedColors.ExtendedColors.MediumVioletRed );
            public static readonly Rgb24Color Midnightblue = new( RgbColor.NamedColors.ExtendedColors.MidnightBlue );
            public static readonly Rgb24Color Mintcream = new( RgbColor.NamedColors.ExtendedColors.MintCream );
            public static readonly Rgb24Color Mistyrose = new( RgbColor.NamedColors.ExtendedColors.MistyRose );
            public static readonly Rgb24Color Moccasin = new( RgbColor.NamedColors.ExtendedColors.Moccasin );
            public static readonly Rgb24Color Navajowhite = new( RgbColor.NamedColors.ExtendedColors.NavajoWhite );
            public static readonly Rgb24Color Oldlace = new( RgbColor.NamedColors.ExtendedColors.OldLace );
            public static readonly Rgb24Color Olivedrab = new( RgbColor.NamedColors.ExtendedColors.OliveDrab );
            public static readonly Rgb24Color Orangered = new( RgbColor.NamedColors.ExtendedColors.OrangeRed );
            public static readonly Rgb24Color Orchid = new( RgbColor.NamedColors.ExtendedColors.Orchid );
            public static readonly Rgb24Color Palegoldenrod = new( RgbColor.NamedColors.ExtendedColors.PaleGoldenrod );
            public static readonly Rgb24Color Palegreen = new( RgbColor.NamedColors.ExtendedColors.PaleGreen );
            public static readonly Rgb24Color Paleturquoise = new( RgbColor.NamedColors.ExtendedColors.PaleTurquoise );
            public static readonly Rgb24Color Palevioletred = new( RgbColor.NamedColors.ExtendedColors.PaleVioletRed );
            public static readonly Rgb24Color Papayawhip = new( RgbColor.NamedColors.ExtendedColors.PapayaWhip );
            public static readonly Rgb24Color Peachpuff = new( RgbColor.NamedColors.ExtendedColors.PeachPuff );
            public static readonly Rgb24Color Peru = new( RgbColor.NamedColors.ExtendedColors.Peru );
            public static readonly Rgb24Color Pink = new( RgbColor.NamedColors.ExtendedColors.Pink );
            public static readonly Rgb24Color Plum = new( RgbColor.NamedColors.ExtendedColors.Plum );
            public static readonly Rgb24Color Powderblue = new( RgbColor.NamedColors.ExtendedColors.PowderBlue );
            public static readonly Rgb24Color Rosybrown = new( RgbColor.NamedColors.ExtendedColors.RosyBrown );
            public static readonly Rgb24Color Royalblue = new( RgbColor.NamedColors.ExtendedColors.RoyalBlue );
            public static readonly Rgb24Color Saddlebrown = new( RgbColor.NamedColors.ExtendedColors.SaddleBrown );
            public static readonly Rgb24Color Salmon = new( RgbColor.NamedColors.ExtendedColors.Salmon );
            public static readonly Rgb24Color Sandybrown = new( RgbColor.NamedColors.ExtendedColors.SandyBrown );
            public static readonly Rgb24Color Seagreen = new( RgbColor.NamedColors.ExtendedColors.SeaGreen );
            public static readonly Rgb24Color Seashell = new( RgbColor.NamedColors.ExtendedColors.SeaShell );
            public static readonly Rgb24Color Sienna = new( RgbColor.NamedColors.ExtendedColors.Sienna );
            public static readonly Rgb24Color Skyblue = new( RgbColor.NamedColors.ExtendedColors.SkyBlue );
            public static readonly Rgb24Color Slateblue = new( RgbColor.NamedColors.ExtendedColors.SlateBlue );
            public static readonly Rgb24Color Slategray = new( RgbColor.NamedColors.ExtendedColors.SlateGray );
            public static readonly Rgb24Color Slategrey = Slategray;
            public static readonly Rgb24Color Snow = new( RgbColor.NamedColors.ExtendedColors.Snow );
            public static readonly Rgb24Color Springgreen = new( RgbColor.NamedColors.ExtendedColors.SpringGreen );
            public static readonly Rgb24Color Steelblue = new( RgbColor.NamedColors.ExtendedColors.SteelBlue );
            public static readonly Rgb24Color Tan = new( RgbColor.NamedColors.ExtendedColors.Tan );
            public static readonly Rgb24Color Thistle = new( RgbColor.NamedColors.ExtendedColors.Thistle );
            public static readonly Rgb24Color Tomato = new( RgbColor.NamedColors.ExtendedColors.Tomato );
            public static readonly Rgb24Color Turquoise = new( RgbColor.NamedColors.ExtendedColors.Turquoise );
            public static readonly Rgb24Color Violet = new( RgbColor.NamedColors.ExtendedColors.Violet );
            public static readonly Rgb24Color Wheat = new( RgbColor.NamedColors.ExtendedColors.Wheat );
            public static readonly Rgb24Color Whitesmoke = new( RgbColor.NamedColors.ExtendedColors.WhiteSmoke );
            public static readonly Rgb24Color Yellowgreen = new( RgbColor.NamedColors.ExtendedColors.YellowGreen );
        }

        /// <summary>
        /// Holds a single color, wrapped from the PurpleColors group of the named-color table.
        /// </summary>
        public static class CssLevel4
        {
            public static readonly Rgb24Color Rebeccapurple = new( RgbColor.NamedColors.PurpleColors.RebeccaPurple );
        }
    }
}
