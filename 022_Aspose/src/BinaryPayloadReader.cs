/// <summary>
/// Wraps the bytes that reader.ReadUntil returns for the marker string in a PayloadBlock, or
/// returns null when it returns null.
/// </summary>
internal static class BinaryPayloadReader
{
    public static PayloadBlock ReadPayload(StreamLineReader reader, TokenCharTables tables)
    {
        byte[] data = reader.ReadUntil("SuppressXmpCompatibilityLayer");

        if (data != null)
        {
            return new PayloadBlock(data);
        }
        else
        {
            return null;
        }
    }
}
