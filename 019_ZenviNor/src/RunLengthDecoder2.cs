/*
 * Expands a payload of (count, value) byte pairs into a new message that keeps the compressed
 * flag, and appends that message to the segment buffer.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class RunLengthDecoder2 : TypeHandler
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetTypeId()
	{
		return 1;
	}

	internal override void Apply(ProtocolMessage message, ref SegmentBuffer buffer)
	{
		if (buffer == null || message == null)
		{
			return;
		}
		// An odd-length payload cannot form whole pairs, so it is ignored just like null inputs,
		// and nothing is added to the buffer.
		if (message.GetPayload().Length % 2 == 1)
		{
			return;
		}
		int pairCount = message.GetPayload().Length / 2;
		List<byte> list = new List<byte>();
		for (int i = 0; i < pairCount; i++)
		{
			// Each stored count is one less than its run: the pair (2, 7) yields three 7s, and a
			// count of 255 yields 256 bytes.
			int runLength = message.GetPayload()[i * 2] + 1;
			byte item = message.GetPayload()[i * 2 + 1];
			for (int j = 0; j < runLength; j++)
			{
				list.Add(item);
			}
		}
		ProtocolMessage fData = new ProtocolMessage(message.IsCompressed(), list.ToArray());
		buffer.AddData(fData);
	}
}
