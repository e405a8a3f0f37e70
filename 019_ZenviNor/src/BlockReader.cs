/// <summary>
/// Decodes a data block into an IntegerRecord3 holding one big-endian 32-bit integer, reported
/// under version 1049.
/// </summary>
[StringValue]
internal sealed class BlockReader : IBlobDecoder
{
    public int GetVersion()
    {
        return 1049;
    }

    public BinaryRecord Decode(byte[] data)
    {
        // Created before the length check so the failing record travels with the exception; bytes
        // past the fourth are ignored.
        IntegerRecord3 record = new IntegerRecord3();
        if (data.Length < 4)
        {
            throw new PsdErrorWrapper(ResourceStrings2.GetString(-923774616), record);
        }
        record.SetValue(BigEndianConverter.ReadInt32BigEndian(data, 0));
        return record;
    }
}
