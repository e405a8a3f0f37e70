/// <summary>
/// Registers TIFF handling with CodecRegistry on construction, accepts encoding only when options
/// are CompressionOptions, and returns a new DS object from each CreateEncoder call.
/// </summary>
internal sealed class TiffFormat : IFormatHandler, IImageFormat {
	internal TiffFormat() {
		CodecRegistry.RegisterExtensions(ResourceCache.Lookup(596825227), new CompressionOptions(qL.ReadFrames), ImageFormat2.Tiff);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ImageFormat2 FileFormat() {
		return ImageFormat2.Tiff;
	}

	public bool CanEncode(ImageBase image, IImageData options) {
		return options is CompressionOptions;
	}

	public ICodecSession CreateEncoder() {
		return new DS();
	}
}
