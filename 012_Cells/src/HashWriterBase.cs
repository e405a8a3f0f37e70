/// <summary>
/// Reads one length-prefixed record of tagged fields until it meets field number 0. At that point
/// it calls OnEnd and returns. Fields 1, 2 and 3 set the sequence, the stamp and the label. Field 4
/// parses a Header2. Fields 5, 6, 9, 10 and 11 go to virtual hooks that by default skip the field
/// by its wire type. Subclasses override these hooks to read their own data. Any other field number
/// is skipped the same way. Create maps type codes 1, 2, 3, 4, 8, 10 and 11 to subclasses and
/// returns null for any other code.
/// </summary>
internal class HashWriterBase
{
	internal Header2 header;

	internal int sequence;

	internal string label;

	internal uint stamp;

	internal static HashWriterBase Create(int type)
	{
		switch (type)
		{
		case 1:
			return new fsg();
		case 2:
			return new jmr();
		case 3:
			return new StateHolder();
		case 4:
			return new HashEntryWriter();
		case 8:
			return new ixx();
		case 10:
			return new oq();
		case 11:
			return new jbt();
		default:
			return null;
		}
	}

	internal void Read(ByteReader2 stream, Session context, ItemRenderer state)
	{
		stream.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = stream.ReadTagWire();
			switch (token.fieldNumber)
			{
			case 0:
				OnEnd(context, state);
				return;
			case 1:
				sequence = stream.ReadVarInt32();
				continue;
			case 2:
				stamp = stream.ReadVarUInt32();
				continue;
			case 3:
				label = stream.ReadString();
				continue;
			case 4:
				ReadHeader(stream, token);
				continue;
			case 5:
				SkipFull(stream, token, context, state);
				continue;
			case 6:
				SkipWithTarget(stream, token, context);
				continue;
			case 9:
				SkipTagged(stream, token);
				continue;
			case 10:
				SkipEntry(stream, token);
				continue;
			case 11:
				SkipGroup(stream, token);
				continue;
			}
			stream.SkipField(token.wireType);
		}
	}

	private void ReadHeader(ByteReader2 stream, ReadToken rec)
	{
		header = Header2.Read(stream);
	}

	internal virtual void SkipFull(ByteReader2 stream, ReadToken rec, Session context, ItemRenderer state)
	{
		stream.SkipField(rec.wireType);
	}

	internal virtual void SkipEntry(ByteReader2 stream, ReadToken rec)
	{
		stream.SkipField(rec.wireType);
	}

	internal virtual void SkipWithTarget(ByteReader2 stream, ReadToken rec, Session context)
	{
		stream.SkipField(rec.wireType);
	}

	internal virtual void SkipBlock(ByteReader2 stream, ReadToken rec)
	{
		stream.SkipField(rec.wireType);
	}

	internal virtual void SkipTagged(ByteReader2 stream, ReadToken rec)
	{
		stream.SkipField(rec.wireType);
	}

	internal virtual void SkipStructure(ByteReader2 stream, ReadToken rec)
	{
		stream.SkipField(rec.wireType);
	}

	internal virtual void SkipGroup(ByteReader2 stream, ReadToken rec)
	{
		stream.SkipField(rec.wireType);
	}

	internal virtual void OnEnd(Session context, ItemRenderer state)
	{
	}
}
