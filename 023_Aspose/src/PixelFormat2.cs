using System;

/// <summary>
/// Defines the bit depth for each channel, as well as the color space, of a pixel format.
/// </summary>
/// <remarks>
/// <c>PixelFormat2</c> provides many static factory methods (such as <see cref="GetRgba32" />, <see cref="GetBgr24" />,
/// <see cref="GetCmyk32" /> and <see cref="GetYCbCr24" />) in order to simplify the creation of the pixel formats most commonly used.
/// </remarks>
internal sealed class PixelFormat2
{
	/// <summary>
	/// A grayscale pixel format with an 8 bits gray channel and an 8 bits alpha channel.
	/// </summary>
	public static readonly PixelFormat2 GrayAlpha = new PixelFormat2(new int[] { 8, 8 },
		od.Grayscale, ResourceCache.Lookup(596802388), false);

	/// <summary>
	/// A grayscale 8 bits per pixel format.
	/// </summary>
	public static PixelFormat2 Gray8 = new PixelFormat2(new int[] { 8 },
		od.Grayscale, ResourceCache.Lookup(596802369), false);

	/// <summary>
	/// A 32 bpp - formatted as 8 bits per channel for Blue, Green, Red and Alpha - pixel format.
	/// </summary>
	private readonly static PixelFormat2 bgra32 = new PixelFormat2(new int[] { 8, 8, 8, 8 },
		od.Bgr, ResourceCache.Lookup(596802225), false);

	/// <summary>
	/// A 32 bpp - formatted as 8 bits per channel for Cyan, Magenta, Yellow and Black - pixel format.
	/// </summary>
	private readonly static PixelFormat2 cmyk32 = new PixelFormat2(new int[] { 8, 8, 8, 8 },
		od.Cmyk, ResourceCache.Lookup(596802208), false);

	/// <summary>
	/// A 24 bpp - formatted as 8 bits per channel for Blue, Green and Red - pixel format.
	/// </summary>
	private readonly static PixelFormat2 bgr24 = new PixelFormat2(new int[] { 8, 8, 8 },
		od.Bgr, ResourceCache.Lookup(596802199), false);

	/// <summary>
	/// A 16 bpp pixel format with 5 bits for each of Blue, Green and Red and 1 bit for Alpha.
	/// </summary>
	private readonly static PixelFormat2 bgr555 = new PixelFormat2(new int[] { 5, 5, 5, 1 },
		od.Bgr, ResourceCache.Lookup(596802182), false);

	/// <summary>
	/// A 16 bpp pixel format with 5 bits for Blue, 6 bits for Green and 5 bits for Red.
	/// </summary>
	private readonly static PixelFormat2 bgr565 = new PixelFormat2(new int[] { 5, 6, 5 },
		od.Bgr, ResourceCache.Lookup(596802292), false);

	/// <summary>
	/// An indexed 8bpp pixel format.
	/// </summary>
	private readonly static PixelFormat2 indexed8 = new PixelFormat2(new int[] { 8 },
		od.Bgr, ResourceCache.Lookup(596802274), true);

	/// <summary>
	/// An indexed 4bpp pixel format.
	/// </summary>
	private readonly static PixelFormat2 indexed4 = new PixelFormat2(new int[] { 4 },
		od.Bgr, ResourceCache.Lookup(596802271), true);

	/// <summary>
	/// An indexed 2bpp pixel format.
	/// </summary>
	private readonly static PixelFormat2 indexed2 = new PixelFormat2(new int[] { 2 },
                   od.Bgr, ResourceCache.Lookup(596802248), true);

	/// <summary>
	/// An indexed 1bpp pixel format.
	/// </summary>
	private readonly static PixelFormat2 indexed1 = new PixelFormat2(new int[] { 1 },
                od.Bgr, ResourceCache.Lookup(596802085), true);

	/// <summary>
	/// A 24 bpp - formatted as 8 bits per channel for YCbCr color space - pixel format.
	/// </summary>
	private readonly static PixelFormat2 yCbCr24 = new PixelFormat2(new int[] { 8, 8, 8 },
             od.YCbCr, ResourceCache.Lookup(596802078), false);

	/// <summary>
	/// A 32 bpp - formatted as 8 bits per channel for the YCCK color space - pixel format.
	/// </summary>
	private readonly static PixelFormat2 ycck32 = new PixelFormat2(new int[] { 8, 8, 8, 8 },
		od.Ycck, ResourceCache.Lookup(596802050), false);

