/// <summary>
///     Reads ID list records.
/// </summary>
[Tag]
internal sealed class IdRecordReader : ChannelInfoBase
{
    /// <summary>
    ///     Gets the record type handled by this reader.
    /// </summary>
    public int GetRecordType()
    {
        return 1072;
    }

    /// <summary>
    ///     Creates the ID list block from the specified record data.
    /// </summary>
    /// <param name="records">The record data.</param>
    /// <returns>The parsed resource.</returns>
    public PsdResource ParseRecord(byte[] records)
    {
        IdListBlock block = new IdListBlock();
        // The record bytes are assigned to the block without parsing, length checks or null
        // checks.
        block.IDs = records;
        return block;
    }
}
