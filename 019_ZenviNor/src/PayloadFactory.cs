/// <summary>
/// Decode wraps the given bytes, unchanged, in a new RawDataBlock, and GetVersion always returns
/// 1072.
/// </summary>
[StringValue]
internal sealed class PayloadFactory : IBlobDecoder
{
	public int GetVersion()
	{
		return 1072;
	}

	public BinaryRecord Decode(byte[] data)
	{
		var entity = new RawDataBlock();
		entity.SetData(data);
		return entity;
	}
}
