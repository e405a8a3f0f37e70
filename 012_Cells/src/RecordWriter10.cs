/*
 * Builds record kind 2196 from a name entry's name and definition. Payload bytes 0 and 1 repeat
 * that kind in little-endian order (148 + 8×256 = 2196). The character counts go at offsets 12 and
 * 14, and each string follows, prefixed by a one-byte encoding flag.
 */
using System;

internal sealed class RecordWriter10 : PayloadRecord
{
	internal RecordWriter10()
	{
		SetKind(2196);
	}

	internal void WriteRecord(NameEntry entry)
	{
		string name = entry.bjef();
		string definition = entry.bjdy();
		// The 16-byte header is grown by two flag bytes plus both encoded lengths. For example, a
		// name "Ab" and a definition "x" encoded one byte per character give 16+2+2+1 = 21.
		SetSize(16);
		byte[] nameBytes = StringCodec.afhp(name);
		byte[] definitionBytes = StringCodec.afhp(definition);
		SetSize((short)(GetSize() + 2 + nameBytes.Length + definitionBytes.Length));
		payload = new byte[GetSize()];
		payload[0] = 148;
		payload[1] = 8;
		int offset = 12;
		Array.Copy(BitConverter.GetBytes((ushort)name.Length), 0, payload, offset, 2);
		Array.Copy(BitConverter.GetBytes((ushort)definition.Length), 0, payload, offset + 2, 2);
		offset += 4;
		// Flag 0 marks an encoding of one byte per character, and 1 marks any other length; the
		// reader needs this to know the character width.
		if (nameBytes.Length == name.Length)
		{
			payload[offset++] = 0;
		}
		else
		{
			payload[offset++] = 1;
		}
		Array.Copy(nameBytes, 0, payload, offset, nameBytes.Length);
		offset += nameBytes.Length;
		if (definitionBytes.Length == definition.Length)
		{
			payload[offset++] = 0;
		}
		else
		{
			payload[offset++] = 1;
		}
		Array.Copy(definitionBytes, 0, payload, offset, definitionBytes.Length);
	}
}
