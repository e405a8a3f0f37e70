/*
 * Builds a record of type 644: the item's color as a 4-byte int at offset 0, followed by the
 * envelope name and the item text written by BinaryCodec. The buffer is 12 bytes plus two per
 * character of each string, so a 3-character name and 5-character text give 28 bytes. Null text
 * counts as 0.
 */
using System;
using System.Text;

internal sealed class RequestPayload : RecordBase3
{
	internal RequestPayload(RequestEnvelope envelope)
	{
		RecordType = 644;
		ItemRecord2 item = envelope.Item;
		int sbSize = envelope.Name.Length;
		int rowsSize = item.Text == null ? 0 : item.Text.Length;
		Data = new byte[12 + sbSize*2 + rowsSize*2];
		Array.Copy(BitConverter.GetBytes(ColorCodec.ToInt32(item.Color)),0, Data, 0, 4);
		int p = 4;
		p=BinaryCodec.WriteNullableString(Data, p, envelope.Name);
		p=BinaryCodec.WriteString(Data, p, item.Text);
	}
}
