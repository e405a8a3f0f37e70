/*
 * Describes a pixel layout as an ordered list of per-component bit widths, a color model and a
 * display name, with total bits per pixel summed once at construction. Static factory methods
 * return shared cached instances for the common 8-bit-per-channel cases and build a new instance
 * for any other widths. Equality, hashing and ToString all use one key string built from the name
 * and the widths, so a newly built format equals a cached one with the same name and widths.
 */
using System;

[Category(CategoryKind.Internal)]
internal sealed class PixelFormat2
{
	/// <summary>
	/// Widths in component order; its length is the component count. The array is stored as passed
	/// in, and GetComponentBits hands out copies.
	/// </summary>
	[ArrayProperty]
	private readonly int[] componentBits;

	/// <summary>
	/// Sum of all component widths, for example {5, 6, 5} gives 16.
	/// </summary>
	private readonly int bitsPerPixel;

	/// <summary>
	/// The only field that ==, Equals, GetHashCode and ToString look at; colorModel and isPadded
	/// take no part.
	/// </summary>
	private readonly string key;

	[ArrayProperty]
	private readonly ColorSpace3 colorModel;

	[ArrayProperty]
	private readonly string name;

	/// <summary>
	/// Among the static instances, only the cached indexed 1, 2, 4 and 8-bit formats set this to
	/// true.
	/// </summary>
	private bool isPadded;

	/// <summary>
	/// This is a separate instance from grayAlpha8Format, which is what GetGrayAlpha8 and
	/// FromGrayPairBits return.
	/// </summary>
	public static readonly PixelFormat2 GrayAlpha8 = new PixelFormat2(new int[2]
	{
		8,
		8
	}, ColorSpace3.Grayscale, ResourceStrings.GetString(-1405843055), false);

	/// <summary>
	/// FromGrayBits returns this shared instance when asked for 8 bits.
	/// </summary>
	public static PixelFormat2 Gray8 = new PixelFormat2(new int[1] { 8 }, ColorSpace3.Grayscale, ResourceStrings.GetString(-1405843030), false);

	private static readonly PixelFormat2 bgra32Format = new PixelFormat2(new int[4] { 8, 8, 8, 8 }, ColorSpace3.Bgr, ResourceStrings.GetString(-1405843014), false);

	private static readonly PixelFormat2 cmyk32Format = new PixelFormat2(new int[4] { 8, 8, 8, 8 }, ColorSpace3.Cmyk, ResourceStrings.GetString(-1405842995), false);

	private static readonly PixelFormat2 bgr24Format = new PixelFormat2(new int[3] { 8, 8, 8 }, ColorSpace3.Bgr, ResourceStrings.GetString(-1405842992), false);

	private static readonly PixelFormat2 bgr555Format = new PixelFormat2(new int[4] { 5, 5, 5, 1 }, ColorSpace3.Bgr, ResourceStrings.GetString(-1405842973), false);

	private static readonly PixelFormat2 bgr565Format = new PixelFormat2(new int[3] { 5, 6, 5 }, ColorSpace3.Bgr, ResourceStrings.GetString(-1405842959), false);

	/// <summary>
	/// FromIndexedBits returns the four cached indexed formats for widths 1, 2, 4 and 8.
	/// </summary>
	private static readonly PixelFormat2 indexed8Format = new PixelFormat2(new int[1] { 8 }, ColorSpace3.Bgr, ResourceStrings.GetString(-1405843185), true);

	private static readonly PixelFormat2 indexed4Format = new PixelFormat2(new int[1] { 4 }, ColorSpace3.Bgr, ResourceStrings.GetString(-1405843176), true);

	private static readonly PixelFormat2 indexed2Format = new PixelFormat2(new int[1] { 2 }, ColorSpace3.Bgr, ResourceStrings.GetString(-1405843147), true);

	private static readonly PixelFormat2 indexed1Format = new PixelFormat2(new int[1] { 1 }, ColorSpace3.Bgr, ResourceStrings.GetString(-1405843122), true);

	private static readonly PixelFormat2 yCbCr24Format = new PixelFormat2(new int[3] { 8, 8, 8 }, ColorSpace3.YCbCr, ResourceStrings.GetString(-1405843109), false);

