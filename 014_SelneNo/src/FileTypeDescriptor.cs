/*
 * Record reader that reports one fixed expected version and supplies a new MetaRecordFirst as its
 * record.
 */
#nullable disable

[TagAttribute]
internal sealed class FileTypeDescriptor : RecordReaderBase
{
    internal override int GetExpectedVersion()
    {
        return 1399802949;
    }

    internal override PageFrameRecord CreateRecord()
    {
        return new MetaRecordFirst();
    }
}
