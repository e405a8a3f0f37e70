/// <summary>
/// Turns a version 1040 blob into a flag record that is enabled only when its first byte is exactly
/// 1.
/// </summary>
[StringValue]
internal sealed class RecordDescriptorFactory : IBlobDecoder
{
	public int GetVersion()
	{
		return 1040;
	}

	public BinaryRecord Decode(byte[] data)
	{
		FlagRecord5 record = new FlagRecord5();
		record.SetIsEnabled(data[0] == 1);
		return record;
	}
}
