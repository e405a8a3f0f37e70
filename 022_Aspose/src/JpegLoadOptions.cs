/// <summary>
/// Extends the library's load options with JPEG entropy and quantization tables and a compression
/// color mode, kept as plain fields behind internal accessor pairs; nothing is checked, unset
/// tables read as null and the color mode reads as its enum default.
/// </summary>
internal sealed class JpegLoadOptions : Aspose.PSD.LoadOptions
{
	private Aspose.PSD.FileFormats.Jpeg.EntropyTable[] entropyTables;

	private QuantizationTable[] quantizationTables;

	private Aspose.PSD.FileFormats.Jpeg.JpegCompressionColorMode colorMode;

	public JpegLoadOptions()
	{
	}

	internal Aspose.PSD.FileFormats.Jpeg.EntropyTable[] GetEntropyTables()
	{
		return entropyTables;
	}

	internal void SetEntropyTables(Aspose.PSD.FileFormats.Jpeg.EntropyTable[] value)
	{
		entropyTables = value;
	}

	internal QuantizationTable[] GetQuantizationTables()
	{
		return quantizationTables;
	}

	internal void SetQuantizationTables(QuantizationTable[] value)
	{
		quantizationTables = value;
	}

	internal Aspose.PSD.FileFormats.Jpeg.JpegCompressionColorMode GetColorMode()
	{
		return colorMode;
	}

	internal void SetColorMode(Aspose.PSD.FileFormats.Jpeg.JpegCompressionColorMode value)
	{
		colorMode = value;
	}
}
