/*
 * Serializes a DefinedNameEntry into the payload of a record of kind 197. The payload has six
 * 2-byte fields, then either a two-byte 0xFF marker when the entry has no base name or a 2-byte
 * length followed by the encoded display name.
 */
using System;

internal sealed class RecordSerializer2 : PayloadRecord
{
	internal RecordSerializer2()
	{
		SetKind((short) 197);
	}
	
	internal void SerializeRecord(DefinedNameEntry entry)
	{
		// The 14 bytes are the 12 fixed bytes plus the 2-byte marker or length prefix.
		SetSize((short) (14 + (entry.BaseName == null ? 0 : StringCodec.GetByteCount(entry.GetDisplayName()))));
		payload = new byte[GetSize()];
		int i = 0;
		System.Array.Copy(BitConverter.GetBytes((short) entry.Source.GetIndex()), 0, payload, i, 2);
		System.Array.Copy(BitConverter.GetBytes((short) entry.ScopeValue), 0, payload, i + 2, 2);
		System.Array.Copy(BitConverter.GetBytes((short) entry.Bounds), 0, payload, i + 4, 2);
		System.Array.Copy(BitConverter.GetBytes((short) entry.FirstIndex), 0, payload, i + 6, 2);
		if (entry.Source.GetKind() == ShapeKind8.Default)
		{
			// GetBytes on an int yields four bytes, and only the first two are copied.
			System.Array.Copy(BitConverter.GetBytes((int) 32763), 0, payload, i + 8, 2);
		}
		else if (entry.Source.GetKind() == ShapeKind8.Alternate)
		{
			System.Array.Copy(BitConverter.GetBytes((int) 32764), 0, payload, i + 8, 2);
		}
		else
		{
			System.Array.Copy(BitConverter.GetBytes((short) entry.LastIndex), 0, payload, i + 8, 2);
		}
		System.Array.Copy(BitConverter.GetBytes((short) entry.Flags), 0, payload, i + 10, 2);
		i += 12;
		if (entry.BaseName == null)
		{
			payload[i++] = 0xFF;
			payload[i++] = 0xFF;
			return ;
		}
		String s = entry.GetDisplayName();
		// The prefix holds the name's character count, while the size above uses its encoded byte
		// count.
		System.Array.Copy(BitConverter.GetBytes((short) s.Length), 0, payload, i, 2);
		i += 2;
		i += StringCodec.WriteString(payload, i, s);
	}
}
