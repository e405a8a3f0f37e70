using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;

/// <summary>
/// Tag predicates used while exporting a TIFF block. Only tag ids are compared, never tag values.
/// </summary>
internal sealed class TiffTagFilter
	: TiffBitsPerSampleBlock
{
	private static ItemMatcher<TiffDataType> m_noLongerDefault;
	private static ItemMatcher<TiffDataType> m_needDefault;

	#region Constructors and Destructors

	public TiffTagFilter(Aspose.PSD.RasterImage image, Aspose.PSD.ImageOptions.TiffOptions options, Aspose.PSD.Rectangle rectangle)
		: base(image, options, rectangle)
	{
	}

	#endregion

	#region Methods
	/// <summary>
	/// Determines whether the specified tag is the photometric interpretation tag.
	/// </summary>
	/// <param name="el">The tag.</param>
	/// <returns>
	///   <c>true</c> if the tag is the photometric interpretation tag; otherwise, <c>false</c>.
	/// </returns>
	private static bool IsPhotometricTag(TiffDataType el)
	{
		// A tag matches by id alone, so any tag with this id passes whatever data it carries.
		return el.TagId == TiffTags.Photometric;
	}

	/// <summary>
	/// Determines whether the specified tag is the color map tag.
	/// </summary>
	/// <param name="el">The tag.</param>
	/// <returns>
	///   <c>true</c> if the tag is the color map tag; otherwise, <c>false</c>.
	/// </returns>
	private static bool IsColorMapTag(TiffDataType el)
	{
		return el.TagId == TiffTags.ColorMap;
	}
	#endregion
}
