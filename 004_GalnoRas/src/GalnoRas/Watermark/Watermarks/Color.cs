/*
 * Defines an immutable ARGB color value that packs alpha, red, green and blue into one long, plus
 * a flag that separates a real color from the empty default. Every non-empty value comes from the
 * private constructor. The named colors copy the packed value of the matching SelneNo color. The
 * FromArgb overloads either take a ready 32-bit value or check each channel against 0..255 and
 * pack it with MakeArgb. The channel properties unpack bytes by shifting, and the hue, saturation
 * and brightness methods derive floats from those bytes, while ==, Equals and GetHashCode all
 * weigh both the flag and the packed value so they agree.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;


namespace GalnoRas.Watermark.Watermarks
{
using Imaging = SelneNo;

	[ComVisible(false)]
	public struct Color
	{
		/// <summary>
		/// Both fields are hidden from the debugger's variable view; A, R, G, B and IsEmpty expose
		/// the same data in readable form.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly long argbValue;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly bool hasValue;
		private Color(long packedColor)
		{
			argbValue = packedColor;
			hasValue = true;
		}

		/// <summary>
		/// Masks each argument to its low 8 bits and shifts it into place: alpha to bits 24-31, red
		/// to 16-23, green to 8-15 and blue to 0-7. For example (255, 10, 20, 30) packs to
		/// 0xFF0A141E, which as an int is negative because the top bit is set.
		/// </summary>
		private static long MakeArgb(int alpha, int red, int green, int blue)
		{
			return (alpha & 0xFF) << 24 | (red & 0xFF) << 16 | (green & 0xFF) << 8 | blue & 0xFF;
		}

		/// <summary>
		/// The default value has a packed value of zero and no flag, so IsEmpty is true and every
		/// channel reads 0.
		/// </summary>
		public static Color Empty => default(Color);
		/// <summary>
		/// Each named color is built anew from SelneNo on every read and is never empty.
		/// </summary>
		public static Color Transparent => new Color(Imaging.Color.Transparent.ToArgb());
		/// <summary>
		/// Each of these properties wraps the SelneNo color's ToArgb result through the private
		/// constructor, so the result carries the flag and compares by its packed value like any
		/// FromArgb result.
		/// </summary>
		public static Color AliceBlue => new Color(Imaging.Color.AliceBlue.ToArgb());
		public static Color AntiqueWhite => new Color(Imaging.Color.AntiqueWhite.ToArgb());
		public static Color Aqua => new Color(Imaging.Color.Aqua.ToArgb());
		public static Color Aquamarine => new Color(Imaging.Color.Aquamarine.ToArgb());
		public static Color Azure => new Color(Imaging.Color.Azure.ToArgb());
		public static Color Beige => new Color(Imaging.Color.Beige.ToArgb());
		public static Color Bisque => new Color(Imaging.Color.Bisque.ToArgb());
		public static Color Black => new Color(Imaging.Color.Black.ToArgb());
		public static Color BlanchedAlmond => new Color(Imaging.Color.BlanchedAlmond.ToArgb());
		public static Color Blue => new Color(Imaging.Color.Blue.ToArgb());
		public static Color BlueViolet => new Color(Imaging.Color.BlueViolet.ToArgb());
		public static Color Brown => new Color(Imaging.Color.Brown.ToArgb());
		public static Color BurlyWood => new Color(Imaging.Color.BurlyWood.ToArgb());
		public static Color CadetBlue => new Color(Imaging.Color.CadetBlue.ToArgb());
		public static Color Chartreuse => new Color(Imaging.Color.Chartreuse.ToArgb());
		public static Color Chocolate => new Color(Imaging.Color.Chocolate.ToArgb());
		public static Color Coral => new Color(Imaging.Color.Coral.ToArgb());
		public static Color CornflowerBlue => new Color(Imaging.Color.CornflowerBlue.ToArgb());
		public static Color Cornsilk => new Color(Imaging.Color.Cornsilk.ToArgb());
		public static Color Crimson => new Color(Imaging.Color.Crimson.ToArgb());
		public static Color Cyan => new Color(Imaging.Color.Cyan.ToArgb());
		public static Color DarkBlue => new Color(Imaging.Color.DarkBlue.ToArgb());
		public static Color DarkCyan => new Color(Imaging.Color.DarkCyan.ToArgb());
		public static Color DarkGoldenrod => new Color(Imaging.Color.DarkGoldenrod.ToArgb());
		public static Color DarkGray => new Color(Imaging.Color.DarkGray.ToArgb());
		public static Color DarkGreen => new Color(Imaging.Color.DarkGreen.ToArgb());
		public static Color DarkKhaki => new Color(Imaging.Color.DarkKhaki.ToArgb());
		public static Color DarkMagenta => new Color(Imaging.Color.DarkMagenta.ToArgb());
		public static Color DarkOliveGreen => new Color(Imaging.Color.DarkOliveGreen.ToArgb());
		public static Color DarkOrange => new Color(Imaging.Color.DarkOrange.ToArgb());
		public static Color DarkOrchid => new Color(Imaging.Color.DarkOrchid.ToArgb());
		public static Color DarkRed => new Color(Imaging.Color.DarkRed.ToArgb());
		public static Color DarkSalmon => new Color(Imaging.Color.DarkSalmon.ToArgb());
		public static Color DarkSeaGreen => new Color(Imaging.Color.DarkSeaGreen.ToArgb());
		public static Color DarkSlateBlue => new Color(Imaging.Color.DarkSlateBlue.ToArgb());
		public static Color DarkSlateGray => new Color(Imaging.Color.DarkSlateGray.ToArgb());
		public static Color DarkTurquoise => new Color(Imaging.Color.DarkTurquoise.ToArgb());
		public static Color DarkViolet => new Color(Imaging.Color.DarkViolet.ToArgb());
		public static Color DeepPink => new Color(Imaging.Color.DeepPink.ToArgb());
		public static Color DeepSkyBlue => new Color(Imaging.Color.DeepSkyBlue.ToArgb());
		public static Color DimGray => new Color(Imaging.Color.DimGray.ToArgb());
		public static Color DodgerBlue => new Color(Imaging.Color.DodgerBlue.ToArgb());
		public static Color Firebrick => new Color(Imaging.Color.Firebrick.ToArgb());
		public static Color FloralWhite => new Color(Imaging.Color.FloralWhite.ToArgb());
		public static Color ForestGreen => new Color(Imaging.Color.ForestGreen.ToArgb());
		public static Color Fuchsia => new Color(Imaging.Color.Fuchsia.ToArgb());
		public static Color Gainsboro => new Color(Imaging.Color.Gainsboro.ToArgb());
		public static Color GhostWhite => new Color(Imaging.Color.GhostWhite.ToArgb());
		public static Color Gold => new Color(Imaging.Color.Gold.ToArgb());
		public static Color Goldenrod => new Color(Imaging.Color.Goldenrod.ToArgb());
		public static Color Gray => new Color(Imaging.Color.Gray.ToArgb());
		public static Color Green => new Color(Imaging.Color.Green.ToArgb());
		public static Color GreenYellow => new Color(Imaging.Color.GreenYellow.ToArgb());
		public static Color Honeydew => new Color(Imaging.Color.Honeydew.ToArgb());
		public static Color HotPink => new Color(Imaging.Color.HotPink.ToArgb());
		public static Color IndianRed => new Color(Imaging.Color.IndianRed.ToArgb());
		public static Color Indigo => new Color(Imaging.Color.Indigo.ToArgb());
		public static Color Ivory => new Color(Imaging.Color.Ivory.ToArgb());
		public static Color Khaki => new Color(Imaging.Color.Khaki.ToArgb());
		public static Color Lavender => new Color(Imaging.Color.Lavender.ToArgb());
		public static Color LavenderBlush => new Color(Imaging.Color.LavenderBlush.ToArgb());
		public static Color LawnGreen => new Color(Imaging.Color.LawnGreen.ToArgb());
		public static Color LemonChiffon => new Color(Imaging.Color.LemonChiffon.ToArgb());
		public static Color LightBlue => new Color(Imaging.Color.LightBlue.ToArgb());
		public static Color LightCoral => new Color(Imaging.Color.LightCoral.ToArgb());
		public static Color LightCyan => new Color(Imaging.Color.LightCyan.ToArgb());
		public static Color LightGoldenrodYellow => new Color(Imaging.Color.LightGoldenrodYellow.ToArgb());
		public static Color LightGray => new Color(Imaging.Color.LightGray.ToArgb());
		public static Color LightGreen => new Color(Imaging.Color.LightGreen.ToArgb());
		public static Color LightPink => new Color(Imaging.Color.LightPink.ToArgb());
		public static Color LightSalmon => new Color(Imaging.Color.LightSalmon.ToArgb());
		public static Color LightSeaGreen => new Color(Imaging.Color.LightSeaGreen.ToArgb());
		public static Color LightSkyBlue => new Color(Imaging.Color.LightSkyBlue.ToArgb());
		public static Color LightSlateGray => new Color(Imaging.Color.LightSlateGray.ToArgb());
		public static Color LightSteelBlue => new Color(Imaging.Color.LightSteelBlue.ToArgb());
		public static Color LightYellow => new Color(Imaging.Color.LightYellow.ToArgb());
		public static Color Lime => new Color(Imaging.Color.Lime.ToArgb());
		public static Color LimeGreen => new Color(Imaging.Color.LimeGreen.ToArgb());
		public static Color Linen => new Color(Imaging.Color.Linen.ToArgb());
		public static Color Magenta => new Color(Imaging.Color.Magenta.ToArgb());
		public static Color Maroon => new Color(Imaging.Color.Maroon.ToArgb());
		public static Color MediumAquamarine => new Color(Imaging.Color.MediumAquamarine.ToArgb());
		public static Color MediumBlue => new Color(Imaging.Color.MediumBlue.ToArgb());
		public static Color MediumOrchid => new Color(Imaging.Color.MediumOrchid.ToArgb());
		public static Color MediumPurple => new Color(Imaging.Color.MediumPurple.ToArgb());
		public static Color MediumSeaGreen => new Color(Imaging.Color.MediumSeaGreen.ToArgb());
		public static Color MediumSlateBlue => new Color(Imaging.Color.MediumSlateBlue.ToArgb());
		public static Color MediumSpringGreen => new Color(Imaging.Color.MediumSpringGreen.ToArgb());
		public static Color MediumTurquoise => new Color(Imaging.Color.MediumTurquoise.ToArgb());
		public static Color MediumVioletRed => new Color(Imaging.Color.MediumVioletRed.ToArgb());
		public static Color MidnightBlue => new Color(Imaging.Color.MidnightBlue.ToArgb());
		public static Color MintCream => new Color(Imaging.Color.MintCream.ToArgb());
		public static Color MistyRose => new Color(Imaging.Color.MistyRose.ToArgb());
		public static Color Moccasin => new Color(Imaging.Color.Moccasin.ToArgb());
		public static Color NavajoWhite => new Color(Imaging.Color.NavajoWhite.ToArgb());
		public static Color Navy => new Color(Imaging.Color.Navy.ToArgb());
		public static Color OldLace => new Color(Imaging.Color.OldLace.ToArgb());
		public static Color Olive => new Color(Imaging.Color.Olive.ToArgb());
		public static Color OliveDrab => new Color(Imaging.Color.OliveDrab.ToArgb());
		public static Color Orange => new Color(Imaging.Color.Orange.ToArgb());
		public static Color OrangeRed => new Color(Imaging.Color.OrangeRed.ToArgb());
		public static Color Orchid => new Color(Imaging.Color.Orchid.ToArgb());
		public static Color PaleGoldenrod => new Color(Imaging.Color.PaleGoldenrod.ToArgb());
		public static Color PaleGreen => new Color(Imaging.Color.PaleGreen.ToArgb());
		public static Color PaleTurquoise => new Color(Imaging.Color.PaleTurquoise.ToArgb());
		public static Color PaleVioletRed => new Color(Imaging.Color.PaleVioletRed.ToArgb());
		public static Color PapayaWhip => new Color(Imaging.Color.PapayaWhip.ToArgb());
		public static Color PeachPuff => new Color(Imaging.Color.PeachPuff.ToArgb());
		public static Color Peru => new Color(Imaging.Color.Peru.ToArgb());
		public static Color Pink => new Color(Imaging.Color.Pink.ToArgb());
		public static Color Plum => new Color(Imaging.Color.Plum.ToArgb());
		public static Color PowderBlue => new Color(Imaging.Color.PowderBlue.ToArgb());
		public static Color Purple => new Color(Imaging.Color.Purple.ToArgb());
		public static Color Red => new Color(Imaging.Color.Red.ToArgb());
		public static Color RosyBrown => new Color(Imaging.Color.RosyBrown.ToArgb());
		public static Color RoyalBlue => new Color(Imaging.Color.RoyalBlue.ToArgb());
		public static Color SaddleBrown => new Color(Imaging.Color.SaddleBrown.ToArgb());
		public static Color Salmon => new Color(Imaging.Color.Salmon.ToArgb());
		public static Color SandyBrown => new Color(Imaging.Color.SandyBrown.ToArgb());
		public static Color SeaGreen => new Color(Imaging.Color.SeaGreen.ToArgb());
		public static Color SeaShell => new Color(Imaging.Color.SeaShell.ToArgb());
		public static Color Sienna => new Color(Imaging.Color.Sienna.ToArgb());
		public static Color Silver => new Color(Imaging.Color.Silver.ToArgb());
		public static Color SkyBlue => new Color(Imaging.Color.SkyBlue.ToArgb());
		public static Color SlateBlue => new Color(Imaging.Color.SlateBlue.ToArgb());
		public static Color SlateGray => new Color(Imaging.Color.SlateGray.ToArgb());
		public static Color Snow => new Color(Imaging.Color.Snow.ToArgb());
		public static Color SpringGreen => new Color(Imaging.Color.SpringGreen.ToArgb());
		public static Color SteelBlue => new Color(Imaging.Color.SteelBlue.ToArgb());
		public static Color Tan => new Color(Imaging.Color.Tan.ToArgb());
		public static Color Teal => new Color(Imaging.Color.Teal.ToArgb());
		public static Color Thistle => new Color(Imaging.Color.Thistle.ToArgb());
		public static Color Tomato => new Color(Imaging.Color.Tomato.ToArgb());
		public static Color Turquoise => new Color(Imaging.Color.Turquoise.ToArgb());
		public static Color Violet => new Color(Imaging.Color.Violet.ToArgb());
		public static Color Wheat => new Color(Imaging.Color.Wheat.ToArgb());
		public static Color White => new Color(Imaging.Color.White.ToArgb());
		public static Color WhiteSmoke => new Color(Imaging.Color.WhiteSmoke.ToArgb());
		public static Color Yellow => new Color(Imaging.Color.Yellow.ToArgb());
		public static Color YellowGreen => new Color(Imaging.Color.YellowGreen.ToArgb());

		/// <summary>
		/// Shifts the packed value right and keeps the low byte. The mask also strips the
		/// sign-extended upper bits, so A of 0xFF0A141E reads 255 rather than a negative number.
		/// </summary>
		private long GetComponent(int shift)
		{
			return argbValue >> shift & 255L;
		}
		/// <summary>
		/// With the packed value 0xFF0A141E, R is 10, G is 20, B is 30 and A is 255.
		/// </summary>
		public byte R => (byte)GetComponent(16);
		public byte G => (byte)GetComponent(8);
		public byte B => (byte)GetComponent(0);
		public byte A => (byte)GetComponent(24);
		public bool IsEmpty => !hasValue;
		/// <summary>
		/// Creates a Color structure from a 32-bit ARGB value.
		/// </summary>
		/// <param name="argb">The 32-bit ARGB value</param>
		/// <returns>A Color structure</returns>
		public static Color FromArgb(int argb)
		{
			// Takes all 32 bits as given, with no range check needed, and ToArgb returns the same
			// int. The result is non-empty even when argb is 0.
			return new Color(argb);
		}

		/// <summary>
		/// Creates a Color structure from the specified alpha value and the red, green and blue values of a base color.
		/// </summary>
		/// <param name="alpha">The alpha enter</param>
		/// <param name="baseColor">The base color</param>
		/// <returns>A Color structure</returns>
		public static Color FromArgb(int alpha, Color baseColor)
		{
			// Only alpha needs checking because the channels come from baseColor as bytes. An
			// empty baseColor reads as 0, 0, 0, so the result is black with the given alpha and is
			// not empty.
			CheckByte(alpha, "alpha");
			return new Color(MakeArgb(alpha, baseColor.R, baseColor.G, baseColor.B));
		}

		/// <summary>
		/// Creates a Color structure from the specified 8-bit color values (red, green, and blue).
		/// </summary>
		/// <param name="red">The red enter</param>
		/// <param name="green">The green enter</param>
		/// <param name="blue">The blue enter</param>
		/// <returns>A Color structure</returns>
		public static Color FromArgb(int red, int green, int blue)
		{
			// Alpha is fixed at 255, so the result is always fully opaque; the four-argument
			// overload runs the channel checks again before packing.
			CheckRgb(red, green, blue);
			return FromArgb(255, red, green, blue);
		}

		/// <summary>
		/// Creates a Color structure from the specified 8-bit color values (red, green, and blue).
		/// </summary>
		/// <param name="alpha">The alpha enter</param>
		/// <param name="red">The red enter</param>
		/// <param name="green">The green enter</param>
		/// <param name="blue">The blue enter</param>
		/// <returns>A Color structure</returns>
		public static Color FromArgb(int alpha, int red, int green, int blue)
		{
			// Checks alpha, then red, green and blue, all before any packing, so no Color is built
			// from a value outside 0..255.
			CheckArgb(alpha, red, green, blue);
			return new Color(MakeArgb(alpha, red, green, blue));
		}

		/// <summary>
		/// Test to see whether left equals right.
		/// </summary>
		/// <param name="left">The left Color to compare.</param>
		/// <param name="right">The right Color to compare.</param>
		/// <returns>True if left equals equals right;</returns>
		public static bool operator ==(Color left, Color right)
		{
			// Two empty values are equal and an empty and a non-empty value never are. Two
			// non-empty values compare their packed longs. Two empties both hold a packed value of
			// zero, so the same comparison covers them.
			if (left.IsEmpty == right.IsEmpty)
				return left.argbValue == right.argbValue;

			return false;
		}

		/// <summary>
		/// Test to see whether left not equals right.
		/// </summary>
		/// <param name="left">The left Color to compare.</param>
		/// <param name="right">The right Color to compare.</param>
		/// <returns>True if left not equals right;</returns>
		public static bool operator !=(Color left, Color right)
		{
			// Defined through == so the two operators cannot disagree, including on empty values.
			return !(left == right);
		}

		/// <summary>Converts color value to ARGB values.</summary>
		/// <returns>An encapsulated ARGB value</returns>
		public int ToArgb()
		{
			// Drops the upper 32 bits of the sign-extended long, giving back the same int that
			// FromArgb(int) received. Empty returns 0 here, the same as transparent black, so the
			// flag is lost in the conversion.
			return (int)argbValue;
		}

		/// <summary>Gets the hue-saturation-brightness (HSB) hue value, in degrees, for this Color structure.</summary>
		/// <returns>The hue, in degrees</returns>
		public float GetHue()
		{
			// Gray values, black and white among them, have no hue and return 0. Because this
			// exits whenever all three channels match, the max-min spread below is always above
			// zero, so none of the divisions divides by zero.
			if (R == G && G == B)
				return 0;

			var firstIdx = R/255f;
			var secondIdx = G/255f;
			var thirdIdx = B/255f;
			var num1 = 0f;
			var val2 = Math.Max(firstIdx, Math.Max(secondIdx, thirdIdx));
			var val1 = Math.Min(firstIdx, Math.Min(secondIdx, thirdIdx));
			var num2 = val2 - val1;
			// Picks the hue sector from the channel holding the maximum, testing red, then green,
			// then blue, so a tie for the maximum goes to the earlier channel. For yellow (255,
			// 255, 0) red wins and the hue is (1 - 0) / 1 = 1, or 60 degrees after scaling. The
			// epsilon test acts as an exact match, since the maximum is one of these same floats.
			if (Math.Abs(firstIdx - val2) < float.Epsilon)
			{
				num1 = (secondIdx - thirdIdx)/num2;
			}
			else if (Math.Abs(secondIdx - val2) < float.Epsilon)
			{
				num1 = 2f + (thirdIdx - firstIdx)/num2;
			}
			else if (Math.Abs(thirdIdx - val2) < float.Epsilon)
			{
				num1 = 4f + (firstIdx - secondIdx)/num2;
			}

			// Turns sector units into degrees. A negative result from the red sector is wrapped
			// into 0..360: (255, 0, 128) gives (0 - 0.502) / 1 * 60, about -30.1, returned as
			// about 329.9.
			num1 *= 60f;
			if (num1 < 0f)
			{
				num1 += 360f;
			}

			return num1;
		}

		/// <summary>Gets the hue-saturation-brightness (HSB) saturation value for this Color structure.</summary>
		/// <returns>The saturation of this Color</returns>
		public float GetSaturation()
		{
			float num2;
			var f1 = R/255f;
			var f2 = G/255f;
			var f3 = B/255f;
			num2 = 0f;
			// Saturation here follows the hue-saturation-lightness form: the max-min spread is
			// divided by a denominator chosen by whether the midpoint of max and min is at most
			// 0.5.
			var val2 = Math.Max(f1, Math.Max(f2, f3));
			var val1 = Math.Min(f1, Math.Min(f2, f3));
			// Gray returns 0 here. This also keeps black, where max + min is 0, and white, where 2
			// - max - min is 0, away from the divisions below.
			if (Math.Abs(val2 - val1) < float.Epsilon)
				return num2;
			// Example: (128, 64, 64) has max 0.502 and min 0.251, a midpoint of 0.376, so
			// saturation is 0.251 / 0.753, about 0.333. Pure red (255, 0, 0) sits exactly at 0.5,
			// takes this branch and gives 1 / 1 = 1.
			if ((val2 + val1)/2f <= 0.5f)
			{
				num2 = (val2 - val1)/(val2 + val1);
			}
			else
			{
				num2 = (val2 - val1)/(2f - val2 - val1);
			}

			return num2;
		}

		/// <summary>Gets the hue-saturation-brightness (HSB) brightness value for this Color structure.</summary>
		/// <returns>The brightness of this Color</returns>
		public float GetBrightness()
		{
			// Returns the midpoint of the largest and smallest channel, not the largest channel
			// alone. Pure red (255, 0, 0) therefore gives 0.5 while white gives 1 and black 0, the
			// same midpoint GetSaturation tests against 0.5.
			float num1 = R/255f;
			float f1 = G/255f;
			var f2 = B/255f;
			var val2 = Math.Max(num1, Math.Max(f1, f2));
			var val1 = Math.Min(num1, Math.Min(f1, f2));
			return (val2 + val1)/2f;
		}

		/// <summary>Tests whether the specified object is a Color structure and
		/// is equivalent to this Color structure.</summary>
		/// <param name="other">The other.</param>
		/// <returns>True if other equals;otherwise, false</returns>
		public bool Equals(Color other)
		{
			// Delegates to == so empty handling matches the operator exactly.
			return other == this;
		}

		/// <summary>Tests whether the specified object is a Color structure and
		/// is equivalent to this Color structure.</summary>
		/// <param name="obj">The object to test.</param>
		/// <returns>True if obj equals; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			// Any object that is not a boxed Color, null included, returns false before the
			// unboxing cast can run.
			return (obj is Color && Equals((Color)obj));
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			// Combines the packed value with the flag, so values that are equal under == always
			// hash alike. Empty and FromArgb(0) share the packed value 0 and get different hashes
			// only through the flag.
			bool isSet = hasValue;
			long packedValue = argbValue;
			return packedValue.GetHashCode() ^ isSet.GetHashCode();
		}

		private static void CheckByte(int value, string name)
		{
			// Every channel check ends here, passing the range 0 to byte.MaxValue (255) and the
			// parameter's name. What happens for a value outside that range is left to
			// ArgumentGuard2.RequireInRange.
			ArgumentGuard2.RequireInRange(name, value, 0, byte.MaxValue);
		}

		private static void CheckArgb(int alpha, int red, int green, int blue)
		{
			// Alpha is checked before the color channels, so with several bad arguments alpha is
			// the first one passed to the guard.
			CheckByte(alpha, "alpha");
			CheckRgb(red, green, blue);
		}

		private static void CheckRgb(int red, int green, int blue)
		{
			// The channels are checked in red, green, blue order, each under its own parameter
			// name.
			CheckByte(red, "red");
			CheckByte(green, "green");
			CheckByte(blue, "blue");
		}
	}
}
