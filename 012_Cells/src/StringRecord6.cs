/*
 * Builds a record body that holds a spin count, a flag, a name, and the hash, salt and password of
 * a verifier, in that order. The size is computed exactly before writing, and a null name is
 * replaced by a pooled string.
 */
using System;

internal sealed class StringRecord6 : RecordBase3
{
	internal StringRecord6(eli str)
	{
		typeCode = 676;
		string text = str.atll;
		if (text == null)
		{
			text = StringPool.Lookup(-187908899);
		}
		// Of the fixed 10 bytes, the spin count takes 4 and the flag field 2, ahead of the name.
		// Each character costs two bytes, and the hash and salt each add a 4-byte length before
		// their bytes.
		int size = 10 + (text.Length << 1);
		PasswordVerifier2 value = str.atlp();
		size += 4 + value.Hash.Length;
		size += 4 + value.Salt.Length;
		size += 4 + (value.Password.Length << 1);
		bodyBytes = new byte[size];
		int offset = 0;
		Array.Copy(BitConverter.GetBytes(value.SpinCount), 0, bodyBytes, offset, 4);
		offset += 4;
		if (str.atlq())
		{
			// Only the first byte of the 2-byte flag field is written. The second stays 0.
			bodyBytes[offset] = 1;
		}
		offset += 2;
		offset = BinaryCodec.WriteNullableString(bodyBytes, offset, text);
		Array.Copy(BitConverter.GetBytes(value.Hash.Length), 0, bodyBytes, offset, 4);
		offset += 4;
		Array.Copy(value.Hash, 0, bodyBytes, offset, value.Hash.Length);
		offset += value.Hash.Length;
		Array.Copy(BitConverter.GetBytes(value.Salt.Length), 0, bodyBytes, offset, 4);
		offset += 4;
		Array.Copy(value.Salt, 0, bodyBytes, offset, value.Salt.Length);
		offset += value.Salt.Length;
		offset = BinaryCodec.WriteNullableString(bodyBytes, offset, value.Password);
	}
}