	/// <summary>
	/// A 32 bpp - formatted as 8 bits per channel for Red, Green, Blue and Alpha - pixel format.
	/// </summary>
	private readonly static PixelFormat2 rgba32 = new PixelFormat2(new int[] { 8, 8, 8, 8 },
        od.Rgb, ResourceCache.Lookup(596802057), false);

	/// <summary>
	/// A 24 bpp - formatted as 8 bits per channel for Red, Green and Blue - pixel format.
	/// </summary>
	private readonly static PixelFormat2 rgb24 = new PixelFormat2(new int[] { 8, 8, 8 },
        od.Rgb, ResourceCache.Lookup(596802169), false);

	/// <summary>
	/// A grayscale pixel format with an 8 bits gray channel and an 8 bits alpha channel.
	/// </summary>
	private readonly static PixelFormat2 gray8Alpha = new PixelFormat2(new int[] { 8, 8 },
        od.Grayscale, ResourceCache.Lookup(596802152), false);

	/// <summary>
	/// A grayscale pixel format with one 32 bits channel.
	/// </summary>
	private static readonly PixelFormat2 gray32 = new PixelFormat2(new int[] { 32 },
		od.Grayscale, ResourceCache.Lookup(596802126), false);

	/// <summary>
	/// Initializes a new instance of the <c>PixelFormat2</c> class according to specified parameters.
	/// </summary>
	/// 
	/// <param name="BitsPerChannel">
	/// An Int32 array that expresses the bit-depth of each channel of this pixel format.
	/// </param>
	/// 
	/// <param name="CSType">
	/// The color space in which colors are represented by this pixel format.
	/// </param>
	/// 
	/// <param name="Name">
	/// A String containing the name of this pixel format.
	/// </param>
	/// 
	/// <param name="isIndexed">
	///	A Boolean value specifying whether this pixel format is considered an indexed format.
	/// </param>
	internal PixelFormat2(int[] BitsPerChannel,
		od CSType, string Name = null, bool isIndexed = false)
	{
		// The array is kept as passed, so a caller that changes it afterwards also changes
		// ChannelCount, but not the stored bit total or description.
		this.channelBits = BitsPerChannel;
		this.colorSpace = CSType;
		this.name = Name ?? CSType.ToString();
		this.Indexed = isIndexed;
		this.bitsPerPixel = 0;

		// The description is the identity of a format: ==, != and Equals compare it, and
		// GetHashCode hashes it. It is the name, a separator, then each depth with separators only
		// between depths. A null name adds nothing to it, even though name itself falls back to
		// the colour space text. Colour space and the indexed flag are not part of it, so two
		// formats with the same name and depths are equal.
		this.description = Name + ResourceCache.Lookup(596802428);
		for (int i = 0; i < BitsPerChannel.Length; i++)
		{
			// The total is the plain sum of the depths; for example {5, 5, 5, 1} gives 16 and {8,
			// 8, 8, 8} gives 32.
			this.bitsPerPixel += BitsPerChannel[i];
			this.description += BitsPerChannel[i].ToString();

			// This check keeps a separator from following the last depth.
			if (i < BitsPerChannel.Length - 1)
				this.description += ResourceCache.Lookup(596711145);
		}
	}

	/// <summary>
	/// Gets a pixel format with 4 channels (each of 8 bits) for Blue, Green, Red and Alpha, in Bgr color space.
	/// </summary>
	public static PixelFormat2 GetBgra32()
	{
		return bgra32;
	}

	/// <summary>
	/// Gets a 32 bpp pixel format with 4 channels (each of 8 bits) for Cyan, Magenta, Yellow and Black, in CMYK color space.
	/// </summary>
	public static PixelFormat2 GetCmyk32()
	{
		return cmyk32;
	}

	/// <summary>
	/// Gets a new 40 bpp pixel format with 5 channels of 8 bits each, in CMYK color space.
	/// </summary>
	public static PixelFormat2 GetCmyk40()
	{
		// Unlike GetCmyk32, this builds a new instance on every call. It reuses the CMYK name, so
		// it differs from cmyk32 only by its fifth depth.
		return new PixelFormat2(new int[] { 8, 8, 8, 8, 8 }, od.Cmyk, ResourceCache.Lookup(596802208), false);
	}

