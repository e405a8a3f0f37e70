/// <summary>
/// Two byte orders, with high byte first as value 0.
/// </summary>
internal enum ByteOrder
{
	BinaryHighByteFirst,
	BinaryLowByteFirst
}
