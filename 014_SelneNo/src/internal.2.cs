/*
 * Decodes a count-prefixed stream of variable-length signed deltas into 16-bit values written high
 * byte first, and copies embedded resources into memory streams so that RGB pixels can be run
 * through a colour transform pipeline. ArgbColor packs four 8-bit channels into one int and
 * compares, hashes and blends by that value. GradientNoise fills static lattice and gradient
 * tables from a seeded Lehmer generator, then sums octaves of interpolated lattice noise,
 * optionally wrapping cells so that a tile repeats. Those tables are shared static state, so
 * Initialize must run before any sampling. The other types render four argument texts as one
 * string, hold preset values from the string table, and fill a fixed-size complex list from 64-bit
 * pixel values.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Data.Common;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Collections;
using System.Security.Authentication.ExtendedProtection;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

/// <summary>
/// Turns a compact delta stream into an array of 16-bit values, each stored as two bytes with the
/// high byte first.
/// </summary>
internal sealed class DeltaDecoder {
    public DeltaDecoder() {
    }
    /// <summary>
    /// The first 16-bit read gives the number of values, so the output is twice that many bytes.
    /// Each value costs one code byte, plus one extra byte or a 16-bit literal, and is added to a
    /// running total. Example: codes 5, then 249 followed by 10, then 240 followed by 3 give deltas
    /// 5, 486 and -241, so the totals 5, 491 and 250 are written as 00 05, 01 EB, 00 FA.
    /// </summary>
    public static byte[] DecodeDeltas(byte[] data) {
        short value;
        byte code;
        BigEndianReader4 reader = new BigEndianReader4(data);
        int index;
        // A count of zero yields an empty array and reads nothing more. Input shorter than the
        // codes require fails inside the reader.
        byte[] result = new byte[reader.ReadUInt16() * 2];
        short previous = 0;
        for (index = 0; index < result.Length; index += 2) {
            code = reader.ReadByte();
            // Codes 0 to 237 are the delta itself, so small steps cost a single byte.
            if (code < 238) {
                value = code;
            } else if (code >= 248 && code <= 255) {
                // Codes 248 to 255 add (code - 247) * 238 to the next byte, which covers positive
                // deltas from 238 up to 255 + 8 * 238 = 2159.
                value = reader.ReadByte();
                value = (short)(value + (code - 248 + 1) * 238);
            } else if (code >= 239 && code <= 247) {
                // Codes 239 to 247 negate the next byte plus (code - 239) * 238, which covers 0
                // down to -2159. Code 239 followed by byte 0 gives a delta of zero.
                value = reader.ReadByte();
                value = (short)(-(value + (code - 239) * 238));
            } else {
                // Only code 238 is left here, and it escapes to a full 16-bit literal delta for
                // steps outside the ranges above.
                value = reader.ReadInt16();
            }
            // The delta is relative to the previous output value, starting from zero. The short
            // addition wraps on overflow, so the running total stays within 16 bits.
            value += previous;
            previous = value;
            // The high byte is stored first and the cast keeps the low byte, so -1 is written as
            // FF FF.
            result[index] = (byte)(value >> 8);
            result[index + 1] = (byte)value;
        }
        return result;
    }
}
internal sealed class Sentinel2 {
    public Sentinel2() {
    }
}
internal sealed class DecodingException : Exception {
    public DecodingException() {
    }
}
/// <summary>
/// Renders its four arguments as one string: a prefix, the four argument texts separated by the
/// same separator entry, then a suffix, all taken from the string table.
/// </summary>
internal sealed class CompositeDescriptor : QuadArgumentNode {
    public CompositeDescriptor(TypedRecord first, TypedRecord second, TypedRecord third, TypedRecord fourth) : base(first, second, third, fourth) {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetText() {
        return StringTable.GetString(1522947793) + FirstArgument.GetText() + StringTable.GetString(1522931808) + SecondArgument.GetText() + StringTable.GetString(1522931808) + ThirdArgument.GetText() + StringTable.GetString(1522931808) + FourthArgument.GetText() + StringTable.GetString(1522931795);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetText(string text) {
        throw new StatusException((ushort)15);
    }
}
internal sealed class EmbeddedResources3 {
    public EmbeddedResources3() {
    }
    /// <summary>
    /// Each call reads the whole resource again into a new stream, so callers do not share a
    /// position.
    /// </summary>
    public static SelneNo.Sources.StreamSource OpenInputProfileSource() {
        return new SelneNo.Sources.StreamSource(ReadResource(StringTable.GetString(1522774873)));
    }
    public static SelneNo.Sources.StreamSource OpenOutputProfileSource() {
        return new SelneNo.Sources.StreamSource(ReadResource(StringTable.GetString(1522774817)));
    }
    /// <summary>
    /// Copies the named manifest resource into a MemoryStream in 1024-byte chunks. After the loop
    /// the stream's position is at its end. A resource name that is not found makes
    /// GetManifestResourceStream return null, and the read that follows then throws. That failure,
    /// like any other, is wrapped in a FrameworkException.
    /// </summary>
    private static Stream ReadResource(string name) {
        try {
            Assembly assembly = Assembly.GetExecutingAssembly();
            MemoryStream result = new MemoryStream();
            byte[] buffer = new byte[1024];
            using (Stream resource = assembly.GetManifestResourceStream(name)) {
                int read;
                while ((read = resource.Read(buffer, 0, buffer.Length)) > 0) {
                    result.Write(buffer, 0, read);
                }
            }
            return result;
        } catch (Exception error) {
            throw new SelneNo.CoreExceptions.FrameworkException(StringTable.GetString(1522775023), error);
        }
    }
    /// <summary>
    /// Converts pixels in place over the range [start, start + count). When the profile is null or
    /// IccProfile.IsValid rejects it for RGB data, the method returns and the pixels stay as they
    /// were.
    /// </summary>
    public static void ApplyColorProfile(Stream profile, int[] pixels, int start, int count) {
        if (profile == null || !IccProfile.IsValid(profile, ColorSpaceKind.RgbData)) {
            return;
        }
        int index;
        float[] input, output;
        int pixel;
        // The pipeline takes the embedded output profile first and the caller's profile second. It
        // is built once and reused for every pixel in the range.
        ColorTransformPipeline pipeline = new ColorTransformPipeline(OpenOutputProfileSource().Stream, profile);
        input = new float[3];
        output = new float[3];
        {
            int end = start + count;
            index = start;
            for (; index < end; index++) {
                pixel = pixels[index];
                // Each channel is scaled from 0..255 to 0..1. Example: 0x80FF8000 gives 1.0, about
                // 0.502 and 0.0.
                input[0] = (pixel >> 16 & 255) / 255f;
                input[1] = (pixel >> 8 & 255) / 255f;
                input[2] = (pixel & 255) / 255f;
                pipeline.Transform(input, output);
                // The mask 0xFF000000 keeps the original alpha byte, so only red, green and blue
                // pass through the transform.
                int alpha = pixel & -16777216;
                // Converting back multiplies by 255 and truncates toward zero rather than
                // rounding, so a result just under a whole step drops by one level.
                int red = (int) (output[0] * 255f) << 16;
                int green = (int) (output[1] * 255f) << 8;
                int blue = (int) (output[2] * 255f);
                pixels[index] = alpha | red | green | blue;
            }
        }
    }
}
/// <summary>
/// An immutable colour held as one int, with alpha in bits 24 to 31, red in 16 to 23, green in 8 to
/// 15 and blue in 0 to 7. Equality and the hash code use only that int.
/// </summary>
[ConfigurationAttribute(FormatKind.Value)]
internal sealed class ArgbColor {
    /// <summary>
    /// The preset constants are stored as signed ints. A value with alpha 255 is negative, for
    /// example -1 is 0xFFFFFFFF and -16777216 is 0xFF000000.
    /// </summary>
    public static readonly ArgbColor ColorFFF0F8FF;
    public static readonly ArgbColor ColorFFFAEBD7;
    public static readonly ArgbColor ColorFF00FFFF;
    public static readonly ArgbColor ColorFF7FFFD4;
    public static readonly ArgbColor ColorFFF0FFFF;
    public static readonly ArgbColor ColorFFF5F5DC;
    public static readonly ArgbColor ColorFFFFE4C4;
    public static readonly ArgbColor ColorFF000000;
    public static readonly ArgbColor ColorFFFFEBCD;
    public static readonly ArgbColor ColorFF0000FF;
    public static readonly ArgbColor ColorFF8A2BE2;
    public static readonly ArgbColor ColorFFA52A2A;
    public static readonly ArgbColor ColorFFDEB887;
    public static readonly ArgbColor ColorFF5F9EA0;
    public static readonly ArgbColor ColorFF7FFF00;
    public static readonly ArgbColor ColorFFD2691E;
    public static readonly ArgbColor ColorFFFF7F50;
    public static readonly ArgbColor ColorFF6495ED;
    public static readonly ArgbColor ColorFFFFF8DC;
    public static readonly ArgbColor ColorFFDC143C;
    /// <summary>
    /// This preset is built from the same int as ColorFF00FFFF, so the two compare equal under ==
    /// and Equals while being distinct objects.
    /// </summary>
    public static readonly ArgbColor ColorFF00FFFF2;
    public static readonly ArgbColor ColorFF00008B;
    public static readonly ArgbColor ColorFF008B8B;
    public static readonly ArgbColor ColorFFB8860B;
    public static readonly ArgbColor ColorFFA9A9A9;
    public static readonly ArgbColor ColorFF006400;
    public static readonly ArgbColor ColorFFBDB76B;
    public static readonly ArgbColor ColorFF8B008B;
    public static readonly ArgbColor ColorFF556B2F;
    public static readonly ArgbColor ColorFFFF8C00;
    public static readonly ArgbColor ColorFF9932CC;
    public static readonly ArgbColor ColorFF8B0000;
    public static readonly ArgbColor ColorFFE9967A;
    public static readonly ArgbColor ColorFF8FBC8B;
    public static readonly ArgbColor ColorFF483D8B;
    public static readonly ArgbColor ColorFF2F4F4F;
    public static readonly ArgbColor ColorFF00CED1;
    public static readonly ArgbColor ColorFF9400D3;
    public static readonly ArgbColor ColorFFFF1493;
    public static readonly ArgbColor ColorFF00BFFF;
    public static readonly ArgbColor ColorFF696969;
    public static readonly ArgbColor ColorFF1E90FF;
    public static readonly ArgbColor ColorFFB22222;
    public static readonly ArgbColor ColorFFFFFAF0;
    public static readonly ArgbColor ColorFF228B22;
    public static readonly ArgbColor ColorFFFF00FF;
    public static readonly ArgbColor ColorFFDCDCDC;
    public static readonly ArgbColor ColorFFF8F8FF;
    public static readonly ArgbColor ColorFFFFD700;
    public static readonly ArgbColor ColorFF808080;
    public static readonly ArgbColor ColorFF008000;
    public static readonly ArgbColor ColorFFADFF2F;
    public static readonly ArgbColor ColorFFDAA520;
    public static readonly ArgbColor ColorFFF0FFF0;
    public static readonly ArgbColor ColorFFFF69B4;
    public static readonly ArgbColor ColorFFCD5C5C;
    public static readonly ArgbColor ColorFF4B0082;
    public static readonly ArgbColor ColorFFFFFFF0;
    public static readonly ArgbColor ColorFFF0E68C;
    public static readonly ArgbColor ColorFFE6E6FA;
    public static readonly ArgbColor ColorFFFFF0F5;
    public static readonly ArgbColor ColorFF7CFC00;
    public static readonly ArgbColor ColorFFFFFACD;
    public static readonly ArgbColor ColorFFADD8E6;
    public static readonly ArgbColor ColorFFF08080;
    public static readonly ArgbColor ColorFFE0FFFF;
    public static readonly ArgbColor ColorFFFAFAD2;
    public static readonly ArgbColor ColorFFD3D3D3;
    public static readonly ArgbColor ColorFF90EE90;
    public static readonly ArgbColor ColorFFFFB6C1;
    public static readonly ArgbColor ColorFFFFA07A;
    public static readonly ArgbColor ColorFF20B2AA;
    public static readonly ArgbColor ColorFF8FCEFA;
    public static readonly ArgbColor ColorFF778899;
    public static readonly ArgbColor ColorFFB0C4DE;
    public static readonly ArgbColor ColorFFFFFFE0;
    public static readonly ArgbColor ColorFF00FF00;
    public static readonly ArgbColor ColorFF32CD32;
    public static readonly ArgbColor ColorFFFAF0E6;
    public static readonly ArgbColor ColorFFFF00FF2;
    public static readonly ArgbColor ColorFF800000;
    public static readonly ArgbColor ColorFF66CDAA;
    public static readonly ArgbColor ColorFF0000CD;
    public static readonly ArgbColor ColorFFBA55D3;
    public static readonly ArgbColor ColorFF9370DB;
    public static readonly ArgbColor ColorFF3CB371;
    public static readonly ArgbColor ColorFF7B68EE;
    public static readonly ArgbColor ColorFF00FA9A;
    public static readonly ArgbColor ColorFF48D1CC;
    public static readonly ArgbColor ColorFFC71585;
    public static readonly ArgbColor ColorFF191970;
    public static readonly ArgbColor ColorFFF5FFFA;
    public static readonly ArgbColor ColorFFFFE4E1;
    public static readonly ArgbColor ColorFFFFE4B5;
    public static readonly ArgbColor ColorFFFFDEAD;
    public static readonly ArgbColor ColorFF000080;
    public static readonly ArgbColor ColorFFFDF5E6;
    public static readonly ArgbColor ColorFF808000;
    public static readonly ArgbColor ColorFF6B8E23;
    public static readonly ArgbColor ColorFFFFA500;
    public static readonly ArgbColor ColorFFFF4500;
    public static readonly ArgbColor ColorFFDA70D6;
    public static readonly ArgbColor ColorFFEEE8AA;
    public static readonly ArgbColor ColorFF98FB98;
    public static readonly ArgbColor ColorFFAFEEEE;
    public static readonly ArgbColor ColorFFDB7093;
    public static readonly ArgbColor ColorFFFFEFD5;
    public static readonly ArgbColor ColorFFFFDAB9;
    public static readonly ArgbColor ColorFFCD853F;
    public static readonly ArgbColor ColorFFFFC0CB;
    public static readonly ArgbColor ColorFFDDA0DD;
    public static readonly ArgbColor ColorFFB0E0E6;
    public static readonly ArgbColor ColorFF800080;
    public static readonly ArgbColor ColorFFFF0000;
    public static readonly ArgbColor ColorFFBC8F8F;
    public static readonly ArgbColor ColorFF4169E1;
    public static readonly ArgbColor ColorFF8B4513;
    public static readonly ArgbColor ColorFFFA8072;
    public static readonly ArgbColor ColorFFF4A460;
    public static readonly ArgbColor ColorFF2E8B57;
    public static readonly ArgbColor ColorFFFFF5EE;
    public static readonly ArgbColor ColorFFA0522D;
    public static readonly ArgbColor ColorFFC0C0C0;
    public static readonly ArgbColor ColorFF87CEEB;
    public static readonly ArgbColor ColorFF6A5ACD;
    public static readonly ArgbColor ColorFF708090;
    public static readonly ArgbColor ColorFFFFFAFA;
    public static readonly ArgbColor ColorFF00FF7F;
    public static readonly ArgbColor ColorFF4682B4;
    public static readonly ArgbColor ColorFFD2B48C;
    public static readonly ArgbColor ColorFF008080;
    public static readonly ArgbColor ColorFFD8BFD8;
    public static readonly ArgbColor ColorFFFF6347;
    public static readonly ArgbColor ColorFF40E0D0;
    public static readonly ArgbColor ColorFFEE82EE;
    public static readonly ArgbColor ColorFFF5DEB3;
    public static readonly ArgbColor ColorFFFFFFFF;
    public static readonly ArgbColor ColorFFF5F5F5;
    public static readonly ArgbColor ColorFFFFFF00;
    public static readonly ArgbColor ColorFF9ACD32;
    /// <summary>
    /// These two hold alpha 0: 16777215 is 0x00FFFFFF and 0 is all channels zero. Only the second
    /// one counts as empty under IsEmpty.
    /// </summary>
    public static readonly ArgbColor Color00FFFFFF;
    public static readonly ArgbColor Color00000000;
    /// <summary>
    /// The only state of the class. Every accessor, the equality test and the hash code are derived
    /// from it.
    /// </summary>
    [SerializedAttribute]
    private readonly int argbValue;
    [DefaultConstructorAttribute]
    public ArgbColor(int argb) {
        this.argbValue = argb;
    }
    /// <summary>
    /// Each component is masked to its low 8 bits rather than clamped, so out-of-range input wraps.
    /// Example: red 300 becomes 44 and red -1 becomes 255.
    /// </summary>
    public ArgbColor(int alpha, int red, int green, int blue) {
        alpha = (alpha & 255) << 24;
        red = (red & 255) << 16;
        green = (green & 255) << 8;
        blue &= 255;
        this.argbValue = alpha | red | green | blue;
    }
    /// <summary>
    /// Keeps the red, green and blue of the given colour and replaces its alpha. The colour must
    /// not be null.
    /// </summary>
    public ArgbColor(int alpha, ArgbColor color) : this(alpha, color.GetRed(), color.GetGreen(), color.GetBlue()) {
    }
    /// <summary>
    /// Colours made from three components are always fully opaque.
    /// </summary>
    public ArgbColor(int red, int green, int blue) : this(255, red, green, blue) {
    }
    /// <summary>
    /// Builds the presets once, before the type is first used.
    /// </summary>
    static ArgbColor() {
        ColorFFF0F8FF = new ArgbColor(-984833);
        ColorFFFAEBD7 = new ArgbColor(-332841);
        ColorFF00FFFF = new ArgbColor(-16711681);
        ColorFF7FFFD4 = new ArgbColor(-8388652);
        ColorFFF0FFFF = new ArgbColor(-983041);
        ColorFFF5F5DC = new ArgbColor(-657956);
        ColorFFFFE4C4 = new ArgbColor(-6972);
        ColorFF000000 = new ArgbColor(-16777216);
        ColorFFFFEBCD = new ArgbColor(-5171);
        ColorFF0000FF = new ArgbColor(-16776961);
        ColorFF8A2BE2 = new ArgbColor(-7722014);
        ColorFFA52A2A = new ArgbColor(-5952982);
        ColorFFDEB887 = new ArgbColor(-2180985);
        ColorFF5F9EA0 = new ArgbColor(-10510688);
        ColorFF7FFF00 = new ArgbColor(-8388864);
        ColorFFD2691E = new ArgbColor(-2987746);
        ColorFFFF7F50 = new ArgbColor(-32944);
        ColorFF6495ED = new ArgbColor(-10185235);
        ColorFFFFF8DC = new ArgbColor(-1828);
        ColorFFDC143C = new ArgbColor(-2354116);
        ColorFF00FFFF2 = new ArgbColor(-16711681);
        ColorFF00008B = new ArgbColor(-16777077);
        ColorFF008B8B = new ArgbColor(-16741493);
        ColorFFB8860B = new ArgbColor(-4684277);
        ColorFFA9A9A9 = new ArgbColor(-5658199);
        ColorFF006400 = new ArgbColor(-16751616);
        ColorFFBDB76B = new ArgbColor(-4343957);
        ColorFF8B008B = new ArgbColor(-7667573);
        ColorFF556B2F = new ArgbColor(-11179217);
        ColorFFFF8C00 = new ArgbColor(-29696);
        ColorFF9932CC = new ArgbColor(-6737204);
        ColorFF8B0000 = new ArgbColor(-7667712);
        ColorFFE9967A = new ArgbColor(-1468806);
        ColorFF8FBC8B = new ArgbColor(-7357301);
        ColorFF483D8B = new ArgbColor(-12042869);
        ColorFF2F4F4F = new ArgbColor(-13676721);
        ColorFF00CED1 = new ArgbColor(-16724271);
        ColorFF9400D3 = new ArgbColor(-7077677);
        ColorFFFF1493 = new ArgbColor(-60269);
        ColorFF00BFFF = new ArgbColor(-16728065);
        ColorFF696969 = new ArgbColor(-9868951);
        ColorFF1E90FF = new ArgbColor(-14774017);
        ColorFFB22222 = new ArgbColor(-5103070);
        ColorFFFFFAF0 = new ArgbColor(-1296);
        ColorFF228B22 = new ArgbColor(-14513374);
        ColorFFFF00FF = new ArgbColor(-65281);
        ColorFFDCDCDC = new ArgbColor(-2302756);
        ColorFFF8F8FF = new ArgbColor(-460545);
        ColorFFFFD700 = new ArgbColor(-10496);
        ColorFF808080 = new ArgbColor(-8355712);
        ColorFF008000 = new ArgbColor(-16744448);
        ColorFFADFF2F = new ArgbColor(-5374161);
        ColorFFDAA520 = new ArgbColor(-2448096);
        ColorFFF0FFF0 = new ArgbColor(-983056);
        ColorFFFF69B4 = new ArgbColor(-38476);
        ColorFFCD5C5C = new ArgbColor(-3318692);
        ColorFF4B0082 = new ArgbColor(-11861886);
        ColorFFFFFFF0 = new ArgbColor(-16);
        ColorFFF0E68C = new ArgbColor(-989556);
        ColorFFE6E6FA = new ArgbColor(-1644806);
        ColorFFFFF0F5 = new ArgbColor(-3851);
        ColorFF7CFC00 = new ArgbColor(-8586240);
        ColorFFFFFACD = new ArgbColor(-1331);
        ColorFFADD8E6 = new ArgbColor(-5383962);
        ColorFFF08080 = new ArgbColor(-1015680);
        ColorFFE0FFFF = new ArgbColor(-2031617);
        ColorFFFAFAD2 = new ArgbColor(-329006);
        ColorFFD3D3D3 = new ArgbColor(-2894893);
        ColorFF90EE90 = new ArgbColor(-7278960);
        ColorFFFFB6C1 = new ArgbColor(-18751);
        ColorFFFFA07A = new ArgbColor(-24454);
        ColorFF20B2AA = new ArgbColor(-14634326);
        ColorFF8FCEFA = new ArgbColor(-7876870);
        ColorFF778899 = new ArgbColor(-8943463);
        ColorFFB0C4DE = new ArgbColor(-5192482);
        ColorFFFFFFE0 = new ArgbColor(-32);
        ColorFF00FF00 = new ArgbColor(-16711936);
        ColorFF32CD32 = new ArgbColor(-13447886);
        ColorFFFAF0E6 = new ArgbColor(-331546);
        ColorFFFF00FF2 = new ArgbColor(-65281);
        ColorFF800000 = new ArgbColor(-8388608);
        ColorFF66CDAA = new ArgbColor(-10039894);
        ColorFF0000CD = new ArgbColor(-16777011);
        ColorFFBA55D3 = new ArgbColor(-4565549);
        ColorFF9370DB = new ArgbColor(-7114533);
        ColorFF3CB371 = new ArgbColor(-12799119);
        ColorFF7B68EE = new ArgbColor(-8689426);
        ColorFF00FA9A = new ArgbColor(-16713062);
        ColorFF48D1CC = new ArgbColor(-12004916);
        ColorFFC71585 = new ArgbColor(-3730043);
        ColorFF191970 = new ArgbColor(-15132304);
        ColorFFF5FFFA = new ArgbColor(-655366);
        ColorFFFFE4E1 = new ArgbColor(-6943);
        ColorFFFFE4B5 = new ArgbColor(-6987);
        ColorFFFFDEAD = new ArgbColor(-8531);
        ColorFF000080 = new ArgbColor(-16777088);
        ColorFFFDF5E6 = new ArgbColor(-133658);
        ColorFF808000 = new ArgbColor(-8355840);
        ColorFF6B8E23 = new ArgbColor(-9728477);
        ColorFFFFA500 = new ArgbColor(-23296);
        ColorFFFF4500 = new ArgbColor(-47872);
        ColorFFDA70D6 = new ArgbColor(-2461482);
        ColorFFEEE8AA = new ArgbColor(-1120086);
        ColorFF98FB98 = new ArgbColor(-6751336);
        ColorFFAFEEEE = new ArgbColor(-5247250);
        ColorFFDB7093 = new ArgbColor(-2396013);
        ColorFFFFEFD5 = new ArgbColor(-4139);
        ColorFFFFDAB9 = new ArgbColor(-9543);
        ColorFFCD853F = new ArgbColor(-3308225);
        ColorFFFFC0CB = new ArgbColor(-16181);
        ColorFFDDA0DD = new ArgbColor(-2252579);
        ColorFFB0E0E6 = new ArgbColor(-5185306);
        ColorFF800080 = new ArgbColor(-8388480);
        ColorFFFF0000 = new ArgbColor(-65536);
        ColorFFBC8F8F = new ArgbColor(-4419697);
        ColorFF4169E1 = new ArgbColor(-12490271);
        ColorFF8B4513 = new ArgbColor(-7650029);
        ColorFFFA8072 = new ArgbColor(-360334);
        ColorFFF4A460 = new ArgbColor(-744352);
        ColorFF2E8B57 = new ArgbColor(-13726889);
        ColorFFFFF5EE = new ArgbColor(-2578);
        ColorFFA0522D = new ArgbColor(-6270419);
        ColorFFC0C0C0 = new ArgbColor(-4144960);
        ColorFF87CEEB = new ArgbColor(-7876885);
        ColorFF6A5ACD = new ArgbColor(-9807155);
        ColorFF708090 = new ArgbColor(-9404272);
        ColorFFFFFAFA = new ArgbColor(-1286);
        ColorFF00FF7F = new ArgbColor(-16711809);
        ColorFF4682B4 = new ArgbColor(-12156236);
        ColorFFD2B48C = new ArgbColor(-2968436);
        ColorFF008080 = new ArgbColor(-16744320);
        ColorFFD8BFD8 = new ArgbColor(-2572328);
        ColorFFFF6347 = new ArgbColor(-40121);
        ColorFF40E0D0 = new ArgbColor(-12525360);
        ColorFFEE82EE = new ArgbColor(-1146130);
        ColorFFF5DEB3 = new ArgbColor(-663885);
        ColorFFFFFFFF = new ArgbColor(-1);
        ColorFFF5F5F5 = new ArgbColor(-657931);
        ColorFFFFFF00 = new ArgbColor(-256);
        ColorFF9ACD32 = new ArgbColor(-6632142);
        Color00FFFFFF = new ArgbColor(16777215);
        Color00000000 = new ArgbColor(0);
    }
    public System.Drawing.Color ToDrawingColor() {
        return ColorConversions.ToColor(this);
    }
    public static ArgbColor FromDrawingColor(System.Drawing.Color color) {
        return ColorConversions.FromColor(color);
    }
    public static ArgbColor FromRgb(int red, int green, int blue) {
        return new ArgbColor(red, green, blue);
    }
    public static ArgbColor FromArgb(int alpha, int red, int green, int blue) {
        return new ArgbColor(alpha, red, green, blue);
    }
    /// <summary>
    /// Composites the foreground over the background using the foreground alpha as the weight. The
    /// background alpha is ignored and the result is always opaque. Example: a foreground with
    /// alpha 128 and red 255 over a background with red 0 gives weight 128/255, so red is 255 *
    /// 0.502, which rounds to 128.
    /// </summary>
    public static ArgbColor Blend(ArgbColor foreground, ArgbColor background) {
        double weight = foreground.GetAlpha() / 255d;
        double inverse = 1d - weight;
        // Math.Round uses its default midpoint rounding, so an exact .5 goes to the even
        // neighbour.
        int red = (int) Math.Round(foreground.GetRed() * weight + background.GetRed() * inverse);
        int green = (int) Math.Round(foreground.GetGreen() * weight + background.GetGreen() * inverse);
        int blue = (int) Math.Round(foreground.GetBlue() * weight + background.GetBlue() * inverse);
        return new ArgbColor(255, red, green, blue);
    }
    /// <summary>
    /// Formats the hexadecimal text of the packed value into a pattern taken from the string table.
    /// </summary>
    public override string ToString() {
        return string.Format(StringTable.GetString(1523014876), (object)HexEncoder.ToHexString(this.argbValue));
    }
    /// <summary>
    /// The right shift of a negative int copies the sign bit, and the mask removes it. Example: -1
    /// &gt;&gt; 24 is -1, and -1 &amp; 255 gives 255.
    /// </summary>
    public int GetAlpha() {
        return this.argbValue >> 24 & 255;
    }
    public int GetRed() {
        return this.argbValue >> 16 & 255;
    }
    public int GetGreen() {
        return this.argbValue >> 8 & 255;
    }
    public int GetBlue() {
        return this.argbValue & 255;
    }
    /// <summary>
    /// Only the all-zero value is empty, so transparent white (0x00FFFFFF) is not empty.
    /// </summary>
    public bool IsEmpty() {
        return this.argbValue == 0;
    }
    public int ToArgb() {
        return this.argbValue;
    }
    /// <summary>
    /// Returning the packed value keeps hashing consistent with equality, since equal colours share
    /// this value.
    /// </summary>
    public override int GetHashCode() {
        return this.argbValue;
    }
    public override bool Equals(object obj) {
        ArgbColor other = obj as ArgbColor;
        // This comparison goes through the overloaded == and ValueEquals. It returns true only
        // when other is null, which happens when obj is null or is not an ArgbColor.
        if (other == (ArgbColor) null) {
            return false;
        }
        return ValueEquals(this, other);
    }
    /// <summary>
    /// Works as a null-tolerant comparison: two nulls are equal, one null is unequal, and otherwise
    /// the packed values decide.
    /// </summary>
    public static bool ValueEquals(ArgbColor left, ArgbColor right) {
        // The casts to object force reference comparisons. Using == on ArgbColor here would call
        // back into this method without end.
        if ((object) left == (object) right) {
            return true;
        }
        if ((object) left == null) {
            return false;
        }
        if ((object) right == null) {
            return false;
        }
        return left.argbValue == right.argbValue;
    }
    public static bool operator ==(ArgbColor left, ArgbColor right) {
        return ValueEquals(left, right);
    }
    public static bool operator !=(ArgbColor left, ArgbColor right) {
        return !ValueEquals(left, right);
    }
}
/// <summary>
/// Generates 2D gradient lattice noise for four independent channels from static tables. All
/// callers share those tables, so reseeding changes every later sample.
/// </summary>
internal sealed class GradientNoise {
    public GradientNoise() {
    }
    /// <summary>
    /// The mask equals TableSize - 1, so cell indices wrap into 0..255 with a bitwise AND. The two
    /// values must change together.
    /// </summary>
    private static int TableSize = 256;
    private static int TableMask = 255;
    /// <summary>
    /// 4096 is added to every coordinate so that values above -4096 become positive, and the int
    /// cast then acts as a floor.
    /// </summary>
    private static int PerlinOffset = 1 << 12;
    /// <summary>
    /// The table is twice TableSize plus two entries long, so that the nested lookup
    /// lattice[lattice[x] + y] can reach index 510 without wrapping.
    /// </summary>
    private static int[] lattice = new int[TableSize + TableSize + 2];
    private static double[,,] gradients = new double[4, TableSize + TableSize + 2, 2];
    /// <summary>
    /// Parameters of the Park–Miller generator: multiplier 16807 and modulus 2^31 - 1. The quotient
    /// 127773 and remainder 2836 let Schrage's method compute the product without overflowing an
    /// int.
    /// </summary>
    private static int RandomModulus = int.MaxValue;
    private static int RandomMultiplier = 16807;
    private static int RandomQuotient = RandomModulus / RandomMultiplier;
    private static int RandomRemainder = RandomModulus % RandomMultiplier;
    /// <summary>
    /// Maps any int into the generator's valid range 1..2^31 - 2. Example: 0 becomes 1, -5 becomes
    /// 6, and int.MaxValue becomes 2147483646.
    /// </summary>
    public static int ClampSeed(int seed) {
        if (seed <= 0) {
            seed = -(seed % (RandomModulus - 1)) + 1;
        }
        if (seed > RandomModulus - 1) {
            seed = RandomModulus - 1;
        }
        return seed;
    }
    public static int NextRandom(int seed) {
        // Schrage's method gives 16807 * seed mod (2^31 - 1) using only in-range intermediate
        // values. Example: a seed of 1 returns 16807.
        int next = RandomMultiplier * (seed % RandomQuotient) - RandomRemainder * (seed / RandomQuotient);
        if (next <= 0) {
            next += RandomModulus;
        }
        return next;
    }
    /// <summary>
    /// Must run before SampleNoise or SumOctaves. Otherwise the tables are still all zero and every
    /// sample is zero. The same seed always rebuilds the same tables.
    /// </summary>
    public static void Initialize(int seed) {
        int i = 0, j = 0, k = 0;
        seed = ClampSeed(seed);
        for (k = 0; k < 4; k++) {
            for (i = 0; i < TableSize; i++) {
                // Resets the identity permutation before the shuffle below. It is rewritten on
                // each of the four channel passes with the same values.
                lattice[i] = i;
                for (j = 0; j < 2; j++) {
                    seed = NextRandom(seed);
                    // seed % 512 - 256 gives an integer in -256..255, so each component lies in
                    // [-1, 1) before normalisation.
                    gradients[k, i, j] = (seed % (TableSize + TableSize) - TableSize) / (double) TableSize;
                }
                // Each gradient is scaled to unit length, so the dot products in SampleNoise
                // depend only on direction and offset.
                double length = (double) Math.Sqrt(gradients[k, i, 0] * gradients[k, i, 0] + gradients[k, i, 1] * gradients[k, i, 1]);
                gradients[k, i, 0] /= length;
                gradients[k, i, 1] /= length;
            }
        }
        // The loop counter still holds its end value from the loop above, so the shuffle runs
        // downward from the last entry below it.
        for (i--; i >= 0; i--) {
            k = lattice[i];
            seed = NextRandom(seed);
            // The partner index is drawn from the whole 0..255 range on every step, not only from
            // the entries not yet visited.
            j = seed % TableSize;
            lattice[i] = lattice[j];
            lattice[j] = k;
        }
        // Copies entries 0..257 into 256..513 for the lattice and for every channel's gradients.
        // Lookups past 255 then see the same values as their wrapped index.
        for (i = 0; i < (TableSize + 2); i++) {
            lattice[TableSize + i] = lattice[i];
            for (k = 0; k < 4; k++) {
                for (j = 0; j < 2; j++) {
                    gradients[k, TableSize + i, j] = gradients[k, i, j];
                }
            }
        }
    }
    /// <summary>
    /// Samples one channel at a 2D point. It finds the four surrounding lattice corners, takes the
    /// dot product of each corner's gradient with the offset to that corner, and blends the results
    /// with S-curve weights in x and then in y. The result is zero at every integer lattice point.
    /// </summary>
    public static double SampleNoise(int channel, double[] vector, ref StitchInfo stitch) {
        double tx = vector[0] + PerlinOffset;
        int by0, bx0 = (int) tx, by1, bx1 = bx0 + 1;
        // rx0 is the fractional position in the cell and rx1 is the same offset measured from the
        // right corner. Example: x = 0.25 gives tx = 4096.25, cell 4096, rx0 = 0.25 and rx1 =
        // -0.75.
        double rx0 = tx - (int) tx, u, ry0, v;
        double rx1 = rx0 - 1;
        double ty = vector[1] + PerlinOffset;
        by0 = (int) ty;
        by1 = by0 + 1;
        ry0 = ty - (int) ty;
        double ry1 = ry0 - 1;
        // A Width of zero, the default, disables stitching. Otherwise a cell at or past the wrap
        // column is moved back one tile width, so the right edge reuses the left edge's corners.
        if (stitch.Width > 0) {
            if (bx0 >= stitch.WrapX) {
                bx0 -= stitch.Width;
            }
            if (bx1 >= stitch.WrapX) {
                bx1 -= stitch.Width;
            }
            if (by0 >= stitch.WrapY) {
                by0 -= stitch.Height;
            }
            if (by1 >= stitch.WrapY) {
                by1 -= stitch.Height;
            }
        }
        // Masking after the offset keeps the lookups in 0..255. For example, cell 4096 maps to 0.
        bx0 &= TableMask;
        bx1 &= TableMask;
        by0 &= TableMask;
        by1 &= TableMask;
        // Hashes each corner by permuting x and then adding y. b00, b10, b01 and b11 are the
        // bottom-left, bottom-right, top-left and top-right corners.
        int i = lattice[bx0], j = lattice[bx1], b00 = lattice[i + by0], b10 = lattice[j + by0], b01 = lattice[i + by1], b11 = lattice[j + by1];
        // Example: rx0 = 0.25 gives sx = 0.0625 * 2.5 = 0.15625, so the left corners dominate the
        // x blend.
        double sx = SCurve(rx0), a, sy = SCurve(ry0);
        u = rx0 * gradients[channel, b00, 0] + ry0 * gradients[channel, b00, 1];
        v = rx1 * gradients[channel, b10, 0] + ry0 * gradients[channel, b10, 1];
        a = u + sx * (v - u);
        u = rx0 * gradients[channel, b01, 0] + ry1 * gradients[channel, b01, 1];
        v = rx1 * gradients[channel, b11, 0] + ry1 * gradients[channel, b11, 1];
        double b = u + sx * (v - u);
        return a + sy * (b - a);
    }
    /// <summary>
    /// Sums octaves of one channel at the given point, doubling the frequency and halving the
    /// amplitude each time. fractalSum selects signed samples, while false adds absolute values.
    /// Zero or negative octaves return 0.
    /// </summary>
    public static double SumOctaves(int channel, ref double[] point, double baseFrequencyX, double baseFrequencyY, int octaves, bool fractalSum, bool stitchTiles, double tileX, double tileY, double tileWidth, double tileHeight) {
        double[] vector;
        double sum;
        StitchInfo stitch;
        stitch = default(StitchInfo);
        double ratio;
        int octave;
        // Stitching first nudges each base frequency so that the tile spans a whole number of
        // cells, because the wrap in SampleNoise only works on cell boundaries.
        if (stitchTiles) {
            if (baseFrequencyX != 0) {
                // Picks whichever of the floor and ceiling cell counts is closer by ratio.
                // Example: width 100 and frequency 0.025 give 2.5 cells, so 0.02 or 0.03 are
                // candidates. 0.025/0.02 = 1.25 is not below 0.03/0.025 = 1.2, so 0.03 wins. Below
                // one cell the low candidate is 0, its ratio is infinite, and the high one is
                // taken.
                double lowFrequency = Math.Floor(tileWidth * baseFrequencyX) / tileWidth;
                double highFrequency = Math.Ceiling(tileWidth * baseFrequencyX) / tileWidth;
                if (baseFrequencyX / lowFrequency < highFrequency / baseFrequencyX) {
                    baseFrequencyX = lowFrequency;
                } else {
                    baseFrequencyX = highFrequency;
                }
            }
            if (baseFrequencyY != 0) {
                double lowFrequency = Math.Floor(tileHeight * baseFrequencyY) / tileHeight;
                double highFrequency = Math.Ceiling(tileHeight * baseFrequencyY) / tileHeight;
                if (baseFrequencyY / lowFrequency < highFrequency / baseFrequencyY) {
                    baseFrequencyY = lowFrequency;
                } else {
                    baseFrequencyY = highFrequency;
                }
            }
            // Width is the tile size in cells, rounded. WrapX is the first cell past the tile,
            // measured in the same offset coordinates that SampleNoise uses.
            stitch.Width = (int) (tileWidth * baseFrequencyX + 0.5);
            stitch.WrapX = (int) (tileX * baseFrequencyX + PerlinOffset + stitch.Width);
            stitch.Height = (int) (tileHeight * baseFrequencyY + 0.5);
            stitch.WrapY = (int) (tileY * baseFrequencyY + PerlinOffset + stitch.Height);
        }
        sum = 0;
        vector = new double[2];
        vector[0] = point[0] * baseFrequencyX;
        vector[1] = point[1] * baseFrequencyY;
        ratio = 1;
        // Example with three octaves and fractalSum set: the sum is n0 + n1/2 + n2/4, where each n
        // is sampled at twice the previous frequency.
        for (octave = 0; octave < octaves; octave++) {
            if (fractalSum) {
                sum += SampleNoise(channel, vector, ref stitch) / ratio;
            } else {
                sum += Math.Abs(SampleNoise(channel, vector, ref stitch)) / ratio;
            }
            vector[0] *= 2;
            vector[1] *= 2;
            ratio *= 2;
            if (stitch.Width > 0) {
                stitch.Width *= 2;
                // Doubling the coordinates would double the 4096 offset inside the wrap as well,
                // so one offset is subtracted to keep the wrap aligned with the doubled tile.
                stitch.WrapX = 2 * stitch.WrapX - PerlinOffset;
                stitch.Height *= 2;
                stitch.WrapY = 2 * stitch.WrapY - PerlinOffset;
            }
        }
        return sum;
    }
    /// <summary>
    /// Evaluates 3t^2 - 2t^3, which runs from 0 at t = 0 to 1 at t = 1 with zero slope at both
    /// ends, so cells join smoothly. It gives 0.5 at t = 0.5.
    /// </summary>
    private static double SCurve(double t) {
        return t * t * (3d - 2d * t);
    }
}
/// <summary>
/// The names are read from the string table once, when the type is initialised. The second and
/// third use the same table entry and so always hold equal strings.
/// </summary>
[LabelAttribute]
internal sealed class Defaults7 {
    private Defaults7() {}
    public static readonly string PrimaryName = StringTable.GetString(1523015174);
    public static readonly string SecondaryName = StringTable.GetString(1523015396);
    public static readonly string TertiaryName = StringTable.GetString(1523015396);
    public static readonly int ItemCount = 26;
    public static readonly int GroupSize = 10;
}
internal sealed class ShortPair {
    public short Horizontal;
    public short Vertical;
    public ShortPair() {
    }
}
/// <summary>
/// A complex-valued list whose size is fixed when it is built. LoadLongs overwrites its leading
/// items from a source of 64-bit pixel values.
/// </summary>
internal sealed class ComplexBuffer : ComplexListBase, ComplexMatrix, TransformBase2 {
    public ComplexBuffer(IList<SelneNo.ImageFilters.ComplexUtils.Complex> values) : base(values) {
        // The list is switched to fixed size straight after the base constructor takes the values.
        SetFixedSize(true);
    }
    /// <summary>
    /// Copies at most as many values as both the remaining source and the list allow. Example: 10
    /// source values, offset 4 and 8 items give count 6, so items 0..5 take source 4..9 and items 6
    /// and 7 keep their old values. An offset beyond the source end gives a negative count and
    /// changes nothing.
    /// </summary>
    public void LoadLongs(IList<long> source, int offset) {
        int i, j, count = Math.Min(source.Count - offset, Items.Count);
        IList<SelneNo.ImageFilters.ComplexUtils.Complex> items = Items;
        // A long[] source is indexed directly instead of through the IList interface. Both paths
        // store the same converted values.
        if (source is long[]) {
            long[] array = (long[]) source;
            for (i = 0; i < count; i++) {
                items[i] = ComplexPixelConverter.ToComplexFromRgb48(array[i + offset]);
            }
            return;
        }
        for (j = 0; j < count; j++) {
            items[j] = ComplexPixelConverter.ToComplexFromRgb48(source[j + offset]);
        }
    }
}
