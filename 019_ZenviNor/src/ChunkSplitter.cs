using System;

/// <summary>
/// Splits a message payload into length-prefixed packets.
/// </summary>
internal sealed class ChunkSplitter : TypeHandler
{
	/// <summary>
	/// Gets the type identifier.
	/// </summary>
	/// <returns>
	/// type identifier (4).
	/// </returns>
	internal override int GetTypeId() { return 4; }

	/// <summary>
	/// Splits the message payload into packets and adds them to the buffer.
	/// </summary>
	/// <param name="section">Message.</param>
	/// <param name="collection">Segment buffer.</param>
	internal override void Apply(ProtocolMessage section, ref SegmentBuffer collection)
	{
		if (collection == null || section == null) { return; }
		if (section.GetPayload().Length < 4) { return; }
		uint packetLength;

		int expectedChanel = collection.GetCapacity();
		packetLength = BitConverter.ToUInt32(section.GetPayload(), 0);
		int currentPacken = 0;
		uint length = (uint)section.GetPayload().Length;
		for (uint packetStart = 4; packetStart < length; packetStart += packetLength)
		{
			uint current = length - packetStart > packetLength ? packetLength : length - packetStart;
			byte[] sourceBytes = new byte[(int)current];
			System.Array.Copy(section.GetPayload(), (long)packetStart, sourceBytes, 0, (int)current);
			currentPacken++;
			bool nextPacketIsNewChanel = currentPacken == expectedChanel;
			if (currentPacken == expectedChanel)
			{
				currentPacken = 0;
			}
			ProtocolMessage packet = new ProtocolMessage(!nextPacketIsNewChanel, sourceBytes);
			collection.AddData(packet);
		}
	}
}
