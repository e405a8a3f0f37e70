/// <summary>
/// Splits the fields packed into an EMF+ pixel format value. The low byte is the bits per pixel,
/// the next byte is an index, and bits 16 to 21 are flags for indexed, GDI, alpha, premultiplied,
/// extended and canonical. For example, 0x00030818 gives 24 bits per pixel and index 8, with the
/// indexed and GDI flags set. Each flag test uses &gt; 0, which works because every mask is below
/// the sign bit.
/// </summary>
[SingleUse]
internal static class PixelFormatBits
{
	[SingleUse]
	public static int GetBitsPerPixel(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPixelFormat pixelFormat)
	{
		return (int)pixelFormat & 0xFF;
	}

	[SingleUse]
	public static int GetPixelFormatIndex(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPixelFormat pixelFormat)
	{
		return ((int)pixelFormat & 0xFF00) >> 8;
	}

	[SingleUse]
	public static bool IsIndexed(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPixelFormat pixelFormat)
	{
		return ((int)pixelFormat & 0x10000) > 0;
	}

	[SingleUse]
	public static bool IsGdi(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPixelFormat pixelFormat)
	{
		return ((int)pixelFormat & 0x20000) > 0;
	}

	[SingleUse]
	public static bool HasAlpha(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPixelFormat pixelFormat)
	{
		return ((int)pixelFormat & 0x40000) > 0;
	}

	[SingleUse]
	public static bool IsPremultiplied(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPixelFormat pixelFormat)
	{
		return ((int)pixelFormat & 0x80000) > 0;
	}

	[SingleUse]
	public static bool IsExtended(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPixelFormat pixelFormat)
	{
		return ((int)pixelFormat & 0x100000) > 0;
	}

	[SingleUse]
	public static bool IsCanonical(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPixelFormat pixelFormat)
	{
		return ((int)pixelFormat & 0x200000) > 0;
	}
}
