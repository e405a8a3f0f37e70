/*
 * Packs a color into one 32-bit integer with alpha in the top byte, then red, green and blue, and
 * unpacks it again by shifting and masking. The named colors are static instances built from
 * ready-packed values, and the constructors and factory methods build other colors from
 * components. Equality, hashing and IsEmpty look only at the packed integer, so two separate
 * instances with the same value compare equal. Blend composites one color over another using the
 * first one's alpha, and ToString renders the packed value through format strings fetched from
 * resource lookups.
 */
using System;
using System.Globalization;

internal sealed partial class ArgbColor
{
	/// <summary>
	/// The packed value is readonly, so an instance never changes after construction. This lets the
	/// static named instances be shared and keeps the hash code stable.
	/// </summary>
	private readonly int argb;

	/// <summary>
	/// Stores the value as given, with no masking. Any int is a valid packing because every bit
	/// belongs to one of the four channels.
	/// </summary>
	public ArgbColor(int value)
	{
		argb = value;
	}

	public ArgbColor(int alpha, int red, int green, int blue)
	{
		// Each component is masked to its low 8 bits before shifting, so out-of-range inputs wrap
		// instead of spilling into the next channel: 256 becomes 0, 300 becomes 44 and -1 becomes
		// 255. An alpha of 128 or more lands in the sign bit, so opaque colors pack to negative
		// numbers. For example, 255, 0, 0, 0 packs to -16777216.
		alpha = (alpha & 0xFF) << 24;
		red = (red & 0xFF) << 16;
		green = (green & 0xFF) << 8;
		blue &= 0xFF;
		argb = alpha | red | green | blue;
	}

	/// <summary>
	/// Each named color is stored as a complete packed integer, not as components, so an edit here
	/// must supply the whole value. Fully opaque entries are negative for the reason given at the
	/// four-component constructor.
	/// </summary>
	public static readonly ArgbColor AliceBlue = new ArgbColor(-984833);

	public static readonly ArgbColor AntiqueWhite = new ArgbColor(-332841);

	public static readonly ArgbColor Aqua = new ArgbColor(-16711681);

	public static readonly ArgbColor Aquamarine = new ArgbColor(-8388652);

	public static readonly ArgbColor Azure = new ArgbColor(-983041);

	public static readonly ArgbColor Beige = new ArgbColor(-657956);

	public static readonly ArgbColor Bisque = new ArgbColor(-6972);

	public static readonly ArgbColor Black = new ArgbColor(-16777216);

	public static readonly ArgbColor BlanchedAlmond = new ArgbColor(-5171);

	public static readonly ArgbColor Blue = new ArgbColor(-16776961);

	public static readonly ArgbColor BlueViolet = new ArgbColor(-7722014);

	public static readonly ArgbColor Brown = new ArgbColor(-5952982);

	public static readonly ArgbColor BurlyWood = new ArgbColor(-2180985);

	public static readonly ArgbColor CadetBlue = new ArgbColor(-10510688);

	public static readonly ArgbColor Chartreuse = new ArgbColor(-8388864);

	public static readonly ArgbColor Chocolate = new ArgbColor(-2987746);

	public static readonly ArgbColor Coral = new ArgbColor(-32944);

	public static readonly ArgbColor CornflowerBlue = new ArgbColor(-10185235);

	public static readonly ArgbColor Cornsilk = new ArgbColor(-1828);

	public static readonly ArgbColor Crimson = new ArgbColor(-2354116);

	/// <summary>
	/// Cyan has the same packed value as Aqua, so the two compare equal and hash alike although
	/// they are separate instances. Magenta and Fuchsia are the same case.
	/// </summary>
	public static readonly ArgbColor Cyan = new ArgbColor(-16711681);

	public static readonly ArgbColor DarkBlue = new ArgbColor(-16777077);

	public static readonly ArgbColor DarkCyan = new ArgbColor(-16741493);

	public static readonly ArgbColor DarkGoldenrod = new ArgbColor(-4684277);

	public static readonly ArgbColor DarkGray = new ArgbColor(-5658199);

	public static readonly ArgbColor DarkGreen = new ArgbColor(-16751616);

	public static readonly ArgbColor DarkKhaki = new ArgbColor(-4343957);

	public static readonly ArgbColor DarkMagenta = new ArgbColor(-7667573);

	public static readonly ArgbColor DarkOliveGreen = new ArgbColor(-11179217);

	public static readonly ArgbColor DarkOrange = new ArgbColor(-29696);

