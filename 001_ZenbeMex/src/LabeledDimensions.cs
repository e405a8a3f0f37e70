internal sealed class LabeledDimensions
{
	private readonly Measurement mDepth;
	private readonly Measurement mHeight;
	private readonly Measurement mWidth;
	private readonly string mLabel;

	public LabeledDimensions(string label, Measurement width, Measurement height, Measurement depth)
	{
		mLabel = label;
		mWidth = width;
		mHeight = height;
		mDepth = depth;
	}

	public Measurement GetDepth()
	{
		return mDepth;
	}

	public Measurement GetHeight()
	{
		return mHeight;
	}

	public Measurement GetWidth()
	{
		return mWidth;
	}

	public string GetLabel()
	{
		return mLabel;
	}

	public double GetWidthValue()
	{
		return GetWidth().ToDouble();
	}

	public double GetHeightValue()
	{
		return GetHeight().ToDouble();
	}

	public double GetDepthValue()
	{
		return GetDepth().ToDouble();
	}
}