	/// <summary>
	/// Gets a 24 bpp pixel format with 3 channels (each of 8 bits) for Blue, Green and Red, in Bgr color space.
	/// </summary>
	public static PixelFormat2 GetBgr24()
	{
		return bgr24;
	}

	/// <summary>
	/// Gets a 16 bpp pixel format with 5 bits for each of Blue, Green and Red and 1 bit for Alpha, in Bgr color space.
	/// </summary>
	public static PixelFormat2 GetBgr555()
	{
		return bgr555;
	}

	/// <summary>
	/// Gets a 16 bpp pixel format with 5 bits for Blue, 6 bits for Green and 5 bits for Red, in Bgr color space.
	/// </summary>
	public static PixelFormat2 GetBgr565()
	{
		return bgr565;
	}

	/// <summary>
	/// Gets an 8 bpp indexed pixel format.
	/// </summary>
	public static PixelFormat2 GetIndexed8()
	{
		return indexed8;
	}

	/// <summary>
	/// Gets a 4 bpp indexed pixel format.
	/// </summary>
	public static PixelFormat2 GetIndexed4()
	{
		return indexed4;
	}

	/// <summary>
	/// Gets a 2 bpp indexed pixel format.
	/// </summary>
	public static PixelFormat2 GetIndexed2()
	{
		return indexed2;
	}

	/// <summary>
	/// Gets a 1 bpp indexed pixel format.
	/// </summary>
	public static PixelFormat2 GetIndexed1()
	{
		return indexed1;
	}

	/// <summary>
	/// Gets a 24 bpp pixel format with 3 channels (each of 8 bits) for Y, Cb and Cr, in YCbCr color space.
	/// </summary>
	public static PixelFormat2 GetYCbCr24()
	{
		return yCbCr24;
	}

	/// <summary>
	/// Gets a 32 bpp pixel format with 4 channels (each of 8 bits), in YCCK color space.
	/// </summary>
	public static PixelFormat2 GetYcck32()
	{
		return ycck32;
	}

	/// <summary>
	/// Gets a 32 bpp pixel format with 4 channels (each of 8 bits) for Red, Green, Blue and Alpha, in Rgb color space.
	/// </summary>
	public static PixelFormat2 GetRgba32()
	{
		return rgba32;
	}

	/// <summary>
	/// Gets a 24 bpp pixel format with 3 channels (each of 8 bits) for Red, Green and Blue, in Rgb color space.
	/// </summary>
	public static PixelFormat2 GetRgb24()
	{
		return rgb24;
	}

	/// <summary>
	/// Gets a 16 bpp grayscale pixel format with an 8 bits gray channel and an 8 bits alpha channel.
	/// </summary>
	public static PixelFormat2 GetGray8Alpha()
	{
		return gray8Alpha;
	}

	/// <summary>
	/// Returns the color space of this pixel format.
	/// </summary>
	public od ColorSpace()
	{
		return this.colorSpace;
	}

	/// <summary>
	/// Returns an integer value representing the bit-depth of this pixel format.
	/// </summary>
	public int BitsPerPixel()
	{
		return this.bitsPerPixel;
	}

	/// <summary>
	/// Returns an integer value representing the number of channels contained in this 
	/// pixel format.
	/// </summary>
	public int ChannelCount()
	{
		return this.channelBits.Length;
	}

	/// <summary>
	/// Return an Int32 array that contains the number of bits used to express each
	/// channel of this pixel format.
	/// </summary>
	public int[] GetChannelDepths()
	{
		// The copy protects the shared presets: a caller that changes the returned array cannot
		// alter a format other code also holds.
		int[] bits = new int[this.channelBits.Length];
		Array.Copy(this.channelBits, bits, this.channelBits.Length);
		return bits;
	}

	/// <summary>
	/// Returns the name of this pixel format.
	/// </summary>
	/// <returns>A String object containing the name of this pixel format instance.</returns>
	public string GetName()
	{
		return this.name;
	}

	/// <summary>
	/// Gets a grayscale pixel format with one 32 bits channel.
	/// </summary>
	internal static PixelFormat2 GetGray32()
	{
		return gray32;
	}

	/// <summary>
	/// Contains the bit depth of each channel of this pixel format.
	/// </summary>
	private readonly int[] channelBits;

	/// <summary>
	/// Contains the color space of this pixel format.
	/// </summary>
	private readonly od colorSpace;

	/// <summary>
	/// Contains the ToString return value for this pixel format.
	/// </summary>
	private readonly string description;