	private static readonly PixelFormat2 ycck32Format = new PixelFormat2(new int[4] { 8, 8, 8, 8 }, ColorSpace3.Ycck, ResourceStrings.GetString(-1405843089), false);

	private static readonly PixelFormat2 argb32Format = new PixelFormat2(new int[4] { 8, 8, 8, 8 }, ColorSpace3.Rgb, ResourceStrings.GetString(-1405843086), false);

	private static readonly PixelFormat2 rgb24Format = new PixelFormat2(new int[3] { 8, 8, 8 }, ColorSpace3.Rgb, ResourceStrings.GetString(-1405842814), false);

	private static readonly PixelFormat2 grayAlpha8Format = new PixelFormat2(new int[2]
	{
		8,
		8
	}, ColorSpace3.Grayscale, ResourceStrings.GetString(-1405842795), false);

	private static readonly PixelFormat2 gray32Format = new PixelFormat2(new int[1] { 32 }, ColorSpace3.Grayscale, ResourceStrings.GetString(-1405842773), false);

	public static PixelFormat2 GetBgra32()
	{
		return bgra32Format;
	}

	public static PixelFormat2 GetCmyk32()
	{
		return cmyk32Format;
	}

	/// <summary>
	/// Builds a new instance on every call: five 8-bit components, 40 bits per pixel. It has the
	/// same name as cmyk32Format, but the extra width makes its key differ, so it does not equal
	/// GetCmyk32().
	/// </summary>
	public static PixelFormat2 GetCmyk40()
	{
		return new PixelFormat2(new int[5] { 8, 8, 8, 8, 8 }, ColorSpace3.Cmyk, ResourceStrings.GetString(-1405842995), false);
	}

	public static PixelFormat2 GetBgr24()
	{
		return bgr24Format;
	}

	public static PixelFormat2 GetBgr555()
	{
		return bgr555Format;
	}

	public static PixelFormat2 GetBgr565()
	{
		return bgr565Format;
	}

	public static PixelFormat2 GetIndexed8()
	{
		return indexed8Format;
	}

	public static PixelFormat2 GetIndexed4()
	{
		return indexed4Format;
	}

	public static PixelFormat2 GetIndexed2()
	{
		return indexed2Format;
	}

	public static PixelFormat2 GetIndexed1()
	{
		return indexed1Format;
	}

	public static PixelFormat2 GetYCbCr24()
	{
		return yCbCr24Format;
	}

	public static PixelFormat2 GetYcck32()
	{
		return ycck32Format;
	}

	public static PixelFormat2 GetArgb32()
	{
		return argb32Format;
	}

	public static PixelFormat2 GetRgb24()
	{
		return rgb24Format;
	}

	public static PixelFormat2 GetGrayAlpha8()
	{
		return grayAlpha8Format;
	}

	/// <summary>
	/// A width of 8 returns the shared Gray8. Any other width builds a new single-component
	/// grayscale format, for example 16 gives 16 bits per pixel.
	/// </summary>
	public static PixelFormat2 FromGrayBits(int bits)
	{
		if (bits == 8)
		{
			return Gray8;
		}
		return new PixelFormat2(new int[1] { bits }, ColorSpace3.Grayscale, ResourceStrings.GetString(-1405843030), false);
	}

	/// <summary>
	/// Uses the same width for both components, so 8 ends up as the cached grayAlpha8Format.
	/// </summary>
	public static PixelFormat2 FromGrayPairUniform(int bits)
	{
		return FromGrayPairBits(bits, bits);
	}

	public static PixelFormat2 FromGrayPairBits(int bits1, int bits2)
	{
		if (bits1 == 8 && bits2 == 8)
		{
			return grayAlpha8Format;
		}
		return new PixelFormat2(new int[2] { bits1, bits2 }, ColorSpace3.Grayscale, ResourceStrings.GetString(-1405842752), false);
	}

	/// <summary>
	/// A width of 8 returns the cached rgb24Format. Any other width repeats it three times, for
	/// example 16 gives {16, 16, 16}, which is 48 bits per pixel.
	/// </summary>
	public static PixelFormat2 FromRgbUniform(int bits)
	{
		if (bits == 8)
		{
			return rgb24Format;
		}
		return new PixelFormat2(new int[3] { bits, bits, bits }, ColorSpace3.Rgb, ResourceStrings.GetString(-1405842723), false);
	}

