/// <summary>
/// Builds a record of kind 516. The payload holds row, column and style index as 2-byte values. For
/// non-empty text, the character count follows, then a flag byte set to 1 when the encoded length
/// differs from that count, then the encoded bytes from offset 9. Empty text gives 9 bytes with
/// only the first six filled.
/// </summary>
internal sealed class ControlPacket : PayloadRecord
{
	internal ControlPacket()
	{
		SetKind(516);
	}

	internal void WriteStringRecord(ushort row, ushort column, ushort styleIndex, string text)
	{
		if (text == string.Empty)
		{
			SetSize(9);
			payload = new byte[GetSize()];
			System.Array.Copy(System.BitConverter.GetBytes(row), 0, payload, 0, 2);
			System.Array.Copy(System.BitConverter.GetBytes(column), 0, payload, 2, 2);
			System.Array.Copy(System.BitConverter.GetBytes(styleIndex), 0, payload, 4, 2);
			return;
		}
		byte[] array = StringCodec.afhp(text);
		SetSize((short)(9 + array.Length));
		payload = new byte[GetSize()];
		System.Array.Copy(System.BitConverter.GetBytes(row), 0, payload, 0, 2);
		System.Array.Copy(System.BitConverter.GetBytes(column), 0, payload, 2, 2);
		System.Array.Copy(System.BitConverter.GetBytes(styleIndex), 0, payload, 4, 2);
		System.Array.Copy(System.BitConverter.GetBytes((ushort)text.Length), 0, payload, 6, 2);
		if (text.Length != array.Length)
		{
			payload[8] = 1;
		}
		System.Array.Copy(array, 0, payload, 9, array.Length);
	}

	/// <summary>
	/// Overwrites bytes 2–3, where WriteStringRecord put the column, so a payload must already
	/// exist.
	/// </summary>
	internal void SetSequence(ushort value)
	{
		System.Array.Copy(System.BitConverter.GetBytes(value), 0, payload, 2, 2);
	}
}