	public static readonly ArgbColor DarkOrchid = new ArgbColor(-6737204);

	public static readonly ArgbColor DarkRed = new ArgbColor(-7667712);

	public static readonly ArgbColor DarkSalmon = new ArgbColor(-1468806);

	public static readonly ArgbColor DarkSeaGreen = new ArgbColor(-7357301);

	public static readonly ArgbColor DarkSlateBlue = new ArgbColor(-12042869);

	public static readonly ArgbColor DarkSlateGray = new ArgbColor(-13676721);

	public static readonly ArgbColor DarkTurquoise = new ArgbColor(-16724271);

	public static readonly ArgbColor DarkViolet = new ArgbColor(-7077677);

	public static readonly ArgbColor DeepPink = new ArgbColor(-60269);

	public static readonly ArgbColor DeepSkyBlue = new ArgbColor(-16728065);

	public static readonly ArgbColor DimGray = new ArgbColor(-9868951);

	public static readonly ArgbColor DodgerBlue = new ArgbColor(-14774017);

	public static readonly ArgbColor Firebrick = new ArgbColor(-5103070);

	public static readonly ArgbColor FloralWhite = new ArgbColor(-1296);

	public static readonly ArgbColor ForestGreen = new ArgbColor(-14513374);

	public static readonly ArgbColor Fuchsia = new ArgbColor(-65281);

	public static readonly ArgbColor Gainsboro = new ArgbColor(-2302756);

	public static readonly ArgbColor GhostWhite = new ArgbColor(-460545);

	public static readonly ArgbColor Gold = new ArgbColor(-10496);

	public static readonly ArgbColor Gray = new ArgbColor(-8355712);

	public static readonly ArgbColor Green = new ArgbColor(-16744448);

	public static readonly ArgbColor GreenYellow = new ArgbColor(-5374161);

	public static readonly ArgbColor Goldenrod = new ArgbColor(-2448096);

	public static readonly ArgbColor Honeydew = new ArgbColor(-983056);

	public static readonly ArgbColor HotPink = new ArgbColor(-38476);

	public static readonly ArgbColor IndianRed = new ArgbColor(-3318692);

	public static readonly ArgbColor Indigo = new ArgbColor(-11861886);

	public static readonly ArgbColor Ivory = new ArgbColor(-16);

	public static readonly ArgbColor Khaki = new ArgbColor(-989556);

	public static readonly ArgbColor Lavender = new ArgbColor(-1644806);

	public static readonly ArgbColor LavenderBlush = new ArgbColor(-3851);

	public static readonly ArgbColor LawnGreen = new ArgbColor(-8586240);

	public static readonly ArgbColor LemonChiffon = new ArgbColor(-1331);

	public static readonly ArgbColor LightBlue = new ArgbColor(-5383962);

	public static readonly ArgbColor LightCoral = new ArgbColor(-1015680);

	public static readonly ArgbColor LightCyan = new ArgbColor(-2031617);

	public static readonly ArgbColor LightGoldenrodYellow = new ArgbColor(-329006);

	public static readonly ArgbColor LightGray = new ArgbColor(-2894893);

	public static readonly ArgbColor LightGreen = new ArgbColor(-7278960);

	public static readonly ArgbColor LightPink = new ArgbColor(-18751);

	public static readonly ArgbColor LightSalmon = new ArgbColor(-24454);

	public static readonly ArgbColor LightSeaGreen = new ArgbColor(-14634326);

	public static readonly ArgbColor LightSkyBlue = new ArgbColor(-7876870);

	public static readonly ArgbColor LightSlateGray = new ArgbColor(-8943463);

	public static readonly ArgbColor LightSteelBlue = new ArgbColor(-5192482);

	public static readonly ArgbColor LightYellow = new ArgbColor(-32);

	public static readonly ArgbColor Lime = new ArgbColor(-16711936);

	public static readonly ArgbColor LimeGreen = new ArgbColor(-13447886);

	public static readonly ArgbColor Linen = new ArgbColor(-331546);

	public static readonly ArgbColor Magenta = new ArgbColor(-65281);

	public static readonly ArgbColor Maroon = new ArgbColor(-8388608);

	public static readonly ArgbColor MediumAquamarine = new ArgbColor(-10039894);

	public static readonly ArgbColor MediumBlue = new ArgbColor(-16777011);

	public static readonly ArgbColor MediumOrchid = new ArgbColor(-4565549);

	public static readonly ArgbColor MediumPurple = new ArgbColor(-7114533);

