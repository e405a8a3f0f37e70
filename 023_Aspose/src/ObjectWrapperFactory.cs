/// <summary>
/// Wraps ProcessorOptions in a SourceWrapper only when the image data is CompressionOptions,
/// passing first and second through; otherwise it returns null.
/// </summary>
internal sealed class ObjectWrapperFactory : ChunkFactory2 {

	public ObjectWrapperFactory() {
	}

	public ImageBase CreateWrapper(ByteBuffer buffer, IImageData imageData, int first, int second) {
		ImageBase result = null;
		CompressionOptions options = imageData as CompressionOptions;
		if (options != null) {
			result = new SourceWrapper(new ProcessorOptions(options, first, second));
		}
		return result;
	}
}