	/// <summary>
	/// Only an exact 8, 8, 8 maps to the cached instance. For example, (5, 6, 5) builds a new
	/// 16-bit Rgb format.
	/// </summary>
	public static PixelFormat2 FromRgbBits(int bits1, int bits2, int bits3)
	{
		if (bits1 == 8 && bits2 == 8 && bits3 == 8)
		{
			return rgb24Format;
		}
		return new PixelFormat2(new int[3] { bits1, bits2, bits3 }, ColorSpace3.Rgb, ResourceStrings.GetString(-1405842723), false);
	}

	public static PixelFormat2 FromArgbUniform(int bits)
	{
		if (bits == 8)
		{
			return argb32Format;
		}
		return new PixelFormat2(new int[4] { bits, bits, bits, bits }, ColorSpace3.Rgb, ResourceStrings.GetString(-1405842717), false);
	}

	public static PixelFormat2 FromArgbBits(int bits1, int bits2, int bits3, int bits4)
	{
		if (bits1 == 8 && bits2 == 8 && bits3 == 8 && bits4 == 8)
		{
			return argb32Format;
		}
		return new PixelFormat2(new int[4] { bits1, bits2, bits3, bits4 }, ColorSpace3.Rgb, ResourceStrings.GetString(-1405842717), false);
	}

	/// <summary>
	/// Widths 1, 2, 4 and 8 return the cached padded formats. Any other width builds a new format
	/// with IsPadded false, named by joining two resource strings around the width's digits.
	/// </summary>
	public static PixelFormat2 FromIndexedBits(int bits)
	{
		switch (bits)
		{
			case 1:
				return indexed1Format;
			case 2:
				return indexed2Format;
			case 4:
				return indexed4Format;
			case 8:
				return indexed8Format;
			default:
				return new PixelFormat2(new int[1] { bits }, ColorSpace3.Bgr, ResourceStrings.GetString(-1405842698) + bits.ToString() + ResourceStrings.GetString(-1405842937), false);
		}
	}

	/// <summary>
	/// Four equal widths in the Bgr model. A width of 8 returns the shared bgra32Format.
	/// </summary>
	public static PixelFormat2 FromBgraUniform(int bits)
	{
		if (bits == 8)
		{
			return bgra32Format;
		}
		return new PixelFormat2(new int[4] { bits, bits, bits, bits }, ColorSpace3.Bgr, ResourceStrings.GetString(-1405842931), false);
	}

	public static PixelFormat2 FromBgrUniform(int bits)
	{
		if (bits == 8)
		{
			return bgr24Format;
		}
		return new PixelFormat2(new int[3] { bits, bits, bits }, ColorSpace3.Bgr, ResourceStrings.GetString(-1405842928), false);
	}

	public static PixelFormat2 FromYCbCrUniform(int bits)
	{
		if (bits == 8)
		{
			return yCbCr24Format;
		}
		return new PixelFormat2(new int[3] { bits, bits, bits }, ColorSpace3.YCbCr, ResourceStrings.GetString(-1405843109), false);
	}

	public static PixelFormat2 FromYCbCrBits(int bits1, int bits2, int bits3)
	{
		if (bits1 == 8 && bits2 == 8 && bits3 == 8)
		{
			return yCbCr24Format;
		}
		return new PixelFormat2(new int[3] { bits1, bits2, bits3 }, ColorSpace3.YCbCr, ResourceStrings.GetString(-1405843109), false);
	}

	public static PixelFormat2 FromCmykUniform(int bits)
	{
		if (bits == 8)
		{
			return cmyk32Format;
		}
		return new PixelFormat2(new int[4] { bits, bits, bits, bits }, ColorSpace3.Cmyk, ResourceStrings.GetString(-1405842995), false);
	}

	public static PixelFormat2 FromCmykBits(int bits1, int bits2, int bits3, int bits4)
	{
		if (bits1 == 8 && bits2 == 8 && bits3 == 8 && bits4 == 8)
		{
			return cmyk32Format;
		}
		return new PixelFormat2(new int[4] { bits1, bits2, bits3, bits4 }, ColorSpace3.Cmyk, ResourceStrings.GetString(-1405842995), false);
	}

