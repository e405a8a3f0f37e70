/// <summary>
///     Creates TIFF image instances.
/// </summary>
internal sealed class RasterImageLoader3 : IEntityFactory2
{
	/// <summary>
	///     Returns newly created instance.
	/// </summary>
	/// <param name="sc">
	///     The stream container.
	/// </param>
	/// <param name="r">
	///     The source image.
	/// </param>
	/// <param name="index">
	///     The index.
	/// </param>
	/// <param name="reserved">
	///     The reserved value.
	/// </param>
	/// <returns>
	///     New TIFF image instance, or null if the source is not TIFF options.
	/// </returns>
	public CadRasterImage2 Create(ZenviNor.StreamContainer sc, ImageBase r, int index, int reserved)
	{
		// Any source that is not TiffImageOptions yields null rather than an exception, so callers
		// must check the result.
		TiffImageOptions erpWmfRecord = r as TiffImageOptions;
		CadRasterImage2 result = null;
		if (erpWmfRecord != null)
			result = new TiffImage(new TiffRasterImage(erpWmfRecord, index, reserved));
		return result;
	}
}
