using System.IO;

internal sealed class RecordParser : RecordReaderBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RecordParser"/> class.
    /// </summary>
    public RecordParser()
    {
    }

    /// <summary>
    /// Reads two unsigned 32-bit values in stream order, eight bytes in all; the first goes to d,
    /// the second to v.
    /// </summary>
    internal override Record4 Read(BinaryReader data)
    {
        FontObject record = new FontObject();
        record.d(data.ReadUInt32());
        record.v(data.ReadUInt32());
        return record;
    }
}