	/// <summary>
	/// Contains the total number of channel bits specified for this
	/// pixel format instance.
	/// </summary>
	private readonly int bitsPerPixel;

	/// <summary>
	/// Contains the friendly name for this pixel format.
	/// </summary>
	private readonly string name;

	/// <summary>
	/// A Boolean property value indicating whether this pixel format is indexed.
	/// </summary>
	internal bool Indexed
	{
		// The setter is private and is assigned only in the constructor, so the flag is fixed per
		// instance.
		get { return this.isIndexed; }
		private set { this.isIndexed = value; }
	}

	private bool isIndexed;

	/// <summary>
	/// Returns the number of bytes occupied by a single pixel belonging to an image of this pixel format.
	/// </summary>
	internal int BytesPerPixel()
	{
		// This rounds up to whole bytes: 1, 2 and 4 bpp give 1, 12 bpp gives 2, 16 gives 2 and 24
		// gives 3. Sub-byte indexed formats are therefore counted as one byte per pixel.
		return (BitsPerPixel() + 7) / 8;
	}

	/// <summary>
	/// Determines whether two specified pixel format objects have different values.
	/// </summary>
	/// 
	/// <param name="Left">
	/// A pixel format object or null reference.
	/// </param>
	/// 
	/// <param name="Right">
	/// A pixel format object or null reference.
	/// </param>
	/// 
	/// <returns>
	/// True if <c>Left</c> and <c>Right</c> are not equivalent; otherwise, false.
	/// </returns>
	public static bool operator !=(PixelFormat2 Left, PixelFormat2 Right)
	{
		// This is defined through == so that null handling lives in one place.
		return !(Left == Right);
	}

	/// <summary>
	/// Determines whether two specified pixel format objects have the same value.
	/// </summary>
	/// 
	/// <param name="Left">
	/// A pixel format object or null reference.
	/// </param>
	/// 
	/// <param name="Right">
	/// A pixel format object or null reference.
	/// </param>
	/// 
	/// <returns>
	/// True if Left and Right are equivalent or both null; otherwise, false.
	/// </returns>
	public static bool operator ==(PixelFormat2 Left, PixelFormat2 Right)
	{
		bool returnValue = false;

		// The casts to object keep the null checks from calling this operator again and recursing.
		// When exactly one side is null, the result stays false.
		if ((object)Left != null && (object)Right != null)
			returnValue = Left.description == Right.description;
		else if ((object)Left == null && (object)Right == null)
			returnValue = true;

		return returnValue;
	}

	/// <summary>
	/// Gets a grayscale pixel format with one channel.
	/// </summary>
	/// 
	/// <param name="BitsPerChannel">
	/// Number of bits-per-channel used by this pixel format.
	/// </param>
	/// 
	public static PixelFormat2 CreateGray(int BitsPerChannel)
	{
		// Only depth 8 returns the shared Gray8 instance; any other depth builds a new one on each
		// call. Compare formats with == or Equals, not by reference.
		if (BitsPerChannel == 8)
			return Gray8;

		return new PixelFormat2(new int[] { BitsPerChannel }, od.Grayscale, ResourceCache.Lookup(596802369), false);
	}

	/// <summary>
	/// Gets a grayscale pixel format with a gray and an alpha channel of the same depth.
	/// </summary>
	/// 
	/// <param name="BitsPerBlueGreenRedAlpha">
	/// Number of bits-per-channel used by this pixel format.
	/// </param>
	/// 
	public static PixelFormat2 CreateGrayAlpha(int BitsPerBlueGreenRedAlpha)
	{
		return PixelFormat2.CreateGrayAlpha(BitsPerBlueGreenRedAlpha, BitsPerBlueGreenRedAlpha);
	}

	/// <summary>
	/// Gets a grayscale pixel format with a gray and an alpha channel.
	/// </summary>
	/// 
	/// <param name="GrayscaleBits">
	/// Number of bits-per-channel used by a Grayscale channel of this pixel format.
	/// </param>
	/// 
	/// <param name="GrayscaleAlphaBits">
	/// Number of bits-per-channel used by an Alpha channel of this pixel format.
	/// </param>
	/// 
	public static PixelFormat2 CreateGrayAlpha(int GrayscaleBits, int GrayscaleAlphaBits)
	{
		// The 8/8 case returns gray8Alpha, the private preset, not the public GrayAlpha field.
		if (GrayscaleBits == 8 && GrayscaleAlphaBits == 8)
			return gray8Alpha;

		return new PixelFormat2(new int[] { GrayscaleBits, GrayscaleAlphaBits }, od.Grayscale, ResourceCache.Lookup(596802983), false);
	}

