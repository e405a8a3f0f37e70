using SelneNo;

[Label]
internal sealed class RecordReader3 : ChunkReaderBase
{
    public RecordReader3()
    {
    }

    /// <summary>
    /// Determines whether this instance can extract from the specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <returns>
    /// 	<c>true</c> if this instance can extract from the specified stream; otherwise, <c>false</c>.
    /// </returns>
    public override bool CanDecode(StreamContainer stream)
    {
        // The same signature value is used by Decode; change both together.
        return MatchSignature(stream, 1701737837);
    }

    /// <summary>
    /// Extracts the specified block.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <returns>
    /// Extracted data block.
    /// </returns>
    public override WmfObjectBase Decode(StreamContainer stream)
    {
        // After the versioned header, two length-prefixed byte blocks follow in a fixed order.
        PrefixedValue header = ReadVersionedHeader(stream, typeof(DualChildRecord), 1701737837);

        PrefixedValue first = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream));
        PrefixedValue second = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream));

        return new DualChildRecord(header, first, second);
    }
}
