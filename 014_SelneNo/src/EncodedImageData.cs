/// <summary>
/// Holds encoded image bytes together with mask bytes, a compression flag, a pixel layout and a
/// channel count. The fields are read-only, but the arrays are stored and returned as the same
/// references, so their contents can still be changed by whoever holds them.
/// </summary>
internal sealed class EncodedImageData
{
	private readonly byte[] rawData;

	private readonly byte[] maskData;

	private readonly bool isCompressed;

	private readonly PixelLayout codec;

	private readonly int channelCount;

	public EncodedImageData(byte[] rawData, byte[] maskData, bool isCompressed, PixelLayout codec, int channelCount)
	{
		this.rawData = rawData;
		this.maskData = maskData;
		this.isCompressed = isCompressed;
		this.codec = codec;
		this.channelCount = channelCount;
	}

	public byte[] GetRawData()
	{
		return rawData;
	}

	public byte[] GetMaskData()
	{
		return maskData;
	}

	public bool GetIsCompressed()
	{
		return isCompressed;
	}

	internal PixelLayout GetCodec()
	{
		return codec;
	}

	internal int GetChannelCount()
	{
		return channelCount;
	}
}
