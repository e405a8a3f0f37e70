/// <summary>
/// Reads a record id from the first two bytes of a big-endian blob.
/// </summary>
[StringValue]
internal sealed class PacketHeaderParser : IBlobDecoder
{
    public int GetVersion()
    {
        return 1024;
    }

    /// <summary>
    /// The first two bytes are read as a big-endian 16-bit id. Any bytes after them are ignored.
    /// </summary>
    public BinaryRecord Decode(byte[] data)
    {
        var record = new IdRecord();
        // Fewer than two bytes cannot hold an id, so this throws instead of reading past the end.
        if (data.Length < 2)
        {
            throw new PsdErrorWrapper(ResourceStrings2.GetString(-923774390), record);
        }

        record.SetId(BigEndianConverter.ReadInt16BigEndian(data, 0));
        return record;
    }
}
