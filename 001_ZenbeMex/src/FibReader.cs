/*
 * Reads each record by constructing a FileInformationBlock from the reader.
 */
using System.IO;

internal sealed class FibReader : RecordReaderBase<FileInformationBlock>
{
    internal FibReader() : base(12)
    {
    }

    protected override RecordBase2 ReadRecord(BinaryReader reader)
    {
        return new FileInformationBlock(reader);
    }
}
