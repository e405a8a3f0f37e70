/// <summary>
/// Parses resource 1005 from 16 big-endian bytes: a fixed-point horizontal resolution and two
/// 16-bit unit codes, then the same three fields for the vertical direction. Shorter input throws
/// with the still-unfilled info attached.
/// </summary>
[Tag]
internal sealed class ResolutionInfoReader : ChannelInfoBase
{
	public int GetTypeId()
	{
		return 1005;
	}

	public PsdResource Deserialize(byte[] data)
	{
		ResolutionInfo info=new ResolutionInfo();
		if (data.Length < 16)
		{
			throw new PsdContextException(StringDecoder.DecodeString(312872047), info);
		}
		info.HDpi = new FixedPoint(ByteOrderConverter.ReadUInt32BigEndian(data, 0));
		info.HResDisplayUnit = (ghv)ByteOrderConverter.ReadInt16BigEndian(data, 4);
		info.WidthDisplayUnit = (LineUnit)ByteOrderConverter.ReadInt16BigEndian(data, 6);
		info.VDpi = new FixedPoint(ByteOrderConverter.ReadUInt32BigEndian(data, 8));
		info.VResDisplayUnit = (ghv)ByteOrderConverter.ReadInt16BigEndian(data, 12);
		info.HeightDisplayUnit = (LineUnit)ByteOrderConverter.ReadInt16BigEndian(data, 14);
		return info;
	}
}