	/// <summary>
	/// No cached case applies, so every call builds a new five-component Cmyk format.
	/// </summary>
	public static PixelFormat2 FromCmyk5Bits(int bits1, int bits2, int bits3, int bits4, int bits5)
	{
		return new PixelFormat2(new int[5] { bits1, bits2, bits3, bits4, bits5 }, ColorSpace3.Cmyk, ResourceStrings.GetString(-1405842906), false);
	}

	public static PixelFormat2 FromYcckUniform(int bits)
	{
		if (bits == 8)
		{
			return ycck32Format;
		}
		return new PixelFormat2(new int[4] { bits, bits, bits, bits }, ColorSpace3.Ycck, ResourceStrings.GetString(-1405843089), false);
	}

	/// <summary>
	/// Always builds a new instance, since no CieLab format is cached.
	/// </summary>
	public static PixelFormat2 FromCieLabBits(int bits1, int bits2, int bits3)
	{
		return new PixelFormat2(new int[3] { bits1, bits2, bits3 }, ColorSpace3.CieLab, ResourceStrings.GetString(-1405842902), false);
	}

	public ColorSpace3 GetColorModel()
	{
		return colorModel;
	}

	public int GetBitsPerPixel()
	{
		return bitsPerPixel;
	}

	public int GetComponentCount()
	{
		return componentBits.Length;
	}

	/// <summary>
	/// Returns a copy, so changes to the result do not reach this instance or the shared cached
	/// ones.
	/// </summary>
	public int[] GetComponentBits()
	{
		int[] array = new int[componentBits.Length];
		Array.Copy(componentBits, array, componentBits.Length);
		return array;
	}

	public string GetName()
	{
		return name;
	}

	internal static PixelFormat2 GetGray32()
	{
		return gray32Format;
	}

	[ArrayProperty]
	internal bool IsPadded
	{
		get
		{
			return isPadded;
		}
		private set
		{
			isPadded = value;
		}
	}

	/// <summary>
	/// Rounds up to whole bytes: 1 bit gives (1+7)/8 = 1, 16 bits give 2, and 40 bits give 47/8 =
	/// 5.
	/// </summary>
	internal int GetBytesPerPixel()
	{
		return (GetBitsPerPixel() + 7) / 8;
	}

	public static bool operator !=(PixelFormat2 left, PixelFormat2 right)
	{
		return !(left == right);
	}

	/// <summary>
	/// The object casts make the null checks skip this operator, so they do not recurse. Two nulls
	/// compare equal, one null compares unequal, and otherwise the keys decide.
	/// </summary>
	public static bool operator ==(PixelFormat2 left, PixelFormat2 right)
	{
		bool result = false;
		if ((object)left != null && (object)right != null)
		{
			result = left.key == right.key;
		}
		else if ((object)left == null && (object)right == null)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// When name is null, the stored name falls back to colorModel.ToString(), but the key is built
	/// from the parameter, where null adds nothing. The key then appends a separator and each
	/// width, with a second separator between widths and none after the last. The same loop also
	/// sums bitsPerPixel.
	/// </summary>
	[ConstructorMarker]
	internal PixelFormat2(int[] componentBits, ColorSpace3 colorModel, string name = null, bool isPadded = false)
	{
		this.componentBits = componentBits;
		this.colorModel = colorModel;
		this.name = name ?? colorModel.ToString();
		IsPadded = isPadded;
		bitsPerPixel = 0;
		key = name + ResourceStrings.GetString(-1405843335);
		for (int i = 0; i < componentBits.Length; i++)
		{
			bitsPerPixel += componentBits[i];
			key += componentBits[i].ToString();
			if (i < componentBits.Length - 1)
			{
				key += ResourceStrings.GetString(-1405621346);
			}
		}
	}

	/// <summary>
	/// Null or a non-PixelFormat2 object gives false. Otherwise the same key comparison as ==
	/// decides.
	/// </summary>
	public override bool Equals(object obj)
	{
		bool result = false;
		if (obj is PixelFormat2)
		{
			result = ((PixelFormat2)obj).key == key;
		}
		return result;
	}

	/// <summary>
	/// Hashes the key, which keeps the result consistent with Equals and ==.
	/// </summary>
	public override int GetHashCode()
	{
		return key.GetHashCode();
	}

	/// <summary>
	/// Returns the key, not the name, so the result includes the component widths.
	/// </summary>
	public override string ToString()
	{
		return key;
	}
}