	/// <summary>
	/// Gets an Rgb pixel format whose channels have the same depth.
	/// </summary>
	/// 
	/// <param name="BlueGreenRedAlphaBits">
	/// Number of bits-per-channel used by each Red, Green and Blue channel of this pixel format.
	/// </param>
	/// 
	public static PixelFormat2 CreateRgb(int BlueGreenRedAlphaBits)
	{
		// A depth of 8 returns the shared rgb24; any other depth gets three channels of that
		// depth.
		if (BlueGreenRedAlphaBits == 8)
			return rgb24;

		return new PixelFormat2(new int[] { BlueGreenRedAlphaBits, BlueGreenRedAlphaBits, BlueGreenRedAlphaBits }, od.Rgb, ResourceCache.Lookup(596802960), false);
	}

	/// <summary>
	/// Gets an Rgb pixel format.
	/// </summary>
	/// 
	/// <param name="BlueBits">
	/// Number of bits-per-channel used by the first channel of this pixel format.
	/// </param>
	/// 
	/// <param name="GreenBits">
	/// Number of bits-per-channel used by the Green channel of this pixel format.
	/// </param>
	/// 
	/// <param name="RedBits">
	/// Number of bits-per-channel used by the third channel of this pixel format.
	/// </param>
	/// 
	public static PixelFormat2 CreateRgb(int BlueBits, int GreenBits, int RedBits)
	{
		// The shared preset is returned only when all three depths are 8; any other mix builds a
		// new instance.
		if (BlueBits == 8 && GreenBits == 8 && RedBits == 8)
			return rgb24;

		return new PixelFormat2(new int[] { BlueBits, GreenBits, RedBits }, od.Rgb, ResourceCache.Lookup(596802960), false);
	}

	/// <summary>
	/// Gets an Rgb pixel format with alpha whose channels have the same depth.
	/// </summary>
	/// 
	/// <param name="BlueGreenRedAlphaBits">
	/// Number of bits-per-channel used by each Red, Green, Blue and Alpha channel of this pixel format.
	/// </param>
	/// 
	public static PixelFormat2 CreateRgba(int BlueGreenRedAlphaBits)
	{
		// A depth of 8 returns the shared rgba32; any other depth gets four channels of that
		// depth.
		if (BlueGreenRedAlphaBits == 8)
			return rgba32;

		return new PixelFormat2(new int[] { BlueGreenRedAlphaBits, BlueGreenRedAlphaBits, BlueGreenRedAlphaBits, BlueGreenRedAlphaBits }, od.Rgb, ResourceCache.Lookup(596802950), false);
	}

	/// <summary>
	/// Gets an Rgb pixel format with alpha.
	/// </summary>
	/// 
	/// <param name="BlueBits">
	/// Number of bits-per-channel used by the first channel of this pixel format.
	/// </param>
	/// 
	/// <param name="GreenBits">
	/// Number of bits-per-channel used by the Green channel of this pixel format.
	/// </param>
	/// 
	/// <param name="RedBits">
	/// Number of bits-per-channel used by the third channel of this pixel format.
	/// </param>
	/// 
	/// <param name="AlphaBits">
	/// Number of bits-per-channel used by the Alpha channel of this pixel format.
	/// </param>
	/// 
	public static PixelFormat2 CreateRgba(int BlueBits, int GreenBits, int RedBits, int AlphaBits)
	{
		if (BlueBits == 8 && GreenBits == 8 && RedBits == 8 && AlphaBits == 8)
			return rgba32;

		return new PixelFormat2(new int[] { BlueBits, GreenBits, RedBits, AlphaBits }, od.Rgb, ResourceCache.Lookup(596802950), false);
	}

	/// <summary>
	/// Gets an indexed pixel format for the given depth.
	/// </summary>
	/// <param name="BitsPerChannel">The number of bits per channel</param>
	public static PixelFormat2 CreateIndexed(int BitsPerChannel)
	{
		switch (BitsPerChannel)
		{
			case 1:
				return indexed1;
			case 2:
				return indexed2;
			case 4:
				return indexed4;
			case 8:
				return indexed8;
		}
		// Depths 1, 2, 4 and 8 map to the shared indexed presets. Any other depth builds a new
		// instance whose name is made from the depth.
		return new PixelFormat2(new int[] { BitsPerChannel }, od.Bgr, ResourceCache.Lookup(596802957) + BitsPerChannel.ToString() + ResourceCache.Lookup(596803066), true);
	}

