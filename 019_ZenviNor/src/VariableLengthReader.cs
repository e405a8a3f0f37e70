/*
 * Reads one length-prefixed integer from the bit stream at bmul, advances bmum past the bytes
 * consumed, and records the value as a handle entry with code 0.
 */
using System;
using System.Linq;

internal sealed class VariableLengthReader : PackedIntegerCodec2
{
	public override long ReadValue()
	{
		byte length = ByteConverter.ReadByteFromBits(bmul, GetOffset());
		bmum += 8;
		long value = 0;
		// A first byte of 0 to 7 gives the byte count. One byte is taken as is, and two are read
		// big-endian (01 00 gives 256). Five or more are reversed and summed, so the first byte
		// stays most significant. A first byte above 7 is itself the value, stored with length 0.
		if (length <= 0x7)
		{
			byte[] bytes = ByteConverter.ReadBytesFromBits(bmul, bmum, length);
			bmum += (8 * bytes.Length);
			if (bytes.Length == 1)
			{
				value = bytes[0];
			}
			else if (bytes.Length == 2)
			{
				value = ByteConverter.ReadUInt16BigEndian(bytes, 0);
			}
			else if (bytes.Length == 3 || bytes.Length == 4)
			{
				value = ByteConverter.ReadUInt32BigEndian(bytes, 0);
			}
			if (bytes.Length >= 5)
			{
				Array.Reverse(bytes);
				for (int i = 0; i < bytes.Length; i++)
				{
					value += bytes[i] * (long)System.Math.Pow(0x100, i);
				}
			}
		}
		else
		{
			value = length;
			length = 0;
		}
		entryInfo.SetCode(0);
		entryInfo.SetIndex(length);
		entryInfo.SetHandle(value);
		return value;
	}
}
