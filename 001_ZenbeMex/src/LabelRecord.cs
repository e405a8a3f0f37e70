/// <summary>
/// Parses a record body as two big-endian 32-bit integers followed by a zero-terminated name,
/// keeping the name bytes without the terminator; ToString decodes them as UTF-8. The scan stops
/// only at a zero byte, so the data must contain one after offset + 8.
/// </summary>
internal sealed class LabelRecord : BlockBase
{
	public int FirstValue;

	public int SecondValue;

	public byte[] NameBytes;

	protected internal LabelRecord(int kind, byte[] data, int offset, int size)
		: base(kind, data, offset, size)
	{
		FirstValue = BinaryStructure.ReadBigEndianInt32(data, offset);
		offset += 4;
		SecondValue = BinaryStructure.ReadBigEndianInt32(data, offset);
		offset += 4;
		int nameLength = 0;
		while (data[offset + nameLength] != 0)
		{
			nameLength++;
		}
		NameBytes = new byte[nameLength];
		System.Array.Copy(data, offset, NameBytes, 0, nameLength);
	}

	public override string ToString()
	{
		return StringTable.cgza(1247211564) + base.ToString() + StringTable.cgza(1247433839) + System.Text.Encoding.UTF8.GetString(NameBytes, 0, NameBytes.Length) + StringTable.cgza(1247618041);
	}
}