	/// <summary>
	/// Gets a Bgr pixel format with alpha whose channels have the same depth.
	/// </summary>
	/// 
	/// <param name="BlueGreenRedAlphaBits">Number of bits-per-channel used by each of the Blue, Green, Red and Alpha channels of this pixel format.</param>
	/// 
	public static PixelFormat2 CreateBgra(int BlueGreenRedAlphaBits)
	{
		if (BlueGreenRedAlphaBits == 8)
			return bgra32;

		// Any depth other than 8 builds a new four-channel Bgr format on each call.
		return new PixelFormat2(new int[] { BlueGreenRedAlphaBits, BlueGreenRedAlphaBits, BlueGreenRedAlphaBits, BlueGreenRedAlphaBits }, od.Bgr, ResourceCache.Lookup(596803040), false);
	}

	/// <summary>
	/// Gets a Bgr pixel format whose channels have the same depth.
	/// </summary>
	public static PixelFormat2 CreateBgr(int BlueGreenRedAlpha)
	{
		if (BlueGreenRedAlpha == 8)
			return bgr24;

		// Any depth other than 8 builds a new three-channel Bgr format on each call.
		return new PixelFormat2(new int[] { BlueGreenRedAlpha, BlueGreenRedAlpha, BlueGreenRedAlpha }, od.Bgr, ResourceCache.Lookup(596803031), false);
	}

	/// <summary>
	/// Gets a YCbCr pixel format whose channels have the same depth.
	/// </summary>
	public static PixelFormat2 CreateYCbCr(int YCbCrBits)
	{
		if (YCbCrBits == 8)
			return yCbCr24;

		// Any depth other than 8 builds a new instance under the same name as yCbCr24, so it
		// differs only by its depths.
		return new PixelFormat2(new int[] { YCbCrBits, YCbCrBits, YCbCrBits }, od.YCbCr, ResourceCache.Lookup(596802078), false);
	}

	/// <summary>
	/// Gets a YCbCr pixel format.
	/// </summary>
	/// 
	/// <param name="YBits">
	/// Number of bits-per-channel used by the Y channel of this pixel format.
	/// </param>
	/// 
	/// <param name="CbBits">
	/// Number of bits-per-channel used by the Cb channel of this pixel format.
	/// </param>
	/// 
	/// <param name="CrBits">
	/// Number of bits-per-channel used by the Cr channel of this pixel format.
	/// </param>
	/// 
	public static PixelFormat2 CreateYCbCr(int YBits, int CbBits, int CrBits)
	{
		if (YBits == 8 && CbBits == 8 && CrBits == 8)
			return yCbCr24;

		// The shared preset is returned only when all three depths are 8; any other mix builds a
		// new instance.
		return new PixelFormat2(new int[] { YBits, CbBits, CrBits }, od.YCbCr, ResourceCache.Lookup(596802078), false);
	}

	/// <summary>
	/// Gets a CMYK pixel format whose channels have the same depth.
	/// </summary>
	/// 
	/// <param name="CiaBits">
	/// Number of bits-per-channel used by each Cyan, Magenta, Yellow and Black channel of this pixel format.
	/// </param>
	/// 
	public static PixelFormat2 CreateCmyk(int CiaBits)
	{
		if (CiaBits == 8)
			return cmyk32;

		// Any depth other than 8 builds a new instance under the cmyk32 name, so only the depths
		// tell them apart.
		return new PixelFormat2(new int[] { CiaBits, CiaBits, CiaBits, CiaBits }, od.Cmyk, ResourceCache.Lookup(596802208), false);
	}

	/// <summary>
	/// Gets a CMYK pixel format.
	/// </summary>
	/// 
	/// <param name="CyanBits">
	/// Number of bits-per-channel used by the Cyan channel of this pixel format.
	/// </param>
	/// 
	/// <param name="MagentaBits">
	/// Number of bits-per-channel used by the Magenta channel of this pixel format.
	/// </param>
	/// 
	/// <param name="YellowBits">
	/// Number of bits-per-channel used by the Yellow channel of this pixel format.
	/// </param>
	/// 
	/// <param name="BlackBits">
	/// Number of bits-per-channel used by the Black channel of this pixel format.
	/// </param>
	/// 
	public static PixelFormat2 CreateCmyk(int CyanBits, int MagentaBits, int YellowBits, int BlackBits)
	{
		if (CyanBits == 8 && MagentaBits == 8 && YellowBits == 8 && BlackBits == 8)
			return cmyk32;

		// The shared preset is returned only when all four depths are 8; any other mix builds a
		// new instance.
		return new PixelFormat2(new int[] { CyanBits, MagentaBits, YellowBits, BlackBits }, od.Cmyk, ResourceCache.Lookup(596802208), false);
	}

