/// <summary>
/// Builds record 2109 with a body of 9 bytes plus two per character of bemn: bytes 0 to 3 stay
/// zero, byte 4 holds bemm, and the string is written from offset 5.
/// </summary>
internal sealed class NamedRecord2 : RecordBase3
{
	internal NamedRecord2(ColumnInfo6 column)
	{
		typeCode = 2109;
		int length = 9 + ((column.bemn == null) ? 0 : (column.bemn.Length * 2));
		bodyBytes = new byte[length];
		int offset = 4;
		bodyBytes[offset++] = column.bemm;
		BinaryCodec.WriteNullableString(bodyBytes, offset, column.bemn);
	}
}
