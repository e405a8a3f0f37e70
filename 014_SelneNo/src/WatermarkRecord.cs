/// <summary>
/// Returns code 1040 and turns block data into a watermark flag, which is set when the first byte
/// is 1.
/// </summary>
[Tag]
internal sealed class WatermarkRecord : ChannelInfoBase
{
	public int Code()
	{
		return 1040;
	}

	public PsdResource ParseWatermarkFlags(byte[] blockData)
	{
		return new WatermarkRecord2
		{
			IsWatermark = (blockData != null && blockData.Length > 0 && blockData[0] == 1)
		};
	}
}
