/*
 * Pulls a payload out of a byte array with a binary header and returns null when any header check
 * fails. The stated total length, format word and a fixed marker are checked, and length-prefixed
 * fields are skipped, with more fields for later formats. The bytes left must be exactly the
 * declared payload length. Input that is too short can make BinaryReader throw
 * EndOfStreamException instead of returning null.
 */
using System.IO;

internal sealed class PayloadDecoder
{
	public static byte[] Decode(byte[] data)
	{
		if (data == null || data.Length == 0)
		{
			return null;
		}
		using (MemoryStream stream = new MemoryStream(data))
		{
			using (BinaryReader reader = new BinaryReader(stream))
			{
				// The first int must equal the whole array length, so a 200-byte array has to
				// start with 200.
				if (reader.ReadInt32() != reader.BaseStream.Length)
				{
					return null;
				}
				int payloadLength = reader.ReadInt32();
				PayloadFormat format = GetFormat(reader.ReadInt32());
				if (format == PayloadFormat.Unknown)
				{
					return null;
				}
				int flags = reader.ReadInt32();
				reader.BaseStream.Position += 18L;
				if (reader.ReadInt16() != 20556)
				{
					return null;
				}
				reader.BaseStream.Position += 46L;
				// Four length-prefixed fields are skipped in turn, with two more bytes after each
				// of the first three.
				short firstLength = reader.ReadInt16();
				reader.BaseStream.Position += firstLength + 2;
				short secondLength = reader.ReadInt16();
				reader.BaseStream.Position += secondLength + 2;
				short thirdLength = reader.ReadInt16();
				reader.BaseStream.Position += thirdLength + 2;
				short fourthLength = reader.ReadInt16();
				reader.BaseStream.Position += fourthLength;
				// Version2 and Version3 have one more length-prefixed field, and Version3 adds a
				// name and a block with a 32-bit length after that.
				if (format == PayloadFormat.Version2 || format == PayloadFormat.Version3)
				{
					reader.BaseStream.Position += 2L;
					short extraLength = reader.ReadInt16();
					reader.BaseStream.Position += extraLength;
					if (format == PayloadFormat.Version3)
					{
						reader.BaseStream.Position += 10L;
						short nameLength = reader.ReadInt16();
						reader.BaseStream.Position += nameLength;
						reader.BaseStream.Position += 4L;
						int blockLength = reader.ReadInt32();
						reader.BaseStream.Position += blockLength;
					}
				}
				// Exactly payloadLength bytes must remain; with a 200-byte array and position 150,
				// only 50 is accepted.
				if (reader.BaseStream.Position + payloadLength != reader.BaseStream.Length)
				{
					return null;
				}
				// Inputs with flag bit 4 set are rejected.
				if (BitUtils.HasAnyBit(flags, 4))
				{
					return null;
				}
				byte[] payload = reader.ReadBytes(payloadLength);
				// Flag 268435456 (bit 0x10000000) marks a masked payload, which is restored in
				// place before it is returned.
				if (BitUtils.HasAnyBit(flags, 268435456))
				{
					Unmask(payload);
				}
				return payload;
			}
		}
	}

	/// <summary>
	/// Format words not listed here map to Unknown, which Decode rejects.
	/// </summary>
	private static PayloadFormat GetFormat(int value)
	{
		switch (value)
		{
		case 65536:
			return PayloadFormat.Version1;
		case 131073:
			return PayloadFormat.Version2;
		case 131074:
			return PayloadFormat.Version3;
		default:
			return PayloadFormat.Unknown;
		}
	}

	/// <summary>
	/// XOR with a constant undoes itself, so running this twice gives back the original bytes.
	/// </summary>
	private static void Unmask(byte[] data)
	{
		for (int i = 0; i < data.Length; i++)
		{
			data[i] ^= 80;
		}
	}
}
