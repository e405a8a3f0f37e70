/// <summary>
/// Value type bundling an image, its Xm options and encoder parameters; setters only change the
/// copy they are called on.
/// </summary>
internal struct ImageSaveOptions
{
	private System.Drawing.Image image;
	private Xm options;
	private System.Drawing.Imaging.EncoderParameters encoderParameters;

	public System.Drawing.Image GetImage()
	{
		return image;
	}

	public void SetImage(System.Drawing.Image value)
	{
		image = value;
	}

	public Xm GetOptions()
	{
		return this.options;
	}

	public void SetOptions(Xm value)
	{
		this.options = value;
	}

	/// <summary>
	/// Returns null until SetEncoderParameters is called.
	/// </summary>
	public System.Drawing.Imaging.EncoderParameters GetEncoderParameters()
	{
		return this.encoderParameters;
	}

	public void SetEncoderParameters(System.Drawing.Imaging.EncoderParameters value)
	{
		this.encoderParameters = value;
	}
}
