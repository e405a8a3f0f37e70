/*
 * Builds an XmpPacketBlock from raw bytes: null throws, an empty array gives a block with no
 * packet set, and GetFormatCode always returns 1060.
 */
using System;
using SelneNo.Xmp;

[Tag]
internal sealed class XmpPacketLoader : ChannelInfoBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public int GetFormatCode()
	{
		return 1060;
	}

	public PsdResource LoadPacket(byte[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312872696));
		}
		XmpPacketBlock result = new XmpPacketBlock();
		if (data.Length != 0)
		{
			result.SetXmpPacket(XmpPacketWrapper.cxnv(data));
		}
		return result;
	}
}