	/// <summary>
	/// Gets a CMYK pixel format with an alpha channel.
	/// </summary>
	/// 
	/// <param name="CyanBits">
	/// Number of bits-per-channel used by the Cyan channel of this pixel format.
	/// </param>
	/// 
	/// <param name="MagentaBits">
	/// Number of bits-per-channel used by the Magenta channel of this pixel format.
	/// </param>
	/// 
	/// <param name="YellowBits">
	/// Number of bits-per-channel used by the Yellow channel of this pixel format.
	/// </param>
	/// 
	/// <param name="BlackBits">
	/// Number of bits-per-channel used by the Black channel of this pixel format.
	/// </param>
	/// 
	/// <param name="AlphaBits">
	/// Number of bits-per-channel used by the Alpha channel of this pixel format.
	/// </param>
	public static PixelFormat2 CreateCmyk(int CyanBits, int MagentaBits, int YellowBits, int BlackBits, int AlphaBits)
	{
		// There is no preset shortcut here; every call builds a new five-channel format.
		return new PixelFormat2(new int[] { CyanBits, MagentaBits, YellowBits, BlackBits, AlphaBits }, od.Cmyk, ResourceCache.Lookup(596803037), false);
	}

	/// <summary>
	/// Gets a YCCK pixel format whose channels have the same depth.
	/// </summary>
	/// 
	/// <param name="YCCKBits">
	/// Number of bits-per-channel used by each Y, Cb, Cr and K channel of this pixel format.
	/// </param>
	/// 
	public static PixelFormat2 CreateYcck(int YCCKBits)
	{
		if (YCCKBits == 8)
			return ycck32;

		// Any depth other than 8 builds a new instance under the ycck32 name.
		return new PixelFormat2(new int[] { YCCKBits, YCCKBits, YCCKBits, YCCKBits }, od.Ycck, ResourceCache.Lookup(596802050), false);
	}

	/// <summary>
	/// Creates a new CIE Lab pixel format.
	/// </summary>
	/// 
	/// <param name="LChannelBits">
	/// Number of bits-per-channel used by the L channel of this pixel format.
	/// </param>
	/// 
	/// <param name="aChannelBits">
	/// Number of bits-per-channel used by the a channel of this pixel format.
	/// </param>
	/// 
	/// <param name="bChannelBits">
	/// Number of bits-per-channel used by the b channel of this pixel format.
	/// </param>
	/// 
	public static PixelFormat2 CreateCieLab(int LChannelBits, int aChannelBits, int bChannelBits)
	{
		// Every call builds a new instance; no Lab preset is shared.
		return new PixelFormat2(new int[] { LChannelBits, aChannelBits, bChannelBits }, od.CieLab, ResourceCache.Lookup(596803009), false);
	}

	/// <summary>
	/// Determines whether the specified Object is equal to the current pixel format instance.
	/// </summary>
	/// <param name="Value">The Object to compare with the current pixel format instance.</param>
	/// <returns>True if <c>Value</c> is equal to the current pixel format instance, otherwise False.</returns>
	public override bool Equals(object Value)
	{
		bool returnValue = false;

		// This uses the same rule as ==. A null value or an object of another type gives false.
		if (Value is PixelFormat2) returnValue = ((PixelFormat2)Value).description == this.description;
		return returnValue;
	}

	/// <summary>
	/// Returns the hashcode for this pixel format instance.
	/// </summary>
	/// <returns>A 32-bit signed integer that is the hash code for this pixel format instance.</returns>
	public override int GetHashCode()
	{
		// The hash comes from the same description Equals compares, so equal formats always hash
		// alike.
		return this.description.GetHashCode();
	}

	/// <summary>
	/// Returns a String that represents the pixel format.
	/// </summary>
	/// <returns>A string that represents the pixel format.</returns>
	public override string ToString()
	{
		return this.description;
	}
}