	public static readonly ArgbColor MediumSeaGreen = new ArgbColor(-12799119);

	public static readonly ArgbColor MediumSlateBlue = new ArgbColor(-8689426);

	public static readonly ArgbColor MediumSpringGreen = new ArgbColor(-16713062);

	public static readonly ArgbColor MediumTurquoise = new ArgbColor(-12004916);

	public static readonly ArgbColor MediumVioletRed = new ArgbColor(-3730043);

	public static readonly ArgbColor MidnightBlue = new ArgbColor(-15132304);

	public static readonly ArgbColor MintCream = new ArgbColor(-655366);

	public static readonly ArgbColor MistyRose = new ArgbColor(-6943);

	public static readonly ArgbColor Moccasin = new ArgbColor(-6987);

	public static readonly ArgbColor NavajoWhite = new ArgbColor(-8531);

	public static readonly ArgbColor Navy = new ArgbColor(-16777088);

	public static readonly ArgbColor OldLace = new ArgbColor(-133658);

	public static readonly ArgbColor Olive = new ArgbColor(-8355840);

	public static readonly ArgbColor OliveDrab = new ArgbColor(-9728477);

	public static readonly ArgbColor Orange = new ArgbColor(-23296);

	public static readonly ArgbColor OrangeRed = new ArgbColor(-47872);

	public static readonly ArgbColor Orchid = new ArgbColor(-2461482);

	public static readonly ArgbColor PaleGoldenrod = new ArgbColor(-1120086);

	public static readonly ArgbColor PaleGreen = new ArgbColor(-6751336);

	public static readonly ArgbColor PaleTurquoise = new ArgbColor(-5247250);

	public static readonly ArgbColor PaleVioletRed = new ArgbColor(-2396013);

	public static readonly ArgbColor PapayaWhip = new ArgbColor(-4139);

	public static readonly ArgbColor PeachPuff = new ArgbColor(-9543);

	public static readonly ArgbColor Peru = new ArgbColor(-3308225);

	public static readonly ArgbColor Pink = new ArgbColor(-16181);

	public static readonly ArgbColor Plum = new ArgbColor(-2252579);

	public static readonly ArgbColor PowderBlue = new ArgbColor(-5185306);

	public static readonly ArgbColor Purple = new ArgbColor(-8388480);

	public static readonly ArgbColor Red = new ArgbColor(-65536);

	public static readonly ArgbColor RosyBrown = new ArgbColor(-4419697);

	public static readonly ArgbColor RoyalBlue = new ArgbColor(-12490271);

	public static readonly ArgbColor SaddleBrown = new ArgbColor(-7650029);

	public static readonly ArgbColor Salmon = new ArgbColor(-360334);

	public static readonly ArgbColor SandyBrown = new ArgbColor(-744352);

	public static readonly ArgbColor SeaGreen = new ArgbColor(-13726889);

	public static readonly ArgbColor SeaShell = new ArgbColor(-2578);

	public static readonly ArgbColor Sienna = new ArgbColor(-6270419);

	public static readonly ArgbColor Silver = new ArgbColor(-4144960);

	public static readonly ArgbColor SkyBlue = new ArgbColor(-7876885);

	public static readonly ArgbColor SlateBlue = new ArgbColor(-9807155);

	public static readonly ArgbColor SlateGray = new ArgbColor(-9404272);

	public static readonly ArgbColor Snow = new ArgbColor(-1286);

	public static readonly ArgbColor SpringGreen = new ArgbColor(-16711809);

	public static readonly ArgbColor SteelBlue = new ArgbColor(-12156236);

	public static readonly ArgbColor Tan = new ArgbColor(-2968436);

	public static readonly ArgbColor Teal = new ArgbColor(-16744320);

	public static readonly ArgbColor Thistle = new ArgbColor(-2572328);

	public static readonly ArgbColor Tomato = new ArgbColor(-40121);

	public static readonly ArgbColor Turquoise = new ArgbColor(-12525360);

	public static readonly ArgbColor Violet = new ArgbColor(-1146130);

	public static readonly ArgbColor Wheat = new ArgbColor(-663885);

	public static readonly ArgbColor White = new ArgbColor(-1);

	public static readonly ArgbColor WhiteSmoke = new ArgbColor(-657931);

	public static readonly ArgbColor Yellow = new ArgbColor(-256);

	public static readonly ArgbColor YellowGreen = new ArgbColor(-6632142);

