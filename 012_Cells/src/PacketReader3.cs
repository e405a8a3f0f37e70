/*
 * Reads packets one at a time from a stream through a PacketReader2 and picks the packet object
 * from the next tag. A run of consecutive signature packets, or of one-pass signature packets, is
 * gathered into a single list object. ReadAllPackets and ReadPacketsOfType call ReadPacket
 * repeatedly until it returns null.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class PacketReader3
{
	private readonly PacketReader2 reader;

	public PacketReader3(Stream input)
	{
		reader = PacketReader2.pft(input);
	}

	public DataAdapterBase ReadPacket()
	{
		// pfx() is called again in the loops below and must still report the same tag, so it
		// reports the next tag without consuming it; a tag of -1 ends reading with null.
		PacketTag tag = reader.pfx();
		if ((int)tag == -1)
		{
			return null;
		}
		switch (tag)
		{
		case PacketTag.Signature:
		{
			IList list = StreamUtil.CreateArrayList();
			while (reader.pfx() == PacketTag.Signature)
			{
				try
				{
					// Each constructor reads one packet from reader; a WrapperException it throws
					// becomes an IOException whose message ends with that exception's text.
					list.Add(new ProtocolWriter(reader));
				}
				catch (WrapperException ex)
				{
					throw new IOException(StringPool.Lookup(-188290206) + ex);
				}
			}
			ProtocolWriter[] signatures = new ProtocolWriter[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				signatures[i] = (ProtocolWriter)list[i];
			}
			return new SignatureList(signatures);
		}
		case PacketTag.SecretKey:
		{
			try
			{
				// SecretKey and PublicKey packets are given the reader itself as a Stream.
				return new IndexedRecord((Stream)reader);
			}
			catch (WrapperException ex)
			{
				throw new IOException(StringPool.Lookup(-188290298) + ex);
			}
		}
		case PacketTag.PublicKey:
			return new PgpKeyRing((Stream)reader);
		case PacketTag.CompressedData:
			return new CompressedEntryStream(reader);
		case PacketTag.LiteralData:
			return new LiteralDataPacket(reader);
		case PacketTag.PublicKeyEncryptedSession:
		// Both session-key tags are handled by the same packet class.
		case PacketTag.SymmetricKeyEncryptedSessionKey:
			return new EncryptedSessionPacket(reader);
		case PacketTag.OnePassSignature:
		{
			IList list = StreamUtil.CreateArrayList();
			while (reader.pfx() == PacketTag.OnePassSignature)
			{
				try
				{
					list.Add(new OnePassSignaturePacket2(reader));
				}
				catch (WrapperException ex)
				{
					throw new IOException(StringPool.Lookup(-188290065) + ex);
				}
			}
			OnePassSignaturePacket2[] array = new OnePassSignaturePacket2[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				array[i] = (OnePassSignaturePacket2)list[i];
			}
			return new OnePassSignatureList(array);
		}
		case PacketTag.Marker:
			return new ReferenceBinder(reader);
		case PacketTag.Experimental1:
		case PacketTag.Experimental2:
		case PacketTag.Experimental3:
		case PacketTag.Experimental4:
			return new DataSourceAdapter(reader);
		}
		// Any other tag throws, with the tag's text appended to the message.
		throw new IOException(StringPool.Lookup(-188290084) + reader.pfx().ToString());
	}

	public object ReadPacketObject()
	{
		return ReadPacket();
	}

	public IList ReadAllPackets()
	{
		IList list = StreamUtil.CreateArrayList();
		for (DataAdapterBase packet = ReadPacket(); packet != null; packet = ReadPacket())
		{
			list.Add(packet);
		}
		return list;
	}

	/// <summary>
	/// Reads every packet up to the end; packets whose type is not assignable to type are still
	/// consumed, then dropped.
	/// </summary>
	public IList ReadPacketsOfType(Type type)
	{
		IList list = StreamUtil.CreateArrayList();
		for (DataAdapterBase packet = ReadPacket(); packet != null; packet = ReadPacket())
		{
			if (type.IsAssignableFrom(packet.GetType()))
			{
				list.Add(packet);
			}
		}
		return list;
	}
}
