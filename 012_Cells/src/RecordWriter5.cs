/// <summary>
/// Builds record bodies as little-endian byte arrays in bodyBytes. WriteHeader writes a fixed
/// layout, and WriteRecord packs flag bits read from a BorderInfo. typeCode is set to 0 at
/// construction.
/// </summary>
internal sealed class RecordWriter5 : RecordBase3
{
	internal RecordWriter5()
	{
		typeCode = 0;
	}

	/// <summary>
	/// Builds a 21-byte body with id at offset 0, the low two bytes of code at 8 and position at
	/// 13. Offset 4 is written twice, so length replaces the 15 written there first.
	/// </summary>
	internal void WriteHeader(int id, int code, int position, int length)
	{
		bodyBytes = new byte[21];
		System.Array.Copy(System.BitConverter.GetBytes(id), 0, bodyBytes, 0, 4);
		System.Array.Copy(System.BitConverter.GetBytes(15), 0, bodyBytes, 4, 4);
		System.Array.Copy(System.BitConverter.GetBytes(code), 0, bodyBytes, 8, 2);
		System.Array.Copy(System.BitConverter.GetBytes(position), 0, bodyBytes, 13, 4);
		System.Array.Copy(System.BitConverter.GetBytes(length), 0, bodyBytes, 4, 4);
	}

	/// <summary>
	/// Builds a 25-byte body with andf at offset 0, size at 4, two bytes of andj at 8, the flag
	/// byte at 11, the constant 1 at 13, first at 17 and second at 21.
	/// </summary>
	internal void WriteRecord(ValueBuffer buffer, int first, int second, int size)
	{
		bodyBytes = new byte[25];

		BorderInfo info = buffer.GetBit(new BorderInfo(), 15);
		System.Array.Copy(System.BitConverter.GetBytes(info.andf), 0, bodyBytes, 0, 4);
		System.Array.Copy(System.BitConverter.GetBytes(size), 0, bodyBytes, 4, 4);
		System.Array.Copy(System.BitConverter.GetBytes(info.andj), 0, bodyBytes, 8, 2);
		// Starts from the weight code and ORs in 0x8 when shaded, 0x10 when outlined, 0x20 when
		// not hidden and 0x40 when emphasized. For example, weight 2, shaded and not hidden gives
		// 0x2A.
		byte flags = info.GetWeightCode();
		if (info.IsShaded())
		{
			flags = (byte)(flags | 0x8);
		}
		if (info.IsOutlined())
		{
			flags = (byte)(flags | 0x10);
		}
		if (!info.IsHidden())
		{
			flags = (byte)(flags | 0x20);
		}
		if (info.IsEmphasized())
		{
			flags = (byte)(flags | 0x40);
		}
		bodyBytes[11] = flags;
		System.Array.Copy(System.BitConverter.GetBytes(1), 0, bodyBytes, 13, 4);
		System.Array.Copy(System.BitConverter.GetBytes(first), 0, bodyBytes, 17, 4);
		System.Array.Copy(System.BitConverter.GetBytes(second), 0, bodyBytes, 21, 4);
	}
}
