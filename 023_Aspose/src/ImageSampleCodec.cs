/// <summary>
/// Gives tzz a lossless-JPEG ImageDirectory when built; BuildOutputDirectory passes ids'
/// BitsPerSample values, or three 8s unless lfl reports that tag, to lfm on tzz's directory.
/// </summary>
internal sealed class ImageSampleCodec : CodecBase
{
	private static ushort[] DefaultBitsPerSample = new ushort[3] { 8, 8, 8 };

	public ImageSampleCodec(StreamSource psrc, ImageDirectory frame, CodecContext scan)
		: base(psrc, frame, scan)
	{
		tzz(new ImageDirectory(ImageType.LosslessJpeg));
	}

	private ImageDirectory BuildOutputDirectory(ImageDirectory ids)
	{
		ushort[] array = DefaultBitsPerSample;
		if (ids.lfl(TiffTag.BitsPerSample))
		{
			array = ids.akzy();
		}
		ImageDirectory directory = tzz();
		directory.lfm(array);
		return directory;
	}
}
