/// <summary>
/// JpegEncoderOptions subtype that also holds a ChunkDescriptor array and a ColorMode value, each
/// through a plain getter and setter with no checks.
/// </summary>
internal sealed class ImageDirectory : JpegEncoderOptions
{
	private ChunkDescriptor[] entries;
	private ColorMode thumbnail;

	public ImageDirectory() { }
	public ImageDirectory(JpegEncoderOptions options) : base(options) { }

	public ChunkDescriptor[] GetEntries()
	{
		return entries;
	}

	public void SetEntries(ChunkDescriptor[] value)
	{
		entries = value;
	}

	public ColorMode GetThumbnail()
	{
		return thumbnail;
	}

	public void SetThumbnail(ColorMode value)
	{
		thumbnail = value;
	}
}
