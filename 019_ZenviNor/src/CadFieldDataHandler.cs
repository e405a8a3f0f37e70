/*
 * Reads the version-specific and trailing attributes of a field object and decodes its format
 * string from the bit stream.
 */
using ZenviNor.FileFormats.Cad.CadObjects.Field;

internal class CadFieldDataHandler : CadFieldObject
{
	protected override void ReadVersionSpecificData(CadFieldData data)
	{
		data.Attribute93 = ReadInt();
	}
	protected override void ReadTrailingData(CadFieldData data)
	{
		data.Attribute94 = ReadInt();
		data.Attribute300 = ReadText();
		data.Attribute302 = ReadText();
	}
	protected override string ReadFormatString()
	{
		short blockSize = ReadShort();
		if (blockSize <= 0)
		{
			return string.Empty;
		}
		// blockSize counts bytes while position counts bits, so 10 bytes advance position by 80
		// and decode as 5 two-byte characters.
		byte[] str = ByteConverter.ReadBytesFromBits(GetStream(), position, blockSize);
		long bitsAfterStringDataOffset = position + (blockSize * 8);
		position = bitsAfterStringDataOffset;
		int decodedLength;
		return ByteConverter.DecodeUnicodeString(str, blockSize / 2, GetEncoding().GetStyle(), out decodedLength);
	}
}
