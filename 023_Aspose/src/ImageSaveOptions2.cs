/// <summary>
/// Mutable struct that holds an image, its Compression2 format and its encoder parameters behind
/// plain getters and setters. Because it is a struct, calling a setter on a copy leaves the
/// original value unchanged.
/// </summary>
internal struct ImageSaveOptions2
{
	private System.Drawing.Image image;
	private Compression2 imageFormat;
	private System.Drawing.Imaging.EncoderParameters encoderParameters;

	public System.Drawing.Image GetImage()
	{
		return this.image;
	}
	public void SetImage(System.Drawing.Image image)
	{
		this.image = image;
	}

	public Compression2 GetFormat()
	{
		return this.imageFormat;
	}

	public void SetFormat(Compression2 imageFormat)
	{
		this.imageFormat = imageFormat;
	}

	public System.Drawing.Imaging.EncoderParameters GetEncoderParameters()
	{
		return this.encoderParameters;
	}

	public void SetEncoderParameters(System.Drawing.Imaging.EncoderParameters encoderParameters)
	{
		this.encoderParameters = encoderParameters;
	}
}
