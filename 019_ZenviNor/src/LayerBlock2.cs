/*
 * Serializes a list of layers as one chunk: a big-endian record count, one info record per layer,
 * then each layer's channel data in layer order. MeasureSize runs the same writer against a memory
 * buffer, so GetCrc can report the byte length before anything is written for real. Each info
 * record ends in a variable-length section whose length is first reserved as a placeholder and
 * then patched once the section has been written.
 */
using System.IO;
using System.Runtime.CompilerServices;
using ZenviNor;

[StringValue]
internal sealed partial class LayerBlock2 : ChunkDescriptor, IBinaryPayload
{
	private byte[] payload;

	[SpecialName]
	public override int GetSize()
	{
		return 1282552118;
	}

	[SpecialName]
	public ImageSource[] Children()
	{
		return children;
	}

	[SpecialName]
	public void Children(ImageSource[] value)
	{
		children = value;
	}

	[SpecialName]
	public override int GetCrc()
	{
		// The first child's header version, or 1 when there are no children, decides whether
		// channel lengths are measured as 4 or 8 bytes.
		return MeasureSize(Children().Length > 0 ? Children()[0].GetHeader().GetVersion() : 1);
	}

	[SpecialName]
	public override int GetFlags()
	{
		return 5;
	}

	[SpecialName]
	public override int GetId()
	{
		return 943868237;
	}

	byte[] IBinaryPayload.GetPayload()
	{
		return payload;
	}

	void IBinaryPayload.SetPayload(byte[] value)
	{
		payload = value;
	}

	public override void WriteBody(StreamContainer stream, int version)
	{
		// The large-size header form is used only when the size value is a known id and the
		// version is 2.
		bool largeSize = ChunkDescriptor.IsKnownId(GetSize()) && version == 2;
		WriteHeader(stream, GetId(), largeSize);
		WriteRecords(stream, version);
	}

	internal int MeasureSize(int version)
	{
		// Writes into a throwaway memory stream; the final position is the number of bytes the
		// records take.
		using (StreamContainer buffer = new StreamContainer(new MemoryStream(), true))
		{
			WriteRecords(buffer, version);
			return (int)buffer.Position;
		}
	}

	private void WriteRecords(StreamContainer stream, int version)
	{
		ImageSource[] layers = Children();
		short count = (short)Children().Length;
		stream.Write(BigEndianConverter.Int16ToBigEndianBytes(count));
		for (int i = 0; i < count; i++)
		{
			WriteRecordInfo(stream, version, layers[i]);
		}
		// Channel data follows only after every info record, so all infos come before any channel
		// data.
		for (int j = 0; j < count; j++)
		{
			ImageSource layer = layers[j];
			int channelCount = layer.eltq().Length;
			for (int k = 0; k < channelCount; k++)
			{
				layer.eltq()[k].droa(stream);
			}
		}
	}

	private void WriteRecordInfo(StreamContainer stream, int version, ImageSource layer)
	{
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(layer.elth()));
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(layer.eltj()));
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(layer.eltl()));
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(layer.eltn()));
		ushort channelCount = (ushort)layer.eltq().Length;
		stream.Write(BigEndianConverter.UInt16ToBigEndianBytes(channelCount));
		for (int i = 0; i < channelCount; i++)
		{
			stream.Write(BigEndianConverter.Int16ToBigEndianBytes(layer.eltq()[i].drnp()));
			int length = layer.eltq()[i].drnr();
			// Version 1 writes each channel length in 4 bytes; any other version uses 8.
			byte[] lengthBytes = ((version == 1) ? BigEndianConverter.Int32ToBigEndianBytes(length) : BigEndianConverter.Int64ToBigEndianBytes(length));
			stream.Write(lengthBytes);
		}
		// A fixed four-byte signature comes before the next Int32 field.
		stream.WriteByte(56);
		stream.WriteByte(66);
		stream.WriteByte(73);
		stream.WriteByte(77);
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes((int)layer.__ndeab3e5ce9ddae224664f6d2()));
		stream.WriteByte(layer.eltt());
		stream.WriteByte(layer.eltv());
		stream.WriteByte((byte)layer.eltx());
		stream.WriteByte(0);
		// Remembers where the 4-byte length placeholder starts so it can be back-patched after the
		// variable section.
		long position = stream.Position;
		stream.Write(new byte[4]);
		// A missing elud or eluf block is written as an Int32 zero, so the section layout stays
		// fixed.
		if (layer.elud() != null)
		{
			layer.elud().__nd23c468ac4fd7ee247e2be9c(stream);
		}
		else
		{
			stream.Write(BigEndianConverter.Int32ToBigEndianBytes(0));
		}
		if (layer.eluf() != null)
		{
			layer.eluf().ctpc(stream);
		}
		else
		{
			stream.Write(BigEndianConverter.Int32ToBigEndianBytes(0));
		}
		int nameLength = PsdStreamHelper.WritePascalString(stream, layer.elsw());
		// Pads the Pascal string to a 4-byte multiple using its returned length, e.g. a length of
		// 6 gets 2 zero bytes.
		if (nameLength % 4 != 0)
		{
			stream.Write(new byte[4 - nameLength % 4]);
		}
		if (layer.elsu() != null)
		{
			ChunkDescriptor[] chunks = layer.elsu();
			foreach (ChunkDescriptor chunk in chunks)
			{
				chunk.WriteBody(stream, version);
				// Each chunk is padded to a 4-byte boundary from its GetCrc value, e.g. 10 gives 2
				// zero bytes.
				int remainder = chunk.GetCrc() % 4;
				if (remainder != 0)
				{
					stream.Write(new byte[4 - remainder]);
				}
			}
		}
		long endPosition = stream.Position;
		stream.Seek(position, ZenviNor.SeekOrigin.Begin);
		// The stored length excludes the 4-byte placeholder itself: a placeholder at 100 and an
		// end at 160 give 56.
		int value = (int)(endPosition - position) - 4;
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(value));
		// Returns to the end so later writes continue after this record.
		stream.Seek(endPosition, ZenviNor.SeekOrigin.Begin);
	}
}
