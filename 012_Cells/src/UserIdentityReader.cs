/*
 * Reads sections of a packet stream. ReadUserIdentities consumes consecutive user-ID and
 * user-attribute packets, each followed by an optional trust packet and a run of signature
 * packets. It fills three parallel lists with one entry per identity at the same index.
 */
using System.Collections;

internal abstract class UserIdentityReader : DataAdapterBase
{
	internal static Extension GetTrustPacket(PacketReader2 reader)
	{
		if (reader.NextPacketTag() == PacketTag.Trust)
		{
			// When the next packet is not a trust packet, nothing is consumed and null is
			// returned.
			return (Extension)reader.ReadPacket();
		}
		return null;
	}

	internal static IList ReadSignatureList(PacketReader2 reader)
	{
		try
		{
			IList list = StreamUtil.CreateArrayList();
			while (reader.NextPacketTag() == PacketTag.Signature)
			{
				Message2 signature = (Message2)reader.ReadPacket();
				Extension item = GetTrustPacket(reader);
				list.Add(new ProtocolWriter(signature, item));
			}
			return list;
		}
		catch (WrapperException ex)
		{
			// Reader failures are rethrown as IOException, with a fixed prefix on the original
			// message.
			throw new System.IO.IOException(StringPool.Lookup(-188290206) + ex.Message, ex);
		}
	}

	internal static void ReadUserIdentities(PacketReader2 reader, out IList ids, out IList trusts, out IList signatures)
	{
		ids = StreamUtil.CreateArrayList();
		trusts = StreamUtil.CreateArrayList();
		signatures = StreamUtil.CreateArrayList();
		while (reader.NextPacketTag() == PacketTag.UserId || reader.NextPacketTag() == PacketTag.UserAttribute)
		{
			ContainerItem packet = reader.ReadPacket();
			if (packet is UserIdPacket)
			{
				UserIdPacket userId = (UserIdPacket)packet;
				ids.Add(userId.GetId());
			}
			else
			{
				// The loop condition admits only these two tags, so any packet that is not a user
				// ID is taken to be an attribute.
				UserAttributePacket attribute = (UserAttributePacket)packet;
				ids.Add(new ExtensionProvider(attribute.GetSubpackets()));
			}
			// Null trust entries are still added, which keeps the three lists aligned.
			trusts.Add(GetTrustPacket(reader));
			signatures.Add(ReadSignatureList(reader));
		}
	}
}
