/*
 * Decodes a header from a tag-and-wire-type stream. After the length prefix it reads fields until
 * field number 0, storing field 1 in Length, 2 in Flags and 3 in Payload, and skipping any other
 * field by wire type.
 */
using System;


internal sealed class MessageHeader
{
	internal uint Flags;

	internal uint Length;

	internal PayloadRecord Payload;

	internal void ReadFields(ByteReader2 reader)
	{
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			if (token.FieldNumber == 0)
			{
				break;
			}
			int fieldNumber = token.FieldNumber;
			if (fieldNumber == 1)
			{
				Length = reader.ReadVarUInt32();
				continue;
			}
			if (fieldNumber == 2)
			{
				Flags = reader.ReadVarUInt32();
				continue;
			}
			if (fieldNumber == 3)
			{
				Payload = PayloadRecord.Read(reader);
				continue;
			}
			reader.SkipField(token.WireType);
		}
	}
}
