/// <summary>
/// A texture brush element holding raw pixel bytes, mip-level colors (null until set), a minimum
/// value and a sample rectangle. The constructor sets the brush type to Texture, starts with a new
/// Transform2 and passes the wrap mode to SetOwner. The minimum starts at float.MinValue and the
/// rectangle at FloatRect.Empty. Arrays are stored by reference, not copied.
/// </summary>
internal sealed class TextureData : TransformedElement
{
	private ArgbColor3[] mipLevels;

	private byte[] pixelData;

	private float minimumValue = float.MinValue;

	private FloatRect sampleFormat = FloatRect.Empty;

	public TextureData(byte[] pixelData, WrapMode2 wrapMode)
		: base(BrushType3.Texture)
	{
		SetPixelData(pixelData);
		SetTransform(new Transform2());
		SetOwner(wrapMode);
	}

	public byte[] GetPixelData()
	{
		return pixelData;
	}

	public void SetPixelData(byte[] value)
	{
		pixelData = value;
	}

	public float GetMinimumValue()
	{
		return minimumValue;
	}

	public void SetMinimumValue(float value)
	{
		minimumValue = value;
	}

	public ArgbColor3[] GetMipLevels()
	{
		return mipLevels;
	}

	public void SetMipLevels(ArgbColor3[] value)
	{
		mipLevels = value;
	}

	public FloatRect GetSampleFormat()
	{
		return sampleFormat;
	}

	public void SetSampleFormat(FloatRect value)
	{
		sampleFormat = value;
	}
}
