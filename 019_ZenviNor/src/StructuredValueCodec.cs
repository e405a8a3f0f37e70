/*
 * Reads a ByteBlock2 from a packet header: a length, then that many bytes, then one marker byte
 * that must be 93. A null packet, a null header, a target that is not a ByteBlock2, or any
 * exception gives false, and ProcessEntity always accepts.
 */
using System;

internal sealed class StructuredValueCodec : CodecBase4
{
	internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
	{
		return new ByteBlock2();
	}

	internal override bool ReadEntity(IRenderState2 packet, StyledElement data)
	{
		if (packet == null)
		{
			return false;
		}
		ByteBlock2 block = data as ByteBlock2;
		if (block == null)
		{
			return false;
		}
		if (packet.GetHeader() == null)
		{
			return false;
		}
		try
		{
			block.SetLength(packet.GetHeader().__nb8657ea6b4170abd9ef9976c());
			block.SetData(packet.GetHeader().__n58bdc1ade8140a15f907e032(block.Length()));
			// The block already holds its data when this check fails.
			if (packet.GetHeader().__n58bdc1ade8140a15f907e032(1)[0] != 93)
			{
				throw new Exception(ResourceStrings2.GetString(-923392637));
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	internal override bool ProcessEntity(IRenderState2 packet, StyledElement data)
	{
		return true;
	}
}
