/*
 * Assembles the TIFF tag list for output. Each lifecycle hook sets one field on this builder's own
 * TiffOptions, which start as an uncompressed black-and-white preset, and appends the matching tag
 * to GetDataTypes(). The page hooks take width and height from the current bounds. The other hooks
 * copy the value from GetTiffOptions() when that tag is present there, and otherwise use a fixed
 * default. Tags appear in the order the hooks are called.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal class TiffTagBuilder : ImageConverterBase {
	private TiffOptions tiffOptions;

	/// <summary>
	/// The options argument goes only to the base class; the tag values are written into a separate
	/// preset instance.
	/// </summary>
	public TiffTagBuilder(RasterImage image, TiffOptions options, Rectangle bounds) : base(image, options, bounds) => this.SetOptions(new TiffOptions(TiffExpectedFormat.TiffNoCompressionBw));

	protected TiffOptions GetOptions() => this.tiffOptions;

	/// <summary>
	/// Null options are rejected, so later GetOptions calls always return an instance.
	/// </summary>
	protected void SetOptions(TiffOptions options) {
		ExceptionHelper.RequireNotNull(options, StringDecoder.DecodeString(312690325), null);
		this.tiffOptions = options;
	}

	public override void OnBeginPage() {
		var bounds = GetBounds();
		var options = this.GetOptions();
		// The bounds width is cast to uint, as the TIFF field requires.
		options.ImageWidth = (uint) bounds.Width;
		var tag = options.GetTagByType(TiffTags.ImageWidth);
		GetDataTypes().Add(tag);
	}

	public override void OnEndPage() {
		var bounds = GetBounds();
		var options = this.GetOptions();
		options.ImageLength = (uint) bounds.Height;
		var tag = options.GetTagByType(TiffTags.ImageLength);
		GetDataTypes().Add(tag);
	}

	public override void OnEndStrip() {
		var source = GetTiffOptions();
		// Without a source Compression tag, the output declares no compression.
		var compression = TiffCompressions.None;
		if (source.IsTagPresent(TiffTags.Compression)) compression = source.Compression;
		var options = this.GetOptions();
		options.Compression = compression;
		var tag = options.GetTagByType(TiffTags.Compression);
		GetDataTypes().Add(tag);
	}

	public override void OnBeginTile() {
		var source = GetTiffOptions();
		// The default photometric interpretation is MinIsWhite.
		var photometric = TiffPhotometrics.MinIsWhite;
		if (source.IsTagPresent(TiffTags.Photometric)) photometric = source.Photometric;
		var options = this.GetOptions();
		options.Photometric = photometric;
		var tag = options.GetTagByType(TiffTags.Photometric);
		GetDataTypes().Add(tag);
	}

	public override void OnEndTile() {
		var source = GetTiffOptions();
		// The fallback is a one-element array holding offset zero.
		var offsets = new ulong[1];
		if (source.IsTagPresent(TiffTags.StripOffsets)) offsets = source.StripOffsets;
		var options = this.GetOptions();
		options.StripOffsets = offsets;
		var tag = options.GetTagByType(TiffTags.StripOffsets);
		GetDataTypes().Add(tag);
	}

	public override void OnWriteHeader() {
		var source = GetTiffOptions();
		// In TIFF, RowsPerStrip of 2^32-1 means the whole image forms one strip.
		var rowsPerStrip = uint.MaxValue;
		if (source.IsTagPresent(TiffTags.RowsPerStrip)) rowsPerStrip = source.RowsPerStrip;
		var options = this.GetOptions();
		options.RowsPerStrip = rowsPerStrip;
		var tag = options.GetTagByType(TiffTags.RowsPerStrip);
		GetDataTypes().Add(tag);
	}

	public override void OnWriteFooter() {
		var source = GetTiffOptions();
		// The fallback is a single strip with a byte count of zero.
		var byteCounts = new ulong[1];
		if (source.IsTagPresent(TiffTags.StripByteCounts)) byteCounts = source.StripByteCounts;
		var options = this.GetOptions();
		options.StripByteCounts = byteCounts;
		var tag = options.GetTagByType(TiffTags.StripByteCounts);
		GetDataTypes().Add(tag);
	}

	public override void OnWriteTag() {
		var source = GetTiffOptions();
		// Missing horizontal resolution falls back to 96; OnReset supplies its unit, inches by
		// default.
		var resolution = new TiffRational(96);
		if (source.IsTagPresent(TiffTags.Xresolution)) resolution = source.Xresolution;
		var options = this.GetOptions();
		options.Xresolution = resolution;
		var tag = options.GetTagByType(TiffTags.Xresolution);
		GetDataTypes().Add(tag);
	}

	public override void OnWriteValue() {
		var source = GetTiffOptions();
		// Vertical resolution uses the same 96 fallback as the horizontal one.
		var resolution = new TiffRational(96);
		if (source.IsTagPresent(TiffTags.Yresolution)) resolution = source.Yresolution;
		var options = this.GetOptions();
		options.Yresolution = resolution;
		var tag = options.GetTagByType(TiffTags.Yresolution);
		GetDataTypes().Add(tag);
	}

	public override void OnReset() {
		var source = GetTiffOptions();
		// Inch is the fallback unit, which makes the 96 defaults read as 96 per inch.
		var unit = TiffResolutionUnits.Inch;
		if (source.IsTagPresent(TiffTags.ResolutionUnit)) unit = source.ResolutionUnit;
		var options = this.GetOptions();
		options.ResolutionUnit = unit;
		var tag = options.GetTagByType(TiffTags.ResolutionUnit);
		GetDataTypes().Add(tag);
	}
}
