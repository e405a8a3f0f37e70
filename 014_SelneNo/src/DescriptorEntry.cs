/// <summary>
/// Record reader reporting a fixed expected-version constant and creating MetaRecordSecond records.
/// </summary>
[Tag]
internal sealed class DescriptorEntry : RecordReaderBase
{
	internal override int GetExpectedVersion()
	{
		return 1399802980;
	}

	internal override PageFrameRecord CreateRecord()
	{
		return new MetaRecordSecond();
	}
}
