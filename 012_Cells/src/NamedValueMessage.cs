/*
 * Builds a record of kind 1048 that holds a short ASCII name and a UTF-16LE value, and writes it
 * either whole or split into pieces of up to 8224 bytes.
 */
using System;
using System.Text;

internal sealed class NamedValueMessage : PayloadRecord
{
	internal static int InstanceCount;

	private int dataLength;

	[Toggle(true)]
	internal NamedValueMessage(ValueHolder2 holder)
	{
		SetKind((short)1048);
		string text = holder.GetText();
		string value = holder.GetValue();
		// Layout: byte 1 is 16, bytes 2-5 hold the value's byte length, byte 6 the text length,
		// then the ASCII text and the UTF-16LE value. Example: "ab" and "pelvilia" give 7 + 2 + 6 = 15
		// bytes.
		dataLength = 7 + text.Length + value.Length * 2;
		payload = new byte[dataLength];
		payload[1] = 16;
		Array.Copy(BitConverter.GetBytes(value.Length * 2), 0, payload, 2, 4);
		payload[6] = (byte)text.Length;
		Array.Copy(Encoding.ASCII.GetBytes(text), 0, payload, 7, text.Length);
		Array.Copy(Encoding.Unicode.GetBytes(value), 0, payload, text.Length + 7, value.Length * 2);
	}

	/// <summary>
	/// Payloads under 8224 bytes go out as one record. Larger ones send their first 8224 bytes
	/// under the record's own kind, then the rest in pieces of kind 1084, each at most 8224 bytes.
	/// Example: 20000 bytes give pieces of 8224, 8224 and 3552.
	/// </summary>
	internal void WriteTo(ByteSink2 sink)
	{
		if (dataLength < 8224)
		{
			SetSize((short)dataLength);
			base.Write(sink);
			return;
		}
		byte[] header = new byte[4];
		Array.Copy(BitConverter.GetBytes(GetKind()), 0, header, 0, 2);
		Array.Copy(BitConverter.GetBytes((short)8224), 0, header, 2, 2);
		sink.bucc(header);
		sink.bucc(payload, 0, 8224);
		int offset = 8224;
		while (true)
		{
			int remaining = payload.Length - offset;
			if (remaining > 8224)
			{
				Array.Copy(BitConverter.GetBytes((short)1084), 0, header, 0, 2);
				Array.Copy(BitConverter.GetBytes((short)8224), 0, header, 2, 2);
				sink.bucc(header);
				sink.bucc(payload, offset, 8224);
				offset += 8224;
				continue;
			}
			Array.Copy(BitConverter.GetBytes((short)1084), 0, header, 0, 2);
			// Only the low two bytes of the four-byte length are copied into the header.
			Array.Copy(BitConverter.GetBytes(remaining), 0, header, 2, 2);
			sink.bucc(header);
			sink.bucc(payload, offset, remaining);
			break;
		}
	}
}
