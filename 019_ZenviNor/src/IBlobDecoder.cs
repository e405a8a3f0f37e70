/// <summary>
/// Versioned decoder that turns a byte array into a BinaryRecord.
/// </summary>
[StringValue]
internal interface IBlobDecoder
{
	int GetVersion();

	BinaryRecord Decode(byte[] data);
}