	/// <summary>
	/// Transparent has alpha 0 but nonzero color bits, so IsEmpty is false for it. Only Empty,
	/// whose value is 0, counts as empty, and the two colors are not equal.
	/// </summary>
	public static readonly ArgbColor Transparent = new ArgbColor(16777215);

	public static readonly ArgbColor Empty = new ArgbColor(0);

	/// <summary>
	/// Both directions of this conversion are handed to ValueWrapper4, and this class adds no logic
	/// of its own.
	/// </summary>
	public Color2 ToAciColor()
	{
		return ValueWrapper4.Unwrap(this);
	}

	public static ArgbColor FromAciColor(Color2 rgb)
	{
		return ValueWrapper4.Wrap(rgb);
	}

	/// <summary>
	/// The three-component overload forwards to the three-argument constructor. The four-component
	/// overload below forwards to the masking constructor, so its arguments wrap to 8 bits as
	/// described there.
	/// </summary>
	public static ArgbColor FromRgb(int red, int green, int blue)
	{
		return new ArgbColor(red, green, blue);
	}

	public static ArgbColor FromRgb(int a, int r, int g, int b)
	{
		return new ArgbColor(a, r, g, b);
	}

	/// <summary>
	/// Composites a over b. The alpha of a, scaled to the range 0 to 1, weights the channels of a,
	/// and the remainder weights the channels of b. The alpha of b is ignored and the result is
	/// always fully opaque. At alpha 0 the result takes b's channels, and at 255 it takes a's.
	/// Example: a with alpha 128 and red 200 over b with red 100 gives 200 × 0.502 + 100 × 0.498 ≈
	/// 150.2, which rounds to 150.
	/// </summary>
	public static ArgbColor Blend(ArgbColor a, ArgbColor b)
	{
		double num = (double)a.GetAlpha() / 255.0;
		double num2 = 1.0 - num;
		// By default Math.Round sends an exact .5 to the even neighbour. The weighted sum always
		// stays within 0 to 255, so the constructor's masking never wraps here.
		int red = (int)Math.Round((double)a.GetRed() * num + (double)b.GetRed() * num2);
		int green = (int)Math.Round((double)a.GetGreen() * num + (double)b.GetGreen() * num2);
		int blue = (int)Math.Round((double)a.GetBlue() * num + (double)b.GetBlue() * num2);
		return new ArgbColor(255, red, green, blue);
	}

	public override string ToString()
	{
		// Formats the packed integer under the invariant culture, so the output does not change
		// with the current locale. The format string comes from one resource lookup and the
		// surrounding template from a second.
		return string.Format(ResourceStrings2.GetString(-923530598), argb.ToString(ResourceStrings2.GetString(-923413125), CultureInfo.InvariantCulture));
	}

	public int GetAlpha()
	{
		// The mask after the shift is needed because >> on an int is arithmetic. For an opaque
		// color the copied-in sign bits would otherwise make alpha -1 instead of 255.
		return (argb >> 24) & 0xFF;
	}

	public int GetRed()
	{
		// Red occupies bits 16 to 23, and the mask drops the alpha bits above them.
		return (argb >> 16) & 0xFF;
	}

	public int GetGreen()
	{
		return (argb >> 8) & 0xFF;
	}

	public int GetBlue()
	{
		return argb & 0xFF;
	}

	public bool IsEmpty()
	{
		return argb == 0;
	}

	public int ToArgb()
	{
		return argb;
	}

	public override int GetHashCode()
	{
		// Returns the packed value, which matches Equals comparing only that value, so equal
		// colors always hash alike.
		return argb;
	}

	public override bool Equals(object obj)
	{
		// Anything that is not an ArgbColor, null included, is unequal.
		if (!(obj is ArgbColor other))
		{
			return false;
		}
		return AreEqual(this, other);
	}

	public static bool AreEqual(ArgbColor a, ArgbColor b)
	{
		// The casts to object force a reference comparison. Without them these checks would call
		// the overloaded == operator, which calls this method again and recurses without end. Two
		// nulls are equal by the first check, and a null against a color is unequal.
		if ((object)a == b)
		{
			return true;
		}
		if ((object)a == null)
		{
			return false;
		}
		if ((object)b == null)
		{
			return false;
		}
		// Distinct instances are equal when their packed values match in all four channels.
		return a.argb == b.argb;
	}

	public static bool operator ==(ArgbColor a, ArgbColor b)
	{
		return AreEqual(a, b);
	}

	public static bool operator !=(ArgbColor a, ArgbColor b)
	{
		return !AreEqual(a, b);
	}
}
