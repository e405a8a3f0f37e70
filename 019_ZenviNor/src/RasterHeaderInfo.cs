/// <summary>
/// Holds a raster header's photometric, dimension and colour-space objects, plus its width, height,
/// bit depth and compression code. The constructor sets every value once through private setters,
/// and afterwards the values are only read, so an instance does not change. Object fields are
/// stored by reference, not checked for null.
/// </summary>
internal sealed class RasterHeaderInfo
{
	private PhotometricInterpretation3 baseInfo;

	private DimensionInfo dimensions;

	private ColorSpace2 colorInfo;

	/// <summary>
	/// Width, height and bit depth are ushort values, each in the range 0 to 65535.
	/// </summary>
	private ushort pixelWidth;

	private ushort pixelHeight;

	private ushort bitsPerPixel;

	private ushort compressionCode;

	/// <summary>
	/// Stores each argument as given, with no validation, so zero sizes and any compression code
	/// are accepted.
	/// </summary>
	public RasterHeaderInfo(PhotometricInterpretation3 photometric, DimensionInfo dimensionInfo, ColorSpace2 colorSpace, ushort width, ushort height, ushort bits, ushort compression)
	{
		SetBaseInfo(photometric);
		SetDimensions(dimensionInfo);
		SetColorInfo(colorSpace);
		SetPixelWidth(width);
		SetPixelHeight(height);
		SetBitsPerPixel(bits);
		SetCompressionCode(compression);
	}

	public PhotometricInterpretation3 GetBaseInfo()
	{
		return baseInfo;
	}

	private void SetBaseInfo(PhotometricInterpretation3 value)
	{
		baseInfo = value;
	}

	public DimensionInfo GetDimensions()
	{
		return dimensions;
	}

	private void SetDimensions(DimensionInfo value)
	{
		dimensions = value;
	}

	public ColorSpace2 GetColorInfo()
	{
		return colorInfo;
	}

	private void SetColorInfo(ColorSpace2 value)
	{
		colorInfo = value;
	}

	public ushort GetPixelWidth()
	{
		return pixelWidth;
	}

	private void SetPixelWidth(ushort value)
	{
		pixelWidth = value;
	}

	public ushort GetPixelHeight()
	{
		return pixelHeight;
	}

	private void SetPixelHeight(ushort value)
	{
		pixelHeight = value;
	}

	public ushort GetBitsPerPixel()
	{
		return bitsPerPixel;
	}

	private void SetBitsPerPixel(ushort value)
	{
		bitsPerPixel = value;
	}

	public ushort GetCompressionCode()
	{
		return compressionCode;
	}

	private void SetCompressionCode(ushort value)
	{
		compressionCode = value;
	}
}
