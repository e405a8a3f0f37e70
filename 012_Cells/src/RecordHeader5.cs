/*
 * Reads a length-prefixed message of tagged fields into Version, Name and Description, skipping
 * every other field by its wire type.
 */
using System;

internal sealed class RecordHeader5
{
	internal int Version;

	internal string Name;

	internal string Description;

	internal static RecordHeader5 Read(ByteReader2 A_0)
	{
		RecordHeader5 result = new RecordHeader5();
		A_0.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = A_0.ReadTagWire();
			switch (token.fieldNumber)
			{
			// Field number 0 is the only way out of the loop.
			case 0:
				return result;
			case 1:
				// The 64-bit varint is cut to 32 bits.
				result.Version = (int)A_0.ReadVarInt64();
				break;
			case 3:
				result.Name = A_0.ReadString();
				break;
			case 4:
				result.Description = A_0.ReadString();
				break;
			default:
				A_0.SkipField(token.wireType);
				break;
			case 2:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
				A_0.SkipField(token.wireType);
				break;
			}
		}
	}
}
