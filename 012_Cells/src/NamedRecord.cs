/*
 * Builds record 548 from a named item. It writes an enabled byte, two bytes of the item's index
 * and two bytes of the name length, then passes the name to BinaryCodec.
 */
using System;
using Aspose.Cells.GridDesktop;

internal sealed class NamedRecord : RecordBase3
{
	internal NamedRecord(NamedItem item)
	{
		this.recordType = 548;
		string text = item.Name;
		// A null name is replaced by a pooled string.
		if (text == null)
		{
			text = StringPool.Lookup(-187908899);
		}
		// The record needs eight header bytes plus two per character, so a five-letter name gives
		// 18 bytes.
		int length = 8 + (text.Length << 1);
		this.data = new byte[length];
		if (item.IsEnabled())
		{
			this.data[0] = 1;
		}
		Array.Copy(BitConverter.GetBytes(item.GetIndex()), 0, this.data, 2, 2);
		Array.Copy(BitConverter.GetBytes(text.Length), 0, this.data, 4, 2);
		BinaryCodec.WriteNullableString(this.data, 4, text);
	}
}
