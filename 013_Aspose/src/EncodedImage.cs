/*
 * Keeps an image together with its compression type and encoder parameters. Because this is a
 * struct, it is copied on assignment, so a setter changes only the copy it is called on.
 */
using Aspose.Drawing;
using Aspose.Drawing.Imaging;

internal struct EncodedImage
{
	private Image image;

	private CompressionType settings;

	private EncoderParameters encoderParameters;

	public Image GetImage()
	{
		return image;
	}

	public void SetImage(Image image)
	{
		this.image = image;
	}

	public CompressionType GetSettings()
	{
		return settings;
	}

	public void SetSettings(CompressionType imageOptions)
	{
		settings = imageOptions;
	}

	public EncoderParameters GetEncoderParameters()
	{
		return encoderParameters;
	}

	public void SetEncoderParameters(EncoderParameters parameters)
	{
		encoderParameters = parameters;
	}
}
