/// <summary>
/// Holds four byte colour channels, plus the print command given at construction, for use by a
/// conversion context; each channel is read and replaced through its own getter and setter.
/// </summary>
internal sealed class ChannelSettings : ElementHolder2
{
	private byte red;

	private byte green;

	private byte blue;

	private byte alpha;

	public ChannelSettings(ConvertContext context, PrintCommand command, byte red, byte green, byte blue, byte alpha)
		: base(context)
	{
		// The command field is not declared here and is inherited from ElementHolder2.
		this.command = command;
		this.red = red;
		this.green = green;
		this.blue = blue;
		this.alpha = alpha;
	}

	public byte GetRedChannel()
	{
		return red;
	}

	public void SetRedChannel(byte value)
	{
		red = value;
	}

	public byte GetGreenChannel()
	{
		return green;
	}

	public void SetGreenChannel(byte value)
	{
		green = value;
	}

	public byte GetBlueChannel()
	{
		return blue;
	}

	public void SetBlueChannel(byte value)
	{
		blue = value;
	}

	public byte GetAlphaChannel()
	{
		return alpha;
	}

	public void SetAlphaChannel(byte value)
	{
		alpha = value;
	}
}
